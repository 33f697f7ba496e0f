/*
 * Turns two probe-module fault signals into ProbeFail events: true for a pin problem, which is
 * also logged, and false for a one-to-zero event. Nothing is raised when ProbeFail has no
 * subscribers.
 */
using CtrlrInterface;
using Utilities.LogFileOutput;

namespace NCLiteCore
{
    /// <summary>
    /// Class used to handle communication with a probe module.
    /// <remarks>
    /// Makes use of the Facade pattern to encapsulate the probe
    /// communication subsystem.
    /// </remarks>
    /// </summary>
    public partial class ProbeChannel
    {
        #region CONSTRUCTORS
        #endregion

        #region PROPERTIES
        #endregion

        private void DetectedPinMiss()
        {
            if (ProbeFail != null) ProbeFail( true );
            Bugout.WriteFile(DebugLevels.Error, "Pin Problems");
        }

        private void DetectedOneToZero()
        {
            // Pending messages are cleared and the block ID reset before subscribers are told, so
            // handlers already see the reset state.
            Core.get_MessageManager().Clear();
            LastMessageBlockID = 0;
            if (ProbeFail != null) ProbeFail( false );
        }

    }
}
