/*
 * Mitsubishi PCI controller type that overrides connection setup.
 */
using Utilities;

namespace CtrlrInterface.Interfaces.Mitsubishi
{
    public class MitsubishiPCI : IMitsubishi
    {
        #region ConnectDisconnect        
        protected override bool Connect()
        {

            // Always reports success; nothing is opened or checked first.
            return true;
        }
        #endregion
    }
}
