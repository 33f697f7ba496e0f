using Utilities.Kinematics;
using Utilities;

namespace CtrlrInterface.Interfaces
{
    /// <summary>
    /// Work offsets are addressed by a G code string such as G54.
    /// </summary>
    public interface IMachineWorkOffset
    {
        /// <summary>
        /// Gets the offsets of all axes supported.
        /// </summary>
        /// <param name="axes">Pass by ref for axes coordinates to be returned.</param>
        /// <returns>True if read is successful, false otherwise.</returns>
        bool GetWorkOffsetZero(ref MachineAxes axes);
        bool GetWorkOffset(string gcode, ref MachineAxes axes);
        bool SetWorkOffset(string gcode, MachineAxes axes);

        /// <summary>
        /// Gets the offsets of all axes supported.
        /// </summary>
        /// <param name="axes">Pass by ref for axes coordinates to be returned.</param>
        /// <returns>True if read is successful, false otherwise.</returns>
        bool GetWorkOffsetZero(KinematicsMachineAxes axes);
        bool GetWorkOffset(string gcode, KinematicsMachineAxes axes);
        bool SetWorkOffset(string gcode, KinematicsMachineAxes axes);
        /// <summary>
        /// The UpdateWorkOffset variant takes only MachineAxes.
        /// </summary>
        bool UpdateWorkOffset(string gCode, MachineAxes axes);

        bool GetActiveWorkOffset(ref string gcode);
        bool SetActiveWorkOffset(string gcode);
    }
}
