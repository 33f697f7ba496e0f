/*
 * The licence terms carried by a licence file or a key code: level, function categories, method,
 * upgrade period, trial limits and creation time.
 */
using System;
using System.Collections.Generic;

namespace Utilities.License
{
    /// <summary>
    /// How a licence is granted. The names are written into licence files and parsed back, so they
    /// are part of the file format.
    /// </summary>
    public enum LicensingMethod
    {
        eDemoType = 0,
        eFullLicenseType = 1,
        eExpiredType = 2,
        eTrialType = 3
    }

    public class LicenseStruct
    {
        public LicensePack _LicenseLevel = LicensePack.None;
        public List<eFunctionCategory> _FuncList = new List<eFunctionCategory>();
        public LicensingMethod _LicMethod = LicensingMethod.eDemoType;
        public int _upgradeDays;
        public bool _isUpgradeWithDays;
        public DateTime _expiredUntil = GlobalConstParameters.DateTime_InitValue;
        public LicCtrlType _trialType = LicCtrlType.None;
        public int _allowedTimes;
        public DateTime _CreatedTime = GlobalConstParameters.DateTime_InitValue;
        public bool _isReadyForUse;

        /// <summary>
        /// Copies every term of src into this instance; the category list is copied, not shared.
        /// </summary>
        public void Clone(LicenseStruct src)
        {
            _LicenseLevel = src._LicenseLevel;
            _FuncList = new List<eFunctionCategory>(src._FuncList);
            _LicMethod = src._LicMethod;
            _upgradeDays = src._upgradeDays;
            _isUpgradeWithDays = src._isUpgradeWithDays;
            _expiredUntil = src._expiredUntil;
            _trialType = src._trialType;
            _allowedTimes = src._allowedTimes;
            _CreatedTime = src._CreatedTime;
            _isReadyForUse = src._isReadyForUse;
        }
    }
}
