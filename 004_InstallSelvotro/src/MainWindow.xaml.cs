/*
 * Drives the installer window as three views (install, progress and finish), each shown by one of
 * InstallEnabled, ProgressEnabled and FinishEnabled through bindings whose DataContext is the
 * window itself. Clicking install creates the chosen folder if needed and starts a background
 * thread. That thread points SevenZipSharp at 7z.dll, finds the first file in the current
 * directory matching NCGageSelvotro*, extracts it with a password into the folder and then
 * switches to the finish view. Finish can launch the config tool from the install folder, then
 * shuts the application down, which triggers the cleanup in App.OnExit.
 */
using System;
using System.Windows;
using System.Net;
using System.IO;
using System.Windows.Media;
using System.Threading;
using System.ComponentModel;
using InstallSelvotro.Properties;
using InstallSelvotro.Resources;

namespace InstallSelvotro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only properties whose setters call this refresh the bound controls; the others are read
        /// once when the bindings are created.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// With this default, the config tool is later looked up at C:\NC Gage
        /// 3.5\NCGAGE_ConfigTool.exe unless the user changes the folder.
        /// </summary>
        private string _installDir = "C:\\";
        public string ProductName { get { return "NC Gage 3.5"; } }
        public string ProductConfigTool { get { return "Config Tool"; } }
        public string ButtonCancelText { get { return StringResource.NCG_TEXT_CANCEL; } }
        public string ButtonInstallText { get { return StringResource.NCG_TEXT_INSTALL; } }
        public string ButtonFinishText { get { return StringResource.NCG_TEXT_FINISH; } }
        public string InstallSizeInformation { get { return StringResource.NCG_VALID_PATH_DISK_SPACE; } }
        /// <summary>
        /// Written both by the two-way text box binding on every keystroke and by the folder
        /// dialog; the notification keeps the text box in step with the dialog.
        /// </summary>
        public string InstallDir
        {
            get
            {
                return this._installDir;
            }
            set
            {
                this._installDir = value;
                this.SendPropertyChanged("InstallDir");
            }
        }
        string _machineID = StringResource.NCG_TEXT_NOT_FOUND;
        public string MachineID
        {
            get
            {
                return this._machineID;
            }
            set
            {
                this._machineID = value;
                this.SendPropertyChanged("MachineID");
            }
        }
        string _license = "";
        public string License
        {
            get
            {
                return _license;
            }
            set
            {
                _license = value;
            }
        }
        private int _packageProgress = 38;
        private int PackageProgress
        {
            get
            {
                return _packageProgress;
            }
            set
            {
                _packageProgress = value;
            }
        }
        public string StartApplicationText
        {
            get
            {
                return StringResource.NCG_TEXT_LAUNCH + " " + ProductConfigTool + " " + StringResource.NCG_MSG_SETUP_MACHINE;
            }
        }

        private Boolean _startApplicationEnabled = true;
        /// <summary>
        /// Bound two-way to the finish-view check box, which is its only writer, so the setter
        /// needs no notification.
        /// </summary>
        public bool StartApplicationEnabled
        {
            get
            {
                return _startApplicationEnabled;
            }
            set
            {
                _startApplicationEnabled = value;
            }
        }

        private Boolean _installEnabled = true;
        /// <summary>
        /// Besides showing the install panel, this flag gates InsatllButton_Click, so only one
        /// install thread is started per run.
        /// </summary>
        public bool InstallEnabled
        {
            get
            {
                return this._installEnabled;
            }
            set
            {
                this._installEnabled = value;
                this.SendPropertyChanged("InstallEnabled");
            }
        }

        private Boolean _progressEnabled = false;
        public bool ProgressEnabled
        {
            get
            {
                return this._progressEnabled;
            }
            set
            {
                this._progressEnabled = value;
                this.SendPropertyChanged("ProgressEnabled");
            }
        }

        private Boolean _finishEnabled = false;
        public bool FinishEnabled
        {
            get
            {
                return this._finishEnabled;
            }
            set
            {
                this._finishEnabled = value;
                this.SendPropertyChanged("FinishEnabled");
            }
        }

        private Boolean _installButtonEnabled = true;
        public bool InstallButtonEnabled
        {
            get
            {
                return this._installButtonEnabled;
            }
            set
            {
                this._installButtonEnabled = value;
                this.SendPropertyChanged("InstallButtonEnabled");
            }
        }

        /// <summary>
        /// Marked as a background thread in Install, so it does not keep the process alive after
        /// Shutdown.
        /// </summary>
        public Thread ThrdInstall;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        

        /// <summary>
        /// While the progress view is showing, Cancel only switches to the finish view; the
        /// extraction thread keeps running.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.ProgressEnabled == true)
            {
                this.InstallEnabled = false;
                this.ProgressEnabled = false;
                this.FinishEnabled = true;
                return;
            }
            this.Close();
            Application.Current.Shutdown();
        }
        // deal dependency
        public void InstallWorker(string path)
        {
            // If no file matches, name[0] throws and the catch leaves the window on the progress
            // view. UnzipFile reports its own errors and returns normally, so a failed extraction
            // still reaches the finish view.
            try
            {
                // Must run before UnzipFile, because SevenZipExtractor needs its library path set
                // first. A missing 7z.dll only shows a message and does not stop the work.
                Init7z();
                var name = Directory.GetFiles(Directory.GetCurrentDirectory(), "NCGageSelvotro*");
                UnzipFile(name[0], path);
                this.InstallEnabled = false;
                this.ProgressEnabled = false;
                this.FinishEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }

        public void Install()
        {
            // InstallDir is read when the thread runs, which happens after the click handler has
            // already created the folder.
            ThrdInstall = new Thread(() =>
            {
                this.InstallWorker(InstallDir);
            });
            ThrdInstall.IsBackground = true;
            ThrdInstall.Start();
        }
        
        private void InsatllButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.InstallEnabled == true)
            {
                if (!Directory.Exists(this.InstallDir))
                {
                    Directory.CreateDirectory(this.InstallDir);
                }
                this.InstallEnabled = false;
                this.ProgressEnabled = true;
                this.FinishEnabled = false;
                Install();
            }
        }

        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            
            if (ThrdInstall != null)
            {
                ThrdInstall.Join();
            }
            if (StartApplicationEnabled)
            {
                
                // With InstallDir "D:\Apps" this gives "D:\Apps\NC Gage
                // 3.5\NCGAGE_ConfigTool.exe".
                string fn = Path.Combine(InstallDir, "NC Gage 3.5\\NCGAGE_ConfigTool.exe");
                if (File.Exists(fn))
                {
                    System.Diagnostics.Process.Start(fn);
                }
                else
                {
                    MessageBox.Show(StringResource.NCG_EXECUTABLE_FILE_NOT_FOUND_IN + fn);
                }

            }
            // Runs whether or not the tool was launched; Shutdown triggers App.OnExit, which
            // deletes the setup's temporary files.
            this.Close();
            Application.Current.Shutdown();
        }

        private void FolderSelection_Click(object sender, RoutedEventArgs e)
        {
            // Only an OK result changes InstallDir, and its notification updates the path text
            // box.
            System.Windows.Forms.FolderBrowserDialog InstallFolderDisp = new System.Windows.Forms.FolderBrowserDialog();
            InstallFolderDisp.Description = StringResource.NCG_SELECT_A_FOLDER;
            if (InstallFolderDisp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                InstallDir = InstallFolderDisp.SelectedPath;
            }
        }

        /// <summary>
        /// Downloads the given address with the current user's default credentials, decodes it as
        /// GB2312 and returns only the first line. On any failure it shows a red error, relabels
        /// the cancel button, disables the install button and returns an empty string. Because it
        /// touches controls directly, it must be called on the UI thread.
        /// </summary>
        public string getJson(string html)
        {
            string result = "";
            try
            {
                WebClient MyWebClient = new WebClient();   //创建WebClient实例myWebClient 
                MyWebClient.Credentials = CredentialCache.DefaultCredentials;
                Byte[] pageData = MyWebClient.DownloadData(html); //下载数据
                using (StreamReader myStreamReader = new StreamReader(new MemoryStream(pageData), System.Text.Encoding.GetEncoding("GB2312")))
                {
                    result = myStreamReader.ReadLine();
                }
            }
            catch (System.Exception e)
            {
                txt_Message.Text = StringResource.NCG_MSG_ERROR_SERIAL_NOT_FOUND;
                txt_Message.Foreground = Brushes.Red;
                btn_Cancel.Content = StringResource.NCG_TEXT_QUIT;
                InstallButton.IsEnabled = false;
            }

            return result;
        }

        public void Init7z()
        {
            // Uses the same current directory in which the package is searched for and from which
            // App.OnExit deletes 7z.dll.
            string fn7z = Path.Combine(Environment.CurrentDirectory, "7z.dll");
            if (System.IO.File.Exists(fn7z))
            {
                SevenZip.SevenZipExtractor.SetLibraryPath(fn7z);
            }
            else
            {
                MessageBox.Show(StringResource.NCG_7Z_NOT_FOUND);
            }

        }

        /// <summary>
        /// Extracts the whole archive into objPath. A missing file or any extraction error is shown
        /// in a message box and swallowed, so the caller always continues.
        /// </summary>
        public void UnzipFile(string filename, string objPath)
        {
            try
            {
                if (System.IO.File.Exists(filename))
                {
                    using (var file = new SevenZip.SevenZipExtractor(filename, "<archive-password>"))
                    {
                        file.ExtractArchive(objPath);
                    }
                }
                else
                {
                    MessageBox.Show(StringResource.NCG_NOT_FOUND_INSTALL_PACKAGE);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        
    }
}
