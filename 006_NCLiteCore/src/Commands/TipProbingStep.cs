/*
 * Step numbers of CommandMoveRotaryAxes' teaching, passed to Learn(int). Zero means "not
 * teaching" (CommandFeature tests m_learningStep > 0), so the steps start at 1.
 */

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Step constants of the rotary-axes move teaching.
    /// </summary>
    public static class TipProbingStep
    {
        /// <summary>Read the current position (counters) of the machine.</summary>
        public const int RequestPosition = 1;
    }
}
