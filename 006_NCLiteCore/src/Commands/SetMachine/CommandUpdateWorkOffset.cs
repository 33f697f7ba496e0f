/*
 * Recomputes a machine work offset from features that have already been measured, using one
 * feature per kinematic axis, and sends the result to the controller. initCommand builds the axis
 * list from the active kinematics model and sizes the feature and offset lists to match, so index
 * i in m_Features, m_offsetValue and m_values always refers to m_axisMap[i]. Construct first
 * checks that every assigned feature has run. It then turns each feature into an axis value
 * through GetCommandValue, subtracts any configured offset and passes the values to
 * UpdateWorkOffset, which queues a controller request and, on success, records the new offset in
 * the current program. The request object is kept, so IsExecuted and CheckForThingsToDo can follow
 * its status afterwards.
 */
namespace NCLiteCore.Commands.SetMachine
{
    using System.Collections.Generic;
    using System.Xml;

    using Utilities;
    using Utilities.Kinematics;
    using Utilities.LogFileOutput;

    using NCLiteCore.ExecuteManager;
    using NCLiteCore.InterfaceObject;
    using NCLiteCore.Commands.ConstructedFeature;

    /// <summary>
    /// Updates the machine's active work offset, based on measurements of various other features
    /// </summary>
    public class CommandUpdateWorkOffset : ConstructCommandFeature
    {
        /// <summary>
        /// managerClass variable of Type ExecuteManagerClass
        /// </summary>
        private ExecuteManagerClass m_execManager;

        /// <summary>
        /// Updates the work offset
        /// </summary>
        private UpdateWorkOffsetInterfaceObject m_updateWksObj;

        /// <summary>
        /// This is a collection of offsets given to this command.  A given offset will be <value>UnUsed</value>
        /// if no feature was given to derive that offset, or it will <value>Used</value> if a feature was  
        /// </summary>
        private defdouble[] m_offsetValue;

        /// <summary>
        /// Values (in machine coordinates) that can derive to compose the offset to be sent to the controller
        /// </summary>
        private defdouble[] m_values;

        /// <summary>
        /// Number of axes that are included in the kinematics definition (depends on active kinematics)
        /// </summary>
        private int m_numAxes;

        /// <summary>
        /// The work offset that will be updated based on measurements done of other features
        /// </summary>
        private WorkOffsets _updatedWko = new WorkOffsets();

        /// <summary>
        /// List of the different axes for the currently selected kinematics configuration.
        /// </summary>
        private List<MachineAxesEnum> m_axisMap = new List<MachineAxesEnum>();

        #region Properties
        /// <summary>
        /// Axis order taken from the active kinematics, or from a loaded file; every per-axis array
        /// in this class is indexed in this order.
        /// </summary>
        public List<MachineAxesEnum> AxisMap
        {
            get { return m_axisMap; }
        }

        /// <summary>
        /// Name of the work offset that Construct updates; Save writes it under the WorkOffset
        /// element and CopyTo passes it on.
        /// </summary>
        public string UpdatedWkoName
        {
            get { return this._updatedWko.gName; }
            set { this._updatedWko.gName = value; }
        }

        /// <summary>
        /// Gets or sets the offset values.
        /// <value>May return a null array if the object hasn't been initialized </value>
        /// </summary>
        public defdouble[] Offset
        {
            get
            {
                // Returns a new array of length m_numAxes, so putting different elements into it
                // does not change the stored array.
                defdouble[] copyout = new defdouble[m_numAxes];
                m_offsetValue.CopyTo(copyout, 0);
                return copyout;
            }
            set
            {
                // Copies into the existing array, so value must not be longer than m_numAxes
                // (Array.CopyTo throws otherwise); a shorter array leaves the remaining slots as
                // they were.
                value.CopyTo(m_offsetValue, 0);
            }
        }
        #endregion

        /// <summary>
        /// There is nothing to abort here, because the controller request is created and executed
        /// inside Construct.
        /// </summary>
        public override void Abort() {  }

        #region Core Command Methods

        #region Utilities

        /// <summary>
        /// For a given command, gets the contributions for value of each axis
        /// </summary>
        /// <param name="axisId">AxisId requested</param>
        /// <param name="cmd">command to get the point(s) from</param>
        /// <param name="axisPartValue">Contribution of part axis</param>
        /// <param name="axisMachValue">Contribution of machine axis</param>
        /// <returns>value exists</returns>
        public bool GetCommandValue(MachineAxesEnum axisId, Command cmd, out double axisPartValue, out double axisMachValue)
        {
            bool result = false;
            // Both outputs stay at -1e+20 when no branch below assigns them.
            axisPartValue = axisMachValue = -1e+20;
            int index = -1;
            // The -1 cast marks "no rotary case". The switch sets either a point index (X=0, Y=1,
            // Z=2) or a face for A, B and C, never both; any other axis leaves both unset.
            MeasurementFace face = (MeasurementFace)(-1);
            switch (axisId)
            {
                case MachineAxesEnum.X:
                    index = 0;
                    break;
                case MachineAxesEnum.Y:
                    index = 1;
                    break;
                case MachineAxesEnum.Z:
                    index = 2;
                    break;
                case MachineAxesEnum.A:
                    {
                        face = MeasurementFace.Diameter;
                        break;
                    }
                case MachineAxesEnum.B:
                    {
                        face = MeasurementFace.Side;
                        break;
                    }
                case MachineAxesEnum.C:
                    {
                        face = MeasurementFace.Face;
                        break;
                    }
            }
            bool rotaryMeasureCommand = false;
            // A rotary measurement aimed at the requested axis supplies its angle directly: the
            // actual angle once executed, otherwise the nominal one, and the same angle goes to
            // both outputs. Setting rotaryMeasureCommand keeps the direction-vector branch below
            // from overwriting them.
            if (cmd is AbstractCommandRotaryMeasure)
            {
                double pValue, mValue;
                AbstractCommandRotaryMeasure rotaryMeasure = cmd as AbstractCommandRotaryMeasure;
                if (rotaryMeasure.TargetRotaryAxis == axisId)
                {
                    mValue = cmd.IsExecuted ? rotaryMeasure.ActualAngle : rotaryMeasure.NominalAngle;
                    pValue = mValue;
                    axisMachValue = mValue;
                    axisPartValue = pValue;
                    rotaryMeasureCommand = true;
                    result = true;
                }
            }
            // Linear axes: one coordinate of the measure point becomes the part value, and the
            // same coordinate after transforming the point to machine coordinates becomes the
            // machine value; for Y, index 1 picks pnt[1].
            if (index >= 0)
            {
                double[] pnt = cmd.IsExecuted ? cmd.ActualMeasurePoint : cmd.NominalMeasurePoint;
                // Datum report commands use their report point once executed; before execution
                // they fall back to the nominal measure point like other commands.
                if (cmd.Type == CommandType.PclDatumRpt)
                    pnt = cmd.IsExecuted ? cmd.ActualReportPoint : cmd.NominalMeasurePoint;
                axisPartValue = pnt[index];
                double[] machinePnt = pnt;
                // machinePnt starts as the same array as pnt. Transform2Machine gets true here for
                // a point, while the rotary branch passes false with direction vectors.
                Transform2Machine(ref cmd, true, pnt, ref machinePnt);
                axisMachValue = machinePnt[index];
                result = true;
            }
            // Rotary axes for any other feature: the angle is derived from the feature's direction
            // vector after it is moved into machine coordinates.
            if (face != (MeasurementFace)(-1) && rotaryMeasureCommand == false)
            {
                double[] refDir = new double[3];
                double[] refDirMach = new double[3];
                Bugout.WriteFile(DebugLevels.Debug2, "---------------Update work offset - Selected Feature:{0}---------------", cmd.DisplayName);

                // After execution, the nominal vector gives the part-value angle and the actual
                // vector gives the machine-value angle; before execution, both angles come from
                // the nominal vector.
                if (cmd.IsExecuted)
                {
                    Transform2Machine(ref cmd, false, cmd.Nominal2DVector, ref refDir);
                    Transform2Machine(ref cmd, false, cmd.Actual2DVector, ref refDirMach);

                    // Balls, spheres, planes, surfaces and circles measured on their face use the
                    // stacked-axes angle calculation; all other features use
                    // GetWorkOffsetRotaryUpdateAngle. Both take the rotary axis definition that
                    // the current program holds for this command, with false for the part value
                    // and true for the machine value.
                    if (cmd.Type == CommandType.NEWBALL ||
                        cmd.Type == CommandType.NEWSPHERE ||
                        cmd.Type == CommandType.NEWPLANE ||
                        cmd.Type == CommandType.NEWSURFACE ||
                        (cmd.Type == CommandType.NEWCIRCLE && cmd.Face == MeasurementFace.Face))
                    {
                        GetWorkOffsetRotaryUpdateAngleByStackedAxes(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), false, refDir, out axisPartValue);
                        GetWorkOffsetRotaryUpdateAngleByStackedAxes(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), true, refDirMach, out axisMachValue);
                    }
                    else
                    {
                        GetWorkOffsetRotaryUpdateAngle(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), false, refDir, out axisPartValue);
                        GetWorkOffsetRotaryUpdateAngle(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), true, refDirMach, out axisMachValue);
                    }
                }
                else
                {
                    Transform2Machine(ref cmd, false, cmd.Nominal2DVector, ref refDir);

                    if (cmd.Type == CommandType.NEWBALL ||
                        cmd.Type == CommandType.NEWSPHERE ||
                        cmd.Type == CommandType.NEWPLANE ||
                        cmd.Type == CommandType.NEWSURFACE ||
                        (cmd.Type == CommandType.NEWCIRCLE && cmd.Face == MeasurementFace.Face))
                    {
                        GetWorkOffsetRotaryUpdateAngleByStackedAxes(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), false, refDir, out axisPartValue);
                        GetWorkOffsetRotaryUpdateAngleByStackedAxes(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), true, refDir, out axisMachValue);
                    }
                    else
                    {
                        GetWorkOffsetRotaryUpdateAngle(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), false, refDir, out axisPartValue);
                        GetWorkOffsetRotaryUpdateAngle(axisId, ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand(cmd), true, refDir, out axisMachValue);
                    }
                }

                result = true;
            }
            return result;
        }

        /// <summary>
        /// Adjusts the values based upon the wrap-around nature of the rotary axes
        /// </summary>
        public void AdjustValues()
        {
            // Slots 3 and 4 are shifted in steps of 180 until each lies within 180 of its
            // configured offset. For example, value 400 with offset 10 becomes 220 and then 40.
            // This needs at least five entries in m_offsetValue and in m_values, and m_values must
            // already be built by Construct.
            if (m_offsetValue[3].Used)
            {
                while (m_values[3].Val - m_offsetValue[3].Val >= 180)
                    m_values[3].Val = m_values[3].Val - 180;

                // Mirror case: value 10 with offset 200 gives a difference of -190, so the value
                // becomes 190 and the difference becomes -10.
                while (m_values[3].Val - m_offsetValue[3].Val <= -180)
                    m_values[3].Val = m_values[3].Val + 180;

            }
            if (m_offsetValue[4].Used)
            {
                while (m_values[4].Val - m_offsetValue[4].Val >= 180)
                    m_values[4].Val = m_values[4].Val - 180;

                while (m_values[4].Val - m_offsetValue[4].Val <= -180)
                    m_values[4].Val = m_values[4].Val + 180;

            }
        }
        #endregion

        public override void AddFeature(string dispName)
        {
            // Appends the command that the current program has under this display name after any
            // existing slots; SetFeature instead replaces the slot for one axis index.
            Command cmd = ProgramsManager.GetCurrentProgram().GetCommand(dispName);
            m_Features.Add(cmd);
        }

        public void SetFeature(int index, string cmdText)
        {
            // index is the axis position in AxisMap. The slot must already exist, which
            // initCommand and ClearFeatures ensure for 0 to m_numAxes-1.
            Command cmd = ProgramsManager.GetCurrentProgram().GetCommand(cmdText);
            m_Features[index] = cmd;
        }

        /// <summary>
        /// Creates a request to update the current work offset
        /// </summary>
        /// <param name="gName">Name of the DROTYPE which will be updated</param>
        /// <param name="wof">The values to update (X, Y, Z, and possibly A and B)</param>
        public bool UpdateWorkOffset(string gName, defdouble[] wof)
        {
            // All slots start undefined, and only slots whose entry is Used get a value, so
            // unmeasured axes stay undefined.
            double[] valueIn = new double[System.Math.Max(wof.Length, m_numAxes)];
            for (int jj = 0; jj < valueIn.Length; jj++)
                valueIn[jj] = (double)NCConstants.UndefinedValue;

            for (int ii = 0; ii < wof.Length; ii++)
            {
                if (wof[ii].Used)
                    valueIn[ii] = wof[ii].Val;
            }

            // All nine axes start undefined, and only the first m_numAxes mapped axes receive
            // values, taken from valueIn by position. Example: map [X,Y,Z,B] with only Z used sets
            // Z to its value and leaves X, Y and B undefined.
            MachineAxes axes = new MachineAxes((double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue, (double)NCConstants.UndefinedValue);
            for (int i = 0; i < m_numAxes; i++)
            {
                axes.SetAxis((int)m_axisMap[i], valueIn[i]); // set any that are specified - at least XYZ
            }

            WorkOffsets updateWK = new WorkOffsets();
            updateWK.gName = gName;
            axes.CopyTo(ref updateWK.gAxes);
            Bugout.WriteFile(DebugLevels.Debug2, "<Update work offset> - {0} - ", gName);
            Bugout.WriteFile(DebugLevels.Debug2, "<Update work offset> - XYZ: {0} ", updateWK.gAxes.XYZ);
            Bugout.WriteFile(DebugLevels.Debug2, "<Update work offset> - ABC: {0} ", updateWK.gAxes.ABC);

            // The request runs at once; both OK and NoCode count as success.
            ErrorCode code = ExecuteUpdateWorkOffset(gName, updateWK);
            if (code == ErrorCode.ok || code == ErrorCode.ok)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<Update work offset> - Result : OK ");
                WorkOffsets wks = new WorkOffsets();
                wks.gName = gName;
                wks.gAxes = axes;
                // On success, the program's copy of the offset gets the same values that were
                // sent, and the global active offset is replaced only when its name matches the
                // one just updated. On failure, both stay as they were and false is returned.
                ProgramsManager.GetCurrentProgram().UpdateWorkOffset(wks);
                GlobalManager globalManager = Core.GlobalManager;

                if (globalManager.ActiveWorkOffset != null && gName == globalManager.ActiveWorkOffset.gName)
                    globalManager.ChangeActiveWorkOffset(wks);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if any features has been set for this command
        /// </summary>
        /// <returns>At least one feature has been set</returns>
        public bool FeatureOK()
        {
            // Returns true at the first assigned slot; an empty list or a list of only nulls gives
            // false.
            bool set = false;
            foreach (Command cmd in m_Features)
            {
                if (cmd != null)
                {
                    set = true;
                    break;
                }
            }

            return set;
        }

        /// <summary>
        /// Determines if all the features considered by this command have been measured
        /// </summary>
        /// <returns>YES/NO</returns>
        public bool FeaturesMeasured()
        {
            // Only assigned features are checked, so a command with no features at all reports
            // complete; FeatureOK is the separate test for that case. Exactly m_numAxes slots are
            // read, so m_Features must hold at least that many.
            bool complete = true;
            for (int ii = 0; ii < m_numAxes; ii++)
            {
                Command cmd = m_Features[ii];
                if (cmd != null && !cmd.IsExecuted)
                {
                    complete = false;
                    break;
                }
            }

            return complete;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Construtor of GetWorkOffset which recevies reference of Execute manager and Tip
        /// </summary>
        /// <param name="executeManager">Execute Manager</param>
        /// <param name="tip">tip object</param>
        public CommandUpdateWorkOffset(ref ExecuteManagerClass executeManager, int commandID, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            // Kept so ExecuteUpdateWorkOffset can create and run controller requests.
            m_execManager = executeManager;
            
            // Default type -- this will only be restored from XML files
            m_commandType = CommandType.PCD_Update_Work_Offset_With_Features;
            // Builds the axis map from the kinematics model that is active at construction; only
            // Load replaces it later.
            initCommand();
        }

        /// <summary>
        /// Initializes the number of axes in the active kinematics, and sets 
        /// up the list of axes and values.
        /// </summary>
        private void initCommand()
        {

            // An axis is kept only if it is enabled, is not LinearNoWork or NoOp, and is not a
            // hidden linear axis; kept axes are stored by NC axis ID in kinematics order.
            foreach (AxisDef axisdef in Core.MachineManager.GetActiveModel().KinematicsAxes)   
            {
                if (axisdef.AxisEnabled &&
                         (axisdef.KinematicsType != AxisType.LinearNoWork) &&
                         (axisdef.KinematicsType != AxisType.NoOp) &&
                         !(axisdef.KinematicsType == AxisType.linear && axisdef.GroupedPart == eConnectType.Hidden))
                {
                    m_axisMap.Add(axisdef.MaptoNCGAxisID);
                }
            }
                
            m_numAxes = m_axisMap.Count;
            
            // One null feature slot and one unused offset per axis keep all per-axis lists aligned
            // with m_axisMap.
            m_Features = new List<Command>(m_numAxes);
            m_offsetValue = new defdouble[m_numAxes];
            for (int ii = 0; ii < m_numAxes; ii++)
            {
                m_Features.Add(null);
                m_offsetValue[ii] = new defdouble();
            }
        }

        /// <summary>
        /// Clears the list of feature references for this combo feature command.
        /// </summary>
        public override void ClearFeatures()
        {
            // Resets features and offsets to empty slots for the same axis count; the axis map
            // itself is kept.
            m_Features.Clear();
            m_Features = new List<Command>(m_numAxes);
            m_offsetValue = new defdouble[m_numAxes];
            for (int ii = 0; ii < m_numAxes; ii++)
            {
                m_Features.Add(null);
                m_offsetValue[ii] = new defdouble();
            }
        }

        public override void CopyTo(ref Command featCmd)
        {
            // Only another CommandUpdateWorkOffset receives these values; any other target is left
            // untouched, including its base data.
            if (featCmd != null && featCmd is CommandUpdateWorkOffset)
            {
                CommandUpdateWorkOffset dest = featCmd as CommandUpdateWorkOffset;
                dest.ClearFeatures();
                dest.UpdatedWkoName = this._updatedWko.gName;
                dest.Features.Clear();
                System.Collections.IEnumerator myEnum = m_Features.GetEnumerator();
                while (myEnum.MoveNext())
                {
                    Command thisObj = myEnum.Current as Command;
                    dest.Features.Add(thisObj);
                }
                // Offset's setter copies element by element into dest's array, so dest needs at
                // least as many axes as this command.
                dest.Offset = this.m_offsetValue;

                base.CopyTo(ref featCmd);
            }
        }

        public override Command Clone()
        {
            // A fresh command of the same type and tip is created through the programs manager,
            // then CopyTo fills in the offset name, features, offsets and base data.
            Command temp = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandUpdateWorkOffset;
            temp.Comment = this.Comment;
            Command cmd = temp as Command;
            this.CopyTo(ref cmd);

            return temp;
        }
        #endregion
        #region Execution

        public override bool IsExecuted
        {
            get
            {
                // Executed means every assigned feature has run and, once a controller request
                // exists, that request has completed; before any request, only the features count.
                bool measured = this.FeaturesMeasured();
                if (m_updateWksObj != null)
                {
                    if (measured && m_updateWksObj.Status != InterfaceObjectStatus.Complete)
                        measured = false;
                }
                return measured;
            }
        }
        /// <summary>
        /// Computes the offset values from the measured features and sends the work offset update
        /// </summary>
        public override bool Construct(bool overrideNominal)
        {
            bool bRtn = false;

            // Nothing is sent unless every assigned feature has been executed; otherwise the
            // status becomes Error and false is returned.
            bRtn = this.FeaturesMeasured();

            if (!bRtn)
            {
                m_status = CommandStatus.Failure;
                return bRtn;
            }

            MachineManager mgr = Core.MachineManager;
            // m_values is rebuilt on every call, so slots whose feature is null stay unused and
            // send nothing for that axis.
            m_values = new defdouble[m_numAxes];
            for (int i = 0; i < m_numAxes; i++)
            {
                m_values[i] = new defdouble();
            }

            // Parse the features into values, and apply the values to the offset/updwkoff matrices
            for (int index = 0; index < m_numAxes; index++)
            {
                // Each slot is dispatched by the axis it belongs to, not by the feature type; an
                // axis other than X, Y, Z, A, B or C is skipped.
                Command cmd = m_Features[index];
                if (cmd != null)
                {
                    MachineAxesEnum axisId = m_axisMap[index];
                    switch (axisId)
                    {
                        case MachineAxesEnum.X:
                        case MachineAxesEnum.Y:
                        case MachineAxesEnum.Z:
                            {
                                ParseCommandforLinearAxis(cmd, axisId);
                                break;
                            }
                        case MachineAxesEnum.A:
                        case MachineAxesEnum.B:
                        case MachineAxesEnum.C:
                            {
                                ParseCommandforRotaryAxis(cmd, axisId);
                                break;
                            }
                    }
                } 
            }

            if (bRtn)
            {
                // m_values is indexed like m_axisMap, which matches how UpdateWorkOffset maps its
                // input. Afterwards the status becomes Updated only if the request already reports
                // Complete; otherwise CheckForThingsToDo sets it later.
                bRtn = UpdateWorkOffset(this._updatedWko.gName, m_values);
                
                // Set the COMMAND status to is updated (even when I thought that's what it was set to before)
                if (m_updateWksObj.Status == InterfaceObjectStatus.Complete)
                    m_status = CommandStatus.Done;
            }

            return bRtn;
        }
        /// <summary>
        /// Parses the Linear feature command to get out the axis value, and puts 
        /// it in the m_values array
        /// </summary>
        /// <param name="cmd">feature command to evaluate</param>
        /// <param name="axisId">Axis type being updated</param>
        private void ParseCommandforLinearAxis(Command cmd, MachineAxesEnum axisId)
        {
            // A feature that has not been executed is skipped, and its slot stays unused.
            if (cmd.IsExecuted)
            {
                double pValue = 0, mValue = 0;
                // The outputs are passed as (mValue, pValue), so pValue receives the
                // machine-coordinate value, and that is what gets stored.
                bool result = GetCommandValue(axisId, cmd, out mValue, out pValue);
                int ind = AxisIDtoArrayIndex(axisId);
                m_values[ind] = new defdouble(pValue);
                // Used follows GetCommandValue's result, which is true for X, Y and Z.
                m_values[ind].Used = result;

                // The configured offset for this axis index is subtracted; for example, measured
                // machine X 102.5 with offset 2.5 stores 100.0.
                if (m_offsetValue[ind].Used)
                {
                    m_values[ind].Val = m_values[ind].Val - m_offsetValue[ind].Val;
                }
            }
        }
        /// <summary>
        /// Parses the Rotary feature command to get out the axis value, and puts 
        /// it in the m_values array
        /// </summary>
        /// <param name="cmd">feature command to evaluate</param>
        /// <param name="axisId">Axis type being updated</param>
        private void ParseCommandforRotaryAxis(Command cmd, MachineAxesEnum axisId)
        {
            // Skipped when the machine has no definition for this rotary axis.
            if (Core.MachineManager.GetRotaryAxisFromMachine(axisId) != null)
            {
                double pValue = 0, mValue = 0;
                // Same argument order as in the linear case, so pValue holds the
                // machine-coordinate angle.
                bool bResult = GetCommandValue(axisId, cmd, out mValue, out pValue);
                int ind = AxisIDtoArrayIndex(axisId);
                m_values[ind] = new defdouble(pValue);
                m_values[ind].Used = bResult;

                // Example: a machine angle of 92.0 with offset 2.0 stores 90.0.
                if (m_offsetValue[ind].Used)
                    m_values[ind].Val = pValue - m_offsetValue[ind].Val;


                System.Console.WriteLine("[Update Work Offset] Update the value {0} to the work offset axis {1}. m_values[index]=(index={2}, value={3})", pValue, axisId.ToString(), ind, m_values[ind].Val);
                Bugout.WriteFile(DebugLevels.Debug2, "[Update Work Offset] Update the value {0} to the work offset axis {1}. m_values[index]={2}", pValue, axisId.ToString(), m_values[ind].Val);
            }
        }
        /// <summary>
        /// Converts a known MachineAxesEnum to a position in the array that will be sent
        /// to the controller - Index corresponds to the order the axes are defined in the kinematics.XML files
        /// </summary>
        /// <param name="axisId">Axis type to look for</param>
        /// <returns>-1 if no axes are defined, otherwise the 0-based array index (the axis count if not found)</returns>
        public int AxisIDtoArrayIndex(MachineAxesEnum axisId)
        {
            // Returns -1 only when the axis map is empty; otherwise it returns the first matching
            // position, or m_axisMap.Count if the axis is absent. Example: map [X,Y,Z,B] gives 3
            // for B and 4 for A, and 4 lies outside every per-axis array.
            int result = -1;
            if (m_axisMap.Count > 0)
            {
                result = 0;
                for (; result < m_axisMap.Count; result++)
                {
                    if (m_axisMap[result] == axisId)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        public override bool Execute(bool suspendAfter)
        {
            // Executing is the same as constructing: values are computed and the update request is
            // sent; suspendAfter is not used.
            return Construct(false);
        }

        protected ErrorCode ExecuteUpdateWorkOffset(string gcode, WorkOffsets axesOffsets)
        {
            // The request object is kept in m_updateWksObj, where IsExecuted, Construct and
            // CheckForThingsToDo read its status; the current tip and m_transform go with the
            // request.
            int controllerItemID = m_execManager.CreateUpdateWorkOffsetRequest(out m_updateWksObj, gcode, m_tip, axesOffsets, m_transform);
            // The error code is cleared and the status is set to Exec before queuing, so the
            // command reads as running until a final state is seen.
            m_updateWksObj.ecd = ErrorCode.ok;
            m_status = CommandStatus.Measuring;
            m_execManager.AddToList(m_updateWksObj);
            // The same ID is passed as the first and last item, so only this request is executed.
            ErrorCode ec = m_execManager.Execute(controllerItemID, controllerItemID);
            Bugout.WriteFile(DebugLevels.Debug2, "CreateUpdateWorkOffsetObj For " + m_dispName + " " + controllerItemID.ToString());

            return ec;

        }

        public override void CheckForThingsToDo()
        {
            // Maps the request state onto the command status: Complete gives Updated, Error gives
            // Error, and anything else gives Exec. With no request yet, the command reports
            // Updated.
            if (m_updateWksObj != null)
            {
                if (m_updateWksObj.Status == InterfaceObjectStatus.Complete)
                {
                    m_status = CommandStatus.Done;
                }
                else if (m_updateWksObj.Status == InterfaceObjectStatus.Error)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    m_status = CommandStatus.Measuring;
                }
            }
            else
            {
                m_status = CommandStatus.Done;
            }
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // There are no parameters to check, so this always succeeds.
            return CommandTestFailure.OK;
        }
        #endregion
        #region Reporting

        public override string ReportCommandName
        {
            get
            {
                return this.DisplayName;
            }
        }

        /// <summary>
        /// This function builds parameter list
        /// </summary>
        protected override void BuildReportParameters()
        {
        }
        #endregion
        #region Save/Load

        /// <summary>
        /// Save Command Data into Xml
        /// </summary>
        /// <param name="xmlDoc">XMLDocument</param>
        /// <param name="xmlParent">Parent Node</param>
        public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
        {
            XmlElement childNode = null;
            // Common data is written first; Load reads it back first with LoadCommons.
            SaveCommons(xmlDoc, xmlParent);

            // NumAxes is stored on the parent element, so Load can size its arrays before it reads
            // the per-axis elements.
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "NumAxes", m_numAxes, true);

            childNode = xmlDoc.CreateElement("WorkOffset");
            xmlParent.AppendChild(childNode);
            XMLUtilities.AddAttribute(xmlDoc, childNode, "Name", _updatedWko.gName, true);
            // One element per axis (Axis0, Axis1, …) is appended to the parent next to WorkOffset.
            // Each holds the axis ID, the feature's display name (empty when unassigned) and the
            // offset, written as 0 when unused.
            for (int i = 0; i < m_numAxes; i++)
            {
                string thisname = string.Format("Axis{0}", i);
                childNode = xmlDoc.CreateElement(thisname);
                xmlParent.AppendChild(childNode);
                XMLUtilities.AddAttribute(xmlDoc, childNode, "AxisType", this.AxisMap[i].ToString(), true);
                XMLUtilities.AddAttribute(xmlDoc, childNode, "Feature", Features[i] == null ? string.Empty : Features[i].DisplayName, true);
                XMLUtilities.AddAttribute(xmlDoc, childNode, "Offset", m_offsetValue[i] != null && m_offsetValue[i].Used ? m_offsetValue[i].Val : 0, true);
            }
        }

        public string GetDisplayNameFromNCGAxis(MachineAxesEnum ncgAxis)
        {
            // Uses the active model's displayed axis name; without a model or a matching axis, the
            // enum name is returned, for example "B".
            KinematicsModel kM = Core.MachineManager.GetActiveModel();
            Utilities.Kinematics.AxisDef pAxis;
            if(kM != null && kM.GetKinematicAxisby(ncgAxis, out pAxis))
                return pAxis.DisplayedName;

            return ncgAxis.ToString();


        }
        /// <summary>
        /// Load Command data from Xml
        /// </summary>
        /// <param name="xmlDoc">XMLDocument</param>
        /// <param name="xmlParent">Parent Xml Element</param>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double tempDouble = 0;
            Program prog = ProgramsManager.GetCurrentProgram();
            string tempText = string.Empty;

            LoadCommons(xmlDoc, xmlParent);
            
            // The axis count comes from the file, not from the current kinematics, so a loaded
            // command keeps the saved layout.
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "NumAxes", out this.m_numAxes);
            m_offsetValue = new defdouble[m_numAxes];
            for (int i = 0; i < m_numAxes; i++)
            {
                m_offsetValue[i] = new defdouble();
            }

            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "WorkOffset", "Name", out this._updatedWko.gName);

            // The axis map and features are rebuilt from the file in Axis{i} order; an element
            // missing from the file adds nothing, so the lists can end up shorter than m_numAxes.
            m_Features = new List<Command>();
            m_axisMap = new List<MachineAxesEnum>();
            for (int i = 0; i < m_numAxes; i++)
            {
                string thisname = string.Format("Axis{0}", i);
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, thisname, "AxisType", out tempText))
                {
                    // Enum.Parse throws ArgumentException when the stored name is not a
                    // MachineAxesEnum member.
                    MachineAxesEnum machItem = (MachineAxesEnum)System.Enum.Parse(typeof(MachineAxesEnum), tempText);
                    this.m_axisMap.Add(machItem);
                }

                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, thisname, "Feature", out tempText))
                {
                    // Features are looked up by display name in the current program; an empty name
                    // keeps the slot as null so indexes stay aligned.
                    if (!string.IsNullOrEmpty(tempText))
                    {
                        Command feature = prog.GetCommand(tempText);
                        m_Features.Add(feature);

                        // The offset is read only for axes that have a feature.
                        if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, thisname, "Offset", out tempDouble))
                        {
                            m_offsetValue[i].Val = tempDouble;
                        }
                    }
                    else
                    {
                        m_Features.Add(null);
                    }
                }
            }
        }
        #endregion

        public override bool IsFeature()
        {
            // This command only uses other features' measurements and is not a feature itself.
            return false;
        }

        public override bool IsReportOK()
        {
            return false;
        }
    }
}
