/*
 * Constants shared by the core commands. UndefinedValue marks an axis value that is not given (for
 * example an axis a work-offset update did not measure); it is the "leave alone" value the angle
 * work-offset update also sends, below both the -1e6 a control driver skips at and
 * MachineAxes.UNINIT, so the interfaces leave such axes untouched.
 */

namespace NCLiteCore
{
    /// <summary>
    /// Core-wide constants.
    /// </summary>
    public static class NCConstants
    {
        /// <summary>
        /// Value of an axis that is not specified (-1e+20, as CommandUpdateAngleWorkOffset has it).
        /// </summary>
        public const double UndefinedValue = -1e+20;
    }
}
