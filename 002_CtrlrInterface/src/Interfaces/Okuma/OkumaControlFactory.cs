using Utilities;
using CtrlrInterface.OkumaI;

namespace CtrlrInterface.Interfaces.Okuma
{
    /// <summary>
    /// Creates the Okuma driver that serves a controller type.
    /// </summary>
    public static class OkumaControlFactory
    {
        /// <summary>
        /// THINC machining centres use the local THINC API, the remote type the THINC API over
        /// the network, OSP machining centres and OSP lathes the OSP API, THINC lathes the lathe
        /// THINC API. Other types give null.
        /// </summary>
        public static IMachine CreateControlHandle(tagControllerType type, MachineDef def)
        {
            IMachine machine = null;
            switch (type)
            {
                case tagControllerType.okumaMachiningCenterThinc:
                    machine = new OkumaInterface();
                    break;
                case tagControllerType.okumaRemote:
                    machine = new OkumaRemoteInterface();
                    break;
                case tagControllerType.okumaMachineCenter:
                    machine = new OkumaMachineCenterInterface();
                    break;
                case tagControllerType.okumaVTMThinc:
                case tagControllerType.okumaMultusThinc:
                    machine = new OkumaMultusVTMThincInterface();
                    break;
                case tagControllerType.okumaVTMOSP:
                case tagControllerType.okumaMultusOSP:
                    machine = new OkumaMultusVTMOspInterface();
                    break;
            }
            return machine;
        }
    }
}
