/*
 * Serves controllers whose type name starts with "mitsubishi". The reader sends single files to
 * the fixed control folder M01:\PRG\USER\. The interrogator picks an Ethernet or PCI driver,
 * closes any open file before writing, and names axes by one-based index.
 */
using System.Collections.Generic;
using GlobalResource;
using Utilities;
using CtrlrInterface.Interfaces;
using CtrlrInterface.Interfaces.Mitsubishi;

namespace CtrlrInterface.DataReader
{
    public class MitsubishiReader : BaseDataReader
    {
        /// <summary>
        /// Only the single-file overload is replaced, so uploads by program number and path still
        /// send nothing.
        /// </summary>
        protected override Dictionary<string, string> GetFiles(string filename)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            files.Add(filename, @"M01:\PRG\USER\");
            return files;
        }
        
        protected override BaseInterrogate GetInterrogate()
        {
            return new MitsubishiInterrogate();
        }
    }

    public class MitsubishiInterrogate : BaseInterrogate
    {
        public MitsubishiInterrogate()
        {
            ctrlrTypeString = "mitsubishi";
        }

        /// <summary>
        /// Link types other than Ethernet and PCI leave ictrl null, so Connect fails.
        /// </summary>
        protected override void InitializeInterface(string ctrlrType, Utilities.eCommType commType)
        {
            if (commType == eCommType.Ethernet)
            {
                ictrl = new Interfaces.Mitsubishi.MitsubishiEthernet();
            }
            else if (commType == eCommType.PCI)
            {
                ictrl = new Interfaces.Mitsubishi.MitsubishiPCI();
            }
        }

        /// <summary>
        /// Nothing is torn down; returning true lets Disconnect clear IsConnected.
        /// </summary>
        protected override bool TryDisconnect()
        {
            return true;
        }

        /// <summary>
        /// CloseFile runs first, so WriteFile starts without a file left open from an earlier call.
        /// </summary>
        protected override bool TryUpload(string filename, string controlPath)
        {
            (ictrl as IMitsubishi).controller.CloseFile();
            return (ictrl as IMitsubishi).controller.WriteFile(filename, controlPath);
        }

        /// <summary>
        /// The controller numbers axes from 1 while the caller counts from 0, so index 0 asks for
        /// axis 1.
        /// </summary>
        protected override bool CheckAxisName(ref string axName, int i)
        {
            return (ictrl as IMitsubishi).controller.GetAxisName(i + 1, ref axName);
        }
    }
}
