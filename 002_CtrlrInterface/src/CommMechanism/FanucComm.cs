/*
 * Fanuc variant of the communication layer. It adds fast-poll and counter-update commands to the
 * callback list and builds a Focas driver chosen first by connection type, then by controller
 * model. It releases the library handle per thread through the FocasInterface view of the control.
 * Test models and the Pelvavel demo get test drivers on both Ethernet and HSSB, while combinations
 * that are not listed, including fanuc15m and any other connection type, leave the handle null.
 */
using Utilities;
using Utilities.SupportInterface;
using Utilities.Kinematics;
using CtrlrInterface.Focas;
using CtrlrInterface.Interfaces.Pelvavel;

namespace CtrlrInterface.CommMechanism
{
    public class FanucComm:BaseComm
    {
        public FanucComm() : base()
        {
        }

        protected override void DefineAdditionalImmediateCmds()
        {
            //Fanuc machine control does not need additional immediate commands.
        }

        protected override void DefineAdditionalCallbackCmds()
        {
            // With updateCounters in this list, counter updates go through the callback queue,
            // whereas Okuma puts them in the immediate list.
            m_callbackcmdsmap.Add(eCommand.setFastPollMode);
            m_callbackcmdsmap.Add(eCommand.updateCounters);    // single window keep showing event
        }

        public override IMachine CreateControlHandle(MachineDef def)
        {
            // Stays null when no case below matches, and the caller then receives null.
            IMachine c = null;
            eCommType commType = def.CommType;
            switch (commType)
            {
                // The Ethernet and HSSB branches mirror each other, each using driver classes for
                // its own connection; fanuc31iLathe shares the generic driver with 16m and 18m.
                case eCommType.Ethernet:
                    switch (def.CtrlrType)
                    {
                        // fanuc15m matches a case but creates nothing, so it yields null on either
                        // connection.
                        case tagControllerType.fanuc15m:
                            break;
                        case tagControllerType.fanuc15im:
                            c = new Focas15i();
                            break;
                        case tagControllerType.fanuc15m_24axes:
                            c = new Focas15_24AXES();
                            break;
                        case tagControllerType.fanuc16m:
                        case tagControllerType.fanuc18m:
                        case tagControllerType.fanuc31iLathe:
                            c = new Focas.Focas();
                            break;
                        case tagControllerType.fanuc16im:
                        case tagControllerType.fanuc18im:
                            c = new Focas16();
                            break;
                        // All three 30i variants share one driver class: Focas30ie on Ethernet and
                        // Focas30i_HSSB on HSSB.
                        case tagControllerType.fanuc30im:
                        case tagControllerType.fanuc30im_5axes:
                        case tagControllerType.fanuc30im_6axes:
                            c = new Focas30ie();
                            break;
                        case tagControllerType.fanuc31it:
                            c = new Focas31it();
                            break;
                        case tagControllerType.fanuc15mTest:
                        case tagControllerType.fanucTest:
                            c = new FocasTest(def.CtrlrType);
                            break;
                        // A Pelvavel demo definition routed here also gets a driver, a
                        // PelvavelTest.
                        case tagControllerType.pelvavelDemo:
                            c = new PelvavelTest(def.CtrlrType);
                            break;
                    }
                    break;
                case eCommType.HSSB:
                    switch (def.CtrlrType)
                    {
                        case tagControllerType.fanuc15m:
                            break;
                        case tagControllerType.fanuc15im:
                            c = new Focas15i_HSSB();
                            break;
                        case tagControllerType.fanuc15m_24axes:
                            c = new Focas15_HSSB();
                            break;
                        case tagControllerType.fanuc16m:
                        case tagControllerType.fanuc18m:
                        case tagControllerType.fanuc31iLathe:
                            c = new Focas_HSSB();
                            break;
                        case tagControllerType.fanuc16im:
                        case tagControllerType.fanuc18im:
                            c = new Focas16_HSSB();
                            break;
                        case tagControllerType.fanuc31it:
                            c = new Focas31it_HSSB();
                            break;
                        case tagControllerType.fanuc30im:
                        case tagControllerType.fanuc30im_5axes:
                        case tagControllerType.fanuc30im_6axes:

                            c = new Focas30i_HSSB();
                            break;
                        case tagControllerType.fanuc15mTest:
                        case tagControllerType.fanucTest:
                            c = new FocasTest(def.CtrlrType);
                            break;
                        case tagControllerType.pelvavelDemo:
                            c = new PelvavelTest(def.CtrlrType);
                            break;
                    }
                    break;
            }
            // Any connection type other than Ethernet or HSSB, such as PCI, falls past both
            // branches and returns null.
            return c;
        }

        /// <summary>
        /// Requires m_control to implement FocasInterface, since the as cast yields null otherwise.
        /// </summary>
        public override void EndExecutionThread()
        {
            (m_control as FocasInterface).ReleaseCtrlrLibHandleForCurrentThread();
        }

        /// <summary>
        /// Does nothing before a control handle exists; otherwise it performs the same per-thread
        /// release as EndExecutionThread.
        /// </summary>
        protected override void ReleaseCtrlrLibHandle()
        {
            if (m_control != null)
            {
                (m_control as FocasInterface).ReleaseCtrlrLibHandleForCurrentThread();
            }
        }
    }
}
