/*
 * Measures a shaft circle with a touch probe in one of two ways: by probing several points around
 * the shaft radially, or by probing one fixed spot while a rotary table turns the part between
 * hits. Learning collects jog points, three for the radial method and one for the table method.
 * Compute either stores those points or, once enough hits are buffered, calls ComputeGeometry,
 * which fits a circle and writes the actual center, radius, normal and form error.
 * BuildExecutionQueue turns the nominal start angle, included angle, point count, tip radius and
 * prehit into move, probe and table-rotate requests, each routed through the clearance height by
 * CaculateMoveToCLP. BuildFeatureTransform places the feature frame at the table pivot while
 * learning and at the nominal measure point while measuring, and both the queue builders and the
 * geometry work in that frame. The results feed tolerance reports, XML save and load, and an XML
 * export.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using Utilities;
using GlobalResource;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// The command that measures shaft
    /// </summary>
    public class CommandShaft : CommandFeature
    {
        /// <summary>
        /// Stored by Save under Height/Safe and restored by Load.
        /// </summary>
        private double m_safeHeight;                        //safe clearance height
        /// <summary>
        /// Rotary table pivot converted into part coordinates by StartLearn. It is the feature
        /// origin while learning and while building the radial finding queue.
        /// </summary>
        private double[] m_tableCenterInPart = new double[3];
        /// <summary>
        /// Jog point in feature coordinates. It is set from the first hit by
        /// ComputeWithOnePointMeasurement and from the third manual learn point by Compute. The
        /// table finding queue zeroes its third coordinate before moving back to it.
        /// </summary>
        private double[] m_jogPoint = new double[3];
        /// <summary>
        /// Top learn point in feature coordinates, stored when the third manual learn point arrives
        /// and probed again by the radial learning queue.
        /// </summary>
        private double[] m_jogPointTop = new double[3];
        /// <summary>
        /// Side learn point in feature coordinates, stored with the top point and probed last by
        /// the radial learning queue.
        /// </summary>
        private double[] m_jogPointSide = new double[3];
        /// <summary>
        /// The top point projected onto the line through the side point along the machine wrist
        /// axis. Every probe of the radial learning queue searches toward it.
        /// </summary>
        private double[] m_insertPoint = new double[3];
        /// <summary>
        /// Index of the table axis among the rotary axes (A 0, B 1, C 2). It also selects the
        /// measurement face and the work-offset rotary angle, and stays 2, the default table axis
        /// C, unless the constructor finds a machine with more than three axes.
        /// </summary>
        private int m_tableIndex = 2;
        /// <summary>
        /// Index of the wrist axis; a unit vector along it defines the insert-point line and the
        /// clearance-axis test.
        /// </summary>
        private int m_wristIndex = 0;
        /// <summary>
        /// Rotary axis turned by the table measurement. It stays C unless the machine reports
        /// another table axis.
        /// </summary>
        private MachineAxesEnum eRotTable = MachineAxesEnum.C;
        /// <summary>
        /// Pivot of the table axis in machine coordinates. It stays all zeros on a three-axis
        /// machine.
        /// </summary>
        private double[] m_tableCenterMCS = new double[3];        
        /// <summary>
        /// Spread, maximum minus minimum, of the radial deviations of the table-method hits. It is
        /// reported and exported as runout.
        /// </summary>
        private double m_runoutCenterlineError = 0d;
        /// <summary>
        /// Unit probing direction in the feature frame. The table queue sets it from
        /// NominalAngleStart, and the table computation compensates every hit along it, so the
        /// queue must be built before those hits are computed.
        /// </summary>
        private double[] m_probingVectorInFCS = new double[3];
        /// <summary>
        /// Chooses table rotation or radial probing for the learn steps, queue building, geometry
        /// and reporting. Save stores it as a boolean, true for RotaryTable.
        /// </summary>
        private ShaftMeasureType m_rotationMethod;
        /// <summary>
        /// The measure of rotation method 
        /// </summary>
        public ShaftMeasureType RotationMethod
        {
            get { return m_rotationMethod; }
            set { m_rotationMethod = value; }
        }
        /// <summary>
        ///  The error of runout centerline
        /// </summary>
        public double RunoutCenterlineError
        {
            get { return m_runoutCenterlineError; }
            set { m_runoutCenterlineError = value; }
        }
        #region Constrctor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="executeManager">The execute manager</param>
        /// <param name="commandID">The command ID</param>
        /// <param name="ctype">The command type</param>
        /// <param name="tip">The tip</param>
        public CommandShaft(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            // The nominal and actual features are circles; the form error is reported as
            // roundness.
            m_categoryType = CommandType.PCD_Circle;
            m_createdType = CommandType.ShaftCircle_Created;
            m_nominal = new FeatureCircle();
            m_actual = new FeatureCircle();
            m_commandType = ctype;
            m_formErrorName = StringRes.FORM_Roundness;

            //set default number of points to 1
            m_numPointsToMeasure = 1;
            m_currentLearnPoint = -1;
            // The search distance is taken from the global settings when the command is created,
            // not when it runs.
            m_searchDistance = Core.GlobalManager.SearchDistance;
            MachineManager machineManager = Core.MachineManager;
            
            // Table and wrist data exist only on machines with more than three axes. Otherwise
            // the axis stays C (table index 2: a shaft along Z), the wrist index 0 and the pivot
            // at the origin.
            if (machineManager.IsAxesMoreThan3Machine)
            {
               machineManager.GetTableAxis(ref eRotTable);
               m_wristIndex = machineManager.GetWristAxisIndex();
               m_tableIndex = machineManager.GetTableAxisIndex();
               // The pivot of the chosen table axis is copied, not referenced, so later changes to
               // the machine definition do not reach this command.
               machineManager.GetRotaryAxisFromMachine(eRotTable).AxisDef.PivotXYZ.CopyTo(m_tableCenterMCS, 0);
            }
        }
        #endregion
        #region Learning and Measuring
        /// <summary>
        /// Set the learning step list
        /// </summary>
        public void SetLearningSteps()
        {

            bool isRotationMethod = m_rotationMethod == ShaftMeasureType.RotaryTable;

            // The table method needs one learned spot on the shaft. The radial method needs top,
            // side and final position points, in the order of the messages below. Example:
            // RotaryTable gives one step, Radial gives three.
            int totalLearningSteps = isRotationMethod ? 1:3;
            m_totalLearnPoints = totalLearningSteps;
            m_learningMessages = new string[totalLearningSteps];
            m_learnPointType = new LearnPointType[totalLearningSteps];
            LearnPointType pointType = LearnPointType.ShaftPoint;
           
            for (int i = 0; i < totalLearningSteps; i++)
            {
                m_learnPointType[i] = pointType;
            }

            if (isRotationMethod)
            {
                m_learningMessages[0] = StringRes.MSG_CIRCLE_SHAFT_POSITION;
            }
            else
            {
                m_learningMessages[0] = StringRes.MSG_CIRCLE_SHAFT_POSITION_TOP;
                m_learningMessages[1] = StringRes.MSG_CIRCLE_SHAFT_POSITION_SIDE;
                m_learningMessages[2] = StringRes.MSG_CIRCLE_SHAFT_POSITION;
            }

        }
        /// <summary>
        /// Starts manual learning.  nothing else is coded
        /// </summary>
        /// <returns>True if sucessful</returns>
        public override bool StartLearn()
        {
            // The learn offset and the common learn state must be set before the buffer is cleared
            // and the step list is rebuilt.
            GetLearnOffset();
            CommonStartLearn();
            // Clearing the buffer drops hits from an earlier run, so learn points count from index
            // 0.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            SetLearningSteps();

            // The table pivot must be in part coordinates before the feature transform is built,
            // because it becomes that transform's origin. Learned points are then expressed in a
            // frame centered on the table axis.
            MachineToPart(true, m_tableCenterMCS, ref m_tableCenterInPart);
            BuildFeatureTransform(m_tableCenterInPart);
            TriggerUI();
            return true;
        }
        /// <summary>
        /// Compute the result when use one point to mearure
        /// </summary>
        /// <returns></returns>
        bool ComputeWithOnePointMeasurement()
        {
            double[] uncompedPoint = new double[3];
            double[] ptmp = new double[3];
            double[] unitvect = new double[3];
            // Takes the first hit in the feature frame, whose origin lies on the shaft axis, and
            // keeps it as the jog point for the later move back.
            m_pointBuffer.GetUncompedPoint(0, ref uncompedPoint);
            uncompedPoint.CopyTo(m_jogPoint, 0);

            // The center is the feature origin at the hit's axial coordinate, with x and y left at
            // 0. Example: hit (3, 4, 12) gives center (0, 0, 12) before conversion to part
            // coordinates.
            ptmp[2] = uncompedPoint[2];
            FeatureToPart(true, ptmp, ref ptmp);

            // The probing vector is the hit's radial direction from the axis. With the hit above
            // it becomes (0.6, 0.8, 0), and it is kept for later compensation.
            uncompedPoint.CopyTo(unitvect, 0);
            unitvect[2] = 0;
            NCMath.normalize(3, ref unitvect);
            unitvect.CopyTo(m_probingVectorInFCS, 0);

            // The tip radius is compensated along that radial direction.
            m_pointBuffer.CompensatePoint(0, unitvect);
            m_pointBuffer.GetCompedPoint(0, ref uncompedPoint);
            // The diameter is twice the radial length of the compensated point; the axial
            // coordinate is dropped. Example: compensated (2.7, 3.6, 12) has radial length 4.5, so
            // the diameter is 9.
            uncompedPoint.CopyTo(unitvect, 0);
            unitvect[2] = 0;
            m_actual.Diameter = NCMath.Length(3, unitvect) * 2;
            m_actual.Position = ptmp;

            // The feature's third axis, converted as a direction (false), becomes the shaft
            // normal.
            unitvect = new double[3] { 0, 0, 1 };
            FeatureToPart(false, unitvect, ref unitvect);
            m_actual.Normal = unitvect;
           return true;
        }
        /// <summary>
        /// Build measurement commands for auto learning
        /// </summary>
        /// <returns>True if sucessful</returns>
        public override bool LearnMeasure()
        {
            // Resets the manual learn counters so that Compute takes the geometry path rather than
            // storing learn points.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            SetLearnClearancePlane();

            //build auto learning command messages
            bool suspendAfter = (!(m_measMode == MeasurementMode.MeasureOnly));
            // Queues the finding moves (finding = true). The machine suspends after them unless
            // this is a measure-mode run; a measure-mode run instead goes on into measurement from
            // Compute.
            BuildExecutionQueue(suspendAfter, true);
            TriggerUI();
            return true;
        }
        /// <summary>
        /// Check errors that may be encountered during learning, successive jogging,
        /// and measurement
        /// </summary>
        /// <param name="stage">The stage of test</param>
        /// <returns>The error string list</returns>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Allowed counts are 1 or at least 3. Counts of 0, 2 and negatives fail, because a fit
            // needs three hits and a single hit uses the one-point path.
            if (m_numPointsToMeasure != 1 && m_numPointsToMeasure < 3)
            {
                return CommandTestFailure.NotEnoughPoints;            
            }
            // Before radial execution, the first three raw hits must be distinct and not in a
            // line. The vectors from the second hit to the first and to the third are normalized;
            // a length of 0.0001 or less, or a dot product within 0.0001 of ±1, rejects them.
            // Example: (0,0,0), (1,0,0), (2,0,0) give (-1,0,0) and (1,0,0), dot -1, rejected.
            if (stage == CommandTestStage.Execute && ShaftMeasureType.Radial == m_rotationMethod)
            {
                double[] p1 = new double[3];
                double[] p2 = new double[3];
                double[] p3 = new double[3];
                m_pointBuffer.GetUncompedPoint(0, ref p1);
                m_pointBuffer.GetUncompedPoint(1, ref p2);
                m_pointBuffer.GetUncompedPoint(2, ref p3);
                double[] temp1 = new double[3];
                double[] temp2 = new double[3];
                NCMath.vminus(3, p1, p2, ref temp1);
                NCMath.vminus(3, p3, p2, ref temp2);
                double length1 = NCMath.normalize(3, ref temp1);
                double length2 = NCMath.normalize(3, ref temp2);
                double temp = NCMath.dot(3, temp1, temp2);
                if (length1 <= 0.0001 || length2 <= 0.0001 || Math.Abs(Math.Abs(temp) - 1) <= 0.0001)
                {
                    return CommandTestFailure.Position3NotAllowableWithSelectedTypeOfMeasurement;
                }
                
            }
            // Learning stages reject a zero or negative nominal diameter.
            if (stage == CommandTestStage.LEARN || stage == CommandTestStage.LearnNoSuspend)
            {
                if (m_nominal.Diameter <= 0d)
                    return CommandTestFailure.NominalSizeInvalid;
            }
            // The checks run in order and the first failure is returned: point count, geometry,
            // diameter, prehit, then clearance plane.
            CommandTestFailure testResult;
            testResult = TestPrehit();
            if (testResult != CommandTestFailure.OK)
            {
                return testResult;
            }

            testResult = TestClearancePlane(stage);
            return testResult;
        }
        /// <summary>
        /// Get the ClearanceHeight in WorkOffset which is called by Clearance selector
        /// </summary>
        /// <returns></returns>
        public override double GetSafeHeight()
        {
           
            //transform the tip normal into the part's coordinates.
            //note that this normal points away from the work.
            double[] tipNormal = m_tip.NormalVector;
            // Passing false converts the tip normal as a direction, not a point. The result is the
            // nominal center's height along that normal plus the tip diameter plus the prehit.
            // Example: normal (0,0,1), nominal z 50, tip diameter 6 and prehit 2 give 58.
            MachineToPart(false, tipNormal, ref tipNormal);
            //dot the nominal position into the tip normal.
            return NCMath.dot(3, tipNormal, m_nominal.Position) + m_tip.Diameter_Measured + m_motion.m_prehit;
        }
        /// <summary>
        /// Tests to see if the safe height for the command is too high
        /// </summary>
        /// <param name="learning">True if learning</param>
        /// <returns>True if feasible</returns>
        public override bool ClearanceHeightOkay(bool learning)
        {
            // While learning, the nominal position is not yet fixed, so the check always passes.
            if (learning)
            {
                return true;
            }

            double safeHeight = GetSafeHeight();

            FeaturePlane plane = new FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref plane);
            // A safe height above the program's clearance plane fails the command with a severe
            // error. The status becomes Failure unless it is already Done.
            if (safeHeight > plane.Height)
            {
                if (m_status != CommandStatus.Done)
                {
                    m_status = CommandStatus.Failure;
                }
                AddError(ErrorLevel.Fatal, FailureReason.SafeClearanceTooHigh);
                return false;
            }

            return true;
        }


        public override void SetLearnClearancePlane()
        {
            // Takes the program's clearance plane for this command. When that plane is not in use,
            // the command's own safe height becomes its height, and the plane is always switched
            // on for the learn moves.
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            if (!m_clearancePlane.ClearancePlaneUse)
            {
                m_clearancePlane.Height = GetSafeHeight();
            }
            m_useClearancePlane = true;
        }
        #endregion
        #region Other things
        /// <summary>
        /// Clone the command.
        /// </summary>
        /// <returns>The cloned command instance</returns>
        public override Command Clone()
        {
            // The copy is created by the programs manager as a new command of the same type and
            // tip. It then receives the base fields and the shaft nominal settings.
            CommandShaft command = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandShaft;
            CloneCommand(command);

            command.IDOD = IDOD;
            command.PointsToMeasure = PointsToMeasure;
            command.NominalDiameter = NominalDiameter;
            command.NominalMeasurePoint = NominalMeasurePoint;
            command.NominalNormal = NominalNormal;
            command.NominalIncludeAngle = NominalIncludeAngle;
            command.NominalAngleStart = NominalAngleStart;
            command.RotationMethod = RotationMethod;

            // Actual values are copied only after execution, so an unexecuted clone keeps the
            // defaults of a new command.
            if (IsExecuted)
            {
                command.ActualDiameter = ActualDiameter;
                command.ActualMeasurePoint = ActualMeasurePoint;
                command.ActualNormal = ActualNormal;
            }

            command.CloneReport(m_report);
            CloneCommonProperties(command);

            return command;
        }

        /// <summary>
        /// Required by CommandFeature.  Not used by CircleShaft0 command.
        /// </summary>
        /// <param name="step">The step index</param>
        /// <returns>False (always)</returns>
        public override bool Learn(int step)
        {
            return false;
        }
        public override void CopyLearnedToNominal()
        {
           // The actual center, diameter and normal are snapped and become the nominal values.
           // This is called after a one-point learn and after a successful executing compute.
           m_nominal.Position = getSnapValue(m_actual.Position);
           m_nominal.Diameter = getSnapValue(m_actual.Diameter);
           m_nominal.Normal = getSnapVectorValue(m_actual.Normal);     
        }

        /// <summary>
        /// Compute circle shaft geometric result.
        /// </summary>
        /// <param name="learning">Whether is learning step </param>
        /// <returns></returns>
        public override bool ComputeGeometry(bool learning)
        {
            bool succeed=false;
            if (RotationMethod == ShaftMeasureType.RotaryTable)
            {
                succeed = ComputeCircleShaftWithRoationMethod(learning);
            }
            else
            {
                succeed = ComputeCircleShaftWithOutRoationMethod(learning);
            }
            return succeed;
        }
        /// <summary>
        /// Compute circle shaft with roation method.
        /// </summary>
        /// <param name="learning">Whether is learning step </param>
        /// <returns></returns>
        bool ComputeCircleShaftWithRoationMethod(bool learning)
        {
            // if in learn mode or one point measure mode, do not fit a circle
            if (learning || m_numPointsToMeasure == 1)
            {
               // A learn pass or a one-point program takes a single hit, so no circle is fitted.
               // The measured flag is set only for a real one-point run, not while learning.
               bool succeed=  ComputeWithOnePointMeasurement();
                if (!learning && m_numPointsToMeasure == 1)
                {
                    m_isMeasured = true;
                }
                return succeed;
            }
            //always clock wise mearure counter-clockwise probing
            double[] uncomped_pt = new double[3];
            double[] dir = new double[3];
            double[] normalvec = new double[3];
            double[] pt = new double[3];
            CommandPointBuffer pointBuffer = new CommandPointBuffer();
            //if numPoints are same with incude angle do not count one point
            double incInterval = Math.Abs(Math.Abs(NominalIncludeAngle) - 360) <= 0.0001   
                    ? m_numPointsToMeasure : m_numPointsToMeasure - 1;
            // The queue turns the table by a positive step between hits, and the points are
            // rotated here by the negative step. A 360 degree include divides by n so that the
            // last hit does not repeat the first; otherwise it divides by n-1. Example: 4 points
            // over 360 give -90; 3 points over 90 give -45.
            double angleIntervalBetweenPoint = NominalIncludeAngle / incInterval * -1;

            int i=0;
            RunoutInfo runoutInfo = null;
            double deviation = 0;

            // The runout entries are rebuilt from scratch on every computation.
            m_runoutInfoList.Clear();
            for (i = 0; i < m_numPointsToMeasure; i++)
            {
                // Every hit is compensated along the one probing vector set when the queue was
                // built, because the probe touches the same spot while the table turns.
                m_pointBuffer.CompensatePoint(i, m_probingVectorInFCS);
                m_pointBuffer.GetCompedPoint(i, ref pt);
                // The deviation is the compensated hit's distance from the feature axis in its
                // first two coordinates, that is, the local radius at that table angle.
                deviation = NCMath.Length(2, pt);

                // The reported angle is minus the point's rotation step minus the table's
                // work-offset angle. Example: i = 1, step -90 and offset 0 give 90.
                double angleRotation = -1 * i * angleIntervalBetweenPoint - m_workOffset.gAxes.ABC[m_tableIndex];
                runoutInfo = new RunoutInfo(i + 1, angleRotation, m_nominal.Radius, deviation);
                m_runoutInfoList.Add(runoutInfo);


                // Rotating by i times the step puts each hit where it lies on the part, which
                // spreads all hits around the circle for the fit. Example: with a step of -90, the
                // hit at i = 2 is rotated by -180.
                NCMath.RotatePoint2D(2, normalvec, pt, i * angleIntervalBetweenPoint, ref pt);

                // The local buffer receives the rotated compensated points; the raw point and
                // direction passed with them are zero arrays.
                pointBuffer.AddPoint(pt, uncomped_pt, dir, m_tip);
            }
           

            // With more than two hits, the hit list comes from the local buffer, and each entry's
            // raw point is replaced by its compensated point in part coordinates.
            if (m_numPointsInBuffer > 2)
            {
                pointBuffer.getPoints(true, out m_hitPoints);
                foreach (MeasuredPoint data in m_hitPoints)
                {
                    double[] tmppt = new double[3];
                    FeatureToPart(true, data.CompedPoint, ref tmppt);
                    data.UncompedPoint = tmppt;
                }
            }
            // FitCircle takes no points, so the buffer's first two coordinates must be transferred
            // to it before the fit.
            pointBuffer.TransferBuffer2D(false, 0, 1, 2);

            double x;
            double y;
            double radius;
            double formerr;
            // A non-zero result means the fit failed. The command then reports insufficient data
            // and leaves the actual values as they were.
            int fitresult = NCMath.FitCircle(out x, out y, out radius, out formerr);
            if (fitresult != 0)  //if the fit failed
            {
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }
            // Writes the fitted center to the console.
            System.Console.WriteLine("First Circle Fit " + x.ToString() + " " + y.ToString());
            pt[0] = x;
            pt[1] = y;
            pt[2] = 0;
            normalvec = new double[3] { 0.0, 0.0, 1.0 };
            FeatureToPart(false, normalvec, ref normalvec);
            // The center lies in the feature origin's plane (third coordinate 0) before conversion
            // to part coordinates.
            FeatureToPart(true, pt, ref pt);
            m_actual.Position = pt;
            m_actual.Radius = radius;
            m_actual.Normal = normalvec;
            m_formError = formerr;
            m_numPointsMeasured = m_numPointsInBuffer;
            // Runout uses the list filled above, so it must be computed after the loop.
            m_runoutCenterlineError = CalculateRunoutCenterlineError();
            if (!learning)
                m_isMeasured = true;
            return true;
        }
        /// <summary>
        /// Compute circle shaft with out roation method.
        /// </summary>
        /// <param name="learning">Whether is learning step </param>
        /// <returns></returns>
        bool ComputeCircleShaftWithOutRoationMethod(bool learning)
        {
            double[] temp = new double[3] { 0.0, 0.0, 0.0 };
            double[] dir=new double[3];
            int i;
            double[] ptmp = new double[3] { 0.0, 0.0, 0.0 };

            // The first fit on the raw hits gives a rough center. It is needed only to tell which
            // way each hit points for compensation.
            m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);
            double x;
            double y;
            double radius;
            double formerr;
            // fit a circle and compute the circle parameters
            int fitresult = NCMath.FitCircle(out x, out y, out radius, out formerr);
            if (fitresult != 0)  //if the fit failed
            {
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }
            for (i = 0; i < m_numPointsInBuffer; i++)
            {
                m_pointBuffer.GetUncompedPoint(i, ref ptmp);

                // Compute the probing vector "dir".
                // The measurement mode, stylus meas, or probe meas, determines the 
                // direction of the probing.  If stylus, the probe vector is into 
                // the feature area. In probe mode the probe vector is away from the 
                // feature area. At this point the direction of the vector is unknown. 
                // A check will be done when compensating for the tip radius.
                if (m_IDOD == DiameterType.ID)
                {
                    // For an ID the direction runs from the hit toward the center; for an OD it
                    // runs from the center out to the hit. Example: OD, center (0,0), hit (5,0)
                    // gives (1,0,0).
                    temp[0] = x - ptmp[0];
                    temp[1] = y - ptmp[1];
                }
                else
                {
                    temp[0] = ptmp[0] - x;
                    temp[1] = ptmp[1] - y;
                }
                temp[2] = 0.0;

                NCMath.normalize(3, ref temp);
                m_pointBuffer.CompensatePoint(i, temp);
            }

            // The hit list is updated as in the table method, here from the command's own buffer.
            if (m_numPointsInBuffer > 2)
            {
                m_pointBuffer.getPoints(true, out m_hitPoints);
                foreach (MeasuredPoint data in m_hitPoints)
                {
                    double[] tmppt = new double[3];
                    FeatureToPart(true, data.CompedPoint, ref tmppt);
                    data.UncompedPoint = tmppt;
                }
            }
            // The second fit, on the compensated hits, gives the final center, radius and form
            // error.
            m_pointBuffer.TransferBuffer2D(true, 0, 1, 2);

            fitresult = NCMath.FitCircle(out x, out y, out radius, out formerr);
            if (fitresult != 0)
            {
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }

            // The center's third coordinate is left over from the last raw hit read in the loop.
            ptmp[0] = x;
            ptmp[1] = y;
            ptmp[2] = ptmp[2];

            // Only a learn pass derives the start and included angles from the hits; a measurement
            // keeps the nominal angles.
            if (learning)
            {
                CaculateTheStartAndIncludeAngles(ptmp);
            }

            double[] normalvec = new double[] { 0.0, 0.0, 1.0 };
            FeatureToPart(false, normalvec, ref normalvec);
            FeatureToPart(true, ptmp, ref ptmp);

            m_actual.Position = ptmp;
            m_actual.Radius = radius;
            m_actual.Normal = normalvec;
            m_formError = formerr;
            m_numPointsMeasured = m_numPointsInBuffer;
            if (!learning)
                m_isMeasured = true;

            return true;
        }

        private double CalculateRunoutCenterlineError()
        {
            // Returns the spread of the runout deviations, maximum minus minimum, or 0 when there
            // are no entries. One entry also gives 0. Example: 10.02, 9.98 and 10.01 give 0.04.
            int count = m_runoutInfoList.Count;
            if (count == 0)
                return 0;
            double max = m_runoutInfoList[0].deviation;
            double min = m_runoutInfoList[0].deviation;

            for (int i = 1; i < count; i++)
            {
                double deviation = m_runoutInfoList[i].deviation;
                if (deviation > max)
                {
                    max = deviation;
                    continue;
                }
                else if (deviation < min)
                {
                    min = deviation;
                    continue;
                }
            }

            return max - min;
        }


        void CaculateTheStartAndIncludeAngles(double[] center)
        {
            double[] ptmp = new double[3];
            double[] startVector = new double[3];
            double[] curVector = new double[3];
            double[] verifyVector = new double[3];

            // Uses the second and third compensated hits around the fitted center. Each vector is
            // center minus hit, so it points inward, and the second hit's vector sets the start
            // angle.
            m_pointBuffer.GetCompedPoint(1, ref ptmp);
            NCMath.vminus(3, center, ptmp, ref startVector);
            double startAngle = ConvertFeatureVectorToAngle(startVector);

            m_pointBuffer.GetCompedPoint(2, ref ptmp);
            NCMath.vminus(3, center, ptmp, ref curVector);
            double includeAngle = (ConvertFeatureVectorToAngle(curVector) - startAngle);
            // The absolute difference is folded to at most 180 so that the shorter arc is used.
            // Example: start 30 and second angle 300 give 270, folded to 90.
            includeAngle = Math.Abs(includeAngle);
            if (includeAngle >= 180.0)
            {
                includeAngle = 360 - includeAngle;
            }
            
            // The sign comes from turning the start angle by the positive include and testing
            // whether it points toward the second hit. A non-positive dot product makes the
            // include negative. Example above: 30 + 90 = 120 points away from 300, so the include
            // becomes -90.
            ConvertAngleToFeatureVector(startAngle + includeAngle, ref verifyVector);
            double dotPro = NCMath.dot(3, verifyVector, curVector) > 0 ? 1 : -1;
            NominalIncludeAngle = includeAngle * dotPro;
            NominalAngleStart = startAngle;
        }

        #endregion
        #region Execution
        /// <summary>
         /// Compute center of circle , and list of deviations from center
         /// </summary>
         /// <param name="learning">Whether computing for part program learning step</param>
         /// <returns>True if successfully computed</returns>
        public override bool Compute(bool learning)
        {
            
            // A non-negative m_currentLearnPoint means manual learning. The hit just taken is
            // stored or used, nothing is fitted, and m_currentLearnPoint - 1 indexes the latest
            // hit.
            if (m_currentLearnPoint >= 0)
            {
                if (learning)
                {
                   double[] ptmp=new double[3];
                   m_pointBuffer.GetUncompedPoint(m_currentLearnPoint-1, ref ptmp);
                   // The latest hit, in part coordinates, becomes the nominal position for the
                   // clearance check. A failed check adds an error, but learning goes on.
                   FeatureToPart(true,ptmp, ref ptmp);
                  
                   m_nominal.Position = ptmp;
                   ClearanceHeightOkay(false);
                }
                // For the table method, the first learn point is the whole learn. It sets the
                // nominals, derives the start angle from the radial probing vector and signals the
                // UI with Type1 arguments.
                if (RotationMethod == ShaftMeasureType.RotaryTable && m_currentLearnPoint == 1)
                {
                   ComputeWithOnePointMeasurement();
                   CopyLearnedToNominal();
                   NominalAngleStart=ConvertFeatureVectorToAngle(m_probingVectorInFCS);
                   Utilities.EventArgs.CommandArgs parameters = new Utilities.EventArgs.CommandArgs(Utilities.EventArgs.CommandArgsType.Type1);
                   TriggerUIWithArgs(parameters);
                }
                else if (m_currentLearnPoint == 3)
                {
                     // After the third radial learn point, the buffer holds the top, side and
                     // final points in that order.
                     m_pointBuffer.GetUncompedPoint(0, ref m_jogPointTop);
                     m_pointBuffer.GetUncompedPoint(1, ref m_jogPointSide);
                     m_pointBuffer.GetUncompedPoint(2, ref m_jogPoint);
                     // A unit vector along the machine wrist axis, converted as a direction into
                     // the feature frame, defines a line through the side point. Projecting the
                     // top point onto that line gives m_insertPoint, the target of the learning
                     // probes.
                     double[] direct = new double[3];
                     direct[m_wristIndex] = 1;
                     MachineToFeature(false, direct, ref direct);
                     NCMath.PointProjectLine3D(m_jogPointSide, direct, m_jogPointTop, ref m_insertPoint);
                }
                return true;
            }
          
            // A learn pass needs one buffered hit for the table method and three for the radial
            // method, and a measurement needs the programmed count.
            // Until then the hit stays buffered and the method returns true without doing any
            // work.
            int nrOfPoints = learning ? (RotationMethod == ShaftMeasureType.RotaryTable ? 1 : 3) : m_numPointsToMeasure;
            if (m_numPointsInBuffer < nrOfPoints)
            {
                return true;
            }

            //determine the part transform
            bool succeeded = ComputeGeometry(learning);
            // After the finding (learn) pass, success copies the results to the nominals. It then
            // either queues the full measurement at once (measure mode, suspending after) or ends.
            if (m_status == CommandStatus.Learning)
            {
                if (!succeeded)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    CopyLearnedToNominal();
                    //the circle-shaft commands created by the auto learn process
                    if (m_measMode == MeasurementMode.MeasureOnly)
                    {
                        m_status = CommandStatus.Pending;
                        BuildExecutionQueue(true, false);
                    }
                    else
                    {
                        m_status =  CommandStatus.Done;
                    }
                }
            }
            else if (!succeeded)
            {
                m_status =  CommandStatus.Failure;
            }
            else
            {
                m_status =  CommandStatus.Done;
            }
           


            // The buffer is cleared after every compute attempt, so the next queue starts with no
            // hits.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            return succeeded;
        }
        /// <summary>
        /// Build execution queue for commands.
        /// </summary>
        /// <param name="suspendAfter"></param>
        /// <param name="finding"></param>
        /// <returns></returns>
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
          bool isSucceed=false;     
          // Only a queue that suspends afterwards resets the last position.
          if (suspendAfter)
          {
            InitializeLastPosition();
          }
                 
          m_isMeasured = false;
      
          // The part transform is set before the clearance check and before any feature transform,
          // because both depend on part coordinates.
          SetPartTransform();
          // With finding true this check always passes.
          if (!ClearanceHeightOkay(finding))
              return false;

          if (RotationMethod == ShaftMeasureType.RotaryTable)
          {
              isSucceed= BuildExecutionQueueWithTableRotation(suspendAfter, finding);
          }
          else
          {
              isSucceed = BuildExecutionQueueWithOutTableRotation(suspendAfter, finding);
          }
          return isSucceed;
        }

        bool BuildExecutionQueueWithOutTableRotation(bool suspendAfter, bool finding)
        {
            bool isSucceed = false;

            // Finding works in a frame at the table pivot, where the learn points were taken.
            // Measuring works in a frame at the nominal measure point.
            if (finding)
            {
               BuildFeatureTransform(m_tableCenterInPart);
               isSucceed = BuildLearningExecutionQueueWithOutTableRotation(suspendAfter, finding);
            }
            else
            {
               BuildFeatureTransform(NominalMeasurePoint);
               isSucceed = BuildMeasuringExecutionQueueWithOutTableRotation(suspendAfter, finding);
            }
            return isSucceed;
        }

        bool BuildLearningExecutionQueueWithOutTableRotation(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
            {
                InitializeLastPosition();
            }

            m_isMeasured = false;
            if (!ClearanceHeightOkay(finding))
                return false;

            // Learning always probes three points and overwrites the programmed point count.
            m_learningStep = 1;
            m_numPointsToMeasure = 3;
            m_currentLearnPoint = -1;

            CommandStatus nextStatus = CommandStatus.Learning;
            int tag_start = 0;
            int tag_end = 0;

            double[] pt_clp = new double[3];
            double[] pointInCLP = new double[3];
            double[] searchInFCS=new double[3];
            
            // All three probes search toward the insert point.
            m_insertPoint.CopyTo(searchInFCS, 0);
            m_jogPoint.CopyTo(pt_clp, 0);
    
            // pt_clp can be both input and output because CaculateMoveToCLP writes its result into
            // a new array.
            CaculateMoveToCLP(pt_clp,ref  pt_clp);
            // Each probe follows the same pattern: go to the lifted point, probe from the jog
            // point toward the insert point, return to the jog point, then lift again. The final
            // learn point is probed first, then the top point, then the side point, so they enter
            // the buffer in that order.
            tag_start=CreateMoveRequest(pt_clp, "", "");
            CreatePrehitMeasureRequest(m_jogPoint, searchInFCS, false, "", "");
            CreateMoveRequest(m_jogPoint, "", "");
            CreateMoveRequest(pt_clp, "", "");


            m_jogPointTop.CopyTo(pt_clp, 0);
            CaculateMoveToCLP(pt_clp, ref pointInCLP);
            CreateMoveRequest(pointInCLP, "", "");
            CreatePrehitMeasureRequest(m_jogPointTop, searchInFCS, false, "", "");
            CreateMoveRequest(m_jogPointTop, "", "");
            CreateMoveRequest(pointInCLP, "", "");

            m_jogPointSide.CopyTo(pt_clp, 0);
            CaculateMoveToCLP(pt_clp,ref pointInCLP);
            CreateMoveRequest(pointInCLP, "", "");
            CreatePrehitMeasureRequest(m_jogPointSide, searchInFCS, false, "", "");
            CreateMoveRequest(m_jogPointSide, "", "");
            tag_end = CreateMoveRequest(pointInCLP, "", "");

            if (suspendAfter)
            {
                // When a suspend is requested, it replaces the last lift as the queue's end tag.
                tag_end = CreateSuspendRequest();
            }

            ExecuteQueue(tag_start, tag_end, nextStatus, true);
            return true;

        }

        bool BuildMeasuringExecutionQueueWithOutTableRotation(bool suspendAfter, bool finding)
        {
            // The radial method needs at least three hits. This also keeps the divisor n-1 below
            // from being zero.
            if (m_numPointsToMeasure < 3)
            {
                AddError(ErrorLevel.Fatal, FailureReason.ShaftMinPoints);
                return false;
            }

            m_currentLearnPoint = -1;


            double tipRadius = m_tip.Radius_Measured;
            // Each probe starts outside the nominal surface by the prehit and aims inside it by
            // the same amount. Both distances include the tip radius and lie along a radial vector
            // from the feature origin. Example: radius 10, prehit 2 and tip radius 1 give a start
            // at 13 and an end at 9.
            double fullD = m_nominal.Radius + m_motion.m_prehit + tipRadius;
            double emptyD = m_nominal.Radius - m_motion.m_prehit + tipRadius;
            CommandStatus nextStatus = CommandStatus.Pending;
            int numPoints = m_numPointsToMeasure;

            double[] p_center = new double[3];
            double[] start = new double[3];
            double[] end = new double[3];
            double[] zero = new double[3];

            double startAngle = NominalAngleStart;
            // The probing vector field holds the current radial direction and is left at the last
            // angle.
            ConvertAngleToFeatureVector(startAngle, ref m_probingVectorInFCS);
            NCMath.delta(zero, fullD, m_probingVectorInFCS, ref start);
            NCMath.delta(zero, emptyD, m_probingVectorInFCS, ref end);

            int tag_start = 0;
            int tag_end = 0;

            // p_center is the start point lifted to the clearance height along the probe vector.
            CaculateMoveToCLP(start, ref p_center);
            StartMove(start, ref tag_start);

            int curPoint = numPoints;
            // The angles step by include/(n-1), so the first and last hits lie at the ends of the
            // included arc. Example: start 0, include 90 and 4 points give 0, 30, 60 and 90.
            double angleInterval =  -1 * NominalIncludeAngle / (numPoints - 1); ;
            while (curPoint > 0)
            {
                // Probe, retreat to the lifted point, then, if hits remain, move across to the
                // next lifted start point.
                CreatePrehitMeasureRequest(start, end, false, "", "");
                CreateMoveRequest(p_center, "", "");
                curPoint--;
                if (curPoint > 0)
                {
                    startAngle = startAngle - angleInterval;
                    ConvertAngleToFeatureVector(startAngle, ref m_probingVectorInFCS);
                    NCMath.delta(zero, fullD, m_probingVectorInFCS, ref start);
                    NCMath.delta(zero, emptyD, m_probingVectorInFCS, ref end);
                    CaculateMoveToCLP(start, ref p_center);
                    CreateMoveRequest(p_center, "", "");
                }
            }

            // The queue ends at the last lifted point, raised again if a clearance plane is in
            // use.
            EndMove(p_center, ref tag_end);

            if (suspendAfter)
            {
                tag_end =CreateSuspendRequest();
            }
            ExecuteQueue(tag_start, tag_end, nextStatus, true);

            return true;
        }

        bool BuildExecutionQueueWithTableRotation(bool suspendAfter, bool finding)
        {
            
            // The table method always uses a frame at the nominal measure point, even while
            // finding.
            BuildFeatureTransform(NominalMeasurePoint);
            if (m_numPointsToMeasure < 1)
            {
                AddError(ErrorLevel.Fatal, FailureReason.ShaftMinPoints);
                return false;
            }

            double tipRadius = m_tip.Radius_Measured;
            double fullD = m_nominal.Radius + m_motion.m_prehit + tipRadius;
            double emptyD = m_nominal.Radius - m_motion.m_prehit + tipRadius;
            CommandStatus nextStatus =CommandStatus.Pending;
            int numPoints = m_numPointsToMeasure;

            m_currentLearnPoint = -1;
            // Finding takes one hit with status Learning. It starts at nominal radius plus tip
            // radius and searches all the way to the feature axis. Example: radius 10 and tip
            // radius 1 search from 11 toward 0.
            if (finding)
            {
                m_learningStep = 1;
                numPoints = 1;
                nextStatus = CommandStatus.Learning;
                fullD = m_nominal.Radius + tipRadius;
                emptyD = 0;
            }

            double[] start = new double[3];
            double[] end = new double[3];
            double[] zero = new double[3];

            double startAngle = NominalAngleStart;
            ConvertAngleToFeatureVector(startAngle, ref m_probingVectorInFCS);
            NCMath.delta(zero, fullD, m_probingVectorInFCS, ref start);
            NCMath.delta(zero, emptyD, m_probingVectorInFCS, ref end);

            int tag_start = 0;
            int tag_end = 0;
            // Measuring approaches through StartMove and then takes the first hit. Finding probes
            // first and then returns to the jog point with its third coordinate set to 0, which
            // changes the stored jog point.
            if (!finding)
            {
                StartMove(start, ref tag_start);
               
                tag_end = CreatePrehitMeasureRequest(start, end, false, "", "");
            }
            else
            {
                tag_start = CreatePrehitMeasureRequest(start, end, false, "", "");
                m_jogPoint[2] = 0;
                tag_end = CreateMoveRequest(m_jogPoint, "", "");
            }
          
            // The remaining hits are taken at the same spot while the table steps by include/n for
            // a full turn, or by include/(n-1) otherwise. Example: 4 points over 360 put the table
            // at start+90, +180 and +270, then back to start.
            int curPoint = numPoints - 1;
            if (curPoint > 0)
            {
                int incInterval = Math.Abs(Math.Abs(NominalIncludeAngle) - 360) <= 0.0001
                        ? numPoints : curPoint;
                double angleInterval =NominalIncludeAngle / incInterval;
                double[] angles=new double[3];

                // The steps are added to the table angle in the work offset at the time the queue
                // is built.
                double startTableAngle = GetCurrentABCInWorkOffset()[m_tableIndex];
                double incedTableAngle = startTableAngle;
                while (curPoint-- >= 1)
                {
            
                    incedTableAngle = incedTableAngle + angleInterval;
                    // Before each table move, the probe is raised to the local clearance height
                    // when one is set and needed.
                    MoveToHitClearancePlane();
                    CreateMoveRotaryTableRequest(eRotTable, incedTableAngle, "", "");
                    CreatePrehitMeasureRequest(start, end, false, "", "");
                }

                MoveToHitClearancePlane();
                // The table returns to its starting angle. This move ends the queue unless EndMove
                // or a suspend follows.
                tag_end = CreateMoveRotaryTableRequest(eRotTable, startTableAngle, "", "");
            }
            
            // Only measuring ends with a retreat from the start point.
            if (!finding)
            {
               EndMove(start, ref tag_end);
            }

            if (suspendAfter)
            {
                tag_end =CreateSuspendRequest();
            }

            ExecuteQueue(tag_start, tag_end, nextStatus, true);

            return true;
        }

        bool CaculateMoveToCLP(double[] lastPoint, ref  double[] pointInCLP)
        {           
                // Uses the clearance height expressed along the probe vector in the feature frame.
                double clpHeight = GetClearanceHeightInFeatureCoord();
                return CaculateMoveToCLP(lastPoint, ref pointInCLP, clpHeight);
        }

        bool CaculateMoveToCLP(double[] lastPoint, ref  double[] pointInCLP, double clpHeight )
        {
            // Moves a point along the probe vector until its projection on that vector reaches the
            // given height, and returns whether a lift was needed. At or above the height the
            // point comes back unchanged. Example: height 50 and projection 30 give a move of 20
            // along the vector; projection 60 gives no move and false.
            double dr = 0;
            double an = 0;
            double[] probeVectorInFCS=new double[3];
            probeVectorInFCS=GetProbeVectorInPartCoordinates();
            PartToFeature(false, probeVectorInFCS, ref probeVectorInFCS);
            an=NCMath.dot(3, probeVectorInFCS, lastPoint);
            dr = clpHeight - an;
            bool needMoveToCLP = dr > 0;
            dr= dr > 0 ? dr : 0;
            // A new array lets callers pass the same array as input and output.
            pointInCLP = new double[3];
            NCMath.delta(lastPoint, dr, probeVectorInFCS, ref pointInCLP);

            return needMoveToCLP;
        }

        void MoveToHitClearancePlane()
        {
            // Only a local clearance plane causes a move. The last queued position is lifted to
            // m_localClearanceHeight, and a move is queued only when that position was below it.
            bool useLocalClearancePlane = m_localClearancePlane;
            double[] lpmInFeature = new double[3];
            double[] pointInCLP=new double[3];
            if (useLocalClearancePlane)
            {
                lpmInFeature = GetLastMovePostionInFeature();
                if (CaculateMoveToCLP(lpmInFeature,ref pointInCLP, m_localClearanceHeight))
                {
                    CreateMoveRequest(pointInCLP, "", "");
                }
            }
        }

        #endregion
        #region Execution


        /// <summary>
        /// Executes part program commands.  Builds execution command moves for moving and measuring
        /// </summary>
        /// <param name="suspend">True to retract</param>
        /// <returns></returns>
        public override bool Execute(bool suspend)
        {
            // A retracting run refreshes the learn offset first. The run is then a part-program
            // measurement, not finding.
            if(suspend)
                GetLearnOffset();
            m_measMode=MeasurementMode.eDoPartProgram;
           return BuildExecutionQueue(suspend, false);
        }
        #endregion
        #region Query
        /// <summary>
        /// Tests to see if command is feature command
        /// </summary>
        /// <returns>True if feature command</returns>
        public override bool IsFeature()
        {
            return true;
        }
        /// <summary>
        /// Tests to see if x value if measured
        /// </summary>
        /// <returns>True if x is usable</returns>
        public override bool MeasuredUsableX()
        {
            // All three center coordinates count as measured, so XmlOutput writes X, Y and Z.
            return true;
        }
        /// <summary>
        /// Tests to see if y value if measured
        /// </summary>
        /// <returns>True if y is usable</returns>
        public override bool MeasuredUsableY()
        {
            return true;
        }
        /// <summary>
        /// Tests to see if z value if measured
        /// </summary>
        /// <returns>True if z is usable</returns>
        public override bool MeasuredUsableZ()
        {
            return true;
        }
        /// <summary>
        /// Tests to see if point is defined in face
        /// </summary>
        /// <param name="face">The measurement face</param>
        /// <returns>True if point defined in face</returns>
        public override bool DefinesPointInFace(MeasurementFace face)
        {
            //this command defines point in all measurement faces
            return true;
        }
        /// <summary>
        /// Tests to see if line is defined in face
        /// </summary>
        /// <param name="face">The measurement face</param>
        /// <returns>True if line defined in face</returns>
        public override bool DefinesLineInFace(MeasurementFace face)
        {
            //this command does not define any lines in any measurement faces
            return false;
        }
        #endregion
        #region Report
        /// <summary>
        /// Build report parameters
        /// </summary>
        protected override void BuildReportParameters()
        {
            // The nominal and actual report points are read once. Their X, Y and Z deviations are
            // gathered into ptmp for the position evaluation.
            double[] nd = NominalReportPoint;
            double[] ad = ActualReportPoint;

            double[] ptmp = new double[3];
            base.BuildReportParameters();
            // Runout is reported only for the table method.
            m_report.ReportAxis.ReportRunoutCenterline = this.RotationMethod==ShaftMeasureType.RotaryTable;
            EvaluationStruct paramX = m_report.getX();
            EvaluateParameter(ref paramX, nd[0], ad[0], true);
            ptmp[0] = paramX.m_deviation;

            EvaluationStruct paramY = m_report.getY();
            EvaluateParameter(ref paramY, nd[1], ad[1], true);
            ptmp[1] = paramY.m_deviation;

            EvaluationStruct paramZ = m_report.getZ();
            EvaluateParameter(ref paramZ, nd[2], ad[2], true);
            ptmp[2] = paramZ.m_deviation;

            EvaluationStruct paramD = m_report.getD();
            EvaluateParameter(ref paramD, NominalDiameter, ActualDiameter, true);

            // The position evaluation uses the three coordinate deviations from above, so it must
            // come after them.
            EvaluatePositionParameter(ptmp);
            EvaluateFormParameter();
            EvaluateRunoutCenterlineParameter();

        }

        protected void EvaluateRunoutCenterlineParameter()
        {
            // Runout is evaluated with a nominal of 0 against the stored spread. It enters the
            // tolerance check only when it is used, reported and has a positive plus tolerance;
            // for the radial method it is marked unused.
            EvaluationStruct param = m_report.getRunoutCenterline();
            if (RotationMethod== ShaftMeasureType.RotaryTable)
            {
                GlobalUtility.getEvaluation(ref param, 0, this.RunoutCenterlineError);
                m_evaluationParametersList.Add(param);
                if (param.m_usedforcmd && param.m_isReported && param.m_plusTol > 0)
                {
                    IncreaseTolCheck(param);
                }
            }
            else
            {
                param.m_usedforcmd = false;
            }   
        }

        public List<LineInfo> GenerateRunoutInfoList()
        {
            // Turns the runout entries from the last table computation into display lines.
            List<LineInfo> result = new List<LineInfo>();
            AddRunoutInfoList(result,m_runoutInfoList,12);
            return result;
        }
        #endregion
        #region save & load
        /// <summary>
        /// Save command parameters to disk
        /// </summary>
        /// <param name="xmlDoc">The xml document</param>
        /// <param name="xmlParent">The xml parent node</param>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // The shaft elements are written after the common ones. Load finds them by name, so
            // element and attribute names must match on both sides.
            SaveCommons(xmlDoc, xmlParent);
            XmlElement element = null;
            
            //save nominal postion
            element = xmlDoc.CreateElement("Center");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", m_nominal.Position, true, 3);

            // Save the nominal diameter
            element = xmlDoc.CreateElement("Diameter");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", m_nominal.Diameter, true);

            // Save the intended number of measure points
            element = xmlDoc.CreateElement("PointsToMeasure");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Value", PointsToMeasure, true);

            // Save Angle 
            element = xmlDoc.CreateElement("Angles");
            xmlParent.AppendChild(element);
            Save2DAngle(xmlDoc, element, "StartAngle", NominalAngleStart);
            Save2DAngle(xmlDoc, element, "IncludedAngle", NominalIncludeAngle);
          
            element = xmlDoc.CreateElement("Height");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute( xmlDoc, element, "Safe", m_safeHeight, true );


            // Each report item stores whether it is enabled, together with its plus and minus
            // tolerances.
            element = xmlDoc.CreateElement("Report");
            xmlParent.AppendChild(element);

            XmlElement report = xmlDoc.CreateElement("X");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportX, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getX().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getX().m_minusTol, true);

            report = xmlDoc.CreateElement("Y");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportY, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getY().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getY().m_minusTol, true);

            report = xmlDoc.CreateElement("Z");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportZ, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getZ().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getZ().m_minusTol, true);

            report = xmlDoc.CreateElement("D");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportD, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getD().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getD().m_minusTol, true);

            report = xmlDoc.CreateElement("Position");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportPOSITION, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getPosition().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getPosition().m_minusTol, true);

            report = xmlDoc.CreateElement("Form");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportFORM, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getForm().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getForm().m_minusTol, true);

            report = xmlDoc.CreateElement("RunoutCenterline");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportRunoutCenterline, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getRunoutCenterline().m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getRunoutCenterline().m_minusTol, true);

            // The ISO class and grade are stored as their string forms.
            report = xmlDoc.CreateElement("ISOSettings");
            element.AppendChild(report);
            XMLUtilities.AddAttribute(xmlDoc, report, "useISO", m_report.useISOLimitsandFits, true);
            XMLUtilities.AddAttribute(xmlDoc, report, "ISOClass", m_report.isoClass.ToString(), true);
            XMLUtilities.AddAttribute(xmlDoc, report, "ISOGrade", m_report.isoGrade.ToString(), true);

            element = xmlDoc.CreateElement("RotationMethod");
            xmlParent.AppendChild(element);
            // The method is stored as a boolean: true for RotaryTable and false for anything else.
            XMLUtilities.AddAttribute(xmlDoc, element, "Rotation", m_rotationMethod == ShaftMeasureType.RotaryTable, true);


        }
        /// <summary>
        /// Load command parameters from disk
        /// </summary>
        /// <param name="xmlDoc">The xml document</param>
        /// <param name="xmlParent">The xml parent node</param>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double dtmp = 0;
            XmlElement element = null;

            // Every element is optional; a missing element leaves the current value in place.
            LoadCommons(xmlDoc, xmlParent);
            double[] temp = new double[3];
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref temp))
            {
                m_nominal.Position = temp;
            }
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out dtmp))
            {
                m_nominal.Diameter = dtmp;
            }
            int ntmp = 0;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "Value", out ntmp))
            {
                PointsToMeasure = ntmp;
            }
            // Load Angle 
          
            double[] degrees = new double[2];
            // The angles are loaded only when the Angles element exists, and both are then set
            // together.
            element = XMLUtilities.GetElement(xmlDoc, xmlParent, "Angles");
            if (element != null)
            {
               Load2DAngle(xmlDoc, element, "StartAngle", ref degrees[0]);
               Load2DAngle(xmlDoc, element, "IncludedAngle", ref degrees[1]);
               NominalAngleStart = degrees[0];
               NominalIncludeAngle = degrees[1];
            }
              
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Height", "Safe", out dtmp))
            {
                m_safeHeight =dtmp;
            }
       

            LoadReportParameters(xmlDoc, xmlParent);

            bool flag = false;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "RotationMethod", "Rotation", out flag))
            {
                // false maps to Radial.
                this.m_rotationMethod = flag?ShaftMeasureType.RotaryTable: ShaftMeasureType.Radial;
            }
        }

        #endregion
        #region Xml output
        /// <summary>
        /// Build XML output element
        /// </summary>
        /// <param name="xmlDoc">The xml document</param>
        /// <param name="xmlNode">The xml parent node</param>
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            // feature command
            XmlElement featureElement = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type",PCDObjectTypes.ShaftCircleType);
            // Positions and diameters are converted to inch units; tolerances are written as
            // stored.
            XMLUtilities.AddProperty(xmlDoc, featureElement, "ID", DisplayName);

            // circle parameters
            XMLUtilities.CreateElementXYZ(xmlDoc, featureElement, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
            XMLUtilities.CreateElementIJK(xmlDoc, featureElement, "TheoVector", m_nominal.Normal);
            XMLUtilities.CreateElementXYZ(xmlDoc, featureElement, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));

            // export location X/Y/Z
            if (MeasuredUsableX())
            {// export location X
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationX, "X", DisplayName,
                   GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]),
                   m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            }
            if (MeasuredUsableY())
            {// export location Y
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationY, "Y", DisplayName,
                   GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]),
                   m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);
            }
            if (MeasuredUsableZ())
            {// export location Z
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationZ, "Z", DisplayName,
                   GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]),
                   m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
            }

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationD, "D", DisplayName,
               GlobalUtility.ToInchUnit(m_nominal.Diameter), GlobalUtility.ToInchUnit(m_actual.Diameter),
               m_report.getD().m_plusTol, m_report.getD().m_minusTol, DisplayName);

            // Form and position are written with a nominal of 0 against their errors.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationFORM, "Roundness", DisplayName,
                0, GlobalUtility.ToInchUnit(FormError), m_report.getForm().m_plusTol, m_report.getForm().m_minusTol, DisplayName);

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationFORM, "Position", DisplayName,
                0, GlobalUtility.ToInchUnit(PositionError), m_report.getPosition().m_plusTol, m_report.getPosition().m_minusTol, DisplayName);

            // Runout is exported for both methods. For the radial method it holds the last value
            // set, initially 0.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationRunoutCenterline, "RunoutCenterline", DisplayName,
               0, GlobalUtility.ToInchUnit(RunoutCenterlineError), m_report.getRunoutCenterline().m_plusTol, m_report.getRunoutCenterline().m_minusTol, DisplayName);
       }
        #endregion
        public override bool NeedReported()
        {
            return true;
        }
    
        int CaulateTheClearanceAxisIndex()
        {
            // Returns 1 when the feature major axis lies within 1 degree of the machine wrist
            // axis, otherwise 0. The angle is mapped into -90..90, so opposite directions also
            // match. Like BuildFeatureTransform, it resets the measurement face and axes.
            int axisIndex = 0;
            m_face = (MeasurementFace)m_tableIndex;
            DetermineAxes(m_face);
            axisIndex = 0;
            double[] valueZInMCS = new double[3];
            valueZInMCS[m_wristIndex] = 1;
            if (Math.Abs(NCMath.MapAngleMinus90To90(NCMath.AngleBetween3D(m_majorAxis, valueZInMCS))) < 1.0)
            {
               axisIndex = 1;
            }
           return axisIndex;
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            double[] mOrigin = new double[3];
            // Builds two transforms on one origin and one axis set. One has the origin in machine
            // coordinates and axes in the machine frame; the other has origin and axes in part
            // coordinates.
            PartToMachine(true, origin, ref mOrigin);

            // The measurement face comes from the table axis index, so the feature axes follow the
            // rotary table.
            m_face = (MeasurementFace)m_tableIndex;
            DetermineAxes(m_face);

            //set the machine and feature transform for the command
            double[] majAxis = new double[3];
            double[] minAxis = new double[3];
            double[] thdAxis = new double[3];

            // The axes are copied so that converting them to part coordinates leaves m_majorAxis
            // and the others unchanged.
            m_majorAxis.CopyTo(majAxis, 0);
            m_minorAxis.CopyTo(minAxis, 0);
            m_thirdAxis.CopyTo(thdAxis, 0);

            m_transform.Set(mOrigin, majAxis, minAxis, thdAxis);

            //compute mpf vector relative to part
            MachineToPart(false, majAxis, ref majAxis);
            MachineToPart(false, minAxis, ref minAxis);
            MachineToPart(false, thdAxis, ref thdAxis);

            m_featureTransform.Set(origin, majAxis, minAxis, thdAxis);
        }

        protected override void StartMove(double[] safePoint, ref int tag_start)
        {
          
            // With a clearance plane, the approach lifts from the current position to clearance,
            // moves across at that level, then descends to the safe point.
            if (m_useClearancePlane)
            {
                double[] p_lastPosFCS = new double[3];
                double[] p_lastPosFeature = new double[3];
                double[] p_clp = new double[3];
                
                GetCurrentPosition(ref p_lastPosFCS, ref p_lastPosFeature);

                CaculateMoveToCLP(p_lastPosFCS, ref p_clp);
                
                // - Move to Safe Height at point[0] and point[1]
                tag_start = CreateMoveRequest(p_clp, "", "");

                double[] axis = m_tip.NormalVector;
                MachineToFeature(false, axis, ref axis);
                // Projecting the lifted point onto the line through safePoint along the tip axis
                // gives the point on that line nearest the lifted point, directly over safePoint.
                NCMath.PointProjectLine3D(safePoint, axis, p_clp, ref p_clp);
                CreateMoveRequest(p_clp, "", "");
                CreateMoveRequest(safePoint, "", "");
            }
            else
            {
                tag_start = CreateMoveRequest(safePoint, "", "");
            }
        }

        protected override void EndMove(double[] point, ref int tag_end)
        {
            // With a clearance plane, the queue ends lifted to clearance from the given point;
            // otherwise it ends at the point itself.
            if (m_useClearancePlane)
            {
                double[] p_clp = new double[3];
                
                CaculateMoveToCLP(point, ref p_clp);
                tag_end = CreateMoveRequest(p_clp, "", "");
            }
            else
            {
                // Move close to workpiece
                tag_end = CreateMoveRequest(point, "", "");        
            }
        }


        protected override double GetClearanceHeightInFeatureCoord()
        {
            // The clearance height is given relative to the part. Adding the part origin's
            // coordinate along the feature probe vector expresses it in the feature frame.
            // Example: vector (0,0,1), part origin at feature z -20 and height 50 give 30.
            double[] normalVec = new double[3];
            normalVec = GetProbeVectorInPartCoordinates();
            PartToFeature(false, normalVec, ref normalVec);
            
            double[] zeroInMachine = new double[3];
            double[] zeroInFeature = new double[3];
            // zeroInMachine is all zeros and is converted as a point, so it yields the part origin
            // in feature coordinates.
            PartToFeature(true, zeroInMachine, ref zeroInFeature);
            
            return NCMath.dot(3, normalVec, zeroInFeature) + m_clearancePlane.Height;
        }


    }
}
