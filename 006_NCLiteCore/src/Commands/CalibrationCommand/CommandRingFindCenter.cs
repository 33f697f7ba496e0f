using NCLiteCore.Features;
namespace NCLiteCore.Commands.CalibrationCommand
{
    /// <summary>
    /// Summary description for CommandRingFindCenter.
    /// </summary>
    public class CommandRingFindCenter : CommandRingCalibration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="executeManager">Queue Manager</param>
        /// <param name="commandID">Command ID</param>
        /// <param name="ctype">Ring Align command type</param>
        /// <param name="tip">tip object</param>
        public CommandRingFindCenter(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
        }

        #region Public Members and Overrides
        /// <summary>
        /// Final Guide Message
        /// </summary>
        public override string FinalGuideMessage { get { return GlobalResource.StringRes.MSG_RING_CAL_FIND_CENTER; } }

        #endregion

    }
}
