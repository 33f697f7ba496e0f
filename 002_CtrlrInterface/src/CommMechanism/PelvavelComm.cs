namespace CtrlrInterface.CommMechanism
{
    using System;
    using Utilities;
    using CtrlrInterface.Interfaces.Pelvavel;
    using CtrlrInterface.Focas;

    /// <summary>
    /// Pelvavel variant of the communication layer: one driver for every model, error reports
    /// forwarded as events, and the monitor always required.
    /// </summary>
    internal class PelvavelComm : BaseComm
    {
        public PelvavelComm() : base()
        {
        }

        /// <summary>
        /// RESET_MACHINE is taken off the immediate list here and added to the callback list below,
        /// so on Pelvavel a reset is handled through the callback queue.
        /// </summary>
        protected override void DefineAdditionalImmediateCmds()
        {
            m_immediatecmdsmap.Remove(eCommand.resetMachine);
        }

        protected override void DefineAdditionalCallbackCmds()
        {
            m_callbackcmdsmap.Add(eCommand.updateCounters);    // single window keep showing event
            m_callbackcmdsmap.Add(eCommand.resetMachine);
        }

        /// <summary>
        /// The controller type and connection type are not checked; every definition gets an IPelvavel
        /// driver.
        /// </summary>
        public override IMachine CreateControlHandle(MachineDef def)
        {
            IMachine c = null;
            tagControllerType ctrlr = def.CtrlrType;

            //call iPelvavel constructor
            //The constructor, ushort variablbase and ushort settingbase, is called.
            c = new Interfaces.Pelvavel.IPelvavel((ushort)def.VariablesBase, (ushort)def.SettingsBase);

            return c;
        }

        /// <summary>
        /// This function registers hPelvavelErrorReport to be notified of the error reports of pelvavel
        /// </summary>
        protected override void InitProcessing()
        {
            // The handler is attached before AddErrorReportHandle so that no report raised during
            // registration is lost. Without a control handle, no error reports are forwarded.
            if (m_control != null)
            {
                (m_control as IPelvavel).hPelvavelErrorReport += new EventHandler(PelvavelComm_hPelvavelErrorReport);
                (m_control as IPelvavel).AddErrorReportHandle();
            }
        }

        /// <summary>
        /// This function is raised the error report event of pelvavel 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PelvavelComm_hPelvavelErrorReport(object sender, EventArgs e)
        {
            // Forwards null if the event args are not ErrorReportArgs.
            InvokeErrorReport(e as Utilities.EventArgs.ErrorReportArgs);
        }

        /// <summary>
        /// Check the monitor thread is busy
        /// </summary>
        /// <returns></returns>
        public override bool IsMonitorRunning()
        {
            // Returns false when no control handle exists, rather than throwing.
            bool result = false;

            if (m_control != null && m_control.IsMonitorRunning())
            {
                result = true;
            }

            return result;
        }

        protected override bool IsNeedMonitorRunning(eCommand cmdType)
        {
            // Pelvavel always need monitor running
            return true;
        }
    }
}
