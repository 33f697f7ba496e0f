/*
 * Stores and reads window size, tree colours, the main form handle and general string settings as
 * values under HKEY_CURRENT_USER\Software\Metrology\NC Gage through the static Registry class.
 * Writers catch exceptions, log them through Bugout and return false. Readers return false when a
 * value is missing, empty or out of range, and have no catch of their own. XmlRegistryService uses
 * the same value names but keeps them in an XML file.
 */
using System;
using Microsoft.Win32;
using Utilities.LogFileOutput;

namespace Utilities.OEMInstallation.RegistryInfo
{
    /// <summary>
    /// NCGage에 필요한 Registry 정보를 쓰고, 읽는 클래스
    /// </summary>
    public class RealRegistryService : IRegistryService
    {
        public RealRegistryService()
        {
            NCGHandle = 0;
        }

        /// <summary>
        /// Set only by SetMainFormHandle; the constructor starts it at 0.
        /// </summary>
        public int NCGHandle { get; set; }

        #region Utility내에서 환경 정보(Registry)를 사용하기 위해 추가 Interface

        public bool SetOEMTreeNodeColors(string backcolor, string forecolor)
        {
            bool ret = false;
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "TreeNodeBackColor", backcolor, RegistryValueKind.String);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "TreeNodeForeColor", forecolor, RegistryValueKind.String);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        public bool ReadOEMTreeNodeColors(out string backcolor, out string forecolor)
        {
            backcolor = string.Empty;
            forecolor = string.Empty;

            // Registry.GetValue returns null when the key is missing and the given default when
            // only the value is missing, so both cases end in the IsNullOrEmpty check; a value
            // stored as a non-string type makes the cast throw.
            backcolor = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "TreeNodeBackColor", string.Empty);
            if (string.IsNullOrEmpty(backcolor)) return false;

            forecolor = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "TreeNodeForeColor", string.Empty);
            if (string.IsNullOrEmpty(forecolor)) return false;

            return true;
        }

        public bool SetMainFormHandle(int mainHandle)
        {
            bool ret = false;
            // The property is updated before the write, so it holds the new handle even when the
            // registry write fails.
            NCGHandle = mainHandle;
            try
            {
                // An int argument is stored as a DWORD, which is what the int? conversion in
                // ReadMainFormHandle expects.
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "MainFormHandle", mainHandle);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        public bool ReadMainFormHandle(out int mainHandle)
        {
            mainHandle = 0;

            // A missing value, or one of another type, becomes 0, and 0 counts as not found.
            mainHandle = (Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "MainFormHandle", 0) as int?) ?? 0;
            if (mainHandle == 0) return false;

            return true;
        }

        public bool SetWindowSize(int width, int height)
        {
            bool ret = false;
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "Window Width", width);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "Window Height", height);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        public bool ReadWindowSize(out int width, out int height)
        {
            width = height = 0;

            // Missing values become -1 and so fail the minimum-size check; the out values keep
            // what was read even when false is returned, so 640 x 480 comes back with false.
            width = (Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "Window Width", -1) as int?) ?? -1;
            height = (Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "Window Height", -1) as int?) ?? -1;

            if (width < 700 || height < 500) return false;

            return true;
        }

        public bool ReadRegistryInfo(string name, out string value)
        {
            // Returns false for a missing or empty value; value is null when the key itself does
            // not exist.
            value = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", name, string.Empty);

            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Registry에 key와 value를 쓴다.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteRegistryInfo(string name, string value)
        {
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", name, value);
                return true;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        #endregion Utility내에서 환경 정보(Registry)를 사용하기 위해 추가 Interface

        /// <summary>
        /// Registry에 설치된 DataDrive 정보를 가져온다
        /// </summary>
        public string ReadRegKeyDataDrive()
        {
            string temp = string.Empty;
            RegistryKey key = null;

            try
            {
                // Opened read-only and closed in the finally block; exceptions from opening still
                // reach the caller.
                key = Registry.CurrentUser.OpenSubKey(@"Software\Metrology\NC Gage\");
                if (key != null)
                {
                    // Gives null rather than an empty string when the value is absent.
                    temp = (string)key.GetValue("DataDrive");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }

            return temp;
        }

        /// <summary>
        /// Hermes License RegKeyUninstall 을 읽은 후 날짜형으로 리턴
        /// </summary>
        /// <returns>설치 날짜</returns>
        public bool ReadInstallationInfo(out string dtCreated)
        {
            dtCreated = string.Empty;
            bool ret = false;

            // The stored string is returned unchanged, not parsed into a date.
            string str = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Metrology\NC Gage", "InstallInfo", string.Empty);
            if (!string.IsNullOrEmpty(str))
            {
                dtCreated = str;
                ret = true;
            }
            return ret;
        }
    }
}
