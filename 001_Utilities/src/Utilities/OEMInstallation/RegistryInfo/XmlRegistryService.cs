/*
 * Implements the same settings interface as RealRegistryService, but keeps the values in an XML
 * file. The file is read once in the constructor into _regValues. Every read is served from that
 * map, and every write updates the map and rewrites the whole file through Update. Changes made to
 * the file by others after construction are not seen, and the next save overwrites them.
 */
using System;
using System.Collections.Generic;
using Utilities.LogFileOutput;

namespace Utilities.OEMInstallation.RegistryInfo
{
    public class XmlRegistryService : IRegistryService
    {
        private string _xmlPath;
        /// <summary>
        /// Replaced in the constructor by XmlRegistryFile.Read, which never returns null, so
        /// lookups always have a map.
        /// </summary>
        private Dictionary<string, string> _regValues = new Dictionary<string, string>();

        public XmlRegistryService(string xmlPath)
        {
            _xmlPath = xmlPath;
            NCGHandle = 0;

            _regValues = XmlRegistryFile.Read(_xmlPath);
        }

        public int NCGHandle { get; set; }

        public bool SetOEMTreeNodeColors(string backcolor, string forecolor)
        {
            if (_regValues.ContainsKey("TreeNodeBackColor"))
            {
                _regValues["TreeNodeBackColor"] = backcolor;
            }
            else
            {
                _regValues.Add("TreeNodeBackColor", backcolor);
            }

            if (_regValues.ContainsKey("TreeNodeForeColor"))
            {
                _regValues["TreeNodeForeColor"] = forecolor;
            }
            else
            {
                _regValues.Add("TreeNodeForeColor", forecolor);
            }

            // Writers return true even if saving fails, because XmlRegistryFile.Save logs its own
            // errors.
            Update();

            return true;
        }

        public bool ReadOEMTreeNodeColors(out string backcolor, out string forecolor)
        {
            backcolor = _regValues.ContainsKey("TreeNodeBackColor") ? _regValues["TreeNodeBackColor"] : string.Empty;
            forecolor = _regValues.ContainsKey("TreeNodeForeColor") ? _regValues["TreeNodeForeColor"] : string.Empty;

            return !string.IsNullOrEmpty(backcolor) && !string.IsNullOrEmpty(forecolor);
        }

        public bool SetMainFormHandle(int mainHandle)
        {
            if (_regValues.ContainsKey("MainFormHandle"))
            {
                // Stored as decimal text; ReadMainFormHandle converts it back with
                // Convert.ToInt32.
                _regValues["MainFormHandle"] = mainHandle.ToString();
            }
            else
            {
                _regValues.Add("MainFormHandle", mainHandle.ToString());
            }

            Update();

            return true;
        }

        public bool ReadMainFormHandle(out int mainHandle)
        {
            mainHandle = 0;

            if (_regValues.ContainsKey("MainFormHandle"))
            {
                // A stored value that is not a number makes Convert.ToInt32 throw to the caller.
                mainHandle = Convert.ToInt32(_regValues["MainFormHandle"]);

                return true;
            }

            return false;
        }

        public bool SetWindowSize(int width, int height)
        {
            if (_regValues.ContainsKey("Window Height"))
            {
                _regValues["Window Height"] = height.ToString();
            }
            else
            {
                _regValues.Add("Window Height", height.ToString());
            }

            if (_regValues.ContainsKey("Window Width"))
            {
                _regValues["Window Width"] = width.ToString();
            }
            else
            {
                _regValues.Add("Window Width", width.ToString());
            }

            Update();

            return true;
        }

        public bool ReadWindowSize(out int width, out int height)
        {
            height = width = 0;

            // Both entries must exist. Unlike RealRegistryService, no minimum size is enforced, so
            // a stored 100 x 100 returns true.
            if (_regValues.ContainsKey("Window Height") && _regValues.ContainsKey("Window Width"))
            {
                height = Convert.ToInt32(_regValues["Window Height"]);
                width  = Convert.ToInt32(_regValues["Window Width"]);

                return true;
            }

            return false;
        }

        public bool ReadRegistryInfo(string name, out string value)
        {
            value = string.Empty;

            // Unlike the registry version, an entry that exists but is empty still returns true.
            if (_regValues.ContainsKey(name))
            {
                value = _regValues[name];

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Registry에 key와 value를 쓴다.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteRegistryInfo(string name, string value)
        {
            if (_regValues.ContainsKey(name))
            {
                _regValues[name] = value;
            }
            else
            {
                _regValues.Add(name, value);
            }

            Update();

            return true;
        }

        /// <summary>
        /// Saves the full in-memory map, so after each write the file matches _regValues.
        /// </summary>
        private void Update()
        {
            XmlRegistryFile.Save(_regValues, _xmlPath);
        }

        /// <summary>
        /// Registry에 설치된 DataDrive 정보를 가져온다
        /// </summary>
        public string ReadRegKeyDataDrive()
        {
            string value = string.Empty;
            // A missing entry gives an empty string rather than null.
            ReadRegistryInfo("DataDrive", out value);

            return value;
        }

        /// <summary>
        /// Hermes License RegKeyUninstall 을 읽은 후 날짜형으로 리턴
        /// </summary>
        /// <returns>설치 날짜</returns>
        public bool ReadInstallationInfo(out string dtCreated)
        {
            // An entry created by XmlDefaultRegistry.PrepareRegistry holds CryptoHelper.Encrypt
            // output, which is returned unchanged.
            return ReadRegistryInfo("InstallInfo", out dtCreated);
        }
    }
}
