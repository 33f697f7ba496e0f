/*
 * Gathers machine identity for licensing. GetHardwareInformation runs three WMI queries (BIOS,
 * processor, motherboard device) and concatenates a fixed whitelist of properties per class as
 * Name:value text. GetPropertyText turns each value into text, flattening arrays into
 * space-separated items. GetMachineSerialNumber picks a source by NCGUtility.OEM: a native DLL
 * export, a registry reader or the controller's MachineManager. It reports success as a bool and
 * passes the serial back through its out parameter.
 */
using System;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;
using Utilities;
using NCLiteCore;

namespace LicenseModelLib
{
    internal class InfoManager
    {
        /// <summary>
        /// Return codes of the native GetSerialNumber export; only MURC_SUCCESS is tested.
        /// GetMachineSerialNumber starts from MURC_E_UNKNOWN, so any branch that never sets success
        /// returns false.
        /// </summary>
        private const uint MURC_SUCCESS = 0;
        private const uint MURC_E_NOT_FOUND = 1;
        private const uint MURC_E_INVALID_PARAMETER = 2;
        private const uint MURC_E_INSUFFICIENT_BUFFER = 3;
        private const uint MURC_E_UNKNOWN = 0xffffffff;

        /// <summary>
        /// CharSet.Auto with LPTStr marshals the StringBuilder as a Unicode buffer on Windows NT.
        /// The caller passes the buffer capacity as size.
        /// </summary>
        [DllImport("TordedorUtility.Dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint GetSerialNumber([MarshalAs(UnmanagedType.LPTStr)] StringBuilder s, Int32 size);

        #region Security control
        /// <summary>
        /// Get Hide Info.
        /// </summary>
        internal static string GetHardwareInformation()
        {
            // The classes are queried in the fixed order BIOS, processor, motherboard, so
            // reordering these calls changes the resulting string for the same machine.
            string strInfo = "";
            // GET BIOS INFO
            strInfo += SearchHardwareInfoOf("Win32_BIOS");
            // GET CPU INFO
            strInfo += SearchHardwareInfoOf("Win32_Processor");
            // GET MOTHERBOARD INFO
            strInfo += SearchHardwareInfoOf("Win32_MotherboardDevice");
            return strInfo;
        }

        private static string SearchHardwareInfoOf(string key)
        {
            string strInfo = "";

            // key is concatenated into the WQL text. GetHardwareInformation only ever passes the
            // three class names.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM " + key);

            foreach (ManagementObject mo in mos.Get())
            {
                // An instance with no properties ends the search. Whatever was gathered so far is
                // returned, and any later instances are skipped.
                if (mo.Properties.Count > 0)
                {
                    foreach (PropertyData property in mo.Properties)
                    {
                        // Each class has its own whitelist, and properties outside it or with null
                        // values are dropped. Entries are appended with no separator, so Name:X
                        // followed by Version:Y gives "Name:XVersion:Y".
                        if (key == "Win32_Processor")
                        {
                            if (property.Value != null)
                            {
                                switch (property.Name)
                                {
                                    case "Role":
                                    case "ProcessorId":
                                    case "Name":
                                    case "Version":
                                    case "Manufacturer":
                                    case "Revision":
                                    case "UniqueId":
                                        strInfo += property.Name + ":" + GetPropertyText(property.Value);
                                        break;
                                }
                            }
                        }
                        else if (key == "Win32_MotherboardDevice")
                        {
                            if (property.Value != null)
                            {
                                switch (property.Name)
                                {
                                        case "Caption": 
                                        case "Description":
                                        case "DeviceID":
                                        case "InstallDate":
                                        case "Name":
                                        case "PNPDeviceID":
                                        case "RevisionNumber":
                                        strInfo += property.Name + ":" + GetPropertyText(property.Value);
                                        break;
                                }
                            }
                        }
                        else if (key == "Win32_BIOS")
                        {
                            if (property.Value != null)
                            {
                                switch (property.Name)
                                {
                                        case "BiosCharacteristics": 
                                        case "Manufacturer":
                                        case "Name":
                                        case "SerialNumber":
                                        strInfo += property.Name + ":" + GetPropertyText(property.Value);
                                        break;
                                 }
                            }
                        }
                    }
                }
                else
                {
                    return strInfo;
                }
            }

            return strInfo;
        }

        /// <summary>
        /// Dispatches on the runtime type name. String and UInt16 arrays become their items, each
        /// followed by a space; for example, UInt16[] {4, 7} gives "4 7 ". Any other value uses
        /// ToString, and a value whose ToString is empty gives an empty string.
        /// </summary>
        private static string GetPropertyText(Object prop)
        {
            string propInfo = "";
            if (prop != null && prop.ToString() != "")
            {
                switch (prop.GetType().ToString())
                {
                    case "System.String[]":
                        {
                            string[] sArr = (string[])prop;
                            string s = "";
                            foreach (string sTemp in sArr)
                            {
                                s += sTemp + " ";
                            }
                            propInfo += s;
                        }
                        break;
                    case "System.UInt16[]":
                        {
                            UInt16[] shortArr = (UInt16[])prop;
                            string s = "";
                            foreach (UInt16 shortTemp in shortArr)
                            {
                                s += shortTemp.ToString() + " ";
                            }
                            propInfo += s;
                        }
                        break;
                    default:
                        propInfo += prop.ToString();
                        break;
                }
            }

            return propInfo;
        }
        #endregion

        /// <summary>
        /// Returns true only when the OEM's source reports success. serialNumber starts empty on
        /// every call.
        /// </summary>
        internal static bool GetMachineSerialNumber(out string serialNumber)
        {
            serialNumber = string.Empty;
            // A 256-character buffer, handed to the native call with its capacity as the size.
            StringBuilder sb = new StringBuilder(256);
            uint retCode = MURC_E_UNKNOWN;
            MachineManager machMgr = NCLiteCore.Core.MachineManager;

            // An OEM value that matches none of these branches returns false with an empty serial.
            if (NCGUtility.OEM == eOEMType.eTordedor)
            {
                retCode = GetSerialNumber(sb, (int)sb.Capacity);
                if (retCode == MURC_SUCCESS)
                {
                    serialNumber = sb.ToString();
                }
            }
            else if (NCGUtility.OEM == eOEMType.eFenvilin)
            {
                // The registry reader's own bool decides success here.
                if (NCGUtility.RegistryServiceInstance.ReadRegistryInfo("SerialNumber", out serialNumber))
                    retCode = MURC_SUCCESS;
            }
            else if (NCGUtility.OEM == eOEMType.ePrisalia)
            {
                // In both controller branches, the result is accepted only when the call returns
                // eOK and the string is non-empty.
                if (machMgr != null && machMgr.ControlType == tagControllerType.fanuc0im)
                {
                    if (machMgr.GetMachineSerialNumber(out serialNumber) == ErrorCode.ok && !string.IsNullOrEmpty(serialNumber))
                    {
                        retCode = MURC_SUCCESS;                        
                    }
                }
                else 
                {
                    if (machMgr.GetMachineSerialNumber(out serialNumber) == ErrorCode.ok && !string.IsNullOrEmpty(serialNumber))
                    {
                        retCode = MURC_SUCCESS;
                    }
                }

            }
            else if (NCGUtility.OEM == eOEMType.ePrilaVan || NCGUtility.OEM == eOEMType.eCyteren)
            {
                // The same acceptance rule as above: eOK plus a non-empty serial.
                if (machMgr.GetMachineSerialNumber(out serialNumber) == ErrorCode.ok && !string.IsNullOrEmpty(serialNumber))
                {
                    retCode = MURC_SUCCESS;
                }
            }

            // Each branch sets retCode only on success, so any failure leaves MURC_E_UNKNOWN and
            // returns false.
            return retCode == MURC_SUCCESS;
        }
    }    
}
