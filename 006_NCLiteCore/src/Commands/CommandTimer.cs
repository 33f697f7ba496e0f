/*
 * Teaching step numbers of CommandCircle. Learn(int) switches on them and Compute picks the next
 * one from the step just finished. Zero means "not teaching" (CommandFeature tests
 * m_learningStep > 0), so the steps start at 1. The bore chain is 1 to 4 (four touches from the
 * taught center), the suspend that ends a chain is 5, and the bore-side compensation chain, which
 * probes again from a taught wall point, starts at 6 (LearnMeasure calls Learn(6)). The boss chain
 * follows.
 */

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Step constants of the circle teaching chains; int constants so they can be used as case
    /// labels of a switch on the int step.
    /// </summary>
    public static class CommandTimer
    {
        /// <summary>First bore touch, from the taught center; clears the point buffer.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN = 1;
        /// <summary>Second bore touch.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN1 = 2;
        /// <summary>Third bore touch.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN2 = 3;
        /// <summary>Fourth bore touch.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN3 = 4;
        /// <summary>End of a bore chain: suspends for the operator in Normal mode, then the fit runs.</summary>
        public const int COMMANDSTEP_CIRCLE_LEARN_SUSPEND = 5;
        /// <summary>First touch of the bore-side compensation chain, from the wall point through the center.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN4 = 6;
        /// <summary>Second touch from the wall point, along the in-plane perpendicular.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN5 = 7;
        /// <summary>Third touch from the wall point, along the opposite perpendicular.</summary>
        public const int COMMANDSTEP_CIRCLE_BORE_LEARN6 = 8;
        /// <summary>First boss touch; clears the point buffer.</summary>
        public const int COMMANDSTEP_CIRCLE_BOSS_LEARN = 9;
        /// <summary>Second boss touch.</summary>
        public const int COMMANDSTEP_CIRCLE_BOSS_LEARN1 = 10;
        /// <summary>Third boss touch.</summary>
        public const int COMMANDSTEP_CIRCLE_BOSS_LEARN2 = 11;
        /// <summary>Fourth boss touch.</summary>
        public const int COMMANDSTEP_CIRCLE_BOSS_LEARN3 = 12;
        /// <summary>Retract above the boss that ends the boss chain.</summary>
        public const int COMMANDSTEP_CIRCLE_BOSS_LEARN4 = 13;
    }
}
