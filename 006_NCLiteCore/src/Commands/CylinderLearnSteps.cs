/*
 * Teaching steps of CommandCylinder (and the cone forms it serves). Learn((int)step) switches on
 * them and Compute switches on (CylinderLearnSteps)m_learningStep to choose the successor. Zero
 * means "not teaching" (CommandFeature tests m_learningStep > 0), so the steps start at 1.
 */

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Teaching steps of the cylinder and cone teaching chains.
    /// </summary>
    public enum CylinderLearnSteps
    {
        /// <summary>First circle touch.</summary>
        CLS_Circle1 = 1,
        /// <summary>Second circle touch.</summary>
        CLS_Circle2,
        /// <summary>Third circle touch.</summary>
        CLS_Circle3,
        /// <summary>Fourth circle touch.</summary>
        CLS_Circle4,
        /// <summary>Slot width touch.</summary>
        CLS_ConeSlotWidth,
        /// <summary>First slot side point.</summary>
        CLS_ConeSlotSidePoint1,
        /// <summary>Second slot side point.</summary>
        CLS_ConeSlotSidePoint2,
        /// <summary>Measuring the levels.</summary>
        CLS_ConeLevels,
        /// <summary>End of the level chain.</summary>
        CLS_ConeLevelsEnd,
        /// <summary>First boss level.</summary>
        CLS_ConeBossLevels,
        /// <summary>Second boss level step.</summary>
        CLS_ConeBossLevels1,
        /// <summary>Third boss level step.</summary>
        CLS_ConeBossLevels2,
        /// <summary>End of the boss level chain.</summary>
        CLS_ConeBossLevelsEnd,
    }
}
