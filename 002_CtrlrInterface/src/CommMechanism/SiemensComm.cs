/*
 * Siemens variant of the communication layer, which adds nothing to the immediate or callback
 * command lists.
 */
using Utilities;

namespace CtrlrInterface.CommMechanism
{
    public class SiemensComm:BaseComm
    {
        public SiemensComm() : base()
        {
            // Set after the base constructor has run, so it overrides any value the base set.
            IsInitialized = false;
        }

        public override IMachine CreateControlHandle(MachineDef def)
        {
            IMachine c = null;
            tagControllerType type = def.CtrlrType;

            return c;
        }

        protected override void DefineAdditionalImmediateCmds()
        {
        }

        protected override void DefineAdditionalCallbackCmds()
        {
        }
    }
}
