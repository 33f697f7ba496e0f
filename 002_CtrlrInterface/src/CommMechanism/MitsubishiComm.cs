namespace CtrlrInterface.CommMechanism
{
    using Utilities;
    using CtrlrInterface.Interfaces.Mitsubishi;

    /// <summary>
    /// Mitsubishi variant of the communication layer: chooses the driver by connection type only.
    /// </summary>
    internal class MitsubishiComm : BaseComm
    {
        public MitsubishiComm() : base()
        {
        }

        protected override void DefineAdditionalImmediateCmds()
        {
            // Mitsubishi machine control does not need addtional immediate commands.
        }

        protected override void DefineAdditionalCallbackCmds()
        {
            m_callbackcmdsmap.Add(eCommand.SET_FAST_POLL_MODE);
            m_callbackcmdsmap.Add(eCommand.UPDATE_COUNTERS);    // single window keep showing event
        }


        public override IMachine CreateControlHandle(MachineDef def)
        {
            IMachine c = null;
            tagControllerType ctrlr = def.CtrlrType;
            // Every listed Mitsubishi model uses the same driver for a given connection. HSSB,
            // other connection types and unlisted models all give null.
            switch (ctrlr)
            {
                case tagControllerType.TYPE_MITSUBISHI:
                case tagControllerType.TYPE_MITSUBISHI_GENERIC:
                case tagControllerType.TYPE_MITSUBISHI_WEB:
                case tagControllerType.TYPE_MITSUBISHI_5AXIS:
                case tagControllerType.TYPE_MITSUBISHI_511:
                    if (def.CommType == eCommType.Ethernet)
                    {
                        c = new MitsubishiEthernet();
                    }
                    else if (def.CommType == eCommType.PCI)
                    {
                        c = new MitsubishiPCI();
                    }
                    break;
            }
            return c;
        }
    }
}
