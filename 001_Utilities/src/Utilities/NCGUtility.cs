/*
 * Provides one shared static point for installation-wide state: it picks a registry back end,
 * reads the machine builder code, builds and creates the data folder tree, and keeps a table of
 * measuring functions with the licence pack and category each one needs. The static constructor
 * does this setup in a fixed order. It reads the builder first, because that choice decides which
 * root the folders are built under, and it fills the function table before any licence query can
 * run. Worker threads register through IncremetalThread and DecrementalThread so that ThreadCount
 * reflects them. Fonts and the registry service are created on first use and cached in static
 * fields.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Management;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Text;
using System.Globalization;

using GlobalResource;
using Utilities.LogFileOutput;
using Utilities.OEMInstallation.RegistryInfo;

namespace Utilities
{
    public static class NCGUtility
	{
        #region Variables
        /// <summary>
        /// Millimetres per inch, so 2 inches × 25.4 gives 50.8 mm. The field is public and not
        /// readonly, so any caller can change it.
        /// </summary>
        public static double INCHTOMM = 25.4;
        public static Boolean IsReportShow = false;

        //this object will contain the error,notification and warning messages
        //created during any operation.
        private static InformationManager _infomanager = new InformationManager();
        
        /// <summary>
        /// Counts the entries in threadsInUse and also gives the index where IncremetalThread
        /// writes the next entry. This only works while the array stays packed from index 0.
        /// </summary>
        private static int gThreadCount = 0;
		private static Boolean gAppRunning = false;
        /// <summary>
        /// Has a fixed 100 slots. DecrementalThread shifts entries down after a removal, so live
        /// entries always sit at indexes 0 to gThreadCount-1.
        /// </summary>
        private static threadInfo[] threadsInUse = new threadInfo[100];
        private static MachineSettings _machineSettings;				//holds the machines current settings
		/// <summary>
		/// Static field initializers run before the static constructor body, so this path is
		/// already set when the constructor's first registry read may look for Registry.xml here.
		/// </summary>
		public static string gInstalledPath = Application.StartupPath + "\\";
		/// <summary>
		/// Built once from the startup folder. UnitTest_SetAppInstalledPath does not change it.
		/// </summary>
		public static string LogoImagePath = Application.StartupPath + "\\logo.jpg";
		private static string gAppDataPath;			//All users folder
		private static string gUserDocPath;					//path to local user
		private static string gPublicDocPath;				//path to public user's docs
        /// <summary>
        /// In the builder-specific layout this sits directly under the data drive. Otherwise it
        /// sits under the public documents folder, next to the product folder.
        /// </summary>
        private static string gHexagonPath;                 //Hexagon folder in public user's docs
        /// <summary>
        /// Calls to IncremetalThread wait on m_incrMutex, and calls to DecrementalThread wait on
        /// m_decrMutex.
        /// </summary>
        private static Mutex m_incrMutex = new Mutex();
        private static Mutex m_decrMutex = m_incrMutex;
        /// <summary>
        /// Filled by DefineFunctionLevel during static construction. IsLicensedFunction and
        /// IsLicensedCommandType scan it in list order.
        /// </summary>
        private static List<FunctionSetup> m_funcList = new List<FunctionSetup>();
        /// <summary>
        /// Flag categories that IsLicensedCategory matches against. The constructor starts it with
        /// eExtraAxis and eKinematicsAnalysis. ResetCategoryList and AddLicensedCategory replace
        /// that set.
        /// </summary>
        private static List<eFunctionCategory> m_LicensedCategory = new List<eFunctionCategory>();
        /// <summary>
        /// Starts at AdvancedPack, so FunctionEnabled and CommandTypeEnabled check against that
        /// pack until the FunctionLevel setter changes it.
        /// </summary>
        private static LicensePack m_functionLevel = LicensePack.AdvancedPack;
        /// <summary>
        /// Stays eNone unless CheckOEM finds a recognized builder value in the registry.
        /// </summary>
        private static eOEMType gOEM = eOEMType.eNone;

        /// <summary>
        /// Read once, when the class is first initialized. IncremetalThread copies these cultures
        /// onto each registering thread.
        /// </summary>
        public static CultureInfo AppCurrentUICulture = CultureInfo.CurrentUICulture;
        public static CultureInfo AppCurrentCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Gives the root drive or folder used by the builder-specific folder layout in the static
        /// constructor. Reading it also creates the registry service if that has not happened yet.
        /// </summary>
        internal static String ReadRegKeyDataDrive()
        {
            return RegistryServiceInstance.ReadRegKeyDataDrive();
        }

        static IRegistryService _RegistryService = null;
        /// <summary>
        /// Created on first access, and the choice holds for the process lifetime. An installation
        /// that records InstallInfo uses the real registry; any other uses an XML file in the
        /// install folder.
        /// </summary>
        public static IRegistryService RegistryServiceInstance
        {
            get
            {
                if (_RegistryService == null)
                {
                    if (IsNormalInstallation())
                    {
                        _RegistryService = new RealRegistryService();
                    }
                    else
                    {
                        // Because gInstalledPath is used here, the XML file's location is fixed by
                        // the install folder at the moment of first access.
                        String regFile = gInstalledPath + "Registry.xml";
                        // A missing file is created and filled with defaults by XmlDefaultRegistry
                        // before XmlRegistryService opens it. An existing file is used as it is.
                        if (!File.Exists(regFile))
                        {
                            XmlDefaultRegistry reg = new XmlDefaultRegistry(regFile);
                            reg.PrepareRegistry();
                        }
                        _RegistryService = new XmlRegistryService(regFile);
                    }
                }
                return _RegistryService;
            }
        }

        /// <summary>
        /// Always reads the real registry, whichever service RegistryServiceInstance ends up
        /// holding. A missing InstallInfo value and an empty one both count as a non-normal
        /// installation.
        /// </summary>
        static bool IsNormalInstallation()
        {
            RealRegistryService reg = new RealRegistryService();
            String val;
            if (reg.ReadRegistryInfo("InstallInfo", out val))
            {
                return !String.IsNullOrEmpty(val);
            }
            else
                return false;
        }

        /// <summary>
        /// Both fonts are loaded from the install folder on first use of their properties and
        /// cached here.
        /// </summary>
        static FontFamily _segoeMonoBoot = null;
        static FontFamily _meiyroUI = null;

        #endregion Variables

        #region Constructers
        /// <summary>
        /// Runs once, before any member of the class is first used. The order is: builder
        /// detection, folder paths and creation, the function table, then the default licensed
        /// categories.
        /// </summary>
        static NCGUtility()
		{
            // Must run before the path setup, since gOEM picks between the data-drive layout and
            // the Windows profile layout. Its registry read also creates RegistryServiceInstance.
            CheckOEM();

			gAppRunning = true;
			_machineSettings = new MachineSettings();

            ConstantDef.PCD_WAI_NCGAGE_SubPath = ConstantDef.PCD_WAI_NCGAGE;

			string fullFolderName;
            // Any recognized builder puts all three data folders under one product folder on the
            // drive taken from the registry.
            if ((gOEM != eOEMType.eNone))
            {
                string driveName = ReadRegKeyDataDrive();
                // An empty drive string would make this Substring call throw. A value of "D:"
                // becomes "D:\" before the product folder name is appended.
                string lastChar = driveName.Substring(driveName.Length - 1);

                if (lastChar != "\\")
                    driveName += "\\";

                string tempPath = driveName + ConstantDef.PCD_WAI_NCGAGE + "\\";
                gPublicDocPath = tempPath;
                gUserDocPath = tempPath;
                gAppDataPath = tempPath;
                gHexagonPath = driveName + ConstantDef.PCD_WAI_SubPath + "\\";

                // All three paths share tempPath and differ only in the subfolder added here.
                gAppDataPath += ConstantDef.EMBEDDED_APP_DATA_FOLDER;
                gUserDocPath += ConstantDef.EMBEDDED_SETTINGS_FOLDER;
                gPublicDocPath += ConstantDef.EMBEDDED_DOCS_FOLDER;
            }
            else
            {
                // With no builder, the paths come from the all-users profile, the local
                // application data folder and the public documents folder, each with the product
                // folder appended.
                gAppDataPath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                gUserDocPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                gPublicDocPath = Win32API.GetAllUsersDocumentsFolderPath();

                string path = "\\" + ConstantDef.PCD_WAI_NCGAGE + "\\";
                // Computed before the product folder is added to gPublicDocPath, so it is a
                // sibling of that folder and not a child of it.
                gHexagonPath = gPublicDocPath + "\\" + ConstantDef.PCD_WAI_SubPath + "\\";
                // These paths end with a backslash after the next lines, so the ConstantDef folder
                // names below are appended directly.
                gAppDataPath = gAppDataPath + "\\" + ConstantDef.PCD_WAI_NCGAGE + "\\";
                gUserDocPath += path;
                gPublicDocPath += path;
            }

            // The root folders are created before their subfolders. Directory.CreateDirectory
            // would also build any missing parents.
            CreateFolder(gAppDataPath);
            CreateFolder(gUserDocPath);
            CreateFolder(gPublicDocPath);

            Console.WriteLine("All Users path:" + gAppDataPath);
            Console.WriteLine("UserData path:" + gUserDocPath);
            Console.WriteLine("AllUserDoc path:" + gPublicDocPath);

            fullFolderName = gPublicDocPath + ConstantDef.PCD_FILE_FOLDER;
            CreateFolder(fullFolderName);

			//Public second level
            fullFolderName = gPublicDocPath + ConstantDef.PCD_REPORT_FOLDER;
            CreateFolder(fullFolderName);
            fullFolderName = gPublicDocPath + ConstantDef.PCD_PROBE_FOLDER;
            CreateFolder(fullFolderName);
            fullFolderName = gPublicDocPath + ConstantDef.PCD_STATISTICS_FOLDER;
            CreateFolder(fullFolderName);
            fullFolderName = gPublicDocPath + ConstantDef.PCD_MACROS_FOLDER;
            CreateFolder(fullFolderName);

            String fullFolderName_1;
            // fullFolderName_1 keeps the data exchange folder, so the in and out folders are
            // created inside it.
            fullFolderName = fullFolderName_1 = gPublicDocPath + ConstantDef.PCD_DATA_EXCHANGE;
            CreateFolder(fullFolderName);

            fullFolderName = fullFolderName_1 + ConstantDef.PCD_DATA_EXCHANGE_IN;
            CreateFolder(fullFolderName);
            fullFolderName = fullFolderName_1 + ConstantDef.PCD_DATA_EXCHANGE_OUT;
            CreateFolder(fullFolderName);

            // The monitor folders go under gHexagonPath and not under the product's public
            // documents folder.
            fullFolderName = gHexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_JOURNAL_FOLDER;
            CreateFolder(fullFolderName);

            fullFolderName = gHexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_REQUEST_FOLDER;
            CreateFolder(fullFolderName);

            fullFolderName = gHexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_NCPROGRAM_FOLDER;
            CreateFolder(fullFolderName);

            fullFolderName = gHexagonPath + ConstantDef.PCD_DATACENTER_NC_MONITOR_UPLOADED_FOLDER;
            CreateFolder(fullFolderName);

            // Must run before any licence query, since an empty m_funcList would make
            // IsLicensedFunction return false and IsLicensedCommandType return true for
            // everything.
            DefineFunctionLevel();

            // Clear makes the defaults exactly these two categories, whatever the list held
            // before.
            m_LicensedCategory.Clear();
            m_LicensedCategory.Add(eFunctionCategory.eExtraAxis);
            m_LicensedCategory.Add(eFunctionCategory.eKinematicsAnalysis);
		}

        /// <summary>
        /// Runs only when the product folder exists and the given subfolder does not. It then
        /// copies the contents of a "V2.1\" folder inside the product folder up one level and
        /// deletes the old folder with everything in it.
        /// </summary>
        private static void CopyOldFiles(String productFolderPath, String subFolderPath)
        {
            if (Directory.Exists(productFolderPath) && !Directory.Exists(subFolderPath))
            {
                String productFolderPathOld = productFolderPath + "V2.1\\";
                if (Directory.Exists(productFolderPathOld))
                {
                    CopyAllToPath(productFolderPathOld, productFolderPath);
                    Directory.Delete(productFolderPathOld, true);
                }
            }
        }

        /// <summary>
        /// Copies the files of srcPath and the files of its direct subfolders only; deeper levels
        /// are not visited. targetPath must end with a backslash. File.Copy here does not
        /// overwrite, so an existing target file throws. The catch then hands the error to Bugout
        /// and skips the remaining copies.
        /// </summary>
        private static void CopyAllToPath(String srcPath, String targetPath)
        {
            try
            {
                if (Directory.Exists(srcPath))
                {
                    String[] folders = Directory.GetDirectories(srcPath);
                    String[] files = Directory.GetFiles(srcPath);
                    for (int i = 0; i < files.Length; i++)
                    {
                        File.Copy(files[i], targetPath + getFileName(files[i]));
                    }

                    for (int i = 0; i < folders.Length; i++)
                    {
                        String subSrcPath = folders[i] + "\\";
                        String newPath = targetPath + getFolderName(folders[i]) + "\\";
                        CreateFolder(newPath);
                        files = Directory.GetFiles(subSrcPath);
                        for (int j = 0; j < files.Length; j++)
                        {
                            File.Copy(files[j], newPath + getFileName(files[j]));
                        }
                    }
                }
            }
            catch (Exception err) { Bugout.CreateException(err); }
        }

        /// <summary>
        /// A null or empty input is returned unchanged. Any other input goes through
        /// Path.GetFileName, so "C:\a\b.txt" gives "b.txt".
        /// </summary>
        private static String getFileName(String fullname)
        {
            String name = fullname;
            if (!String.IsNullOrEmpty(fullname))
            {
                name = Path.GetFileName(fullname);
            }
            return name;
        }

        /// <summary>
        /// Removes one trailing backslash and then takes the last backslash-separated part, so
        /// "C:\data\probe\" gives "probe". A path without a backslash is returned whole.
        /// </summary>
        private static String getFolderName(String fullpath)
        {
            String name = fullpath;
            if (!String.IsNullOrEmpty(fullpath))
            {
                if (fullpath.EndsWith("\\"))
                {
                    name = fullpath.Remove(fullpath.Length - 1);
                }
                String[] strs = name.Split('\\');
                if (strs.Length > 0)
                {
                    name = strs[strs.Length - 1];
                }
            }
            return name;
        }

        //checks to see if the specified folder exists if not it creates it
        public static void CreateFolder(String path)
        {
            // Existing folders are left untouched, so the constructor can call this on every
            // start.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
        #endregion
        #region properties
        
		public static InformationManager InfoManager
		{
			get { return _infomanager; }
		}

		public static MachineSettings MachineSetup
		{
			get { return _machineSettings; }
		}

        //Gives the location of local user doc path
        public static string LocalUserPath
        {
            get { return gUserDocPath; }
        }

		public static string AppDataPath
		{
			get { return gAppDataPath; }
		}
        
        //Gives the location in user's All Users folder
        public static string PublicDocPath
        {
            get { return gPublicDocPath; }
        }

        public static string HexagonPath
        {
            get { return gHexagonPath; }
        }

        //Gives the Installed folder path
        public static string AppInstalledFolder
        {
            get { return gInstalledPath; }
        }

        #region dssupport

        /// <summary>
        /// Reflects registrations made through IncremetalThread and DecrementalThread, not all
        /// threads in the process.
        /// </summary>
        public static int ThreadCount
        {
            get { return gThreadCount; }
        }

        /// <summary>
        /// Set to true in the static constructor. Only outside callers change it afterwards.
        /// </summary>
        public static Boolean ApplicationRunning
        {
            get { return gAppRunning; }
            set { gAppRunning = value; }
        }

        #endregion dssupport
        #endregion Properties

        #region General Funtions

        //adds the calling method to the list of running threads.
        public static void IncremetalThread()
        {
            // WaitOne blocks until the mutex is free, so concurrent registrations are serialized.
            if (m_incrMutex.WaitOne())
            {
                // The thread gets the application's cultures, so number and text formatting on the
                // worker match the values captured at startup.
                Thread.CurrentThread.CurrentUICulture = AppCurrentUICulture;
                Thread.CurrentThread.CurrentCulture = AppCurrentCulture;

                StackTrace stack = new StackTrace();
                // Frame 0 is this method, so frame 1 is the method that called it. Its name is the
                // key DecrementalThread later matches on.
                StackFrame frame = stack.GetFrame(1);
                MethodBase method = frame.GetMethod();

                threadInfo t = new threadInfo(Thread.CurrentThread.ManagedThreadId, method.Name);

                // Writes at the packed end of the array and then advances the count.
                threadsInUse[gThreadCount] = t;
                gThreadCount++;

                m_incrMutex.ReleaseMutex();
            }
        }

        //Once the thread that is calling this function is finished
        //it is removed from the threads that are currently running
        //a counter controls the total number of running thread
        public static void DecrementalThread()
        {
            if (m_decrMutex.WaitOne())
            {
                // Uses the caller's method name, so it must be called from the same method that
                // called IncremetalThread, or the names will not match.
                StackTrace stack = new StackTrace();
                StackFrame frame = stack.GetFrame(1);
                MethodBase method = frame.GetMethod();

                int index = -1;

                //loop through till i find a match with the method name
                for (int i = 0; i < threadsInUse.Length; i++)
                {
                    // Removes only the first entry whose recorded name matches. If several threads
                    // registered from the same method, any one of their entries may be removed,
                    // since the thread id is not compared.
                    if (threadsInUse[i] != null)
                        if (threadsInUse[i].User == method.Name)
                        {
                            index = i;
                            threadsInUse[i] = null;

                            //move the others down by one
                            for (int j = i; j < threadsInUse.Length - 1; j++)
                            {
                                // Shifting everything above the removed slot down by one keeps the
                                // array packed. For example, [A, B, C] with B removed becomes [A,
                                // C], so the next IncremetalThread writes at index gThreadCount.
                                threadsInUse[j] = threadsInUse[j + 1];
                            }
                            //end move threads
                            break;
                        }
                }

                if (index != -1)
                    gThreadCount--;
                m_decrMutex.ReleaseMutex();
            }
        }

        //acquire information from the windows registry
        private static void ReadRegistryInfo(string name, out string value)
        {
            // Whether this reads the real registry or the XML file depends on the service chosen
            // at first access.
            RegistryServiceInstance.ReadRegistryInfo(name, out value);
        }

        //write information to the windows registry
        private static void WriteRegistryInfo(string name, string value)
        {
            RegistryServiceInstance.WriteRegistryInfo(name, value);
        }

        /// <summary>
        /// Compares value names exactly and case-sensitively, so "OEM" does not match "oem". A null
        /// key or empty name gives false without reading the key.
        /// </summary>
        private static Boolean ContainKey(RegistryKey key, String keyName)
        {
            if (key == null || string.IsNullOrEmpty(keyName))
            {
                return false;
            }

            string[] ss = key.GetValueNames();
            foreach (string n in ss)
            {
                if (n.Equals(keyName))
                {
                    return true;
                }
            } 
            return false;
        }

        #endregion General Funtions

        public static eOEMType OEM
        {
            get { return gOEM; }
        }

        /// <summary>
        /// Maps the registry "OEM" value onto gOEM. A missing value or one with no listed name
        /// leaves eNone, which selects the Windows profile folders in the constructor.
        /// </summary>
        private static void CheckOEM()
        {
            String value;
            ReadRegistryInfo("OEM", out value);

            if (value!=null)
            {
                // Upper-casing first means "selvotro" and "SELVOTRO" both match. Each comparison
                // tests a different name, so at most one assignment happens.
                value = value.ToUpper();
                if (value.Equals("FENVILIN"))
                    gOEM = eOEMType.eFenvilin;

                if (value.Equals("SELVOTRO"))
                    gOEM = eOEMType.eSelvotro;
                else if (value.Equals("PELVAVEL"))
                    gOEM = eOEMType.ePelvavel;
                else if (value.Equals("ZALDANO"))
                    gOEM = eOEMType.eZaldaNo;
                else if (value.Equals("LORVELIO"))
                    gOEM = eOEMType.eLorvelio;
                else if (value.Equals("IXVAVEX"))
                    gOEM = eOEMType.eIxvavex;
                else if (value.Equals("WELTALIO"))
                    gOEM = eOEMType.eWeltalio;
            }
        }

        /// <summary>
        /// The registry code is always turned into a Language through GetLanguageByCode, even when
        /// IsLanguageSupported rejects it. Callers must check the returned flag to know whether
        /// lang can be relied on.
        /// </summary>
        public static Boolean GetActiveLanguage(out Language lang)
        {
            bool isSupported = true;

            String code;
            ReadRegistryInfo("Language", out code);
            isSupported = Language.IsLanguageSupported(code);
            
            lang = Language.GetLanguageByCode(code);
            return isSupported;
        }

        /// <summary>
        /// Stores only the language code. GetActiveLanguage turns it back into a Language on the
        /// next read.
        /// </summary>
        public static void SetActiveLanguage(Language langopt)
        {
            WriteRegistryInfo("Language", langopt.Code);
        }

        /// <summary>
        /// For eZaldaNo the language follows the operating system UI culture name (for example
        /// "de-DE") and ignores the stored value. All other installations use the stored code. The
        /// supported flag is dropped in both cases.
        /// </summary>
        public static Language GetInitialLanguage()
        {           
            Language language;

            if (gOEM == eOEMType.eZaldaNo)
            {
                // Uses CultureInfo.CurrentUICulture of the calling thread, not
                // AppCurrentUICulture.
                language = Language.GetLanguageByCode(System.Globalization.CultureInfo.CurrentUICulture.Name);
            }
            else
            {
                GetActiveLanguage(out language);
            }
            return language;
        }

        /// <summary>
        /// Chooses between the two list builders using the same eZaldaNo test as
        /// GetInitialLanguage, so the list offered matches how the first language is picked.
        /// </summary>
        public static void InitLanguageList(ComboBox cb_language)
        {
            if (OEM == eOEMType.eZaldaNo)
                Language.InitZaldaNoLanguageList(cb_language);
            else
                Language.InitDefaultLanguageList(cb_language);
        }

        #region Thread Function

        /// <summary>
        /// Passes an empty name, so the thread gets the generated module and method name.
        /// </summary>
        public static void CreateThread(ref Thread newThread, ThreadStart method, CultureInfo UICulture, CultureInfo Culture)
        {
            CreateThread(ref newThread, method, String.Empty, UICulture, Culture);
        }

        /// <summary>
        /// The ref parameter receives the new thread before it is started, so the caller holds the
        /// reference even if the thread ends at once.
        /// </summary>
        public static void CreateThread(ref Thread newThread, ThreadStart method, string name, CultureInfo UICulture, CultureInfo Culture)
        {
            newThread = new Thread(method);
            newThread.CurrentCulture = Culture;
            newThread.CurrentUICulture = UICulture;
            // With no name, the delegate's Target is used, or the declaring type when the method
            // is static and Target is null.
            if (string.IsNullOrEmpty(name))
                newThread.Name = string.Format("Module:{0}, Method:{1}", method.Target ?? method.Method.DeclaringType, method.Method.Name);
            else
                newThread.Name = name;

            newThread.Start();
        }

        /// <summary>
        /// A null or already finished thread is left as it is, and the reference is not cleared. A
        /// live thread is aborted and given up to 100 ms to finish before the caller's reference is
        /// set to null.
        /// </summary>
        public static void DestroyThread(ref Thread curThread)
        {
            if (curThread != null && curThread.IsAlive)
            {
                curThread.Abort();
                curThread.Join(100);
                curThread = null;
            }
        }

        #endregion Thread Function

        /// <summary>
        /// An 8-byte IntPtr means the process is 64-bit. Otherwise
        /// OSSystemUtility.InternalCheckIsWow64 decides whether a 32-bit process runs on a 64-bit
        /// system.
        /// </summary>
        public static Boolean IsWow64bits()
        {
            return (8 == IntPtr.Size) || OSSystemUtility.InternalCheckIsWow64();
        }

        /// <summary>
        /// Returns the first of X, Y, Z (0 to 2) whose absolute component reaches
        /// UnPerfectValues.ValueForVectorCheck0_99, or -1 if none does. Only the first three
        /// elements are read, so the array needs at least three. Because the test uses the absolute
        /// value, (0, 0, -1) gives 2, assuming the threshold is no more than 1.
        /// </summary>
        public static int GetAvailableAxisIndex(double[] normal)
        {
            int fineAxix = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(normal[i]) >= UnPerfectValues.ValueForVectorCheck0_99)
                {
                    fineAxix = i;
                    break;
                }
            }
            return fineAxix;
        }

        /// <summary>
        /// Loads the font file only once and caches the first family. If the file is missing,
        /// AddFontFile throws, and every later access tries again.
        /// </summary>
        public static FontFamily SegoeMonoBoot
        {
            get
            {
                if (_segoeMonoBoot == null)
                {
                    PrivateFontCollection pfc = new PrivateFontCollection();
                    String fileName = AppInstalledFolder + ConstantDef.PCD_SEGOE_BOOT_MONO_FONT;
                    pfc.AddFontFile(fileName);
                    _segoeMonoBoot = pfc.Families[0];
                }
                return _segoeMonoBoot;
            }
        }

        /// <summary>
        /// When the font file is missing, this returns null and stays uncached, so a later call
        /// loads the font if the file has appeared. Callers must handle null.
        /// </summary>
        public static FontFamily MeiyroUI
        {
            get
            {
                if (_meiyroUI == null)
                {
                    PrivateFontCollection pfc = new PrivateFontCollection();
                    String fileName = AppInstalledFolder + ConstantDef.PCD_MEIYRO_UI_FONT;
                    bool bExists = File.Exists(fileName);
                    if (bExists)
                    {
                        pfc.AddFontFile(fileName);
                        _meiyroUI = pfc.Families[0];
                    }
                }
                return _meiyroUI;
            }
        }

        /// <summary>
        /// Creates a new Font on each call. Font is disposable, so the caller owns and disposes it.
        /// The size is in points by default.
        /// </summary>
        public static Font GetSegoeMonoBootFont(float fontSize = 9f)
        {
            return new Font(SegoeMonoBoot, fontSize, FontStyle.Regular);
        }


        /// <summary>
        /// Affects later font loads and AppInstalledFolder. The registry service and the folders
        /// made by the static constructor keep the old path.
        /// </summary>
        public static void UnitTest_SetAppInstalledPath(String path)
        {
            gInstalledPath = path;
        }

        /// <summary>
        /// Only later reads of PublicDocPath change. Folders already created under the old path
        /// stay where they are.
        /// </summary>
        public static void UnitTest_SetPublicDocPath(String path)
        {
            gPublicDocPath = path;
        }

        /// <summary>
        /// Appends to the table rather than replacing it, so each call adds the whole set again.
        /// The lookups scan every entry, so repeated rows do not change their results.
        /// </summary>
        public static void DefineFunctionLevel()
        {
            // Each row gives a function, the lowest licence pack that allows it, the command type
            // it runs, and optionally its category flags. Many rows share PCD_NONE, and
            // PCD_Update_Work_Offset_With_Features appears under two packs, which matters for
            // IsLicensedCommandType.
            m_funcList.AddRange(new FunctionSetup[] {
                new FunctionSetup(eNCGFunctions.Multiple_Probe_Support, LicensePack.BasicPack, CommandType.PCD_Select_Probe, eFunctionCategory.eBasic3Axis | eFunctionCategory.eLicOnly),
                new FunctionSetup(eNCGFunctions.User_Tolerance_Chart, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Report_AutoSave, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Calibration_On_Ring, LicensePack.BasicPack, CommandType.PCD_Ring_Calibration),
                new FunctionSetup(eNCGFunctions.Calibration_On_Sphere, LicensePack.AdvancedPack, CommandType.PCD_Sphere_Calibration, eFunctionCategory.eBasic3Axis | eFunctionCategory.eLicOnly),

                new FunctionSetup(eNCGFunctions.Move_To_Clearance_Plane, LicensePack.BasicPack, CommandType.PCD_Clearance_Plane),
                new FunctionSetup(eNCGFunctions.Move_To_Point, LicensePack.BasicPack, CommandType.PCD_Move_Point),

                /* Macro Measure */
                new FunctionSetup(eNCGFunctions.Measure_Point, LicensePack.BasicPack, CommandType.PCD_Point),
                new FunctionSetup(eNCGFunctions.Measure_Hole, LicensePack.BasicPack, CommandType.PCD_Circle_Bore),
                new FunctionSetup(eNCGFunctions.Measure_Boss, LicensePack.BasicPack, CommandType.PCD_Circle_Boss),
                new FunctionSetup(eNCGFunctions.Measure_Shaft, LicensePack.AdvancedPack, CommandType.PCD_Circle_Shaft),
                new FunctionSetup(eNCGFunctions.Measure_Web, LicensePack.BasicPack, CommandType.PCD_Web),
                new FunctionSetup(eNCGFunctions.Measure_Pocket, LicensePack.BasicPack, CommandType.PCD_Pocket),
                new FunctionSetup(eNCGFunctions.Measure_Corner_Inside, LicensePack.BasicPack, CommandType.PCD_Corner_Inside),
                new FunctionSetup(eNCGFunctions.Measure_Corner_Outside, LicensePack.BasicPack, CommandType.PCD_Corner_Outside),
                new FunctionSetup(eNCGFunctions.Measure_Plane, LicensePack.AdvancedPack, CommandType.PCD_Plane),
                new FunctionSetup(eNCGFunctions.Measure_Line, LicensePack.AdvancedPack, CommandType.PCD_Line),


                new FunctionSetup(eNCGFunctions.Measure_Cylinder_Inside, LicensePack.AdvancedPack, CommandType.PCD_Cylinder_Bore),
                new FunctionSetup(eNCGFunctions.Measure_Cylinder_Outside, LicensePack.AdvancedPack, CommandType.PCD_Cylinder_Boss),
                new FunctionSetup(eNCGFunctions.Measure_Cone_Inside, LicensePack.AdvancedPack, CommandType.PCD_Cone_Inside),
                new FunctionSetup(eNCGFunctions.Measure_Cone_Outside, LicensePack.AdvancedPack, CommandType.PCD_Cone_Outside),
                new FunctionSetup(eNCGFunctions.Measure_Sphere, LicensePack.AdvancedPack, CommandType.PCD_Sphere_Outside),

                new FunctionSetup(eNCGFunctions.Measure_Keyway, LicensePack.AdvancedPack, CommandType.PCD_Keyway),
                new FunctionSetup(eNCGFunctions.Measure_Key, LicensePack.AdvancedPack, CommandType.PCD_Key),
                new FunctionSetup(eNCGFunctions.Measure_Curve3D,LicensePack.AdvancedPack,CommandType.PCD_Curve3D,eFunctionCategory.eMeasure3DCurve),

                /* Constructed Features */
                new FunctionSetup(eNCGFunctions.Construct_Point, LicensePack.AdvancedPack, CommandType.PCD_Construct_Point),
                new FunctionSetup(eNCGFunctions.Construct_Line, LicensePack.AdvancedPack, CommandType.PCD_Construct_Line),
                new FunctionSetup(eNCGFunctions.Construct_Circle, LicensePack.AdvancedPack, CommandType.PCD_Construct_Circle),
                new FunctionSetup(eNCGFunctions.Construct_Cylinder, LicensePack.AdvancedPack, CommandType.PCD_Construct_Cylinder),

                /* Measurement functions */
                new FunctionSetup(eNCGFunctions.Evaluate_Angle, LicensePack.AdvancedPack, CommandType.PCD_Dimension_Angle),
                new FunctionSetup(eNCGFunctions.Evaluate_Distance, LicensePack.AdvancedPack, CommandType.PCD_Dimension_Distance),
                new FunctionSetup(eNCGFunctions.Evaluate_Concentricity, LicensePack.AdvancedPack, CommandType.PCD_Location_Concentricity),

                new FunctionSetup(eNCGFunctions.Update_Work_Offset, LicensePack.AdvancedPack, CommandType.PCD_Update_Work_Offset_With_Features),
                /* End */
                new FunctionSetup(eNCGFunctions.G68_Offset_Rotation_On_3_Axes, LicensePack.AdvancedPack, CommandType.PCD_G68_Rotate_Coordinate),

                /* Program Control */
                new FunctionSetup(eNCGFunctions.Execute_Program, LicensePack.BasicPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Execute_Block, LicensePack.BasicPack, CommandType.PCD_NONE),
                /*M200 support*/
                new FunctionSetup(eNCGFunctions.Execute_Partial, LicensePack.BasicPack, CommandType.PCD_NONE),
                /*End*/
                new FunctionSetup(eNCGFunctions.Save_And_Recall_Program, LicensePack.BasicPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.View_Report, LicensePack.BasicPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Save_Report, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Print_Report, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Edit_Program, LicensePack.BasicPack, CommandType.PCD_NONE), 
                new FunctionSetup(eNCGFunctions.Direct_Connect_Mode, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Hand_Wheel_Teach_In, LicensePack.BasicPack, CommandType.PCD_NONE), 
                new FunctionSetup(eNCGFunctions.Park_Placement_Teach_In, LicensePack.BasicPack, CommandType.PCD_NONE),
                /* End of program control */

                new FunctionSetup(eNCGFunctions.Set_WKO_With_Point, LicensePack.BasicPack, CommandType.PCD_SetOneAxis_Work_Offset),
                new FunctionSetup(eNCGFunctions.Set_WKO_In_Hole, LicensePack.BasicPack, CommandType.PCD_SetTwoAxes_Bore_Work_Offset),
                new FunctionSetup(eNCGFunctions.Set_WKO_On_Boss, LicensePack.BasicPack, CommandType.PCD_SetTwoAxes_Boss_Work_Offset),
                new FunctionSetup(eNCGFunctions.Set_WKO_With_Corner_Inside, LicensePack.BasicPack, CommandType.PCD_SetTwoAxes_IDCorner_Work_Offset),
                new FunctionSetup(eNCGFunctions.Set_WKO_With_Corner_Outside, LicensePack.BasicPack, CommandType.PCD_SetTwoAxes_ODCorner_Work_Offset),
                new FunctionSetup(eNCGFunctions.Form_Evaluation, LicensePack.AdvancedPack, CommandType.PCD_NONE), 
                new FunctionSetup(eNCGFunctions.Password_Protected_Setting, LicensePack.BasicPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Set_Tool_Length, LicensePack.BasicPack, CommandType.PCD_Set_Probe_Length, eFunctionCategory.eBasic3Axis | eFunctionCategory.eLicOnly),
                new FunctionSetup(eNCGFunctions.Update_Tool_Length, LicensePack.AdvancedPack, CommandType.PCD_Update_Tool_Length),
                new FunctionSetup(eNCGFunctions.Write_Results_To_Variables_On_Control, LicensePack.BasicPack, CommandType.PCD_Write_Variable),

                /* Extra Axis Only functions */
                new FunctionSetup(eNCGFunctions.Calibrate_Rot_Axes_In_Table, LicensePack.AdvancedPack, CommandType.PCD_RotTable_Calibration, eFunctionCategory.eExtraAxis | eFunctionCategory.eLicOnly),
                new FunctionSetup(eNCGFunctions.Define_Local_Coord, LicensePack.AdvancedPack, CommandType.PCD_NONE, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Set_WKO_For_Rot_Axes_With_Line, LicensePack.AdvancedPack, CommandType.PCD_Set_Angle_Axes_WKO, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Set_WKO_For_Rot_Axes_With_Plane, LicensePack.AdvancedPack, CommandType.PCD_Set_Rotation_Angle_From_Plane, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Update_WKO_For_Rot_Axes, LicensePack.AdvancedPack, CommandType.PCD_NONE, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Kinematics_Setup, LicensePack.AdvancedPack, CommandType.PCD_NONE, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Individual_Rot_Axis_Analysis_Report, LicensePack.AdvancedPack, CommandType.PCD_NONE, eFunctionCategory.eKinematicsAnalysis | eFunctionCategory.eLicOnly),
                new FunctionSetup(eNCGFunctions.Distance_Between_Axes, LicensePack.AdvancedPack, CommandType.PCD_NONE, eFunctionCategory.eKinematicsAnalysis),
                new FunctionSetup(eNCGFunctions.Transfer_Of_Rot_Axes_Data_To_Control, LicensePack.AdvancedPack, CommandType.PCD_NONE, eFunctionCategory.eKinematicsAnalysis | eFunctionCategory.eLicOnly),
                new FunctionSetup(eNCGFunctions.Set_WKO_On_Sphere, LicensePack.AdvancedPack, CommandType.PCD_Set_Three_Axes_Sphere_WKO),

                new FunctionSetup(eNCGFunctions.Save_Print_Program_Report, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Stats_AutoSave, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Save_Stats, LicensePack.AdvancedPack, CommandType.PCD_NONE),

                new FunctionSetup(eNCGFunctions.Position_Rot_Axes_For_Meas,LicensePack.AdvancedPack, CommandType.PCD_MOVE_ROTARY_AXES, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Wrist_Head_Calibration,LicensePack.AdvancedPack, CommandType.PCD_WRIST_CALIBRATION, eFunctionCategory.eExtraAxis | eFunctionCategory.eLicOnly),

                new FunctionSetup(eNCGFunctions.Move_To_Cylinder_Clearance_Plane, LicensePack.AdvancedPack, CommandType.PCD_Cylinder_Clearance_Plane, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Set_WKO_To_Mid_Point, LicensePack.BasicPack, CommandType.PCD_Set_One_Axis_To_Mid_Point),
                new FunctionSetup(eNCGFunctions.Measure_Skew_Point, LicensePack.AdvancedPack, CommandType.PCD_Skewed_Point),
                new FunctionSetup(eNCGFunctions.Measure_Skew_Plane, LicensePack.AdvancedPack, CommandType.PCD_NONE),
                new FunctionSetup(eNCGFunctions.Extra_Command, LicensePack.BasicPack, CommandType.PCD_Select_Work_Offset),
                new FunctionSetup(eNCGFunctions.Extra_Command, LicensePack.BasicPack, CommandType.PCD_Update_Work_Offset_With_Features),
                new FunctionSetup(eNCGFunctions.Extra_Command, LicensePack.BasicPack, CommandType.PCD_Select_Spindle),

                new FunctionSetup(eNCGFunctions.Set_WKO_For_Rot_Axes_With_MidPoint, LicensePack.AdvancedPack, CommandType.PCD_Set_Rotary_Axis_With_KeyWay, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Set_WKO_For_Rot_Axes_With_Key, LicensePack.AdvancedPack, CommandType.PCD_Set_Rotary_Axis_With_Key, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Set_WKO_For_Rot_Axes_With_Flat, LicensePack.AdvancedPack, CommandType.PCD_Set_Rotary_Axis_With_Flat, eFunctionCategory.eExtraAxis),
                new FunctionSetup(eNCGFunctions.Measure_Flat, LicensePack.AdvancedPack, CommandType.PCD_Flat),
                new FunctionSetup(eNCGFunctions.Measure_Curve3D,LicensePack.AdvancedPack,CommandType.PCD_Curve3D,eFunctionCategory.eMeasure3DCurve),
            });
        }

        ///<summary>
        ///Determine a function whether can be enabled
        ///</summary>
        public static Boolean IsLicensedFunction(eNCGFunctions efunc, LicensePack licInfo)
        {
            Boolean bEnabled = false;

            // A function is enabled if any of its rows passes both the category test and the pack
            // test. A function with no row is disabled.
            foreach (FunctionSetup func in m_funcList)
            {
                if (func.FunctionType == efunc)
                {
                    // The pack test compares enum values, so the pack given must not be below the
                    // row's Level. For example, Measure_Plane needs AdvancedPack, so BasicPack is
                    // refused.
                    if (IsLicensedCategory(func.CategoryType) && licInfo >= func.Level)
                    {
                        bEnabled = true;                        
                        break;
                    }
                }
            }

            return bEnabled;
        }

        ///<summary>
        ///Determine a command type whether can be executed
        ///</summary>
        public static Boolean IsLicensedCommandType(CommandType type, LicensePack licinfo)
        {
            // Unlike IsLicensedFunction, a command type that appears in no row is allowed, so only
            // listed commands can be refused.
            Boolean bEnabled = false;

            Boolean bFound = false;
            foreach (FunctionSetup func in m_funcList)
            {
                if (func.CmdType == type)
                {
                    bFound = true;
                    // Rows sharing a command type are tried in turn. Under BasicPack, the
                    // AdvancedPack row for PCD_Update_Work_Offset_With_Features fails, but the
                    // later BasicPack Extra_Command row passes, so the command is enabled.
                    // Likewise, PCD_NONE passes through Execute_Program.
                    if (IsLicensedCategory(func.CategoryType) && licinfo >= func.Level)
                    {
                        bEnabled = true;                        
                        break;
                    }
                }
            }

            if (!bFound)
            {
                bEnabled = true;
            }

            return bEnabled;
        }

        /// <summary>
        /// Checks against the current FunctionLevel, which starts at AdvancedPack.
        /// </summary>
        public static Boolean FunctionEnabled(eNCGFunctions efunc)
        {
            return IsLicensedFunction(efunc, FunctionLevel);
        }

        public static Boolean CommandTypeEnabled(CommandType eType)
        {
            return IsLicensedCommandType(eType, FunctionLevel);
        }

        public static LicensePack FunctionLevel
        {
            get { return m_functionLevel; }
            set
            {
                // The stored value decides every later FunctionEnabled and CommandTypeEnabled
                // result.
                m_functionLevel = value;              
                String mes = String.Empty;                
                if (value == LicensePack.BasicPack)
                    mes = StringRes.OPT_LIC_POWER_BASIC;
                else if (value == LicensePack.AdvancedPack)
                    mes = StringRes.OPT_LIC_POWER_ADVANCED;
                else if (value == LicensePack.CategoryModule)
                    mes = StringRes.OPT_LIC_CATEGORY_MODULE;
            }
        }

        /// <summary>
        /// Leaves no categories, so afterwards only rows flagged eBasic3Axis pass
        /// IsLicensedCategory until AddLicensedCategory is called.
        /// </summary>
        public static void ResetCategoryList()
        {
            m_LicensedCategory.Clear();
        }

        /// <summary>
        /// No duplicate check is made.
        /// </summary>
        public static void AddLicensedCategory(eFunctionCategory type)
        {
            m_LicensedCategory.Add(type);
        }

        /// <summary>
        /// The test runs in three steps. First, the kinematics-setup-only mode, when eKineSetupOnly
        /// is in the list. Next, an automatic pass for rows flagged eBasic3Axis. Last, a bitwise
        /// overlap with any licensed category.
        /// </summary>
        public static bool IsLicensedCategory(eFunctionCategory type)
        {
            Boolean bOnlyKine = false;
            foreach (var category in m_LicensedCategory)
            {
                if (category == eFunctionCategory.eKineSetupOnly)
                {
                    bOnlyKine = true;
                    break;
                }
            }
            // In this mode any row flagged eLicOnly passes at once. For example,
            // Calibrate_Rot_Axes_In_Table (eExtraAxis | eLicOnly) passes even without eExtraAxis
            // licensed.
            if (bOnlyKine)
            {
                var flag = ((uint)type) & ((uint)eFunctionCategory.eLicOnly);
                if (flag != 0)
                {
                    return true;
                }
                else
                {
                    // A count of one means eKineSetupOnly is the only entry. Then every row
                    // without eLicOnly is refused, including eBasic3Axis rows, so
                    // Define_Local_Coord (eExtraAxis) returns false. With more entries, the normal
                    // checks below still apply.
                    Boolean bOnly3Axis = (1 == m_LicensedCategory.Count);
                    if (bOnly3Axis)
                    {
                        return false;
                    }
                }
            }

            // The category is treated as bit flags. Any row carrying the eBasic3Axis bit passes
            // whatever categories are licensed.
            if ((type & eFunctionCategory.eBasic3Axis) != 0)
                return true;

            // Any shared bit is enough. For example, Distance_Between_Axes (eKinematicsAnalysis)
            // passes with the default list, because eKinematicsAnalysis is in it.
            foreach (var category in m_LicensedCategory)
            {
                if ((type & category) != 0)
                    return true;
            }
            return false;
        }

        #region Installation behaviour
        private static IOEMBehavior _oemBehavior = null;

        /// <summary>
        /// Names that depend on the machine builder (product name, data file name); created on
        /// first use.
        /// </summary>
        public static IOEMBehavior OEMBehavior
        {
            get
            {
                if (_oemBehavior == null)
                    _oemBehavior = new InstallationBehavior();
                return _oemBehavior;
            }
        }

        /// <summary>
        /// Whether a licensed session is running: the application is running and at least one
        /// licensed category has been granted. The result is also returned.
        /// </summary>
        public static bool IsLicenseRunning(ref bool sessionAllowed)
        {
            sessionAllowed = gAppRunning && m_LicensedCategory.Count > 0;
            return sessionAllowed;
        }

        /// <summary>
        /// Element names of the report format XML, indexed by (int)XML_ELEMENTS.
        /// </summary>
        public static readonly string[] XMLELEMENTS = new string[] { "Rows", "Columns" };

        /// <summary>
        /// Attribute names of the report format XML, indexed by (int)XML_ATTRIBS.
        /// </summary>
        public static readonly string[] XMLATTRIBS = new string[] { "Visible", "Index" };
        #endregion
    }
}
