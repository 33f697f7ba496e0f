/*
 * Adapts the base interrogation flow to an Okuma controller: InitializeInterface parses the
 * controller type, stores it and builds the control handle, which later calls rely on. Uploads and
 * axis-name checks always report false.
 */
using System;
using System.Collections;

using CtrlrInterface.Interfaces.Okuma;
using Utilities;
using Utilities.EventArgs;

namespace CtrlrInterface.DataReader
{
    public class OkumaInterrogate : CtrlrInterface.DataReader.BaseInterrogate
    {
        /// <summary>
        /// Stays machine center until InitializeInterface replaces it, so DecodeControl returns
        /// this value if called earlier.
        /// </summary>
        tagControllerType m_type = tagControllerType.okumaMachineCenter;

        /// <summary>
        /// Designated constructor
        /// </summary>
        public OkumaInterrogate()
        {
            
        }
        protected override void InitializeInterface(string ctrlrType, eCommType commType)
        {
            // Enum.Parse is case-sensitive here and throws if ctrlrType names no member.
            tagControllerType type = (tagControllerType)Enum.Parse(typeof(tagControllerType), ctrlrType);
            m_type = type;
            // ReadAxisDegreeIndex uses this handle, so it must not run before this call.
            ictrl = CtrlrInterface.Interfaces.Okuma.OkumaControlFactory.CreateControlHandle(m_type, null);
            
        }
        protected override bool TryUpload(string filename, string controlPath)
        {
            return false;
        }
        protected override bool CheckAxisName(ref string axName, int i)
        {
            return false;
        }
        protected override void AddControllerSpecificSettings(ArrayList vals, Utilities.EventArgs.MachineSysInfo sysinfo)
        {
            // Both limit arrays are appended to vals in this order.
            AddArray(eMachineSettingsItems.HorizontalStrokeLimits.ToString(),
                sysinfo.HorizontalStrokeLimitation, vals);
            AddArray(eMachineSettingsItems.VerticalAxisLimits.ToString(),
                sysinfo.VerticalAxisLimitation, vals);
        }

        protected override string DecodeControl(ref MachineSysInfo info)
        {
            return m_type.ToString();
        }
        public override bool ReadAxisDegreeIndex(MachineAxesEnum axis, out int degreeIndex)
        {
            degreeIndex = ictrl.CheckDegreeIndex(axis);
            // Always reports success; the handle's result is passed through unchecked.
            return true;
        }
    }
}
