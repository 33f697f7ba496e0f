/*
 * Teaching step numbers of CommandKey's rotary search. Learn(int) switches on them and Compute
 * chooses the successor. Zero means "not teaching" (CommandFeature tests m_learningStep > 0), so
 * the steps start at 1.
 */

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Step constants of the key search chain; int constants so they can be used as case labels of
    /// a switch on the int step.
    /// </summary>
    public static class LearnStep
    {
        /// <summary>Search measure from the prehit point toward the start position.</summary>
        public const int STEP_LEARN_SEARCH_MEASURE = 1;
        /// <summary>Lift and turn the table one included angle further.</summary>
        public const int STEP_LEARN_SEARCH_MOVE = 2;
        /// <summary>The key was found: suspend.</summary>
        public const int STEP_LEARN_SEARCH_FOUND = 3;
        /// <summary>Rotary measure of the key flank that gives the geometry.</summary>
        public const int STEP_COMPUTE_GEOMETRY = 4;
        /// <summary>Return move to the prehit point that ends the chain.</summary>
        public const int STEP_LEARN_SEARCH_RETURN = 5;
    }
}
