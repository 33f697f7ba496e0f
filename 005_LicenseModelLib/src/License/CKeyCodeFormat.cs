/*
 * Packs licence terms into the 15 hexadecimal digits of a plain key code and reads them back.
 * CryptoHelper encrypts and decrypts the plain code; this class only lays out the digits:
 *   0      format version
 *   1      licensing method
 *   2      licence level
 *   3-5    function categories, one bit each
 *   6      1 when the upgrade period is counted in days
 *   7-9    upgrade days
 *   10-14  creation date, in days since 2000-01-01 (UTC)
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Utilities.License
{
    public class CKeyCodeFormat
    {
        private const int KEY_CODE_LENGTH = 15;
        private static readonly DateTime m_dateOrigin = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly string m_serialNumber;
        private readonly LicenseStruct m_license;

        /// <summary>
        /// Layout version written into digit 0; 2 means the code is encrypted with the hash of the
        /// machine serial number.
        /// </summary>
        public int FormatVersion { get { return 2; } }

        /// <summary>
        /// Makes key codes from the terms of license for the machine with serialNumber (may be null).
        /// </summary>
        public CKeyCodeFormat(string serialNumber, ref LicenseStruct license)
        {
            m_serialNumber = serialNumber;
            m_license = license;
        }

        /// <summary>
        /// Reads key codes into license.
        /// </summary>
        public CKeyCodeFormat(ref LicenseStruct license)
        {
            m_license = license;
        }

        /// <summary>
        /// Lays the terms out as the plain 15-digit code.
        /// </summary>
        public bool MakeKeyCode(out string plain)
        {
            plain = string.Empty;
            int mask = 0;
            foreach (eFunctionCategory category in m_license._FuncList)
                mask |= (int)category;
            int days = (int)Math.Floor((m_license._CreatedTime.ToUniversalTime() - m_dateOrigin).TotalDays);
            if (mask > 0xFFF || m_license._upgradeDays < 0 || m_license._upgradeDays > 0xFFF || days < 0 || days > 0xFFFFF
                || (int)m_license._LicMethod > 0xF || (int)m_license._LicenseLevel > 0xF)
                return false;

            plain = string.Format("{0:X1}{1:X1}{2:X1}{3:X3}{4:X1}{5:X3}{6:X5}", FormatVersion, (int)m_license._LicMethod,
                (int)m_license._LicenseLevel, mask, m_license._isUpgradeWithDays ? 1 : 0, m_license._upgradeDays, days);
            return true;
        }

        /// <summary>
        /// Fills the licence terms from a plain code; false when it is not a code of this layout.
        /// </summary>
        public bool AnalyzeKeyCode(string plain)
        {
            if (plain == null || plain.Length != KEY_CODE_LENGTH)
                return false;
            long dummy;
            if (!long.TryParse(plain, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out dummy))
                return false;
            if (Digits(plain, 0, 1) != FormatVersion)
                return false;

            m_license._LicMethod = (LicensingMethod)Digits(plain, 1, 1);
            m_license._LicenseLevel = (LicensePack)Digits(plain, 2, 1);
            int mask = Digits(plain, 3, 3);
            m_license._FuncList = new List<eFunctionCategory>();
            for (int bit = 1; bit <= 0x800; bit <<= 1)
            {
                if ((mask & bit) != 0)
                    m_license._FuncList.Add((eFunctionCategory)bit);
            }
            m_license._isUpgradeWithDays = Digits(plain, 6, 1) == 1;
            m_license._upgradeDays = Digits(plain, 7, 3);
            m_license._CreatedTime = m_dateOrigin.AddDays(Digits(plain, 10, 5));
            return true;
        }

        private static int Digits(string plain, int start, int count)
        {
            return int.Parse(plain.Substring(start, count), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }
    }
}
