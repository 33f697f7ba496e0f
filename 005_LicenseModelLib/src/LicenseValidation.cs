/*
 * Decides at start-up and at installation whether the installed licence may run at its level, and
 * lowers it to the basic pack when it may not. ValidateLicense is the start-up path. It checks the
 * hardware string and loads the system file, then compares the stored and licence generation times
 * to detect a first run or a newly imported licence. After that it runs CheckSystemFile and
 * CheckLicenseMode, then ShowOptions and a final save. The install-time methods use
 * ReadInstalledTime, ValidateTime and the licence's own creation time, and their failures go
 * through FailValidation. All methods share the LicenseManager and MemSystem objects taken from
 * LicenseModel, and they report everything as lines posted to NCGUtility.InfoManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Utilities;
using Utilities.License;
using Utilities.LogFileOutput;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;

namespace LicenseModelLib
{
    /// <summary>
    /// Keeps no state of its own apart from the licence manager and system-file objects read from
    /// LicenseModel when an instance is created, so every change made here lands on those shared
    /// objects.
    /// </summary>
    class LicenseValidation
    {
        /// <summary>
        /// Holds the data decoded from the licence: hardware string, generation time, serial
        /// number, random value and the LicenseStruct with method, level, periods and option list.
        /// FailValidation and ValidateLicense use this field, while ValidateLicenseByMacchineNumber
        /// and ValidateKeyCode read LicenseModel.LicMgrObj again into a local of the same name.
        /// </summary>
        private LicenseManager _licMgrObj = LicenseModel.get_LicMgrObj(); 
        /// <summary>
        /// Holds the state persisted on this PC: creation time, last visit, activation date, stored
        /// licence generation time, trial type and trial counter. ValidateTime reassigns it from
        /// LicenseModel.MemsysObj before loading.
        /// </summary>
        private MemSystem _memSysObj = LicenseModel.get_MemsysObj();                       

        internal LicenseValidation()
        { 
        }

        #region  Common functions 

        /// <summary>
        /// Passes only when the hardware string produced now by InfoManager compares equal to the
        /// one recorded in the licence. On a mismatch it logs and returns false, and
        /// ValidateLicense then stops at once with LIC_MSG_PC_NOT_MATCH.
        /// </summary>
        private bool ValidatePCInfo()
        {
            bool bPass = false;
            string newPC = InfoManager.GetHardwareInformation();

            if (newPC.CompareTo(_licMgrObj._pcInfo) == 0)
            {
                bPass = true;
            }
            else
            {
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Target PC doesn't match.");
            }

            return bPass;
        }

        // Validate License Time And trial Count
        private bool CheckSystemFile(out string errMsg)
        {
            // Passes only when the licence's system-file creation time equals the one loaded from
            // the system file and the last-visit stamp does not lie after the current UTC time.
            // Either failure returns MSG_SYS_FILE_CHANGED, and nothing is saved.
            errMsg = string.Empty;
            // Check existence of system file. Combine the check for library version
            if (_licMgrObj._sysCreated.CompareTo(_memSysObj._sysCreated) != 0
                || DateTime.UtcNow.Subtract(_memSysObj._sysLastVisit).Minutes < 0)
            {
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The created time of system file doesn't match.");
                // Re-tests the future-visit condition only to tell the two causes apart in the
                // log; the returned message is the same for both.
                if(DateTime.UtcNow.Subtract(_memSysObj._sysLastVisit).Minutes < 0)
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The last visit to system file shouldn't be later than the current time.");
                errMsg = StringRes.MSG_SYS_FILE_CHANGED;

                return false;
            }
            else
            {
                // Saving on success writes to disk any in-memory changes ValidateLicense made
                // before this call, such as a new generation time, activation date or reset trial
                // counter.
                _memSysObj.SaveAsFile();
                return true;
            }
        }

        // Check Local system time with the expired time in regfile
        private bool CheckLocal(out string errMsg)
        {
            // Expiry is the system-file activation date plus the licence's _upgradeDays. For
            // example, an activation on 1 March with 30 days expires on 31 March at the same UTC
            // time of day, and from that minute the check fails with MSG_LICENSE_EXPIRED.
            bool bPass = true;
            errMsg = string.Empty;
            
            DateTime expiredTime = _memSysObj._sysLicActivatedFrom.AddDays(_licMgrObj._licenseStruct._upgradeDays);
            TimeSpan ts = expiredTime.Subtract(DateTime.UtcNow);

            // Check expire time
            if (bPass && ts.TotalMinutes <= 0)
            {
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Due time in system file is reached.");
                bPass = false;
                errMsg = StringRes.MSG_LICENSE_EXPIRED;
            }

            return bPass;
        }

        // Check license mode 
        //
        private bool CheckLicenseMode(bool bLicUpdated, out string errMsg)
        {
            // Posts status lines for the licence method to InfoManager and returns false only when
            // that method's period has run out. That means full licences past their upgrade
            // window, limited licences past _expiredUntil, count-limited trials at their allowed
            // count, and demos past activation plus _upgradeDays. Any other licence method posts
            // nothing and passes.
            bool bPass = true;
            errMsg = string.Empty;
            string seMessage = string.Empty;

            LicenseStruct context = _licMgrObj._licenseStruct;

            if (context._LicMethod == LicensingMethod.eFullLicenseType)
            {
                // Show information
                seMessage += StringRes.LIC_TYPE_FULL + "\n";
                // Every status line is both appended to seMessage and posted to InfoManager with
                // the same format and arguments, so the two stay in step.
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_FULL);

                // Free upgrade specified or 1 year
                if (context._isUpgradeWithDays)
                {
                    // With _isUpgradeWithDays the window is the licence's day count measured from
                    // the system-file activation date; otherwise it is a fixed year from that
                    // date.
                    seMessage += string.Format(StringRes.LIC_FMT_FREE_UPGRADE, context._upgradeDays) + "\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE, context._upgradeDays);
                    seMessage += string.Format(StringRes.LIC_FMT_EFFECTIVE_DATE,
                        _memSysObj._sysLicActivatedFrom.ToShortDateString()) + "\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_EFFECTIVE_DATE,
                        _memSysObj._sysLicActivatedFrom.ToShortDateString());

                    // Calculate what datetime
                    DateTime expireDate = _memSysObj._sysLicActivatedFrom.AddDays(context._upgradeDays);
                    // Days left are rounded up, so 0.2 days shows as 1. A span of -0.5 days ceils
                    // to 0, which still takes the days-left branch and shows 0; from -1 day on,
                    // the expired-from message appears instead.
                    TimeSpan ts = expireDate.Subtract(DateTime.UtcNow);
                    if (Convert.ToInt32(Math.Ceiling(ts.TotalDays)) < 0)
                    {
                        seMessage += string.Format(StringRes.MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM,
                            expireDate.ToShortDateString()) + "\n";
                        NCGUtility.InfoManager.AddInformation(StringRes.MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM,
                            expireDate.ToShortDateString());
                    }
                    else
                    {
                        seMessage += string.Format(StringRes.LIC_FMT_FREE_UPGRADE_LEFT,
                            Convert.ToInt32(Math.Ceiling(ts.TotalDays))) + "\n";
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE_LEFT,
                            Convert.ToInt32(Math.Ceiling(ts.TotalDays)));
                    }

                    // Check whether the free upgrade period has expired.
                    if (ts.TotalMinutes <= 0)
                    {
                        // Further check with build date
                        ts = expireDate.Subtract(LicenseModel._BuildDate);
                        // An upgrade window that has closed fails only if it also ended on or
                        // before LicenseModel._BuildDate. For example, a window ending 1 June
                        // passes with a build dated 15 May but fails with a build dated 10 June.
                        if (ts.TotalMinutes <= 0)
                        {
                            LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The free upgrade for full license has expired.");
                            bPass = false;
                            errMsg = StringRes.LIC_MSG_FREE_UPGRADE_EXPIRED;
                        }
                    }
                }
                else // One Year
                {
                    seMessage += StringRes.LIC_MSG_FREE_YEAR + "\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_MSG_FREE_YEAR);
                    seMessage += string.Format(StringRes.LIC_FMT_EFFECTIVE_DATE,
                        _memSysObj._sysLicActivatedFrom.ToShortDateString()) + "\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_EFFECTIVE_DATE,
                        _memSysObj._sysLicActivatedFrom.ToShortDateString());

                    // Calculate what datetime
                    DateTime expireDate = _memSysObj._sysLicActivatedFrom.AddYears(1);
                    // AddYears(1) keeps the calendar date, so an activation on 29 February expires
                    // on 28 February of the next year.
                    TimeSpan ts = expireDate.Subtract(DateTime.UtcNow);
                    seMessage += string.Format(StringRes.LIC_FMT_FREE_UPGRADE_LEFT,
                            Convert.ToInt32(Math.Ceiling(ts.TotalDays)))+"\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE_LEFT,
                            Convert.ToInt32(Math.Ceiling(ts.TotalDays)));

                    // RegUtility fills version through the ref argument with the build version
                    // recorded under eSoftwareBuildVersion; it starts as null before the call.
                    string version = null;
                    RegUtility.GetClassKeyValueData(RegUtility.RootValueNameEnum.eSoftwareBuildVersion, ref version);
                    if (ts.TotalMinutes <= 0)
                    {
                        // Once the year has passed, the running version may continue only if its
                        // string equals the recorded one or it is not newer by major.minor. With
                        // 3.2 recorded, 3.1, 3.2 and 2.9 pass, but 3.3 and 4.0 fail. GetVersion
                        // yields 0.0 for a missing or unparsable recorded version, so any running
                        // version above 0.0 is then refused unless the strings match.
                        int iTarMajorVersion;
                        int iTarMinorVersion;
                        int iRecorderMajorVersion;
                        int iRecorderMinorVersion;

                        // Get target version major part number and minor part number
                        GetVersion(LicenseModel._AppVersion, out iTarMajorVersion, out iTarMinorVersion);
                        /// Get recorded version
                        GetVersion(version, out iRecorderMajorVersion, out iRecorderMinorVersion);
                        /// Check whether it can be upgraded or it's the same version
                        bool bVerFree = (LicenseModel._AppVersion == version)
                            || iTarMajorVersion < iRecorderMajorVersion
                            || (iTarMajorVersion == iRecorderMajorVersion
                            && iTarMinorVersion <= iRecorderMinorVersion);

                        // Only the first two version fields count, so with 3.2 recorded a running
                        // 3.2.9 passes through the major.minor test.
                        if (!bVerFree)
                        {
                            LogFileOutput.Bugout.WriteFile(DebugLevels.Important,
                                "[Licensing] 1 Year Free upgrade period has expired. Target version: {0}, existing version: {1}",
                                LicenseModel._AppVersion, version);
                            bPass = false;
                            errMsg = StringRes.LIC_MSG_FREE_YEAR_EXPIRED;
                        }
                    }
                    else
                    {
                        // Save version if current version is updated
                        if (string.IsNullOrEmpty(version) || LicenseModel._AppVersion != version)
                        {
                            // While the year is still open, the registry value is rewritten
                            // whenever the running version differs from the stored one. The last
                            // version run inside the year therefore becomes the ceiling used after
                            // it.
                            RegUtility.SetClassKeyValueData(RegUtility.RootValueNameEnum.eSoftwareBuildVersion,
                                LicenseModel._AppVersion);
                        }
                    }
                }

                // The current version line is posted for both full-licence windows, after their
                // expiry text.
                seMessage += string.Format(StringRes.LIC_FMT_CURRENT_VERSION, LicenseModel._AppVersion) + "\n";
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_CURRENT_VERSION, LicenseModel._AppVersion);
            }
            else if (context._LicMethod == LicensingMethod.eExpiredType)
            {
                // Show information
                seMessage += StringRes.LIC_TYPE_LIMITED + "\n";
                // A limited licence takes its effective date from the licence generation time, not
                // from the system-file activation date used by the full and demo branches.
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_LIMITED);
                seMessage += string.Format(StringRes.LIC_FMT_EFFECTIVE_DATE,
                    _licMgrObj._licGenTime.ToShortDateString()) + "\n";
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_EFFECTIVE_DATE,
                    _licMgrObj._licGenTime.ToShortDateString());
                seMessage += string.Format(StringRes.LIC_FMT_EXPIRED_DATE,
                    context._expiredUntil.ToShortDateString()) + "\n";
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_EXPIRED_DATE,
                    context._expiredUntil.ToShortDateString());
                seMessage += string.Format(StringRes.LIC_FMT_LIMITED_VERSION,
                    LicenseModel._AppVersion) + "\n";
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_LIMITED_VERSION,
                    LicenseModel._AppVersion);

                // Check whether the free upgrade period has expired.
                TimeSpan ts = context._expiredUntil.Subtract(DateTime.UtcNow);
                // A limited licence passes until _expiredUntil is reached, measured in UTC. The
                // failure message names the running version and is also appended to the status
                // text.
                if (ts.TotalMinutes <= 0)
                {
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The Specified free upgrade date time for full license has expired.");
                    bPass = false;
                    errMsg = string.Format(StringRes.LIC_FMT_EXPIRED_FOR_VERSION, LicenseModel._AppVersion);
                    seMessage += errMsg;
                    NCGUtility.InfoManager.AddInformation(errMsg);
                }
            }
            else if (context._LicMethod == LicensingMethod.eTrialType)
            {
                // Show information
                seMessage += StringRes.LIC_TYPE_TRIAL + "\n";
                // Only count-limited trials are judged here. Other trial types post the type line
                // and pass this method unchanged.
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_TRIAL);

                // Limited number of times
                if (context._trialType == LicCtrlType.eForTimes)
                {
                    seMessage += string.Format(StringRes.LIC_FMT_ALLOWED_TIMES, context._allowedTimes) + "\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_ALLOWED_TIMES, context._allowedTimes);
                    // Remaining uses are clamped at zero for display, so with 5 allowed and a
                    // counter of 7 the status shows 0.
                    int restTimes = context._allowedTimes - _memSysObj._LicTrialCounter;
                    restTimes = restTimes > 0 ? restTimes : 0;
                    seMessage += string.Format(StringRes.LIC_FMT_LEFT_TIMES, restTimes) + "\n";
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_LEFT_TIMES, restTimes);

                    // Reset the counter when the license is updated
                    if (bLicUpdated)
                    {
                        // On the paths where ValidateLicense sets bLicUpdated for a trial, it has
                        // already zeroed the counter before this call. The remaining count shown
                        // above is therefore the full allowance.
                        _memSysObj._LicTrialCounter = 0;
                    }

                    // Check expire time
                    if (_memSysObj._LicTrialCounter >= context._allowedTimes)
                    {
                        // Reached once the counter equals or exceeds the allowance; with 5
                        // allowed, a counter of 5 fails.
                        bPass = false;
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The trial license has expired.");
                        errMsg = StringRes.LIC_MSG_TRIAL_EXPIRED;
                        seMessage += errMsg;
                        NCGUtility.InfoManager.AddInformation(errMsg);
                    }
                }
            }
            else if (context._LicMethod == LicensingMethod.eDemoType)
            {
                // Show information
                seMessage += StringRes.LIC_TYPE_TRIAL + "\n";
                // A demo is shown with the trial type text, and its window is the system-file
                // activation date plus _upgradeDays.
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_TRIAL);

                DateTime expiredTime = _memSysObj._sysLicActivatedFrom.AddDays(context._upgradeDays);
                TimeSpan ts = expiredTime.Subtract(DateTime.UtcNow);
                // Convert.ToInt32 rounds TotalMinutes to the nearest whole number, with halves
                // going to the even number. Up to half a minute left therefore becomes 0 and is
                // treated as expired.
                if (Convert.ToInt32(ts.TotalMinutes) > 0)
                {
                    // Whole days are floored, so 2.9 days left shows 2. Anything under one day
                    // shows the less-than-a-day text through the same format string.
                    if (Convert.ToInt32(Math.Floor(ts.TotalDays)) > 0)
                    {
                        seMessage += string.Format(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            Convert.ToInt32(Math.Floor(ts.TotalDays))) + "\n";
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            Convert.ToInt32(Math.Floor(ts.TotalDays)));
                    }
                    else //display x hours left
                    {
                        seMessage += string.Format(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            StringRes.LIC_DEMO_LESS_THAN_A_DAY) + "\n";
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            StringRes.LIC_DEMO_LESS_THAN_A_DAY);
                    }
                }
                else
                {
                    // This expiry path sets bPass to false and posts LIC_MSG_DEMO_EXPIRED as a
                    // status line, but it assigns errMsg no text.
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The demo license has expired.");
                    bPass = false;
                    seMessage += StringRes.LIC_MSG_DEMO_EXPIRED;
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_MSG_DEMO_EXPIRED);
                }
            }

            return bPass;
        }
        private bool GetVersion(string ver, out int major, out int minor)
        {
            // Reads the first two dot-separated fields as integers, so "4.12.7" gives 4 and 12 and
            // later fields are ignored. A null, empty or single-field string leaves both outputs
            // at 0. If only the minor field fails to parse, the parsed major is kept and minor is
            // 0. The callers here use only the outputs, not the returned flag.
            major = 0;
            minor = 0;
            if (string.IsNullOrEmpty(ver))
                return false;

            string[] vers = ver.Split('.');
            if (vers.Length <= 1)
                return false;

            if (!int.TryParse(vers[0], out major))
                return false;

            if (!int.TryParse(vers[1], out minor))
                return false;

            return true;
        }
        // Validation for trail version
        private bool CheckValidationInTrial(bool bLicUpdated, out string errMsg, out bool bWorked)
        {
            // Sets bWorked to false for eForever trials, meaning no time or count limit applies,
            // and to true otherwise. For a day-, count- or date-limited trial after a licence
            // update, the system file adopts the licence's trial type and the counter restarts at
            // zero. Without an update, the stored type must match the licence's type and the
            // counter must be below _allowedTimes. Other trial types pass with bWorked true.
            bool bPass = true;
            bWorked = true; 
            errMsg = string.Empty;

            LicenseStruct licInfo = _licMgrObj._licenseStruct;

            // Trial for forever
            if (bPass && licInfo._trialType == LicCtrlType.eForever)
            {
                bWorked = false;
            }
            // Trial is until specified Time, for test
            else if (licInfo._trialType == LicCtrlType.eForDays ||
                     licInfo._trialType == LicCtrlType.eForTimes ||
                     licInfo._trialType == LicCtrlType.eUntilDateTime)
            {
                // When license is revised, we need to update the stamp instantly.
                if (bLicUpdated)
                {
                    // Check trialType whether is correct
                    if (licInfo._trialType != _memSysObj._syseLicType)
                    {
                        _memSysObj._syseLicType = licInfo._trialType;
                    }

                    //reset the counter
                    _memSysObj._LicTrialCounter = 0;
                }
                else
                {
                    // Check trialType whether is correct
                    if (bPass && licInfo._trialType != _memSysObj._syseLicType)
                    {
                        bPass = false;
                        // A stored trial type that differs from the licence's type is reported as
                        // a licence and system-file mismatch, and the count test below is then
                        // skipped.
                        errMsg = StringRes.MSG_LIC_NOT_MATCH_SYS;
                    }

                    // Check times
                    if (bPass && _memSysObj._LicTrialCounter >= licInfo._allowedTimes)
                    {
                        bPass = false;
                    }
                }
            }

            return bPass;
        }

        // All validation, displayMsg mode
        public bool ValidateLicense(out string errMsg)
        {
            // Runs the checks in a fixed order and returns at the first failure: hardware string,
            // presence of the system file, loading it, CheckSystemFile, then CheckLicenseMode.
            // None of these failure paths calls FailValidation, so the licence level stays as
            // decoded and only errMsg reports the problem.
            bool bPass = true;
            errMsg = string.Empty;

            LicenseStruct licInfo = _licMgrObj._licenseStruct;

            if (bPass && !ValidatePCInfo())
            {
                bPass = false;
                errMsg = StringRes.LIC_MSG_PC_NOT_MATCH;
                return bPass;
              
            }

            //// Check whether the file exist
            if (bPass && !File.Exists(LicenseModel._memsysFullPath))
            {
                // A file that is absent gets its own message, separate from a file that exists but
                // fails to load below.
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] System file is missing.");
                errMsg = StringRes.MSG_SYS_FILE_MISSING;
                return false;
            }

            if (bPass && !_memSysObj.Load())
            {
                bPass = false;
                // A system file that exists but cannot be loaded asks for a licence update rather
                // than reporting a missing file.
                errMsg = StringRes.LIC_MSG_NEED_UPDATE;

                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Load System File --Failed. Error: {0}", errMsg);

                return bPass;
            }

            // Tells CheckLicenseMode that this start has just reset the stamps or counters for a
            // licence seen for the first time.
            bool bLicUpdated = false;

            // Check expire in applocation side.
            if (_memSysObj._sysLicActivatedFrom.Year < 2000)
            {
                // An activation year before 2000 marks a system file that has never recorded an
                // activation on this PC. Non-trial licences start their activation clock now, in
                // UTC. Trials keep the stored date, restart their counter and are flagged as
                // updated. The licence generation time is then copied in and the file saved at
                // once, so the next start compares against it.
                if (licInfo._LicMethod != LicensingMethod.eTrialType)
                {
                    _memSysObj._sysbActivatedLic = true;
                    _memSysObj._sysLicActivatedFrom = DateTime.UtcNow;
                }
                else
                {
                    bLicUpdated = true;
                    _memSysObj._LicTrialCounter = 0;

                }
                _memSysObj._sysLicGenTime = _licMgrObj._licGenTime;
                _memSysObj.SaveAsFile();
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] System file is created on the PC.");
            }
            else if (_memSysObj._sysLicGenTime.CompareTo(_licMgrObj._licGenTime) != 0 )
            {
                // A different generation time means another licence was imported. The new
                // generation time is recorded, and non-trial licences restart activation now while
                // trials restart their counter. Nothing is saved in this branch; the save happens
                // in CheckSystemFile only if that check passes.
                bLicUpdated = true; 
                _memSysObj._sysLicGenTime = _licMgrObj._licGenTime;
                // Setting the last visit to now means CheckSystemFile's future-visit test sees a
                // stamp taken in this run rather than one left by the previous licence.
                _memSysObj._sysLastVisit = DateTime.UtcNow;

                if (licInfo._LicMethod != LicensingMethod.eTrialType)
                {
                	
                    _memSysObj._sysbActivatedLic = true;
                    _memSysObj._sysLicActivatedFrom = DateTime.UtcNow;

                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] New License is imported.");
                }
                else
                {                	
                    // Reset the current counter.
                    _memSysObj._LicTrialCounter = 0;
                }
            }

            // Validation
            bPass = CheckSystemFile(out errMsg);
            // When this check fails, the changes made by the new-licence branch above stay in
            // memory only.
            if (!bPass)
            {
                return bPass;
            }

            // Runs after CheckSystemFile has saved, so the mode checks see the stamps and counters
            // already prepared above.
            bPass = CheckLicenseMode(bLicUpdated, out errMsg);
            if (!bPass)
            {
                return bPass;
            }

            // Show options
            ShowOptions(_licMgrObj._licenseStruct._LicenseLevel, _licMgrObj._licenseStruct._FuncList);

            // Saves a second time to persist what CheckLicenseMode changed in the system file,
            // such as a reset trial counter.
            _memSysObj.SaveAsFile();

            return bPass;
        }
        #endregion

        #region Installation

        private bool ValidateTime(DateTime dtInstalled, out string errMsg, out DateTime memTime)
        {
            // Loads the system file through MappsLoad. A creation time that differs from the
            // install time is handed back through memTime without failing; otherwise memTime stays
            // DateTime_InitValue. The check fails when the stored last visit is not earlier than
            // the current UTC time, and otherwise it saves through MappsSave and returns true.
            bool bPass = false;
            errMsg = string.Empty;
            memTime = GlobalConstParameters.DateTime_InitValue;

            // Replaces the field with LicenseModel.MemsysObj as it is now, so later methods on
            // this instance also use that object.
            _memSysObj = LicenseModel.get_MemsysObj();

            // Load the file to get times
            bPass = _memSysObj.MappsLoad();
            if (!bPass)
            {
                // A load failure returns WARN_MISSED_INSTALL_INFO before memTime can be set, so
                // callers receive DateTime_InitValue in that case.
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Failed to load system file. The system file is corrupted or missing.");
                errMsg = StringRes.WARN_MISSED_INSTALL_INFO;
                return bPass;
            }

            // A creation time that differs from the install time only fills memTime; the check
            // goes on.
            if (dtInstalled.CompareTo(_memSysObj._sysCreated) != 0)
            {
                ///build time was changed
                ///user may change system time during the installation
                memTime = _memSysObj._sysCreated;
            }

            // Check whether the system time is out of boundry
            if (_memSysObj._sysLastVisit.Subtract(DateTime.UtcNow).TotalSeconds >= 0)
            {
                // Reached when the stored last visit is at or after the current UTC time to the
                // second, for example when the clock was set back a day after the last run.
                bPass = false;
                errMsg = StringRes.WARN_LAST_LATER_THAN_SYSTEM;
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The last visit time to system file shouldn't be later than current time.");
                return bPass;
            }

            // Saving happens only on the passing path, after both checks.
            _memSysObj.MappsSave();

            return bPass;
        }

        // Check Time, displayMsg mode
        public bool CheckSystemTime(DateTime dtInstalled, out string errMsg, out DateTime memTime)
        {
            // Wraps ValidateTime so that a failure goes through FailValidation and drops the level
            // to basic. memTime and errMsg pass through from ValidateTime.
            bool bPass = false;
            errMsg = string.Empty;
            memTime = GlobalConstParameters.DateTime_InitValue;

            bPass = ValidateTime(dtInstalled, out errMsg, out memTime);
            if (!bPass)
            {
                return FailValidation(errMsg);
            }

            return true;
        }

        public bool CheckDemoTime(DateTime dtInstalled, out string errMsg, out bool needQuit)
        {
            // Measures periods from the given install time instead of a system-file date. A demo
            // expires at install time plus _upgradeDays. Any other licence without
            // _isUpgradeWithDays gets one year from install, and licences with _isUpgradeWithDays
            // are not time-checked here. On success the options are listed.
            errMsg = string.Empty;
            DateTime memTime = DateTime.UtcNow;
            needQuit = false;

            if(_licMgrObj._licenseStruct._LicMethod == LicensingMethod.eDemoType)
            {
                DateTime expiredTime = dtInstalled.AddDays(_licMgrObj._licenseStruct._upgradeDays);
                TimeSpan delta = expiredTime.Subtract(DateTime.UtcNow);
                // The minutes are rounded as in CheckLicenseMode's demo branch, so up to half a
                // minute left counts as expired.
                if (Convert.ToInt32(delta.TotalMinutes) > 0)
                {
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_TRIAL);
                    if (Convert.ToInt32(Math.Floor(delta.TotalDays)) > 0)
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            Convert.ToInt32(Math.Floor(delta.TotalDays)));
                    }
                    else //display x hours left
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                          StringRes.LIC_DEMO_LESS_THAN_A_DAY);
                    }
                }
                else
                {
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] The OEM Demo license has expired, Drop to basic level.");
                    // The expired-demo path returns with needQuit false, and the level drops to
                    // basic through FailValidation.
                    needQuit = false;
                    // The assignment inside the call sets errMsg and passes the same text to
                    // FailValidation.
                    return FailValidation(errMsg = StringRes.MSG_TRIAL_EXPIRED_DROP_BASIC);
                }
            }
            else
            {
                if (!_licMgrObj._licenseStruct._isUpgradeWithDays)
                {
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_TRIAL);
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_MSG_FREE_YEAR);

                    DateTime expireDate = dtInstalled.AddYears(1);
                    TimeSpan ts = expireDate.Subtract(DateTime.UtcNow);
                    // ts.Days is the whole-day part, truncated toward zero, so notices appear only
                    // with fewer than ten whole days left. With 9.5 days left, Days is 9 and the
                    // notice shows ceil 10. With 0.5 days left, Days is 0 and the trial-expired
                    // text is posted instead.
                    if (ts.Days < 10)
                    {
                        if (ts.Days > 0)
                        {
                            NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE_LEFT, Convert.ToInt32(Math.Ceiling(ts.TotalDays)));
                        }
                        else
                            NCGUtility.InfoManager.AddInformation(StringRes.LIC_MSG_TRIAL_EXPIRED);
                    }

                    if (ts.TotalMinutes <= 0)
                    {
                        // needQuit is set to true only here, once the year from install has
                        // passed, even when the build-date test below then lets the method return
                        // true.
                        needQuit = true;

                        // Further check with build date
                        ts = expireDate.Subtract(LicenseModel._BuildDate);
                        // As in CheckLicenseMode, a build dated before the year ended still
                        // passes.
                        if (ts.TotalMinutes <= 0)
                        {
                            return FailValidation(errMsg = StringRes.LIC_MSG_FREE_YEAR_EXPIRED);
                        }
                    }
                }
            }

            // Show options
            ShowOptions(_licMgrObj._licenseStruct._LicenseLevel, _licMgrObj._licenseStruct._FuncList);

            return true;
        }

        public bool ValidateInstall(out string errMsg)
        {
            // Reads the install time and logs it before checking whether the read succeeded. A
            // failed read ends with WARN_REINSTALL_NCG through FailValidation; otherwise the
            // result comes from ValidateTime, whose failure also goes through FailValidation.
            bool bPass = false;

            // Read build date 
            DateTime dtInstalled;
            bPass = LicenseModel.ReadInstalledTime(out dtInstalled);

            LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "NC Gage was installed on {0}, {1}",
                dtInstalled.ToShortTimeString(), dtInstalled.ToShortDateString());
            if(!bPass)
            {
                return FailValidation(errMsg = StringRes.WARN_REINSTALL_NCG);
            }

            // memTime only receives ValidateTime's output; this method does not read it
            // afterwards.
            DateTime memTime = GlobalConstParameters.DateTime_InitValue;
            bPass = ValidateTime(dtInstalled, out errMsg, out memTime);
            if (!bPass)
            {
                return FailValidation(errMsg);
            }

            return bPass;
        }

        // Check MachineNumber, for dempo and full license
        public bool ValidateLicenseByMacchineNumber(out string errMsg)
        {
            // Rebuilds the licence's serial code from this machine. The machine serial number is
            // hashed with NCGMD5, encrypted with the licence's _randomVal through CryptoHelper,
            // and compared with _serialNumber ignoring case. A failed read or a mismatch goes
            // through FailValidation, and success returns the read result, which is true.
            bool bPass = false;
            errMsg = string.Empty;

            // This local hides the field for the rest of the method, while FailValidation still
            // works on the field.
            LicenseManager _licMgrObj = LicenseModel.get_LicMgrObj();

            //get MachineSerialNumber

            string serialNum;
            bPass = InfoManager.GetMachineSerialNumber(out serialNum);
            string encrySerialNum = string.Empty;
            if (!bPass)
            {
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Failed to access machine serial number.");
                errMsg = StringRes.MSG_LIC_FAILED_GET_SERIAL_NUMBER;
                return FailValidation(errMsg);
            }

            // Hashcode the Serial Machine number
            serialNum = NCGMD5.GetMD5HashString(serialNum);

            // Encrypt serial node number
            CryptoHelper.EncryptSerialNumber(serialNum, _licMgrObj._randomVal, out encrySerialNum);
            // Only the hashed form of the serial number is written to the log.
            LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Machine Serial Number is {0}", serialNum);

            // string.Compare with ignoreCase true makes the encrypted codes match regardless of
            // letter case.
            if (string.Compare(_licMgrObj._serialNumber, encrySerialNum, true) != 0)
            {

                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Machine serial number doesn't match!");
                errMsg = StringRes.MSG_LIC_CODE_INVALID;
                return FailValidation(errMsg);
            }

            return bPass;
        }

        public bool ValidateKeyCode(out string errMsg)
        {
            // Validates the licence from its own _CreatedTime instead of any system-file date.
            // Only full and demo licences are accepted, and any other method fails with
            // MSG_LIC_TYPE_UNSUPPORTED. The full-licence rules mirror CheckLicenseMode: upgrade
            // days with the build-date allowance, or one year with the recorded-version ceiling. A
            // demo expires at _CreatedTime plus _upgradeDays.
            errMsg = string.Empty;
            LicenseManager _licMgrObj = LicenseModel.get_LicMgrObj();
            LicenseStruct context = _licMgrObj._licenseStruct;

            if (context._LicMethod == LicensingMethod.eFullLicenseType)
            {
                if (context._isUpgradeWithDays)
                {
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE, context._upgradeDays);
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_EFFECTIVE_DATE, context._CreatedTime.ToShortDateString());

                    // Calculate what datetime
                    DateTime expireDate = context._CreatedTime.AddDays(context._upgradeDays);
                    TimeSpan ts = expireDate.Subtract(DateTime.UtcNow);

                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Full lic is created on {0}, {1} with upgrade days {2}. Now is {3}, {4}. ",
                        context._CreatedTime.ToShortTimeString(), context._CreatedTime.ToShortDateString(), context._upgradeDays,
                        DateTime.UtcNow.ToShortTimeString(), DateTime.UtcNow.ToShortDateString());
                    // The expired text appears only for a strictly negative span, while the
                    // failure test below also catches exactly zero. At exactly zero minutes the
                    // days-left line shows 0 before the build-date test runs.
                    if (ts.TotalMinutes < 0)
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM, expireDate.ToShortDateString());
                    }
                    else
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE_LEFT, Convert.ToInt32(Math.Ceiling(ts.TotalDays)));
                    }

                    if (ts.TotalMinutes <= 0)
                    {
                        // Further check with build date
                        ts = expireDate.Subtract(LicenseModel._BuildDate);
                        // A window that has closed still passes when it ended after
                        // LicenseModel._BuildDate.
                        if (ts.TotalMinutes <= 0)
                        {
                            LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Free upgrade period has expired.");
                            errMsg = StringRes.LIC_MSG_FREE_UPGRADE_EXPIRED;
                            
                            return FailValidation(errMsg);
                        }
                    }
                }
                else  // One Year
                {
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_MSG_FREE_YEAR);
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_EFFECTIVE_DATE, context._CreatedTime.ToShortDateString());

                    // Calculate what datetime
                    DateTime expireDate = context._CreatedTime.AddYears(1);
                    TimeSpan ts = expireDate.Subtract(DateTime.UtcNow);

                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Full lic is created on {0}, {1} with 1 year upgrade. Now is {2}, {3}. ",
                        context._CreatedTime.ToShortTimeString(), context._CreatedTime.ToShortDateString(),
                        DateTime.UtcNow.ToShortTimeString(), DateTime.UtcNow.ToShortDateString());
                    NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_FREE_UPGRADE_LEFT,
                            Convert.ToInt32(Math.Ceiling(ts.TotalDays)));

                    string version = null;
                    RegUtility.GetClassKeyValueData(RegUtility.RootValueNameEnum.eSoftwareBuildVersion, ref version);
                    // Applies the same major.minor ceiling against the registry version as
                    // CheckLicenseMode, and refreshes the registry value while the year is still
                    // open.
                    if (ts.TotalMinutes <= 0)
                    {
                        int iTarMajorVersion;
                        int iTarMinorVersion;
                        int iRecorderMajorVersion;
                        int iRecorderMinorVersion;

                        // Get target version major part number and minor part number
                        GetVersion(LicenseModel._AppVersion, out iTarMajorVersion, out iTarMinorVersion);
                        /// Get recorded version
                        GetVersion(version, out iRecorderMajorVersion, out iRecorderMinorVersion);
                        /// Check whether it can be upgraded or it's the same version
                        bool bVerFree = (LicenseModel._AppVersion == version)
                            || iTarMajorVersion < iRecorderMajorVersion
                            || (iTarMajorVersion == iRecorderMajorVersion
                            && iTarMinorVersion <= iRecorderMinorVersion);

                        if (!bVerFree)
                        {
                            errMsg = StringRes.LIC_MSG_FREE_YEAR_EXPIRED;

                            LogFileOutput.Bugout.WriteFile(DebugLevels.Important,
                                "[Licensing] 1 Year Free upgrade period has expired. Target version: {0}, existing version: {1}",
                                LicenseModel._AppVersion, version);

                            return FailValidation(errMsg);
                        }
                    }
                    else
                    {
                        // Save version if current version is updated
                        if (string.IsNullOrEmpty(version) || LicenseModel._AppVersion != version)
                        {
                            RegUtility.SetClassKeyValueData(RegUtility.RootValueNameEnum.eSoftwareBuildVersion,
                                LicenseModel._AppVersion);
                        }
                    }
                }

                NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_CURRENT_VERSION, LicenseModel._AppVersion);
            }
            else if (context._LicMethod == LicensingMethod.eDemoType)
            {
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_TYPE_TRIAL);

                DateTime expiredTime = context._CreatedTime.AddDays(context._upgradeDays);
                TimeSpan ts = expiredTime.Subtract(DateTime.UtcNow);

                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Demo lic is created on {0}, {1} with {2} year upgrade. Now is {3}, {4}. ",
                        context._CreatedTime.ToShortTimeString(), context._CreatedTime.ToShortDateString(),
                        context._upgradeDays,
                        DateTime.UtcNow.ToShortTimeString(), DateTime.UtcNow.ToShortDateString());
                // TotalMinutes is compared directly here, without the rounding used in
                // CheckDemoTime and CheckLicenseMode, so any positive remainder counts as time
                // left.
                if (ts.TotalMinutes > 0)
                {
                    if (Math.Floor(ts.TotalDays) > 0)
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            Convert.ToInt32(Math.Floor(ts.TotalDays)));
                    }
                    else//display x hours left
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.LIC_FMT_DEMO_LEFT_DAYS,
                            StringRes.LIC_DEMO_LESS_THAN_A_DAY);
                    }
                }
                else
                {
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Demo License has expired.");
                    errMsg = StringRes.LIC_MSG_DEMO_EXPIRED;
                    
                    return FailValidation(errMsg);
                }
            }
            else
            {
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] License Type is not supported.");
                errMsg = StringRes.MSG_LIC_TYPE_UNSUPPORTED;
                return FailValidation(errMsg);
            }

            // Show options
            ShowOptions(context._LicenseLevel, context._FuncList);

            return true;
        }
        #endregion

        private bool FailValidation(string errMsg)
        {
            // Posts the message, sets the shared licence level to eBasicPack, posts the
            // drop-to-basic notice and lists the options for basic. It always returns false, so
            // callers can return its result directly. Later reads of _LicenseLevel on this manager
            // see eBasicPack.
            NCGUtility.InfoManager.AddInformation(errMsg);
            _licMgrObj._licenseStruct._LicenseLevel = LicensePack.BasicPack;

            NCGUtility.InfoManager.AddInformation(StringRes.MSG_TRIAL_EXPIRED_DROP_TO_BASIC);

            // Show options
            ShowOptions(_licMgrObj._licenseStruct._LicenseLevel, _licMgrObj._licenseStruct._FuncList);

            return false;
        }

        public bool ValidateSystem(out string errMsg)
        {
            // Passes only when the current UTC time is strictly after the licence's _CreatedTime.
            // Otherwise errMsg asks for the system time to be changed and quotes that date. It
            // returns false with an empty errMsg when there is no licence manager.
            errMsg = string.Empty;
            if (_licMgrObj != null)
            {
                // The variable holds the licence creation time, which is the lower bound the clock
                // must pass.
                DateTime expireDate = _licMgrObj._licenseStruct._CreatedTime;
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] Current license is created on {0}, {1}. Now is {2}, {3}.",
                        expireDate.ToShortTimeString(), expireDate.ToShortDateString(),
                        DateTime.UtcNow.ToShortTimeString(), DateTime.UtcNow.ToShortDateString());

                if (DateTime.UtcNow.Subtract(expireDate).TotalMilliseconds > 0)
                {
                    return true;
                }
                else
                {
                    errMsg = string.Format(StringRes.MSG_SYS_TIME_NEED_CHANGE, expireDate.ToShortDateString());
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "[Licensing] {0}", errMsg);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Show option information
        /// </summary>
        /// <param name="level"></param>
        /// <param name="funcList"></param>
        private void ShowOptions(LicensePack level, List<eFunctionCategory> funcList)
        {
            // Posts the option lines for the level. The advanced pack checks extra axis, kinematic
            // analysis and 3D curve measurement in funcList. The standard pack checks only
            // kinematic-only. Every other level, including basic, lists the three advanced options
            // as disabled plus the three-axis notice without reading funcList.
            int iNum = funcList.Count;

            // Power addon
            if (level == LicensePack.AdvancedPack)
            {
                NCGUtility.InfoManager.AddInformation(StringRes.OPT_LIC_POWER_ADVANCED);
                
                // Extra axis
                if (HasOption(funcList, eFunctionCategory.eExtraAxis))
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_AUTHORIZED_OPTION, StringRes.LIC_FUNC_ITEM_EXTRA_AXIS));
                else
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_EXTRA_AXIS));

                // Kinermatic
                if (HasOption(funcList, eFunctionCategory.eKinematicsAnalysis))
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_AUTHORIZED_OPTION, StringRes.LIC_FUNC_ITEM_KINEMATICS_ANALYSIS));
                else
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_KINEMATICS_ANALYSIS));

                // 3D curve measurement
                if (HasOption(funcList, eFunctionCategory.eMeasure3DCurve))
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_AUTHORIZED_OPTION, StringRes.LIC_FUNC_ITEM_MEASURE_3D_CURVE));
                else
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_MEASURE_3D_CURVE));

            }
            else if (level == LicensePack.CategoryModule)
            {
                // Module information
                NCGUtility.InfoManager.AddInformation(StringRes.OPT_LIC_CATEGORY_MODULE);

                // The standard pack reports just this one module option; the advanced options are
                // not listed for it.
                if (HasOption(funcList, eFunctionCategory.eKineSetupOnly))
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_AUTHORIZED_OPTION, StringRes.LIC_FUNC_ITEM_KINE_ONLY));
                else
                    NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_KINE_ONLY));
            }
            else // eBasicPack
            {
                NCGUtility.InfoManager.AddInformation(StringRes.OPT_LIC_POWER_BASIC);
                NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_EXTRA_AXIS));
                NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_KINEMATICS_ANALYSIS));
                NCGUtility.InfoManager.AddInformation(string.Format(StringRes.LIC_MSG_DISABLED_OPTION, StringRes.LIC_FUNC_ITEM_MEASURE_3D_CURVE));
                NCGUtility.InfoManager.AddInformation(StringRes.LIC_FUNC_ITEM_THREE_AXIS_ONLY);
            }
        }


        /// Search whether a specified functional is enabled.
        private bool HasOption(List<eFunctionCategory> funcList, eFunctionCategory eType)
        {
            // Scans funcList in order and stops at the first entry equal to eType. An empty list
            // returns false, and duplicate entries change nothing.
            bool bhas = false;

            int iSize = funcList.Count;

            if (iSize > 0)
            {
                for (int i = 0; i < iSize; i++)
                {
                    eFunctionCategory item = funcList[i];

                    if (item == eType)
                    {
                        bhas = true;

                        break;
                    }
                }
            }

            return bhas;
        }
    }
}
