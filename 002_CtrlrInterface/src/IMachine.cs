namespace CtrlrInterface
{
    using System.Collections;
    using System.Collections.Generic;
    using Utilities.LogFileOutput;
    using Utilities.Kinematics;
    using Utilities;
    using Utilities.CommandDef;
    using Utilities.EventArgs;
    using Utilities.SupportInterface;
    using CtrlrInterface.Interfaces;
    using Utilities.MachineObject;

    /// <summary>
    /// Event signatures raised when controller state, program, work offset, tool or command
    /// execution changes.
    /// </summary>
    public delegate void MachineStateEventHandler(MachineStateArgs machineState);
    public delegate void ProgramStatusEventHandler(ProgramStatusArgs programStatus);
    public delegate void WorkoffsetChangeEventHandler(WorkoffsetChangeArgs workoffsetChange);
    public delegate void ToolChangeEventHandler(ToolChangeArgs toolChange);
    public delegate void ObjectExecutionStatusHandler(CmdMsg objMsg);

    /// <summary>
    /// This interface defines all the major functions that must be
    /// supported by a CNC machine control. We are defining it as an
    /// abtraction layer so the machine implementation can be decoupled
    /// from the CNC vendor implementation.
    /// </summary>
    public interface IMachine: IMachinePosition,
                               IMachineWorkOffset,
                               ITool,
                               ISamplPosition
    {
        /// <summary>
        /// This function is used to connect to the controller. The implementation
        /// must have to handle all the vendor specific needs to establish a
        /// connection.
        /// </summary>
        /// <param name="connectionString">The connection string required to establish
        /// connection to the controller.
        /// Ethernet connection will be the ip address.
        /// PCI connection will be the node number.
        /// </param>
        /// <param name="venderCode">The vendor code applicable to some controllers. This is
        /// an optional implementation that some vendor can utilize to grant
        /// certain controller functionalities only availble for them.
        /// </param>
        /// <param name="userPwd">The vender password applicable to some controllers. This is
        /// an optional implementation that some vendor can utilize to grant
        /// certain controller functionalities only availble for them.
        /// </param>
        /// <returns>True if connected, false if otherwise.</returns>
        bool Connect(string connectionString,
                     string venderCode="",
                     string userPwd="");

        /// <summary>
        /// This function is used to disconnect from the controller. The
        /// implementation should handle all the vendor specific needs to
        /// disconnect the connection.
        /// </summary>
        /// <returns>True if disconnection was successful, false if otherwise.</returns>
        bool Disconnect();

        /// <summary>
        /// Those functions are used to manage the macro program in controller
        /// </summary>
        /// <returns>True if success, false if otherwise.</returns>
        bool ExitMonitor();
        /// <summary>
        /// Monitor program control; the monitor must be running for commands that need it (on
        /// Pelvavel, every command).
        /// </summary>
        bool SuspendMonitor();
        bool IsMonitorRunning();

        /// <summary>
        /// toolNumber is unsigned, so a probe tool number can never be negative.
        /// </summary>
        bool LoadProbe(ushort toolNumber);

        /// <summary>
        /// Gets the current tool number loaded.
        /// </summary>
        /// <param name="pocketNumber">The tool table pocket number that the tool is loaded.</param>
        /// <returns>True if obtained current tool number sucessfully.</returns>
        bool GetCurrentTool(ref int pocketNumber);

        /// <summary>
        /// Gets the unit of the probing coordinate system used to measure
        /// the work piece.
        /// </summary>
        /// <param name="unit">The unit the controller is in.</param>
        /// <returns>True if read successful, false otherwise.</returns>
        bool GetUnit(ref MeasurementUnit unit);

       
        /// <summary>
        /// Checks if NC program is being executed in slave mode.
        /// Implement this function when controller supports slave mode.
        /// </summary>
        /// <param name="programName">The NC program name being executed.</param>
        /// <returns>True if program is executed in slave mode, false otherwise.</returns>
        bool CheckExecuteProgramForSlaveMode(ref string programName);

        /// <summary>
        /// Changes the slave state variable value.
        /// </summary>
        /// <param name="state">The slave mode state</param>
        /// <returns>True if value changed successful, false otherwise</returns>
        bool ChangeSlaveStateVariableValue(SlaveState state);
        
        /// <summary>
        /// Start probing a rotation value. The implementation needs to make sure only
        /// apply to applicable controllers. 
        /// </summary>
        /// <param name="angle">The delta angle to rotate.</param>
        /// <returns>True if probing started sucessfully, false if otherwise.</returns>
        bool ProbeRotation(double angle);

        /// <summary>
        /// This function is valid while the monitor program was called in slave mode.
        /// It checks if there is a slave program running.
        /// </summary>
        /// <returns>True if slave is active, false otherwise</returns>
        bool isSlaveMonitorRunning();

        /// <summary>
        /// This function set a coordinate rotation in the system.
        /// </summary>
        /// <param name="plane">The working plane. 1:X-Y, 2:Y-Z, 3:Z-X</param>
        /// <param name="majorVal">The angle of the major axis of the working plane spcecified. For instance, if you plane is X-Y plane, then this value of major value represent the angle value of X axis.</param>
        /// <param name="minorVal">The angle of the minor axis of the working plane spcecified. For instance, if you plane is X-Y plane, then this value of minor value represent the angle value of Y axis.</param>
        /// <param name="rotationVal">The rotation angle of the program coordinate system.</param>
        /// <returns>True if apply successful, false if otherwise.</returns>
        bool SetG68(int plane, double majorVal, double minorVal, double rotationVal);

        /// <summary>
        /// This function sets the maching unit system to the passed in value, i.e,
        /// inch or millimeters.
        /// </summary>
        /// <param name="unit">The unit that the maching unit system will be set to.</param>
        /// <returns>True if sets succesful, false if otherwise.</returns>
        bool SetUnit(MeasurementUnits unit);

        /// <summary>
        /// Gets the probing surface given the measuring axus.
        /// </summary>
        /// <param name="axes">The axis that the surface being probed for.</param>
        /// <returns>True if gets succesful, false if otherwise.</returns>
        bool GetLastHitPosition(ref MachineAxes axes);

        /// <summary>
        /// Checks if probing is done/completed.
        /// </summary>
        /// <returns>True if probing is done/completed, false if otherwise.</returns>
        bool IsExecutionCompleted(ref long lastop);

        /// <summary>
        /// Checks if machine is ready for probing or moves.
        /// </summary>
        /// <returns>True if machine is ready, false if otherwise.</returns>
        bool IsMachineReady();

        /// <summary>
        /// Checks if the monitor program is loaded.
        /// </summary>
        /// <returns>True if monitor program is loaded in controller, false otherwise.</returns>
        bool CheckMonitorProgram();

        /// <summary>
        /// This function checks if sentry is seated.
        /// </summary>
        /// <returns>True if inaccessible, false if otherwise.</returns>
        bool CheckProbeTriggered();


        /// <summary>
        /// Resets the monitor program state in the controller.
        /// </summary>
        bool ResetMonitorProgram();


        /// <summary>
        /// This function writes the monitor variables about probing length and probing speed with the values that are given.
        /// </summary>
        /// <param name="start">The probing length value to be written in the controller variable.</param>
        /// <param name="end">The probing speed value to be written in the controller variable.</param>
        /// <returns></returns>
        bool InitializeData(long start, long end);

        /// <summary>
        /// Sets the internal IMachine axis map.
        /// <param name="cAxes">The number of axes.</param>
        /// <param name="pAxes">The control axis space.</param>
        /// </summary>
        /// <returns>True if all axes are mapped, false otherwise.</returns>
        bool SetAxesMap(short cAxes, short[] pAxes);

        /// <summary>
        /// Checks if machine is connected.
        /// </summary>
        /// <returns>True if machine is connected, false otherwise.</returns>
        bool GetConnected();

        /// <summary>
        /// Gets the current posiiton counters from control.
        /// </summary>
        /// <param name="axes">The counter counts.</param>
        /// <returns>True if counters were retrieved sucessfully, false if otherwise.</returns>
        bool GetCounters(ref MachineAxes axes);

        /// <summary>
        /// Issues manual probing command.
        /// </summary>
        /// <returns>True if manul measurement worked, false if otherwise.</returns>
        bool ManualMeasure();

        /// <summary>
        /// Gets the machine system setting.
        /// </summary>
        /// <returns>True if machine setting get.</returns>
        bool GetMachineSettings(ref MachineSysInfo sysInfo);

        /// <summary>
        /// Sets the tool offset based on the tool table and pocket number.
        /// </summary>
        /// <param name="tableType">The offset table.</param>
        /// <param name="type">The offset type.</param>
        /// <param name="toolOffsetData">The tool offset value.</param>
        /// <returns>True if offset was set, false if otherwise.</returns>
        bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData toolOffsetData);

        /// <summary>
        /// Writes a value to a single macro variable in the control.
        /// </summary>
        /// <param name="macNumber">The number of the macro variable.</param>
        /// <param name="val">The value to be written.</param>
        /// <returns>True if write successful, false otherwise.</returns>
        bool WriteMacroVariable(short macNumber, double val);

        /// <summary>
        /// Writes a block of macro variables in the control.
        /// </summary>
        /// <param name="varList">The list of variables to be written.</param>
        /// <returns>True if write successful, false otherwise.</returns>
        bool WriteMacroVariableBlock(ArrayList varList);

        /// <summary>
        /// Gets the vector of the last probing.
        /// </summary>
        /// <param name="vector">The probing vector.</param>
        /// <returns>True if read successful, false otherwise.</returns>
        bool GetLastProbingVector(ref Utilities.MachineDefinition.MachineVector vector);

        /// <summary>
        /// Raw access to the monitor's status, opcode and last-op values; read and write pairs must
        /// refer to the same values.
        /// </summary>
        bool GetCmdStatus(ref long Val);
        bool PutCmdStatus(long Val);
        bool GetOpcodei(ref long val);
        bool PutOpcodei(long newVal);
        bool GetLastOp(ref long val);
        bool PutLastOp(long Val);
        /// <summary>
        /// Calls this function to destory the machine interface handle.
        /// </summary>
        bool Destroy();

        /// <summary>
        /// Resets the CNC control.
        /// </summary>
        bool ResetCnc();

        /// <summary>
        /// Loads the monitor program if controller doesn't have one.
        /// </summary>
        bool LoadMonitorProgram();

       /// <summary>
       /// pocketNumber is unsigned, so a pocket number can never be negative.
       /// </summary>
       bool WriteCurrentPocketToMonitor(ushort pocketNumber);

        /// <summary>
        /// Loads tool offset based on the tool table specified.
        /// </summary>
        /// <param name="tableType">The tool table.</param>
        /// <param name="toolOffsetData">The tool offset value.</param>
        /// <returns>True if offsets were loaded, false if otherwise.</returns>
        bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData toolOffsetData);

        /// <summary>
        /// Gets the tool offset number.
        /// </summary>
        /// <param name="number">The tool offset number.</param>
        /// <returns>True if read successful, false otherwise.</returns>
        bool GetToolOffsetNumber(ref int number);

        #region Positioning
        /// <summary>
        /// Moves all axes.
        /// <param name="axes"> The absolute machine axis cooridinate the axes to to move to.</param>
        /// <param name="speed">The feed rate in ipm or mm per min (based on the unit).</param>
        /// <returns>True if move successful, false otherwise.</returns>
        /// </summary>
        bool Move(MachineAxes axes,
                  double speed);

        /// <summary>
        /// This function moves the axis to the given value.
        /// </summary>
        /// <param name="axisId">The axis to be moved.</param>
        /// <param name="value">The distance to be moved.</param>
        /// <param name="speed">The the speed of the move.</param>
        bool MoveAxis(MachineAxesEnum axisId, double value, double speed);

        /// <summary>
        /// This function move the rotary table to the position at the specified angle.
        /// </summary>
        /// <param name="axisid">The rotary table axis.</param>
        /// <param name="angle">The angle value.</param>
        /// <param name="angularSpeed">The speed to rotate the rotary table</param>
        /// <returns>Returns False if any error happens.</returns>
        bool MoveRotaryTable(MachineAxesEnum axisid, double angle, double angularSpeed);
        /// <summary>
        /// Same parameters as MoveRotaryTable, but with a search move.
        /// </summary>
        bool SearchMoveRotaryTable(MachineAxesEnum axisid, double angle, double angularSpeed);
        #endregion

        #region Probing
        /// <summary>
        /// This function issues probing command to controller. Thus must be 
        /// called after all probe variables are set, ie search angle, search
        /// speed, etc...
        /// </summary>
        /// <param name="axes"> The absolute machine axis cooridinate the axes to move to.</param>
        /// <param name="retractSpeed"> The axes retract speed</param>
        /// <returns></returns>
        bool Measure(MachineAxes axes,
                     double retractSpeed);
        #endregion

        bool GetMachineSerialNumber(out string serialtext);

        /// <summary>
        /// This function used to get the value of G92.1. return the current value of G92.1 offset. 
        /// </summary>
        /// <param name="gcode">The G code that represent the work coordinate(G54 - G59)</param>
        /// <param name="IsExtended">it represent the extended g54-g59 option is avialable for control or not</param>
        /// <param name="index">The value that represent the work coordinate(G54 - G59)</param>
        /// <returns></returns>
        bool GetOffsetNumber(string gcode, ref bool IsExtended, ref short index);

        bool SupportManualPoint
        {
            get;
        }

        void SetActiveSpindle(eSpindleType spindle);

        bool WriteActiveSpindleToMonitor(eSpindleType spindle);

        bool WriteSentryToMonitor();

        bool GetMachineSpindle(out eSpindleType spindle);



        bool GetStrokeEndHorizontalLimit(out double[] limit);

        bool GetStrokeEndVerticalLimit(out double[] limit);

        bool GetVersion(out string version);

        /// <summary>
        /// Status queries behind the state, program, work offset and tool change events; each fills
        /// the object it is given.
        /// </summary>
        bool GetMachineState(ref MachineState state);
        bool GetCNCProgramStatus(ref CNCProgram programObj);
        bool GetWorkOffsetStatus(ref CNCWorkoffset workoffset);
        bool GetCurrentToolStatus(ref CNCToolInfo table);

        /// <summary>
        /// The variable is addressed by a string and its value is returned as a string.
        /// </summary>
        bool ReadMacroVariable(string varString, out string val);

        /// <summary>
        /// values is passed by ref and may be replaced; its size follows from startAddress and
        /// endAddress.
        /// </summary>
        bool ReadMacroVariableBlock(int startAddress, int endAddress, ref double[] values);

        R<AddressOffsetAxisValues> ReadPositionInCurrentWorkOffset();

        /// <summary>
        /// This function will get flag for probing check stage: done or not.
        /// 
        /// </summary>
        /// <returns></returns>
        bool GetProbingDone();


        bool SetProbingDone(bool bDone);

        /// <summary>
        /// Returns the degree index for an axis as an int, with no success flag.
        /// </summary>
        int CheckDegreeIndex(MachineAxesEnum axis);

        bool WriteMonitorControlVariable(System.Int16 macNumber, double val);
        bool DisconnectMonitor();
        R< List<string> > GetToolSummary(ref int toolNumber);
    }
}
