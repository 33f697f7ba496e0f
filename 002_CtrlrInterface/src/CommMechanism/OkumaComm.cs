using Utilities;

namespace CtrlrInterface.CommMechanism
{
    /// <summary>
    /// Okuma variant of the communication layer: driver creation is left to OkumaControlFactory.
    /// </summary>
    public class OkumaComm:BaseComm
    {
        public OkumaComm() : base()
        {
        }

        /// <summary>
        /// On Okuma, UPDATE_COUNTERS runs at once instead of by callback, unlike the Fanuc, Pelvavel
        /// and Mitsubishi variants.
        /// </summary>
        protected override void DefineAdditionalImmediateCmds()
        {
            m_immediatecmdsmap.Add(eCommand.updateCounters);
        }

        protected override void DefineAdditionalCallbackCmds()
        {
            m_callbackcmdsmap.Add(eCommand.setFastPollMode);
        }

        public override IMachine CreateControlHandle(MachineDef def)
        {
            return Interfaces.Okuma.OkumaControlFactory.CreateControlHandle(def.CtrlrType, def);
        }

        /// <summary>
        /// Always returns true; m_control must be set before this is called or it throws.
        /// </summary>
        public override bool GetRotaryAxisDegreeIndex(MachineAxesEnum axisType, out int degreeIndex)
        {
            degreeIndex = m_control.CheckDegreeIndex(axisType); // Check the index based on the axis
            return true;
        }


    }
}
