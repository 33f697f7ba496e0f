/*
 * Maps the machine port names US0 and US1 to drive letters. FindUsbList walks the WMI USB hubs
 * and, for each one, finds a later USB storage entry. It then resolves a port name through
 * USBClass and the drive letters through GetDiskNames. CheckLorvelioUSB, for that OEM only,
 * rewrites a save path that starts with "US" through CheckUSBPort. CheckUSBPort swaps the "US0:"
 * style prefix for the drive whose port matches the configured US0Port or US1Port. Those two
 * static properties must be set before any check runs.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Collections;
using Utilities.LogFileOutput;

namespace Utilities
{
    /// <summary>
    /// Thrown by CheckUSBPort when no attached storage device sits on the configured port.
    /// CheckLorvelioUSB turns it into a DriveNotFoundException.
    /// </summary>
    public class InsertWrongUSBPortException : Exception
    {
        public InsertWrongUSBPortException(string message):base(message)
        {
            
        }

        public InsertWrongUSBPortException(string message, Exception innerException) : base(message,innerException)
        {

        }
    }
    public static class USBUtility
    {
        /// <summary>
        /// Configured port identifiers, compared directly with USBData.Port. An empty value means
        /// the port has not been configured.
        /// </summary>
        private static string _us0Port = string.Empty;
        private static string _us1Port = string.Empty;

        /// <summary>
        /// Set and Get Us0Port  
        /// </summary>
        public static string US0Port
        {
            get { return _us0Port; }
            set { _us0Port = value; }
        }

        /// <summary>
        /// Set and Get Us1Port  
        /// </summary>
        public static string US1Port
        {
            get { return _us1Port; }
            set { _us1Port = value; }
        }

        /// <summary>
        /// GetAvailableStorageDrive
        /// </summary>
        /// <returns></returns>
        public static string GetAvailableStorageDrive()
        {
            // Returns the first ready removable drive other than A:\, in the form "E:\". It
            // returns an empty string when there is none.
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.DriveType == DriveType.Removable && d.IsReady && !d.Name.Equals("A:\\"))
                {
                    return d.Name;
                }
            }
            return string.Empty;
        }

        public static List<USBData> FindUsbList()
        {
            List<USBData> list = new List<USBData>();

            string PnpDeviceID = "";
            // Collects device IDs across every hub seen so far in this call; the list is not
            // cleared between hubs.
            List<string> devListID = new List<string>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_USBHub"))
            using (ManagementObjectCollection collection = searcher.Get())
            
           foreach(ManagementObject tempCollection in collection)
            {
                PnpDeviceID = tempCollection["DeviceID"].ToString();
                            
                // Only hubs whose ID begins with "USB" and carries a vendor ID are examined.
                if (PnpDeviceID.StartsWith(@"USB") && PnpDeviceID.Contains("VID"))
                {                    
                    #region find all usb device id
                    using (ManagementObjectCollection related = tempCollection.GetRelated("Win32_USBController"))
                    foreach (ManagementObject searchResult in related)
                    {
                        using (ManagementObjectSearcher searcher2 = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_USBController.DeviceID='" + searchResult["PNPDeviceID"].ToString() + "'}"))

                        using (ManagementObjectCollection collection2 = searcher2.Get())

                        foreach (ManagementObject temp in collection2)
                        {
                            if (temp.ToString().Contains("DeviceID") && temp["DeviceID"].ToString().ToUpper().StartsWith("USB"))
                            {
                                devListID.Add(temp["DeviceID"].ToString());
                            }                            
                        }
                    }
                    #endregion

                    // The search for a storage device starts at this hub's own entry in the
                    // collected IDs.
                    int i = devListID.IndexOf(PnpDeviceID);
                    for (int j = i; i != -1 && j < devListID.Count; j++)
                    {
                        if (devListID[j].Contains("USBSTOR"))
                        {
                            #region save to object
                            int ind = PnpDeviceID.IndexOf("VID_");
                            int ind2 = PnpDeviceID.IndexOf("PID_");
                            if (ind != -1 && ind2 != -1)
                            {
                                // Takes 17 characters from "VID_", which spans the
                                // "VID_xxxx&PID_xxxx" part of a USB device ID, to look up the port
                                // name.
                                string Port = USBClass.GetUSBDevice(PnpDeviceID.Substring(ind,17));
                            
                                // One USBData is added per logical drive letter, so a device with
                                // two partitions gives two entries with the same Port.
                                foreach (var item in GetDiskNames(PnpDeviceID))
                                {
                                    Console.WriteLine(item); 
                                    list.Add(new USBData{
                                        DriveName = item,
                                        PnPDeviceID = PnpDeviceID,                                        
                                        Port = Port
                                    });                                    
                                }
                            }
                            #endregion

                            // Only the first USBSTOR entry at or after the hub is used.
                            break;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// A lazy iterator. The WMI queries run only as the caller enumerates, and the Device is
        /// disposed when enumeration ends or is abandoned.
        /// </summary>
        public static IEnumerable<string> GetDiskNames(string PnpDeviceID)
        {
            using (Device d = Device.Get(PnpDeviceID))
            {
                foreach (string id in d.ChildrenPnpDeviceIds)
                {
                    // Backslashes and single quotes are escaped so the PnP ID fits inside a WQL
                    // string literal.
                    foreach (ManagementBaseObject o in
                        new ManagementObjectSearcher(
                        "SELECT DeviceID FROM Win32_DiskDrive " +
                        "WHERE PNPDeviceID='" + id.Replace("\\", "\\\\").Replace("'", "\\'") + "'").Get())
                    {

                        ManagementObject diskDrive = (ManagementObject)o;
                        // Goes from disk drive to partitions, then from partition to logical
                        // disks. The yielded DeviceID is a drive letter such as "E:".
                        foreach (ManagementBaseObject p in
                            new ManagementObjectSearcher("ASSOCIATORS OF " +
                            "{Win32_DiskDrive.DeviceID='" + diskDrive["DeviceID"] + "'} " +
                            "WHERE AssocClass=Win32_DiskDriveToDiskPartition").Get())
                        {
                            ManagementObject partition = (ManagementObject)p;
                            foreach (ManagementBaseObject q in
                                new ManagementObjectSearcher("ASSOCIATORS OF " +
                                "{Win32_DiskPartition.DeviceID='" + partition["DeviceID"] + "'} " +
                                "WHERE AssocClass=Win32_LogicalDiskToPartition").Get())
                            {
                                ManagementObject disk = (ManagementObject)q;
                                yield return (string)disk["DeviceID"];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name must have at least three characters. For example, "e:\data" becomes "E:\",
        /// which matches the DriveInfo.Name form.
        /// </summary>
        public static bool IsDiskRemovable(string name)
        {
            name = name.ToUpper().Substring(0, 3);
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.DriveType == DriveType.Removable && d.IsReady && d.Name.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        public static void CheckLorvelioUSB(ref string savePath)
        {
            // Paths are left untouched for other OEMs, and for paths that do not start with "US"
            // in any case.
            if (NCGUtility.OEM == eOEMType.eLorvelio)
            {
                if (savePath.ToUpper().StartsWith("US"))
                {
                    // Fails early when no ready removable drive exists at all, naming the first
                    // three characters of the path, such as "US0".
                    if (string.IsNullOrEmpty(USBUtility.GetAvailableStorageDrive()))
                    {
                        throw new DriveNotFoundException(string.Format(GlobalResource.StringRes.MSG_DRIVE_NOT_FOUND, savePath.Substring(0, 3)));
                    }
                    else
                    {
                        string USBSelect = savePath.Substring(0, 3);

                        // A path starting with "US" but not "US0" or "US1" passes through
                        // unchanged.
                        try
                        {
                            if (USBSelect.ToUpper().Equals("US0"))
                            {
                                CheckUSBPort("US0", ref savePath);
                            }
                            else if (USBSelect.ToUpper().Equals("US1"))
                            {
                                CheckUSBPort("US1", ref savePath);
                            }
                        }
                        catch (InsertWrongUSBPortException ex)
                        {
                            // The error is logged, then rethrown as DriveNotFoundException with
                            // the same message, so callers handle one exception type.
                            Bugout.WriteException(ex);
                            Bugout.CreateException(ex);
                            throw new DriveNotFoundException(ex.Message);
                        }
                    }
                }
            }
        }

        public static void CheckUSBPort(string port, ref string rpFolder)
        {
            bool found = false;
            List<USBData> usbList = USBUtility.FindUsbList();

            // "US0" selects US0Port; any other value selects US1Port.
            string us0Usb = (port == "US0" ? US0Port : US1Port);
            if (string.IsNullOrEmpty(us0Usb))
            {
                throw new DriveNotFoundException(string.Format(GlobalResource.StringRes.MSG_CONFIG_USB_PORT, port));
            }
            foreach (USBData usb in usbList)
            {
                if (usb.Port == us0Usb)
                {
                    found = true;
                    // Replaces the first four characters. For example, "US0:\data" with drive "E:"
                    // becomes "E:\data", and "US0:" becomes just "E:".
                    if (rpFolder.Length > 4) rpFolder = usb.DriveName + rpFolder.Substring(4);
                    else rpFolder = usb.DriveName;
                    // The first device on the matching port wins.
                    break;
                }
                else
                {
                    found = false;
                }
            }

            if (!found)
            {
                throw new InsertWrongUSBPortException(string.Format(GlobalResource.StringRes.MSG_INSET_CORRECT_USB, port));
            }
        }
    }
}
