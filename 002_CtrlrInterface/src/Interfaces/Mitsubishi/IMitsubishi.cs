using Utilities;
using Utilities.LogFileOutput;
using SupportInterface = Utilities.SupportInterface;

namespace CtrlrInterface.Interfaces.Mitsubishi
{
    /// <summary>
    /// Common part of the Mitsubishi drivers. The connection variants (Ethernet, PCI) only supply
    /// Connect(); everything else goes through the NC communication object in controller.
    /// </summary>
    public abstract class IMitsubishi : BaseMachine
    {
        #region Fields
        /// <summary>
        /// The NC communication object of the control.
        /// </summary>
        public MitsubishiAPI.NCCommunication controller = new MitsubishiAPI.NCCommunication();
        #endregion

        protected IMitsubishi()
        {
            // Macro variables, positions, work offsets and the like go through the controller view.
            m_ctrlr = new MitsubishiController(controller);
        }

        #region ConnectDisconnect
        protected abstract override bool Connect();

        public override bool Disconnect()
        {
            bool bRet = controller.Close();
            if (bRet)
                m_bConnected = false;
            return bRet;
        }
        #endregion

        public override bool ResetCnc()
        {
            if (!m_bConnected)
                return false;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Cnc is reset.");
            return controller.Reset();
        }

        /// <summary>
        /// Writes the monitor program file to the control (see MitsubishiController.LoadMonitorProgram).
        /// </summary>
        public override bool LoadMonitorProgram()
        {
            if (!m_bConnected)
                return false;
            bool bRet = m_ctrlr.LoadMonitorProgram(m_monitorMacro);
            Bugout.WriteFile(DebugLevels.Information, "Mitsubishi LoadMonitorProgram {0}: {1}", m_monitorMacro, bRet);
            return bRet;
        }

        public override bool GetCurrentTool(ref int pocketNumber)
        {
            if (!m_bConnected)
                return false;
            return controller.GetCurrentTool(ref pocketNumber);
        }

        public override bool GetToolOffset(eToolTableType tableType, ref SupportInterface.ToolOffsetData toolOffsets)
        {
            if (!m_bConnected || toolOffsets == null)
                return false;
            double value = 0.0;
            bool bRet = controller.GetToolOffset(toolOffsets.toolOffsetNumber, ref value);
            if (bRet)
                toolOffsets.Value = value;
            return bRet;
        }

        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, SupportInterface.ToolOffsetData tofsData)
        {
            if (!m_bConnected || tofsData == null)
                return false;
            return controller.SetToolOffset(tofsData.toolOffsetNumber, tofsData.Value);
        }
    }

    /// <summary>
    /// Ethernet connection variant: opens the NC communication object at the address of the machine definition.
    /// </summary>
    public class MitsubishiEthernet : IMitsubishi
    {
        #region ConnectDisconnect
        protected override bool Connect()
        {
            return controller.Open(m_ipaddr, m_iport);
        }
        #endregion
    }
}
