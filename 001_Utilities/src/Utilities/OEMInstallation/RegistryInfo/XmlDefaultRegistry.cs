/*
 * Prepares the XML settings file at install time. Existing entries are kept, defaults are added
 * only for missing OEM, DataDrive, Language and InstallInfo entries, and the result is saved back.
 * It also writes a system file under the DataDrive folder holding the current UTC time.
 * InstallInfo is stored as CryptoHelper.Encrypt output rather than as readable text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Utilities.License;
using Utilities.LogFileOutput;

namespace Utilities.OEMInstallation.RegistryInfo
{
    public class XmlDefaultRegistry
    {
        private string _xmlPath;

        private const string Selvotro = "Selvotro";

        public XmlDefaultRegistry(string xmlPath)
        {
            _xmlPath = xmlPath;
        }

        public void PrepareRegistry()
        {
            Dictionary<string, string> _regValues = new Dictionary<string, string>();

            // A missing file starts from an empty map, so every default is added.
            if (File.Exists(_xmlPath))
            {
                _regValues = XmlRegistryFile.Read(_xmlPath);
            }

            if (!_regValues.ContainsKey("OEM"))
            {
                _regValues.Add("OEM", Selvotro); // default OEM
            }

            if (!_regValues.ContainsKey("DataDrive"))
            {
                _regValues.Add("DataDrive", NCGUtility.gInstalledPath);
            }

            if (!_regValues.ContainsKey("Language"))
            {
                _regValues.Add("Language", "en-US"); // default Language
            }

            // Create Same Value to Registry
            DateTime dtOfInstall = DateTime.UtcNow;

            if (!_regValues.ContainsKey("InstallInfo"))
            {
                _regValues.Add("InstallInfo", GetRegistryInfoFromRegistryTime(dtOfInstall));
            }

            // Save sysfile
            string memsysFullPath = _regValues["DataDrive"] + GlobalResource.ConstantDef.PCD_WAI_NCGAGE + "\\System\\ncsys.dll";
            // Runs on every call with the current time, even when InstallInfo already existed and
            // keeps its earlier value.
            WriteSystemFile(dtOfInstall, memsysFullPath);

            XmlRegistryFile.Save(_regValues, _xmlPath);
        }

        /// <summary>
        /// Formats the time with the invariant culture and encrypts it with a fixed key string; the
        /// random salt and IV make the Base64 result differ on each call, even for the same time.
        /// </summary>
        private string GetRegistryInfoFromRegistryTime(DateTime dt)
        {
            string dtCreated = dt.ToString(CultureInfo.InvariantCulture);
            string rsaPrivateKey = "00000000-0000-0000-0000-000000000000".ToUpper();

            return CryptoHelper.Encrypt(dtCreated, rsaPrivateKey);
        }

        /// <summary>
        /// Hermes System 정보를 담고 있는 파일 생성 함수
        /// </summary>
        /// <param name="dt">Hermes System이 설치된 날짜/시간</param>
        /// <param name="memsysFullPath">파일이름이 포함된 전체 경로</param>
        /// <returns>
        /// 파일 생성 성공 : true
        /// 파일 생성 실패 : false
        /// </returns>
        public static bool WriteSystemFile(DateTime dt, string memsysFullPath)
        {
            bool ret = false;

            try
            {
                if (string.IsNullOrEmpty(memsysFullPath)) return ret;

                MemSystem mem;
                if (!File.Exists(memsysFullPath))
                {
                    // Only the folder is created here; a path with no backslash makes Substring
                    // throw, which ends in false.
                    string directory = memsysFullPath.Substring(0, memsysFullPath.LastIndexOf("\\"));
                    if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                }

                mem = new MemSystem("00000000-0000-0000-0000-000000000000", memsysFullPath);
                mem.MappsLoad();
                mem._sysCreated = dt;
                mem.MappsSave();
                ret = true;
            }
            catch (Exception)
            {
                // Any exception from MemSystem or the file system is turned into false.
                ret = false;
            }
            return ret;
        }
    }
}
