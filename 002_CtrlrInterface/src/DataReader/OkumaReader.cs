/*
 * Reads Okuma controllers through an OkumaInterrogate. ReadMachine follows the same connect, read,
 * disconnect steps as the base. ReadAxisDegreeIdx opens a short session just to fetch one axis's
 * degree index.
 */
using System.Collections;
using Utilities;
using CtrlrInterface.Interfaces;
using Utilities.Kinematics;

namespace CtrlrInterface.DataReader
{
    public class OkumaReader : BaseDataReader
    {
        protected override BaseInterrogate GetInterrogate()
        {
            return new OkumaInterrogate();
        }

        /// <summary>
        /// Same steps and status strings as the base ReadMachine: connect, GetParameters, then
        /// disconnect only after a successful connect.
        /// </summary>
        public override bool ReadMachine(string ctrlname, eCommType commType, string machineReadData, string cnntext, out ArrayList ctrlparams, out string status)
        {
            bool res = false;
            ctrlparams = new ArrayList(1);
            status = "";

            BaseInterrogate inter = GetInterrogate();
            if (inter.Connect(ctrlname, cnntext, commType))
            {
                if (!inter.GetParameters(ctrlparams))
                {
                    status = GlobalResource.StringRes.CONFIG_CONTROLLER_READFAILED;
                }
                else
                {
                    res = true;
                    status = GlobalResource.StringRes.CONFIG_CONTROLLER_READOK;
                }
                inter.Disconnect();
            }
            else
            {
                status = GlobalResource.StringRes.CONFIG_CONTROLLER_CONNECT_FAILED;
            }

            return res;
        }

        /// <summary>
        /// Returns false with degreeIndex 0 when the connect fails; otherwise it returns the
        /// interrogator's ReadAxisDegreeIndex result.
        /// </summary>
        public bool ReadAxisDegreeIdx(string ctrlname, MachineAxesEnum axis, out int degreeIndex)
        {
            bool res = false;
            degreeIndex = 0;

            BaseInterrogate inter = GetInterrogate();
            // Connects with empty connection text and the default Ethernet link, without a vendor
            // code or password.
            if (inter.Connect(ctrlname, string.Empty))
            {
                res = inter.ReadAxisDegreeIndex(axis, out degreeIndex);
                inter.Disconnect();
            }
            return res;
        }
    }
}
