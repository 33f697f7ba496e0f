using Utilities.Kinematics;
using Utilities;

namespace CtrlrInterface.Interfaces
{
    /// <summary>
    /// Position reads come in two overloads each: one fills MachineAxes by ref, the other fills a
    /// KinematicsMachineAxes object in place.
    /// </summary>
    public interface IMachinePosition
    {
        /// <summary>
        /// Gets the machine axes in both current and machine.
        /// </summary>
        /// <param name="curpos">Pass by ref for CUURENT coordinates to be returned.</param>
        /// <param name="macpos">Pass by ref for machine coordinates to be returned.</param>
        /// <param name="buffer">Pass by ref for buffer position to be returned.</param>
        /// <param name="remain">Pass by ref for remaining distance to be returned.</param>
        /// <returns>True 
        /// 	if read is successful and current and machine coordinates
        /// 	were skipped.
        /// False
        /// 	otherwise.</returns>
        bool GetAllPositions(ref MachineAxes curpos, ref MachineAxes macpos, ref MachineAxes buffer, ref MachineAxes remain);

        /// <summary>
        /// Gets the machine axes in both current and machine.
        /// </summary>
        /// <param name="curpos">Pass by ref for CUURENT coordinates to be returned.</param>
        /// <param name="macPos">Pass by ref for machine coordinates to be returned.</param>
        /// <param name="buffer">Pass by ref for buffer position to be returned.</param>
        /// <param name="remain">Pass by ref for remaining distance to be returned.</param>
        /// <returns>True 
        /// 	if read is successful and current and machine coordinates
        /// 	were skipped.
        /// False
        /// 	otherwise.</returns>
        bool GetAllPositions(KinematicsMachineAxes curpos, KinematicsMachineAxes macPos, KinematicsMachineAxes buffer, KinematicsMachineAxes remain);

        /// <summary>
        /// Reads the distance still to travel on the current move.
        /// </summary>
        bool ReadRemainDistance(ref MachineAxes axes);

        bool ReadRemainDistance(KinematicsMachineAxes axes);

        /// <summary>
        /// Gets the machine axes in current coordinate system of the user.
        /// </summary>
        /// <param name="axes">Pass by ref for coordinates to be returned.</param>
        /// <returns>True
        /// 	if read is successful.
        /// False
        /// 	otherwise.</returns>
        bool GetPosition(ref MachineAxes axes);

        /// <summary>
        /// Gets the machine axes in current coordinate system of the user.
        /// </summary>
        /// <param name="axes">Pass by ref for coordinates to be returned.</param>
        /// <returns>True
        /// 	if read is successful.
        /// False
        /// 	otherwise.</returns>
        bool GetPosition(KinematicsMachineAxes axes);

        /// <summary>
        /// Gets the machine axes in machine coordinate system.
        /// </summary>
        /// <param name="axes">Pass by ref for coordinates to be returned.</param>
        /// <returns>True
        /// 	if read is successful.
        /// False
        /// 	otherwise.</returns>
        bool ReadPosition(ref MachineAxes axes);

        /// <summary>
        /// Gets the machine axes in machine coordinate system.
        /// </summary>
        /// <param name="axes">Pass by ref for coordinates to be returned.</param>
        /// <returns>True
        /// 	if read is successful.
        /// False
        /// 	otherwise.</returns>
        bool ReadPosition(KinematicsMachineAxes axes);

        /// <summary>
        /// Gets the current stroke end position for |x axis|
        /// </summary>
        /// <param name="strokeEndPosition">The current stroke end position.</param>
        /// <returns>True if get is successful, false otherwise.</returns>
        bool GetCurrentStrokeEndPosition(out double strokeEndPosition);

        /// <summary>
        /// Gets the expected stroke end position for |x axis|
        /// </summary>
        /// <param name="strokeEndPosition">The expected stroke end position.</param>
        /// <returns>True if get is successful, false otherwise.</returns>
        bool GetExpectedStrokeEndPosition(out double strokeEndPosition);
    }
}
