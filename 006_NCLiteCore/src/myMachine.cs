/*
 * Rewrites probing programs dropped into a watched folder so they use the configured macro
 * variables, then uploads them to the control. A polling thread meanwhile reads a measurement
 * variable from the control and drives a small state machine. That state machine echoes each
 * non-zero value into a collect-status variable. When the value drops back to zero, it turns the
 * control's print file into a timestamped journal file. StartMonitor must run first: it resolves
 * the two variable numbers that the rewriter and the state machine both read, and it starts the
 * threads that Dispose later stops. WorkOffsets holds a named offset with tolerance-based
 * equality.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CtrlrInterface;
using Utilities;
using Utilities.Kinematics;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore
{
    /// <summary>
    /// Process-wide settings shared through static fields; every caller sees and changes the same
    /// lists.
    /// </summary>
    public static class myMachine
    {
        public static ArrayList gNameList = new ArrayList();
        public static ArrayList toolNameList = new ArrayList();
        public static MemoryType toolOffsetMemoryType = MemoryType.Array;
        /// <summary>
        /// The static initializer reads the unit once, when the class is first used, so the value
        /// is not read again afterwards.
        /// </summary>
        public static MeasurementUnits unit = Core.GlobalManager.MeasurementUnit;
    }

    public class WorkOffsets
    {
        public string gName;
        public MachineAxes gAxes;

        public WorkOffsets()
        {
            gName = GlobalConstParameters.ConstCounter;
            gAxes = new MachineAxes();
        }

        /// <summary>
        /// Takes the target by ref so a null target can be replaced with a fresh instance, which
        /// the caller then receives. The axes go through MachineAxes.CopyTo rather than a plain
        /// reference assignment.
        /// </summary>
        public void CopyTo(ref WorkOffsets wo)
        {
            if (wo == null)
            {
                wo = new WorkOffsets();
            }
            wo.gName = this.gName;
            this.gAxes.CopyTo(ref wo.gAxes);
        }
        /// <summary>
        /// Two offsets match when their names are equal and X, Y and Z each differ by less than
        /// 0.0001. For example, X values of 10.00004 and 10.0 count as equal. Any other axis values
        /// are not compared, and a non-WorkOffsets argument yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool re = false;
            WorkOffsets gkey = obj as WorkOffsets;
            if (gkey != null)
            {
                if (gkey.gName == this.gName && Math.Abs(gkey.gAxes.X - this.gAxes.X) < 0.0001 && Math.Abs(gkey.gAxes.Y - this.gAxes.Y) < 0.0001
                    && Math.Abs(gkey.gAxes.Z - this.gAxes.Z) < 0.0001)
                {
                    re = true;
                }
            }
            return re;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Reports a variable's value only when it differs from the last reported one. This is how the
    /// polling loop turns a stream of repeated readings into change events.
    /// </summary>
    public class VariableWatcher
    {
        public int Variable
        {
            get;
            set;
        }
        /// <summary>
        /// Starts at 0, so a first reading of 0 raises nothing and a first non-zero reading raises
        /// the handler.
        /// </summary>
        private double _previousValue;
        private double _variableValue;

        public OnVariableChanged OnVariableChangedHandler;

        /// <summary>
        /// Records the address and value, then invokes the handler synchronously on the caller's
        /// thread when the value differs from the previous one. The previous value is updated only
        /// after a raise. With no handler attached, every differing reading leaves it unchanged and
        /// nothing is reported.
        /// </summary>
        public bool StartWatch(int varAddr, double value)
        {
            bool Raised = false;

            this.Variable = varAddr;
            _variableValue = value;

            if (_variableValue != _previousValue && OnVariableChangedHandler != null)
            {
                OnVariableChangedHandler(this, this.Variable, _variableValue);
                _previousValue = _variableValue;
                Raised = true;
            }
            return Raised;
        }
    }

    public class PCDMonitor : IDisposable
    {
        public enum PCDRequest
        {
            None = 0,
            WriteVariable = 1,
            ReadVariable = 2,
            UpdateWorkoffset = 3,
            UpdateTool = 4,
        }

        /// <summary>
        /// Folder paths are joined to file names by plain string concatenation throughout the
        /// class, so each directory value must end with a path separator.
        /// </summary>
        private string _JournalSubDirectory = NCGUtility.HexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_JOURNAL_FOLDER;
        private string _RequestSubDirectory = NCGUtility.HexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_REQUEST_FOLDER;

        public string JournalPath { get { return _JournalSubDirectory; } set { _JournalSubDirectory = value; } }
        public string RequestPath { get { return _RequestSubDirectory; } set { _RequestSubDirectory = value; } }

        /// <summary>
        /// The print file read here is the source for journal files. Its full path is always
        /// SourceDataPath followed by SourceFileName.
        /// </summary>
        private string _SourceDataDirectory = @"C:\mc_sdg\print\";
        private string _SourceFileName = "Print.txt";

        public string SourceDataPath { get { return _SourceDataDirectory; } set { _SourceDataDirectory = value; } }
        public string SourceFileName { get { return _SourceFileName; } set { _SourceFileName = value; } }

        private FileSystemWatcher _filewatcher = new FileSystemWatcher();

        /// <summary>
        /// Both variable numbers are filled in by StartMonitor. ConvertMacroVariables and
        /// OnWatchingVariableChanged read them on other threads.
        /// </summary>
        private int _meassurementVariable;
        private int _collectStatusVariable;

        public int MeasurementVariable { get { return _meassurementVariable; } set { _meassurementVariable = value; } }
        public int CollectStatusVariable { get { return _collectStatusVariable; } set { _collectStatusVariable = value; } }

        /// <summary>
        /// True between the first non-zero measurement value and the return to zero. Dispose also
        /// waits briefly on it.
        /// </summary>
        private bool _MeasurementIsRunning = false;
        /// <summary>
        /// Loop flags cleared by Dispose: the first ends the polling loop, and the second keeps the
        /// program-folder watcher from being re-enabled.
        /// </summary>
        private bool _watchingVariable = true;
        private VariableWatcher _startWatchVariable = new VariableWatcher();

        private bool _programChecking = true;
        /// <summary>
        /// Lock object that serializes program-folder processing when several file events arrive at
        /// once.
        /// </summary>
        private object _CheckProgram = new object();

        public PCDMonitor()
        {
        }
        public PCDMonitor(string sourcePath, string sourceFile)
        {
            this._SourceDataDirectory = sourcePath;
            this._SourceFileName = sourceFile;
        }
        /// <summary>
        /// Points the request watcher at the request folder for *.req files. Both creation and
        /// change events go to one handler, so a single new file can be processed more than once.
        /// </summary>
        private void initFileWatcher()
        {
            this._filewatcher.Path = _RequestSubDirectory;
            this._filewatcher.Created += new FileSystemEventHandler(_filewatcher_Changed);
            this._filewatcher.Changed += new FileSystemEventHandler(_filewatcher_Changed);
            this._filewatcher.NotifyFilter = (NotifyFilters.LastAccess | NotifyFilters.LastWrite
                            | NotifyFilters.FileName | NotifyFilters.CreationTime);

            this._filewatcher.Filter = "*.req";

            this._filewatcher.EnableRaisingEvents = true;
        }
        /// <summary>
        /// Starts the program-folder thread unconditionally. It then asks the control for the
        /// monitor status and starts the polling thread only when that status comes back. Any
        /// exception is logged and the monitor stays partly started.
        /// </summary>
        public void StartMonitor()
        {

            try
            {
                this._programChecking = true;

                NCGUtility.CreateThread(
                ref _programMonitor,
                        new ThreadStart(this.MonitorProgramUpdate),
                        "PC-DMIS NC Pelvavel Collect Monitor",
                        System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture);

                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]start monitor");

                MachineManager mManager = Core.MachineManager as MachineManager;
                ArrayList monitorArray = new ArrayList();

                // Configured numbers are offered to the control only when both exceed 100. Each
                // goes in with a placeholder value of -1; otherwise an empty list is passed.
                if (this._meassurementVariable > 100 && this._collectStatusVariable > 100)
                {
                    ControlVariable variable = new ControlVariable(this._meassurementVariable, -1d);
                    monitorArray.Add(variable);

                    variable = new ControlVariable(_collectStatusVariable, -1d);
                    monitorArray.Add(variable);
                }

                // The list is passed by ref, so the call can fill or replace it. A non-empty
                // result is read as the measurement variable at index 0 and the collect status at
                // index 1.
                mManager.GetPCDMonitorStatus(ref monitorArray);

                if (monitorArray.Count > 0)
                {
                    _meassurementVariable = (monitorArray[0] as ControlVariable).Variable;
                    _collectStatusVariable = (monitorArray[1] as ControlVariable).Variable;

                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]start monitor -- Measure Variable= {0}, collect status={1}", _meassurementVariable, _collectStatusVariable);

                    // The handler is attached before the polling thread starts, because StartWatch
                    // only reports a change when a handler is set.
                    _startWatchVariable.OnVariableChangedHandler = OnWatchingVariableChanged;

                    this._watchingVariable = true;

                    NCGUtility.CreateThread(
                ref _monitorThread,
                        new ThreadStart(this.ProcessVariableChanged),
                        "PC-DMIS NC Pelvavel Collect Monitor- Process variables",
                        System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]Can't start the monitor process because failed to get the variable status from the control.");
                }
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.CreateException(ex);
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]Can't start the monitor process. Check generated exception file.");
            }
        }
        /// <summary>
        /// Runs on its own thread only to create the program folder and set up a watcher for *.EIA
        /// files. Creation, change and deletion events all go to ProgramFolder_Changed. The thread
        /// ends once the watcher is enabled.
        /// </summary>
        private void MonitorProgramUpdate()
        {
            NCGUtility.IncremetalThread();

            MachineManager mManager = Core.MachineManager as MachineManager;

            string monitorDirectory = NCGUtility.HexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_NCPROGRAM_FOLDER;
            string successUploadDirectory = NCGUtility.HexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_UPLOADED_FOLDER;
            if (!Directory.Exists(monitorDirectory))
            {
                Directory.CreateDirectory(monitorDirectory);
            }

            FileSystemWatcher _PDMISProgramFolderWatcher = new FileSystemWatcher
            {
                // Mono watches the folder only under its own separators.
                Path = monitorDirectory.Replace('\\', System.IO.Path.DirectorySeparatorChar),
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite,
                IncludeSubdirectories = false,
                Filter = "*.EIA"
            };

            _PDMISProgramFolderWatcher.Created += new FileSystemEventHandler(ProgramFolder_Changed);
            _PDMISProgramFolderWatcher.Changed += new FileSystemEventHandler(ProgramFolder_Changed);
            _PDMISProgramFolderWatcher.Deleted += new FileSystemEventHandler(ProgramFolder_Changed);

            // Events are enabled only while monitoring is wanted, so a Dispose that runs first
            // leaves the watcher silent.
            _PDMISProgramFolderWatcher.EnableRaisingEvents = _programChecking;

            NCGUtility.DecrementalThread();
        }

        /// <summary>
        /// One event processes every *.EIA file in the folder, not just the one named in the event.
        /// Events are switched off for the whole pass because rewriting, copying and deleting these
        /// files would otherwise raise new events for the same work.
        /// </summary>
        private void ProgramFolder_Changed(object source, FileSystemEventArgs e)
        {
            FileSystemWatcher tempWatcher = source as FileSystemWatcher;
            if (tempWatcher == null) { return; }
            Debug.WriteLine(e.FullPath);

            try
            {
                tempWatcher.EnableRaisingEvents = false;

                lock (this._CheckProgram)
                {
                    string directory = System.IO.Path.GetDirectoryName(e.FullPath);
                    MachineManager mManager = Core.MachineManager as MachineManager;
                    // The folder is read again inside the lock, so files that arrived while an
                    // earlier pass held the lock are picked up here.
                    string[] allMacrofiles = Directory.GetFiles(directory, "*.EIA", SearchOption.TopDirectoryOnly);
                    if (allMacrofiles.Length < 1 || mManager == null) return;
                    foreach (string item in allMacrofiles)
                    {
                        bool parseFInished = false;
                        // An exception from the rewrite, such as a file still held open by its
                        // writer, is retried every 500 ms, at most 10 times; a file that still
                        // fails is logged and left in place, not uploaded.
                        int tries = 0;
                        while (!parseFInished)
                        {
                            try
                            {
                                parseFInished = this.ConvertMacroVariables(item);
                            }
                            catch (Exception ex)
                            {
                                parseFInished = false;
                                if (++tries >= 10)
                                {
                                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important,
                                        "Can't convert the program <{0}>, Ex-Message: {1}", item, ex.Message);
                                    LogFileOutput.Bugout.WriteException(ex);
                                    break;
                                }
                                Thread.Sleep(500);
                            }
                        }

                        if (parseFInished)
                        {
                            string filename = System.IO.Path.GetFileName(item);
                            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important,
                                "[PC-DMIS NC]Upload the program <{0}> to <{1}>",
                                filename, directory);

                            // Only a successful upload moves the program. It is copied into the
                            // uploaded folder, overwriting any file of the same name, and then
                            // removed here, so a failed upload stays in place for the next event.
                            if (mManager.UploadMacroProgram(directory, filename, true))
                            {
                                string successfile = NCGUtility.HexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_UPLOADED_FOLDER + filename;
                                File.Copy(item, successfile, true);
                                File.Delete(item);
                            }
                        }
                    }
                }
                // The pause runs before the finally block re-enables events. The finally
                // re-enables them only if Dispose has not cleared the flag.
                Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important,
                   "[PC-DMIS NC] Exception occurred in MonitorProgramUpdate, Ex-Message: {0}", ex.Message);
                LogFileOutput.Bugout.WriteException(ex);
            }
            finally
            {
                tempWatcher.EnableRaisingEvents = _programChecking;
            }
        }


        /// <summary>
        /// Reads the whole program, replaces three literal variable tokens with the measurement
        /// variable and three others with the collect-status variable, then writes the text back in
        /// place. For example, with a measurement variable of 500, "#1133" becomes "#500". Errors
        /// surface as exceptions, which the caller retries.
        /// </summary>
        private bool ConvertMacroVariables(string macroFile)
        {
            var sr = new System.IO.StreamReader(macroFile);
            string content = sr.ReadToEnd();
            sr.Close();

            string measurevariable = string.Format("#{0}", this._meassurementVariable);
            string collectVariable = string.Format("#{0}", this._collectStatusVariable);

            content = content.Replace("#1133", measurevariable);
            content = content.Replace("#1134", measurevariable);
            content = content.Replace("#1135", measurevariable);
            content = content.Replace("#1033", collectVariable);
            content = content.Replace("#1034", collectVariable);
            content = content.Replace("#1035", collectVariable);

            var sw = new System.IO.StreamWriter(macroFile);
            sw.Write(content);
            sw.Close();

            return true;
        }


        /// <summary>
        /// Monitor variables changed
        /// </summary>
        private void ProcessVariableChanged()
        {

            NCGUtility.IncremetalThread();

            MachineManager mManager = Core.MachineManager as MachineManager;

            // Polls until Dispose clears the flag. It sleeps 50 ms after a reported change and 20
            // ms otherwise. The change handler runs inside StartWatch on this thread, so
            // collect-status writes and journal processing pause polling.
            while (this._watchingVariable)
            {
                try
                {
                    ArrayList monitorArray = new ArrayList();

                    mManager.GetPCDMonitorStatus(ref monitorArray);

                    if (monitorArray.Count > 0)
                    {
                        ControlVariable variable = (ControlVariable)monitorArray[0];
                        ControlVariable variableValue = (ControlVariable)monitorArray[1];

                        // Only index 0, the measurement variable's number and current value, feeds
                        // the change detection.
                        if (_startWatchVariable.StartWatch(variable.Variable, variable.Value))
                        {
                            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Watching the measurement variable {0}, the changed value is {1}", variable.Variable, variable.Value);
                            Thread.Sleep(50);
                        }
                        else
                        {
                            Thread.Sleep(20);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important,
                                        "[PC-DMIS NC] Exception occurred in ProcessVariableChanged, Ex-Message:{0}",
                                         ex.Message);
                    LogFileOutput.Bugout.WriteException(ex);
                }
            }
            NCGUtility.DecrementalThread();
        }

        /// <summary>
        /// Counts a missing file as success, so the retry loop ends as soon as the file is gone.
        /// </summary>
        private bool DeleteSourceFile(string fullpath)
        {
            bool isSuccess = false;
            try
            {
                if (File.Exists(fullpath))
                {
                    File.Delete(fullpath);
                }
                isSuccess = true;
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]Deleted source file <{0}>", fullpath);
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] <{0}>", ex.Message);
                Console.WriteLine(ex.Message);
                isSuccess = false;
                LogFileOutput.Bugout.WriteException(ex);
            }

            return isSuccess;
        }

        /// <summary>
        /// Empties the file in place when it cannot be deleted. If WriteAllText throws, a second
        /// attempt opens the existing file for writing and counts as success when that open works.
        /// A file that does not exist returns true without any write.
        /// </summary>
        private bool ClearSourceFile(string fullpath)
        {
            bool result = false;
            try
            {
                if (File.Exists(fullpath))
                {
                    File.WriteAllText(fullpath, string.Empty);
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                if (!result)
                {
                    try
                    {
                        using (FileStream stream = File.Open(fullpath, FileMode.Open, FileAccess.Write))
                        {
                            string content = string.Empty;
                            byte[] bytes = new UTF8Encoding(true).GetBytes(content);
                            stream.Write(bytes, 0, bytes.Length);
                        }

                        result = true;
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs on a background thread started by StartDeleteFile. It tries to delete the print
        /// file, and between failed deletes it tries to empty it. It stops on the first success of
        /// either. retryCount starts at 100 and drops after each 50 ms pause, so at most 101
        /// deletes are tried over about five seconds.
        /// </summary>
        private void RemovePrintFile()
        {
            NCGUtility.IncremetalThread();

            string srcFile = _SourceDataDirectory + _SourceFileName;

            int retryCount = 100;
            while (!this.DeleteSourceFile(srcFile))
            {
                if (retryCount == 0 || this.ClearSourceFile(srcFile))
                    break;

                Thread.Sleep(50);
                retryCount--;
            }
            NCGUtility.DecrementalThread();
        }

        /// <summary>
        /// Copies the print file to the temporary name in the same folder, overwriting any earlier
        /// copy. The result is true even when the source is missing, with targetSourceFile still
        /// set. On an exception, targetSourceFile is empty and the result is false.
        /// </summary>
        private bool CopyFile(string srcFile, out string targetSourceFile)
        {
            bool result = false;
            try
            {
                targetSourceFile = _SourceDataDirectory + _TempSourceFileName;

                if (File.Exists(srcFile))
                {
                    File.Copy(srcFile, targetSourceFile, true);
                }
                result = true;

                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]Copy file successfully Source<{0}>, target<{1}>", srcFile, targetSourceFile);
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]<{0}>", ex.Message);

                result = false;
                targetSourceFile = string.Empty;
            }

            return result;
        }
        private string _TempSourceFileName = "Print.tmp";

        private bool DeleteTempFile()
        {
            bool result = false;

            string temFile = _SourceDataDirectory + _TempSourceFileName;

            try
            {
                if (File.Exists(temFile))
                {
                    File.Delete(temFile);
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes the print file on a separate thread, so the change handler and the polling loop
        /// do not wait through the retry delays.
        /// </summary>
        private void StartDeleteFile()
        {
            Thread deleteFileThread = null;
            NCGUtility.CreateThread(
                ref deleteFileThread,
                        new ThreadStart(this.RemovePrintFile),
                        "<MazaCollect> remove print.txt file",
                        System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture);
        }
        // Start collection

        /// <summary>
        /// Watch the Variable that be changed -->start now!
        /// </summary>
        /// <param name="VariableNumber"></param>
        /// <param name="value"></param>
        private void OnWatchingVariableChanged(object sender, int VariableNumber, double value)
        {
            // A non-zero value starts a measurement or marks progress within it. Zero ends a
            // running measurement, and zero while idle does nothing.
            try
            {
                MachineManager mManager = Core.MachineManager as MachineManager;

                if (value != 0d)
                {
                    // Each further non-zero change during a run echoes the new value to the
                    // collect status and discards the current print file.
                    if (_MeasurementIsRunning)
                    {
                        string srcFile = _SourceDataDirectory + _SourceFileName;
                        mManager.WriteMacroVariable((short)_collectStatusVariable, value);

                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Measurement is running. Collect Status [#{0}] is set to {1}. Source file {2} is deleted then.", _collectStatusVariable, value, srcFile);

                        StartDeleteFile();
                    }
                    else
                    {
                        // measurement is started.
                        this._MeasurementIsRunning = true;

                        mManager.WriteMacroVariable((short)_collectStatusVariable, value);

                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Measurement starts running. Collect Status [#{0}] is set to {1}.", _collectStatusVariable, value);
                    }
                }
                else
                {
                    // On completion, the print file is converted only if it exists. The collect
                    // status is then written as 0 and the run flag cleared, whether or not a
                    // journal was produced.
                    if (_MeasurementIsRunning)
                    {
                        try
                        {
                            #region Write Journal file

                            string srcFile = _SourceDataDirectory + _SourceFileName;
                            // The journal name is a timestamp with the .cna extension, placed in the
                            // journal folder.
                            string journalFile = _JournalSubDirectory + CreateTimeStampFileName() + ".cna";

                            if (File.Exists(srcFile))
                            {
                                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Measurement is complete. Processing journal file.");
                                string tempFile;
                                // The journal is built from a temporary copy, falling back to the
                                // print file itself when the copy fails. The print file is deleted
                                // afterwards in the background.
                                if (this.CopyFile(srcFile, out tempFile))
                                {
                                    this.ProcessJournalFile(tempFile, journalFile);

                                    this.DeleteTempFile();
                                }
                                else
                                {
                                    this.ProcessJournalFile(srcFile, journalFile);
                                }

                                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC]Journal file has been created at <{0}>", journalFile);
                                this.StartDeleteFile();
                            }
                            #endregion
                        }
                        finally
                        {
                            mManager.WriteMacroVariable((short)_collectStatusVariable, 0d);

                            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Measurement is complete. Collect Status [#{0}] is set to 0.", _collectStatusVariable);

                            _MeasurementIsRunning = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Exception occurred in OnWatchingVariableChanged, Ex-Message: {0}", ex.Message);
                LogFileOutput.Bugout.WriteException(ex);
            }
        }

        /// <summary>
        /// Reads the input line by line until the first empty line or the end. Lines starting with
        /// "97" open or extend a buffered record, a "98" line closes it and writes it as one line,
        /// and all other lines are copied unchanged.
        /// </summary>
        private void ProcessJournalFile(string InputFile, string OutputFile)
        {
            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Process source file at {0}", InputFile);
            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Generate journal file at {0}", OutputFile);

            var src = new System.IO.StreamReader(InputFile);
            var journal = new System.IO.StreamWriter(OutputFile);

            string lineContent = string.Empty;
            string strBuffer = string.Empty;

            bool isOnBuffer = false;

            string strLine = src.ReadLine();
            while (!string.IsNullOrEmpty(strLine))
            {
                lineContent = strLine;

                // parse the line to buffer
                if (lineContent.StartsWith("97"))
                {
                    // The prefix and the first field after it are dropped before buffering. For
                    // "97 ABC DEF", Substring(3) is "ABC DEF" with its space at 3, so Substring(3
                    // + 4) keeps "DEF". With no space, fieldStart is -1 and everything after the
                    // prefix is kept.
                    if (!isOnBuffer)
                    {
                        // Start a new buffer
                        int fieldStart = lineContent.Substring(3).IndexOf(" ");
                        strBuffer += lineContent.Substring(fieldStart + 4);

                        isOnBuffer = true;
                    }
                    else
                    {
                        // Continuation lines drop the same prefix and first field. "97 X Y" leaves
                        // "X Y", the space is at 1, and "Y" is appended directly to the buffer
                        // with no separator.
                        string bufferString = lineContent.Substring(3);
                        int fieldStart = bufferString.IndexOf(" ");
                        strBuffer += bufferString.Substring(fieldStart + 1);
                    }
                }
                else if (lineContent.StartsWith("98"))
                {
                    // A "98" line without an open buffer is logged and not written to the journal.
                    if (!isOnBuffer)
                    {
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Error with Journal file.");
                    }
                    else
                    {
                        // append to the last buffer

                        string bufferString = lineContent.Substring(3);
                        int fieldStart = bufferString.IndexOf(" ");

                        strBuffer += bufferString.Substring(fieldStart + 1);

                        // dump the buffer to disk
                        journal.WriteLine(strBuffer);
                        strBuffer = string.Empty;

                        isOnBuffer = false;
                    }
                }
                else
                {
                    // dump the line to disk
                    journal.WriteLine(strLine);
                }

                strLine = src.ReadLine();

            }
            src.Close();
            journal.Close();

            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Journal file is created successfully.");

        }

        /// <summary>
        /// Builds a sortable timestamp from the year, then month, day, hour, minute and second
        /// padded to two digits, then milliseconds padded to three. For example, month 7 becomes
        /// "07" and millisecond 5 becomes "005". Two calls in the same millisecond give the same
        /// name.
        /// </summary>
        private string CreateTimeStampFileName()
        {
            string time = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("0#") + DateTime.Now.Day.ToString("0#") +
                DateTime.Now.Hour.ToString("0#") + DateTime.Now.Minute.ToString("0#") + DateTime.Now.Second.ToString("0#") +
                DateTime.Now.Millisecond.ToString("00#");
            return time;
        }

        /// <summary>
        /// The reply name is a timestamp with the .rep extension in the request folder. Exceptions
        /// are logged so the watcher keeps running.
        /// </summary>
        private void _filewatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                string OutputFile = CreateTimeStampFileName() + ".rep";
                this.ProcessRequestFile(e.Name, OutputFile);
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteException(ex);
            }
        }

        /// <summary>
        /// The request file name is relative to the request folder. Each line up to the first empty
        /// line is copied into the reply file and handed to ProcessRequest.
        /// </summary>
        private void ProcessRequestFile(string inputFile, string outputFile)
        {
            string sourceFile = this._RequestSubDirectory + inputFile;
            string targetFile = this._RequestSubDirectory + outputFile;

            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Process source file at {0}", sourceFile);
            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[PC-DMIS NC] Generate journal file at {0}", targetFile);

            var src = new System.IO.StreamReader(sourceFile);
            var target = new System.IO.StreamWriter(targetFile);


            PCDRequest eRequest = PCDRequest.None;
            inputFile.ToUpper().TrimStart(' ');
            string strLine = src.ReadLine();
            while (!string.IsNullOrEmpty(strLine))
            {
                target.WriteLine(strLine);

                this.ProcessRequest(eRequest, strLine, outputFile);

                strLine = src.ReadLine();
            }
            src.Close();
            target.Close();
        }

        /// <summary>
        /// eReq selects what to do with the line. fields holds the line split at single spaces.
        /// </summary>
        private void ProcessRequest(PCDRequest eReq, string fileLine, string fileName)
        {
            try
            {
                MachineManager mmgr = Core.MachineManager as MachineManager;

                string[] fields = fileLine.Split(' ');
                switch (eReq)
                {
                    case PCDRequest.WriteVariable:
                        break;
                    case PCDRequest.ReadVariable:
                        break;
                    case PCDRequest.UpdateWorkoffset:
                        break;
                    case PCDRequest.UpdateTool:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteException(ex);
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Clears both loop flags first, so the polling loop and the folder watcher stop picking up
        /// new work. It then waits while a measurement is running: waitingCount goes 4, 3, 2, so at
        /// most three 200 ms pauses. After that it aborts both threads.
        /// </summary>
        public void Dispose()
        {
            this._watchingVariable = false;
            this._programChecking = false;

            int waitingCount = 4;
            while (this._MeasurementIsRunning && waitingCount > 1)
            {
                Thread.Sleep(200);
                waitingCount--;
            }

            if (this._monitorThread != null)
            {
                this._monitorThread.Abort();
            }
            if (_programMonitor != null)
            {
                this._programMonitor.Abort();
            }
        }
        #endregion

        private Thread _monitorThread;

        private Thread _programMonitor;
    }
}
