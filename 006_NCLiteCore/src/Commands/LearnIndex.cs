/*
 * Teaching step numbers of AbstractCommandRotaryMeasure. Learn(int) switches on them and Compute
 * chooses the successor. Zero means "not teaching" (CommandFeature tests m_learningStep > 0), so
 * the steps start at 1.
 */

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Step constants of the rotary measuring chains; int constants so they can be used as case
    /// labels of a switch on the int step.
    /// </summary>
    public static class LearnIndex
    {
        /// <summary>First touch of the plain measuring chain.</summary>
        public const int MOVE_POINT = 1;
        /// <summary>Second touch of the plain measuring chain.</summary>
        public const int MOVE_POINT_2 = 2;
        /// <summary>Last step of the plain measuring chain.</summary>
        public const int MOVE_POINT_3 = 3;
        /// <summary>Search: probe the current table angle.</summary>
        public const int FIND_TIP_CIRCLE_INIT = 4;
        /// <summary>Search: turn the table on to the next angle.</summary>
        public const int FIND_TIP_CIRCLE_MOVE_ROTARY = 5;
        /// <summary>Search: suspend the monitor.</summary>
        public const int FIND_TIP_CIRCLE_SUSPEND_MONITOR = 6;
        /// <summary>Search: final measuring move once the feature is found.</summary>
        public const int FIND_TIP_CIRCLE_FINAL = 7;
        /// <summary>Search: last table turn that ends the search chain.</summary>
        public const int FIND_TIP_CIRCLE_LAST_MOVE_ROTARY = 8;
        /// <summary>Search: end of the chain.</summary>
        public const int FIND_TIP_CIRCLE_END = 9;
        /// <summary>Search: waiting, nothing queued.</summary>
        public const int FIND_TIP_CIRCLE_WAIT = 10;
    }
}
