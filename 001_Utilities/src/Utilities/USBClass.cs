/*
 * Windows device-tree lookups for USB storage: USBClass finds the port (location information, for
 * example "Port_#0002.Hub_#0001") of the USB device with a given vendor/product id, and Device
 * lists the device-instance ids of the children of a device node, which leads from a USB device
 * to its disk drives. Both use SetupAPI / CfgMgr32.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Utilities
{
    public static class USBClass
    {
        #region Native
        private const int DIGCF_PRESENT = 0x00000002;
        private const int DIGCF_ALLCLASSES = 0x00000004;
        private const int SPDRP_LOCATION_INFORMATION = 0x0000000D;

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public Guid ClassGuid;
            public int DevInst;
            public IntPtr Reserved;
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, string Enumerator, IntPtr hwndParent, int Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, out int RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, int Property, out int PropertyRegDataType, byte[] PropertyBuffer, int PropertyBufferSize, out int RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
        #endregion

        /// <summary>
        /// Location information of the first present USB device whose instance id contains vidPid
        /// ("VID_xxxx&amp;PID_xxxx", case ignored); an empty string when there is none.
        /// </summary>
        public static string GetUSBDevice(string vidPid)
        {
            string port = string.Empty;
            IntPtr devs = SetupDiGetClassDevs(IntPtr.Zero, "USB", IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
            if (devs == IntPtr.Zero || devs == new IntPtr(-1))
                return port;

            try
            {
                SP_DEVINFO_DATA data = new SP_DEVINFO_DATA();
                data.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                for (int i = 0; SetupDiEnumDeviceInfo(devs, i, ref data); i++)
                {
                    StringBuilder id = new StringBuilder(1024);
                    int size;
                    if (!SetupDiGetDeviceInstanceId(devs, ref data, id, id.Capacity, out size))
                        continue;
                    if (id.ToString().ToUpperInvariant().IndexOf(vidPid.ToUpperInvariant(), StringComparison.Ordinal) < 0)
                        continue;

                    byte[] buffer = new byte[1024];
                    int regType;
                    if (SetupDiGetDeviceRegistryProperty(devs, ref data, SPDRP_LOCATION_INFORMATION, out regType, buffer, buffer.Length, out size))
                    {
                        port = Marshal.SystemDefaultCharSize == 2
                            ? Encoding.Unicode.GetString(buffer, 0, size)
                            : Encoding.Default.GetString(buffer, 0, size);
                        port = port.TrimEnd('\0');
                        break;
                    }
                }
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(devs);
            }
            return port;
        }
    }

    /// <summary>
    /// One node of the Windows device tree, found by its PnP device-instance id.
    /// </summary>
    public class Device : IDisposable
    {
        #region Native
        private const int CR_SUCCESS = 0;
        private const int CM_LOCATE_DEVNODE_NORMAL = 0;

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Auto)]
        private static extern int CM_Locate_DevNode(out int pdnDevInst, string pDeviceID, int ulFlags);

        [DllImport("cfgmgr32.dll")]
        private static extern int CM_Get_Child(out int pdnDevInst, int dnDevInst, int ulFlags);

        [DllImport("cfgmgr32.dll")]
        private static extern int CM_Get_Sibling(out int pdnDevInst, int dnDevInst, int ulFlags);

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Auto)]
        private static extern int CM_Get_Device_ID(int dnDevInst, StringBuilder Buffer, int BufferLen, int ulFlags);
        #endregion

        private int m_devInst;

        private Device(int devInst)
        {
            m_devInst = devInst;
        }

        /// <summary>
        /// The node of the device; throws ArgumentException when no such device is present.
        /// </summary>
        public static Device Get(string pnpDeviceId)
        {
            if (string.IsNullOrEmpty(pnpDeviceId))
                throw new ArgumentNullException("pnpDeviceId");

            int devInst;
            int ret = CM_Locate_DevNode(out devInst, pnpDeviceId, CM_LOCATE_DEVNODE_NORMAL);
            if (ret != CR_SUCCESS)
                throw new ArgumentException(string.Format("Device {0} not found (CfgMgr error {1})", pnpDeviceId, ret), "pnpDeviceId");
            return new Device(devInst);
        }

        /// <summary>
        /// Instance ids of the direct children of this node.
        /// </summary>
        public IEnumerable<string> ChildrenPnpDeviceIds
        {
            get
            {
                List<string> ids = new List<string>();
                int child;
                if (CM_Get_Child(out child, m_devInst, 0) != CR_SUCCESS)
                    return ids;

                do
                {
                    StringBuilder sb = new StringBuilder(1024);
                    if (CM_Get_Device_ID(child, sb, sb.Capacity, 0) == CR_SUCCESS)
                        ids.Add(sb.ToString());
                }
                while (CM_Get_Sibling(out child, child, 0) == CR_SUCCESS);

                return ids;
            }
        }

        /// <summary>
        /// Device nodes hold no unmanaged resources; the node is only forgotten.
        /// </summary>
        public void Dispose()
        {
            m_devInst = 0;
        }
    }
}
