using Utilities.Kinematics;
using Utilities;

namespace CtrlrInterface.Interfaces
{
    /// <summary>
    /// This interface is a set of functions based on IMachine interface that
    /// are specifically related to the machine. The implementation of this interface
    /// should only carries the functions that maninpulates the machine only.
    /// </summary>
    internal interface IPhysicalMachine
    {
        void ClearMachineError();

        /// <summary>
        /// Enables the prove so user dones't need to probe with vendor
        /// interface to request enabling and disabling of probe.
        /// </summary>
        /// <returns>True is sent prove enable request to controller successfully, false if otherwise.</returns>
        bool EnableProbe();

        /// <summary>
        /// Disables the prove so user dones't need to probe with vendor
        /// interface to request enabling and disabling of probe.
        /// </summary>
        /// <returns>True is sent prove disable request to controller successfully, false if otherwise.</returns>
        bool DisableProbe();


        /// <summary>
        /// Returns the offset through an out parameter, so the value is only usable when the call
        /// returns true.
        /// </summary>
        bool GetAxisOffset(out double offsetValue);

        /// <summary>
        /// This function move the wrist table to the certain position.
        /// </summary>
        /// <param name="axisid1">The first wirst table axis.</param>
        /// <param name="angle1">The angle value you rotate on the first wirst table axis.</param>
        /// <param name="axisid2">The second wrist table axis.</param>
        /// <param name="angle2">The angle value you rotate on the second wirst table axis.</param>
        /// <param name="speed">The move speed for ww table</param>
        /// <returns>Returns False if any error happens.</returns>
        bool MoveWrist(MachineAxesEnum axisid1, double angle1,
            MachineAxesEnum axisid2, double angle2, double speed);

        /// <summary>
        /// This function use the probing module to measure the rotary table/indexing table.
        /// The rotary table/indexing table only does probing, it doesn't rotate the table or index the table. 
        /// The machine operator will have to manually move the rotary table or index the table.
        /// </summary>
        /// <param name="axisid">The rotary table/indexing table axis.</param>
        /// <param name="angle">Gets the cummlated angle value that the rotary table has rotated since last probing operation.</param>
        /// <param name="angularSpeed">The probing speed off the rotary table</param>
        /// <param name="bSearch">True to search while probing.</param>
        /// <returns>Returns False if any error happens.</returns>
        bool MeasureRotary(MachineAxesEnum axisid, double angle,
                                double angularSpeed, bool bSearch);

        /// <param name="prehitaxes">The prehit position.</param>
        /// <param name="axes">For XYZ machine, pass a empty machine axes in the parameter.</param>
        /// <param name="movespeed">The speed of the move.</param>
        /// <returns>Returns False if any error happens.</returns>
        bool PrehitMeasure(
                                      MachineAxes prehitaxes,
                                      MachineAxes axes,
                                      double movespeed);

        /// <summary>
        /// Same parameters as PrehitMeasure, but searches while approaching.
        /// </summary>
        bool SearchMeasure(
                                      MachineAxes prehitaxes,
                                      MachineAxes axes,
                                      double movespeed);

        /// <summary>
        /// Takes the current position and a prehit position so the approach can follow an arc
        /// before measuring at measurespeed.
        /// </summary>
        bool CircularPrehitMeasure(
                                      MachineAxes currentpos,
                                      MachineAxes prehitpos,
                                      MachineAxes axes,
                                      double movespeed,
                                      double measurespeed);

        /// <summary>
        /// This function checks if sentry is seated(IO Index Error 873)
        /// </summary>
        /// <returns>True if Sentry is not accessible(trigger), false if otherwise.</returns>
        bool SentryError();

        void SetSlaveMode(bool slaveMode);
        /// <summary>
        /// numHits is unsigned, so it can never be negative.
        /// </summary>
        void SetProbing(uint numHits, double rangeCheck);
    }
}
