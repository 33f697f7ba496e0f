/*
 * Constants shared by the core commands. UndefinedValue marks an axis value that is not given (for
 * example an axis a work-offset update did not measure); it is the machine interface's own "not
 * set" sentinel, MachineAxes.UNINIT, so the interfaces leave such axes untouched.
 */
using Utilities.Kinematics;

namespace NCLiteCore
{
    /// <summary>
    /// Core-wide constants.
    /// </summary>
    public static class NCConstants
    {
        /// <summary>
        /// Value of an axis that is not specified; equal to MachineAxes.UNINIT.
        /// </summary>
        public const double UndefinedValue = MachineAxes.UNINIT;
    }
}
