/*
 * Sets up and holds the licensing state for the whole process in static fields, so every instance
 * and every static helper shares one MemSystem, LicenseRequest, LicenseManager and
 * LicenseValidation. The caller sets MemSystemFileFullPath and LicenseFilePath, runs one of the
 * Init methods, then calls the static checks, which read that shared state and return false plus
 * an error message rather than throw. Installation time goes through the registry encrypted with
 * the class GUID string, and the MemSystem file keeps its own created, last-visit, trial and popup
 * values to compare against it. ResetLicensing copies the loaded level and feature list into
 * NCGUtility after a load or check.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using Utilities;
using Utilities.License;
using LogFileOutput = Utilities.LogFileOutput;
using GlobalResource;

using LicenseModelLib.Forms;

namespace LicenseModelLib
{
    /// <summary>
    /// The Guid attribute is read back through typeof(LicenseModel).GUID as the prefix key for
    /// every helper object and for registry encryption, so changing it makes existing registry data
    /// and mem files unreadable to this code.
    /// </summary>
    [Guid("B05189C7-D651-41EF-B918-6D2EEEBDACD4")]
    public class LicenseModel
    {
        #region Private Member

        private static MemSystem _memsysObj = null;
        private static LicenseRequest _request = null; // the class used to collect licensing information and to save request file.
        private static LicenseManager _licMgr = null;  // the class used to save the license file.
        /// <summary>
        /// Assigned only by InitMoriModel and InitBaseModel; until one of them runs,
        /// CheckSystemTime, CheckDemoTime, ValidateMachineNumber, ValidateKeyCode, ValidateInstall
        /// and ValidateSystemTime all return false.
        /// </summary>
        private static LicenseValidation _licValidation = null;

        /// <summary>
        /// Holds the time the type was first initialised until SetApplicationInfo replaces it with
        /// the real build time.
        /// </summary>
        public static DateTime _BuildDate = DateTime.Now;
        public static string _AppVersion;
        public static string _BuildNumber;

        /// <summary>
        /// Read when a MemSystem is built in an Init method, so MemSystemFileFullPath must be set
        /// before InitRequestModel, InitMoriModel or InitBaseModel for the object to point at the
        /// right file.
        /// </summary>
        internal static string _memsysFullPath = string.Empty;
        internal static string _licenseFullPath = string.Empty;

        #endregion

        #region Constructor

        // constructor
        public LicenseModel()
        {
        }

        /// <summary>
        /// Init license request model to generate the license request file. 
        /// </summary>
        public void InitRequestModel()
        {
            // do init
            bool bRet = true;
            // The uppercase GUID string is the shared key; ReadInstalledTime and WriteRegistryTime
            // build the same value, so all of them stay in step.
            string prefix = typeof(LicenseModel).GUID.ToString().ToUpper();
            _memsysObj = new MemSystem(prefix, _memsysFullPath);
            // Load and SaveAsFile are the pair used here, while the demo and base models use
            // MappsLoad and MappsSave; on a failed load the file is written back from whatever
            // state the new object holds.
            bRet = _memsysObj.Load();
            if (!bRet) // something is wrong with the file
                _memsysObj.SaveAsFile();
            _request = new LicenseRequest(prefix);
            _licMgr = new LicenseManager(prefix);
        }

        /// <summary>
        /// Init a license model with default values for the demo edition
        /// </summary>
        public void InitMoriModel()
        {
            // Every Init method replaces the static _licMgr, so the last one called decides the
            // level and feature list that ResetLicensing applies.
            string prefix = typeof(LicenseModel).GUID.ToString().ToUpper();
            _licMgr = new LicenseManager(prefix);
            // Only nPro and nBasicCreation get their feature list applied by ResetLicensing, so
            // the two categories added here reach NCGUtility while the base model's empty list
            // does not.
            _licMgr._licenseStruct._LicenseLevel = LicensePack.AdvancedPack;
            _licMgr._licenseStruct._FuncList.Add(eFunctionCategory.ePostProcessing);
            _licMgr._licenseStruct._FuncList.Add(eFunctionCategory.eSimulation);
            _licMgr._licenseStruct._LicMethod = LicensingMethod.eDemoType;
            _licMgr._licenseStruct._upgradeDays = 90;
            _licValidation = new LicenseValidation();

            // The result of MappsLoad is not checked, so a missing mem file leaves the object as
            // constructed.
            _memsysObj = new MemSystem(prefix, _memsysFullPath);
            bool bRet = _memsysObj.MappsLoad();
        }

        /// <summary>
        /// Init a license model with default values for NX.Base
        /// </summary>
        public void InitBaseModel()
        {
            string prefix = typeof(LicenseModel).GUID.ToString().ToUpper();
            _licMgr = new LicenseManager(prefix);
            // With level nBase, ResetLicensing clears the category list and adds nothing back.
            _licMgr._licenseStruct._LicenseLevel = LicensePack.BasicPack;
            _licMgr._licenseStruct._LicMethod = LicensingMethod.eFullLicenseType;
            _licMgr._licenseStruct._isUpgradeWithDays = false;
            _licValidation = new LicenseValidation();

            _memsysObj = new MemSystem(prefix, _memsysFullPath);
            _memsysObj.MappsLoad();
        }

        /// <summary>
        /// Read installed date/time from local machine  -> registry/files
        /// </summary>
        /// <returns>true if done</returns>
        public static bool ReadInstalledTime(out DateTime dtInstalled)
        {
            // On a registry failure the method returns false with dtInstalled still at the init
            // value.
            dtInstalled = GlobalConstParameters.DateTime_InitValue;
            bool bRet = false;
            string prefix = typeof(LicenseModel).GUID.ToString().ToUpper();
            string strReg = String.Empty;

            // read installed date from registry first
            bRet = NCGUtility.RegistryServiceInstance.ReadInstallationInfo(out strReg);
            if (!bRet)
            {
                // read information error or the corresponding registry key not exist
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error,"[Licensing] Failed to read install information.");
                return false;
            }
            else
            {
                // Decrypting with the same prefix that WriteRegistryTime encrypts with is what
                // lets a stored time round-trip.
                strReg = CryptoHelper.Decrypt(strReg, prefix);
                System.Globalization.DateTimeStyles style;
                style = System.Globalization.DateTimeStyles.None;
                // Parsing with the invariant culture matches the invariant ToString in
                // WriteRegistryTime, so the date reads back the same under any user locale; if
                // parsing fails, TryParse leaves dtInstalled at DateTime.MinValue, not the init
                // value.
                bRet = DateTime.TryParse(strReg, CultureInfo.InvariantCulture, style, out dtInstalled);
                if (!bRet)
                {
                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error, "[Licensing] Failed to parse the installed date time.");
                }
                return bRet;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the request and manager objects without a MemSystem or a LicenseValidation, so
        /// the mem-file helpers and validation wrappers do nothing useful after this call alone.
        /// </summary>
        public void InitLicenseModel()
        {
            // do init
            string prefix = typeof(LicenseModel).GUID.ToString().ToUpper();
            _request = new LicenseRequest(prefix);
            _licMgr = new LicenseManager(prefix);
        }

        /// <summary>
        /// Set version information for license/registry hash.
        /// </summary>
        /// <param name="appVer"></param>
        /// <param name="buildNumber"></param>
        /// <param name="buildTime"></param>
        public void SetApplicationInfo(string appVer, string buildNumber, DateTime buildTime)
        {
            // These values only live in static fields, so they apply to every LicenseModel
            // instance and are overwritten by the next call.
            _AppVersion = appVer;
            _BuildNumber = buildNumber;
            _BuildDate = buildTime;
        }

        /// <summary>
        /// Returns null until an Init method that builds a MemSystem has run; UpdateMemFile uses
        /// this result without checking it.
        /// </summary>
        internal static MemSystem get_MemsysObj()
        {
            return _memsysObj;
        }
        /// <summary>
        /// Get Interface pointer to provide licensing related information.
        /// </summary>
        /// <returns></returns>
        public static LicenseRequest get_LicReqObj()
        {
            return _request; // pointer to LicenseRequest Object
        }

        /// <summary>
        /// Get Interface pointer to provide licensing related information.
        /// </summary>
        /// <returns></returns>
        public static LicenseManager get_LicMgrObj()
        {
            return _licMgr; //pointer to LicenseManager Object
        }

        /// <summary>
        /// Set full path of mem system file.
        /// </summary>
        public static string MemSystemFileFullPath
        {
            // The setter both stores the path for future Init calls and redirects an existing
            // MemSystem, so it can be called before or after initialisation.
            set
            {
                _memsysFullPath = value;
                if (_memsysObj != null)
                {
                    _memsysObj.MemSystemFileFullPath = value;
                }
            }
        }

        /// <summary>
        /// Set full path of license file we want to validate.
        /// </summary>
        public static string LicenseFilePath
        {
            get { return _licenseFullPath; }
            set
            {
                _licenseFullPath = value;
            }
        }

        /// <summary>
        /// Validate license file for specified path.
        /// </summary>
        /// <returns></returns>
        public static bool ValidateLicense(out string errMsg)
        {
            bool bRet = false;

            // When the file is missing, _licMgr is not touched and the previously loaded licence
            // state stays in effect.
            if (File.Exists(_licenseFullPath))
            {
                // load license and do validation
                bRet = _licMgr.LoadLicense(_licenseFullPath);
                // A load failure only sets the message; the level and categories in NCGUtility are
                // left as they were.
                if (!bRet)
                {
                    errMsg = StringRes.LIC_BAD_FORMAT_REQUEST_NEW;
                }
                else
                {
                    // do validation
                    LicenseValidation checker = new LicenseValidation();
                    // The LicenseValidation created here is separate from the shared
                    // _licValidation, so this check does not depend on which Init method ran.
                    bRet = checker.ValidateLicense(out errMsg);

                    // reset global variable and licensing
                    NCGUtility.FunctionLevel = _licMgr._licenseStruct._LicenseLevel;
                    ResetLicensing();
                }
            }
            else
            {
                // license file is missing
                errMsg = StringRes.LIC_MSG_LIC_REQUIRED;
            }
            // result in debug form
            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error, "[Licensing] {0}.", errMsg);
            // errMsg is written to the log at error level on every path, including success, where
            // it carries whatever the validator returned.
            return bRet;
        }

        /// <summary>
        /// Show starting dialog to do licensing.
        /// </summary>
        /// <returns>
        /// Button Id clicked.
        /// </returns>
        public DialogResult StartLicensing()
        {
            // The form's DialogResult is returned unchanged; Abort, Yes and No each dispose the
            // form before returning.
            UserRegisterForm userReg = new UserRegisterForm();
            System.Windows.Forms.DialogResult result = userReg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.Abort)
            {
                userReg.Dispose();
            }
            else
            {
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    userReg.Dispose();
                }
                else
                {
                    if (result == System.Windows.Forms.DialogResult.No)
                    {
                        userReg.Dispose();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Show dialog to do setting for certified machines. 
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult ShowKeyCodeDialog(string msg, out string errMsg)
        {
            errMsg = String.Empty;
            // errMsg is always returned empty; the caller learns the outcome only from the
            // DialogResult.
            Form_KeyCode dlg = new Form_KeyCode(msg);

            System.Windows.Forms.DialogResult res = dlg.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.Cancel)
            {
                dlg.Dispose();
            }
            return res;
        }

        /// <summary>
        /// Update Trial Times in mem system file.
        /// </summary>
        /// <param name="usedTimes"></param>
        public static void UpdateTrialCounter(int usedTimes)
        {
                // With no MemSystem loaded the new count is dropped without any signal to the
                // caller.
                if (_memsysObj != null)
                {
                    _memsysObj._LicTrialCounter = usedTimes;
                    _memsysObj.SaveAsFile();
                }
        }

        /// <summary>
        /// Get current trial times which exported from mem system.
        /// </summary>
        /// <returns></returns>
        public static int get_TrialCounter()
        {
            // A zero result cannot tell "no trials used" apart from "no MemSystem loaded".
            if (_memsysObj != null)
            {
                return _memsysObj._LicTrialCounter;
            }
            return 0;
        }
        /// <summary>
        /// Check to see if user has clock back the system time.
        /// </summary>
        /// <param name="dtInstalled">installed datetime read from local machine</param>
        /// <param name="errMsg">error message in string format</param>
        /// <param name="memTime">system time of MemSystem file</param>
        /// <returns>
        /// 1)FALSE: error or system time is not right
        /// 2)TRUE: no error happens or system time is great than the datetime
        /// </returns>
        public static bool CheckSystemTime(DateTime dtInstalled, out string errMsg, out DateTime memTime)
        {
            // memTime starts at the init value, so a result still at that value after the inner
            // check means no mem time was reported.
            errMsg = String.Empty;
            memTime = GlobalConstParameters.DateTime_InitValue;
            if (_licValidation != null)
            {
                // verify to see it system date/time of current machine was modified
                _licValidation.CheckSystemTime(dtInstalled, out errMsg, out memTime);
                DateTime dtInit = GlobalConstParameters.DateTime_InitValue;
                // Returns false when the inner check reported a mem time later than the init value
                // or any message; for example, memTime left at the init value with an empty errMsg
                // gives true.
                if (memTime.CompareTo(dtInit) > 0 || !String.IsNullOrEmpty(errMsg))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// To see if user's machine exceeds the daysDemo.
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="dtInstalled"></param>
        /// <returns>
        /// 1)FALSE: something is wrong with time
        /// 2)TRUE: demo time should be said "goodbye"
        /// </returns>
        public static bool CheckDemoTime(DateTime dtInstalled, out string errMsg, bool bReset, out bool needQuit)
        {
            // The return value and needQuit come straight from LicenseValidation.CheckDemoTime, so
            // the caller must look at needQuit as well as the result.
            errMsg = String.Empty;
            needQuit = false;
            if (_licValidation != null)
            {
                // start checking demo time at first
                bool bRet = _licValidation.CheckDemoTime(dtInstalled, out errMsg, out needQuit);
                // Passing bReset reapplies the current level and categories to NCGUtility after
                // the check, whatever its result.
                if (bReset)
                    ResetLicensing();
                return bRet;
            }
            return false;
        }

        /// <summary>
        /// To Check to see if file is corrupted or user changes it manually.
        /// </summary>
        /// <returns></returns>
        public static bool ValidateMachineNumber(out string errMsg)
        {
            // Passes straight to the shared validator; only the missing-validator case is decided
            // here.
            errMsg = String.Empty;
            if (_licValidation != null)
            {
                return _licValidation.ValidateLicenseByMacchineNumber(out errMsg);
            }
            return false;
        }

        /// <summary>
        /// To Check to see if user key code is correct for certified machines.
        /// </summary>
        /// <returns></returns>
        public static bool ValidateKeyCode(out string errMsg, bool bReset)
        {
            // Same pattern as CheckDemoTime: the validator decides, and bReset only controls
            // whether NCGUtility is refreshed afterwards.
            errMsg = String.Empty;
            if (_licValidation != null)
            {
                bool bRet = _licValidation.ValidateKeyCode(out errMsg);
                if (bReset)
                    ResetLicensing();
                return bRet;
            }
            return false;
        }

        /// <summary>
        /// To Check to see if installed time in registry should be corrected.
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static bool ValidateInstall(out string errMsg, bool bReset)
        {
            // bReset refreshes NCGUtility from _licMgr after the install check even when it fails.
            errMsg = String.Empty;
            if (_licValidation != null)
            {
                bool bRet = _licValidation.ValidateInstall(out errMsg);
                if (bReset)
                    ResetLicensing();
                return bRet;
            }
            return false;
        }

        /// <summary>
        /// To verify to see if user changes the system date/time of this machine.
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns>
        /// 1)FALSE: not so good
        /// 2)TRUE: things are great
        /// </returns>
        public static bool ValidateSystemTime(out string errMsg)
        {
            // No reset happens here, unlike the key-code and install checks, so NCGUtility keeps
            // its current level.
            errMsg = String.Empty;
            if (_licValidation != null)
            {
                return _licValidation.ValidateSystem(out errMsg);
            }
            return false;
        }

        /// <summary>
        /// To Check to see if key code has exactly format.
        /// </summary>
        /// <returns></returns>
        public static bool LoadBeforeValidation(out string errMsg)
        {
            // With no LicenseManager the method skips every step and returns true with an empty
            // message.
            errMsg = String.Empty;
            if (_licMgr != null)
            {
                string keyCode;
                // LoadFile supplies the stored encrypted key code; a false result means the file
                // could not be read back.
                bool bRet = _licMgr.LoadFile(out keyCode);
                if (bRet)
                {
                    // to see if we could decrypt key code correctly
                    string decCode = string.Empty;
                    // Decryption writes _randomVal and _serialNumber on the shared manager through
                    // ref, so they change even when the later format check fails.
                    bRet = CryptoHelper.DecryptKeyCode(keyCode, out _licMgr._randomVal, 
                        out _licMgr._serialNumber, out decCode);
                    if (!bRet)
                    {
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error, "[Licensing] Failed to decrypt the key code.");
                        errMsg = GlobalResource.StringRes.MSG_LIC_CODE_INVALID;
                        return false;
                    }

                    // Both a failed decrypt and a failed format check give the same
                    // MSG_LIC_CODE_INVALID message; only the log line tells them apart.
                    bRet = _licMgr.LoadKeyCode(decCode); // verify key code format
                    if (!bRet)
                    {
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error,"[Licensing] Failed to load the key code.");
                        errMsg = GlobalResource.StringRes.MSG_LIC_CODE_INVALID;
                        return false;
                    }
                }
                else
                {
                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error,"[Licensing] License file is missing or corrupted.");
                    errMsg = GlobalResource.StringRes.MSG_LIC_FILE_CORRUPTED; // license reload error
                    return false;
                }
            }
            // Reached on success and also when _licMgr is null.
            return true;
        }

        /// <summary>
        /// To Check to see if key code has exactly format.
        /// NOTES: NO need to load from local machine.
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static bool LoadEncryptedKeyCode(string keyCode, out string errMsg)
        {
            // Takes the encrypted code from the caller, for example text typed into the key-code
            // dialog, instead of reading it from the licence file.
            bool bRet = false;
            errMsg = String.Empty;
            // Exceptions are caught and bRet is returned as it stood when the exception was
            // thrown.
            try
            {
                if (_licMgr != null)
                {
                    // to see if we could decrypt key code correctly
                    string decCode = string.Empty;
                    // As in LoadBeforeValidation, a successful decrypt overwrites the manager's
                    // random value and serial number before the format is checked.
                    bRet = CryptoHelper.DecryptKeyCode(keyCode, out _licMgr._randomVal,
                        out _licMgr._serialNumber, out decCode);
                    if (!bRet)
                    {
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error, "[Licensing] Failed to decrypt the key code.");
                        errMsg = GlobalResource.StringRes.MSG_LIC_CODE_INVALID;
                        return false;
                    }

                    bRet = _licMgr.LoadKeyCode(decCode); // verify key code format
                    if (!bRet)
                    {
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error, "[Licensing] Failed to load the key code.");
                        errMsg = GlobalResource.StringRes.MSG_LIC_CODE_INVALID;
                        return false;
                    }
                }
                // Also reached when _licMgr is null, so a missing manager gives true.
                bRet = true;
            }
            catch (System.Exception)
            {
            }
            return bRet;
        }

        /// <summary>
        /// Update registry with current data/time for demo purpose.
        /// </summary>
        public static bool WriteRegistryTime(DateTime dt)
        {
            // Writes the time that ReadInstalledTime later reads, so the encoding and key here
            // must stay in step with it.
            bool bRet = false;

            try
            {
                // The invariant general format keeps whole seconds only, so a time read back can
                // differ from dt by less than one second.
                string strData = dt.ToString(CultureInfo.InvariantCulture);
                string prefix = typeof(LicenseModel).GUID.ToString().ToUpper();
                // Any exception from encryption or the registry write is caught and reported as
                // false.
                strData = CryptoHelper.Encrypt(strData, prefix);
                NCGUtility.RegistryServiceInstance.WriteRegistryInfo("InstallInfo", strData);
                bRet = true;
            }
            catch (System.Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Update the memory file.
        /// </summary>
        /// <returns></returns>
        public static bool WriteSystemFile(DateTime dt)
        {
            // A null _memsysObj throws inside the try and is reported as false, like any I/O
            // error.
            bool bRet = false;
            try
            {
                // An empty path returns false before any directory work.
                if (string.IsNullOrEmpty(_memsysFullPath))
                    return bRet;

                // Only the folder is created here; the file itself is written by MappsSave. For
                // "C:\Data\mem.sys" the folder "C:\Data" is created if absent, and a path with no
                // backslash makes Substring throw, which becomes false.
                if (!File.Exists(_memsysFullPath))
                {
                    // create mem system file here
                    string strDir = _memsysFullPath.Substring(0, _memsysFullPath.LastIndexOf("\\"));
                    if (!Directory.Exists(strDir))
                        Directory.CreateDirectory(strDir);
                }

                // Only the created time is set; last-visit, trial count and popup flag are saved
                // with their current in-memory values.
                _memsysObj._sysCreated = dt;
                _memsysObj.MappsSave();
                bRet = true;
            }
            catch (System.Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Reset current licensing, after some operation, usually.
        /// </summary>
        public static void ResetLicensing()
        {
            // reset licensing level first
            if (NCGUtility.FunctionLevel != _licMgr._licenseStruct._LicenseLevel)
            {
                // Throws if no Init method has created _licMgr, because the level is read from it
                // without a check.
                NCGUtility.FunctionLevel = _licMgr._licenseStruct._LicenseLevel;
            }
            // add licensed categories
            NCGUtility.ResetCategoryList();
            // The category list was just cleared, so any level other than nPro or nBasicCreation
            // ends with no licensed categories.
            if (_licMgr._licenseStruct._LicenseLevel == LicensePack.AdvancedPack
                    || _licMgr._licenseStruct._LicenseLevel == LicensePack.CategoryModule)
            {
                if (_licMgr._licenseStruct._FuncList.Count > 0)
                {
                    // Adds each feature in list order; a feature listed twice is passed to
                    // AddLicensedCategory twice.
                    for (int nCount = 0; nCount < _licMgr._licenseStruct._FuncList.Count; nCount++)
                    {
                        NCGUtility.AddLicensedCategory(_licMgr._licenseStruct._FuncList[nCount]);
                    }
                }
            }
        }

        /// <summary>
        /// Get machine serial number
        /// </summary>
        /// <returns></returns>
        public static bool GetMachineSerialNumber(out string serialNumber)
        {
            // The serial number comes from InfoManager, not from the value decrypted into
            // _licMgr._serialNumber.
            return (InfoManager.GetMachineSerialNumber(out serialNumber));
        }

        /// <summary>
        /// Update mem file in memory.
        /// </summary>
        /// <returns></returns>
        public static bool UpdateMemFile(DateTime dtNow)
        {
            // The mem file is reloaded first so the fields not set below keep their stored values
            // when it is saved again.
            MemSystem memSystemObj = LicenseModel.get_MemsysObj();

            // This load result is overwritten by the next call; the method returns only whether
            // the registry time was read.
            bool bRet = memSystemObj.MappsLoad();
            DateTime dtRead = GlobalConstParameters.DateTime_InitValue;
            // read the installed date and save it into mem system
            bRet = LicenseModel.ReadInstalledTime(out dtRead);
            if (bRet)
            {
                // When the registry time reads back, it replaces the created time in the file, so
                // the registry wins over a differing stored value.
                if (!memSystemObj._sysCreated.Equals(dtRead))
                    memSystemObj._sysCreated = dtRead;
                memSystemObj._sysLastVisit = dtNow;
            }
            else
            {
                // have to set value into mem file
                memSystemObj._sysCreated = dtNow;
                // Without a readable registry time, both created and last-visit become dtNow,
                // which restarts the stored install time at the current time.
                memSystemObj._sysLastVisit = dtNow;
            }
            // save it
            memSystemObj.MappsSave();
            // True means the registry time was read; the result of MappsSave is not reported.
            return bRet;
        }

        /// <summary>
        /// fetch license info from memory
        /// </summary>
        /// <returns></returns>
        public static LicenseStruct GetLicenseInfo()
        {
            // Returns the manager's own LicenseStruct, so changes made by the caller act on the
            // live licence state.
            if (_licMgr != null)
                return _licMgr._licenseStruct;

            return null;
        }

        /// <summary>
        /// To see if window popup is enabled, for demo person.
        /// </summary>
        /// <returns>
        /// TRUE: Enabled
        /// FALSE: Disabled
        /// </returns>
        public static bool IsWindowPopupEnabled()
        {
            // Reloads the mem file on every call, so the answer follows the last value saved
            // rather than the in-memory one.
            if (_memsysObj != null)
            {
                if (_memsysObj.MappsLoad())
                {
                    // Any positive stored value counts as enabled; SetWindowPopup writes only 1 or
                    // 0.
                    if (_memsysObj._popWindow > 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// To set a status told user to show Window popup window.
        /// </summary>
        /// <returns>
        /// TRUE: Enable window popup
        /// FALSE: Do not popup window
        /// </returns>
        public static bool SetWindowPopup(bool bEnabled)
        {
            if (_memsysObj != null)
            {
                // The flag is stored as 1 or 0, and the return value is the save result, not the
                // flag.
                _memsysObj._popWindow = (bEnabled) ? 1 : 0;
                return _memsysObj.MappsSave();
            }

            return false;
        }
        #endregion
    }
}
