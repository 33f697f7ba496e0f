/*
 * Mitsubishi variant of the communication layer. Fast-poll and counter-update commands go through
 * the callback queue, and for each connection type a single driver serves all five listed models.
 */
namespace CtrlrInterface.CommMechanism
{
    using Utilities;
    using CtrlrInterface.Interfaces.Mitsubishi;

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
            m_callbackcmdsmap.Add(eCommand.setFastPollMode);
            m_callbackcmdsmap.Add(eCommand.updateCounters);    // single window keep showing event
        }


        public override IMachine CreateControlHandle(MachineDef def)
        {
            IMachine c = null;
            tagControllerType ctrlr = def.CtrlrType;
            switch (ctrlr)
            {
                // The five models share drivers, and only the connection type decides which one is
                // created.
                case tagControllerType.mitsubishiM700:
                case tagControllerType.mitsubishiM730:
                case tagControllerType.mitsubishiM750:
                case tagControllerType.mitsubishi730bm:
                case tagControllerType.mitsubishi750bm:
                    if (def.CommType == eCommType.Ethernet)
                    {
                        c = new MitsubishiEthernet();
                    }
                    else if (def.CommType == eCommType.PCI)
                    {
                        c = new MitsubishiPCI();
                    }
                    // Other connection types, such as HSSB, or models not listed leave the handle
                    // null.
                    break;
            }
            return c;
        }
    }
}
