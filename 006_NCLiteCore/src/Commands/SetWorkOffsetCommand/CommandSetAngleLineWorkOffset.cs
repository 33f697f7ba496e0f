/*
 * Measures a straight edge and turns its direction into a work offset for one rotary axis.
 * Learning collects two edge points, plus a direction point in automatic mode. LearnMeasure turns
 * those points into a nominal line and queues probe moves. ComputeGeometry fits the measured line,
 * and Actual2DDirectionAngle converts its direction into an angle relative to the rotary counter.
 * UpdateWorkOffset then writes that angle to the machine and to the current program. Every step
 * compares Face with MainWorkFace(m_tip) to choose the base-class path or the "other axis" path,
 * so Face and the tip must stay the same for the whole command.
 */
using System;
using System.Collections.Generic;
using Utilities;
using Utilities.LogFileOutput;
using NCLiteCore.MathRoutines;
using Utilities.Kinematics;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    /// <summary>
    /// Line-type command whose result is an angle rather than a position. Most of its overrides
    /// only branch on the measuring face before calling a private variant or the base class.
    /// </summary>
    public class CommandSetAngleLineWorkOffset : CommandLine
    {
        /// <summary>
        /// Rotary axis that receives the offset. It is set through RotaryAxis, which also picks the
        /// face, and its enum value is used as an axis index in counters and work-offset axes.
        /// </summary>
        private MachineAxesEnum m_rotaryAxis;

        public CommandSetAngleLineWorkOffset(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            // Guide messages are built once here, so the manual or automatic layout follows
            // Core.ManualPoints() as it is at construction.
            InitGuideMessages();
        }

        private void InitGuideMessages()
        {
            MachineManager machineManager = NCLiteCore.Core.MachineManager;

            // Manual mode needs two uncompensated touches. Automatic mode needs three positions:
            // the two line points and one that shows the approach side.
            if (NCLiteCore.Core.ManualPoints())
            {     
                m_learningMessages = new string[2];
                m_learnPointType = new LearnPointType[2];
                m_learningMessages[0] = StringRes.MSG_LINE_ALIGNMENT_ZERO + Environment.NewLine + StringRes.MSG_LINE_MEASURE_FIRST;
                m_learningMessages[1] = StringRes.MSG_LINE_MEASURE_SECOND;
                m_learnPointType[0] = LearnPointType.uncompensated;
                m_learnPointType[1] = LearnPointType.uncompensated;
            }
            else
            {
                m_learningMessages = new string[3];
                m_learnPointType = new LearnPointType[3];
                m_learningMessages[0] = StringRes.MSG_LINE_ALIGNMENT_ZERO + Environment.NewLine + StringRes.MSG_LINE_POSITION_FIRST + Environment.NewLine;
                m_learningMessages[1] = StringRes.MSG_LINE_POSITION_SECOND;
                // This third position becomes the direction that LearnMeasureForMainAxes subtracts
                // from the second point to choose which side of the line to compensate towards.
                m_learningMessages[2] = StringRes.MSG_LINE_POSITION_DIRECTION;
                m_learnPointType[0] = LearnPointType.initialPt;
                m_learnPointType[1] = LearnPointType.initialPt;
                m_learnPointType[2] = LearnPointType.initialPt;
            }

        }

        /// <summary>
        /// Always returns true, so the clearance check in LearnMeasureForMainAxes never stops the
        /// learn.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning)
        {
            // always okay
            return true;
        }

        /// <summary>
        /// Always two learn points here, because the compensation direction comes from the probe
        /// offset rather than from a learned third position. In manual mode a manual measure
        /// request is queued and run at once, with the same queue id as first and last.
        /// </summary>
        private bool StartLearnOtherAxis()
        {
            CommonStartLearn();
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 2;

            if ( m_manualPoints )
            {
                int iqn = CreateManualMeasureRequest(false);
                m_executeManager.Execute(iqn, iqn);
            }
            else
            {
                m_setStatusDone = false;
            }

            TriggerUI();

            return true;
        }
        
        public override bool StartLearn()
        {
            // Resets m_workOffset to a fresh WorkOffsets before the face test, for both paths.
            GetLearnOffset();

            // The same face test picks the path in LearnMeasure, TestParameters, ComputeGeometry
            // and BuildExecutionQueue as well.
            if (Face != MainWorkFace(m_tip))
            {
                return StartLearnOtherAxis();
            }

            return StartLearnMainAxis();
        }

        private bool StartLearnMainAxis()
        {
            CommonStartLearn();
            m_currentLearnPoint = 0;
            // Must agree with InitGuideMessages: two messages in manual mode, three in automatic
            // mode.
            if (NCLiteCore.Core.ManualPoints())
            {
                
                m_totalLearnPoints = 2;

            }
            else
            {
                m_totalLearnPoints = 3;  // 2 points and direction
            }

            if (m_manualPoints)
            {
                int iqn = CreateManualMeasureRequest(false);
                m_executeManager.Execute(iqn, iqn);
            }
            else
            {
                m_setStatusDone = false;
            }

            TriggerUI();

            return true;
        }

        /// <summary>
        /// Turns the learned points into a nominal line flattened into the plane normal to m_third,
        /// compensates its start point towards the approach side, then clears the buffer and queues
        /// the measure run.
        /// </summary>
        private bool LearnMeasureForMainAxes()
        {
            // Learn counters are reset, and m_setStatusDone is set, before any geometry is
            // computed.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            m_setStatusDone = true;
            DetermineAxes();

            double[] pt1 = new double[3];
            double[] pt2 = new double[3];
            double[] givenDir = new double[3];

            // The line's two points are read before the buffer is reset below; after that only
            // m_firstPoint and m_secondPoint keep them.
            m_pointBuffer.GetUncompedPoint(0, ref m_firstPoint);
            m_pointBuffer.GetUncompedPoint(1, ref m_secondPoint);

            m_learnExecuting = true;

            if (!ClearanceHeightOkay(true)) 
            { 
                return false; 
            }
            
            // Manual mode takes the vector stored with point 0. Automatic mode uses second point
            // minus third point; for example, (10,0,0) minus (10,-5,0) gives (0,5,0).
            if (NCLiteCore.Core.ManualPoints())
            {
                m_pointBuffer.GetVector(0, ref givenDir);
            }
            else
            {
                m_pointBuffer.GetUncompedPoint(2, ref pt2);
                NCMath.vminus(3, m_secondPoint, pt2, ref givenDir);
            }

            // The axis runs from the second point to the first, with its m_third component zeroed
            // and then normalized. For example, first (10,0,2), second (0,0,0) and m_third 2 give
            // axis (1,0,0) and length 10.
            NCMath.vminus(3, m_firstPoint, m_secondPoint, ref pt1);
            pt1[m_third] = 0.0;
            NCMath.normalize(3, ref pt1);
            m_nominal.Position = m_firstPoint;
            m_nominal.Axis = pt1;
            m_length = NCMath.PointPointDistance2D(m_third, m_firstPoint, m_secondPoint);

            // pt2 is the in-plane normal of the line, flipped if needed to face the given
            // direction. With axis (1,0,0) and m_thirdAxis (0,0,1) the cross product is (0,-1,0);
            // against givenDir (0,5,0) the dot product is -5, so pt2 becomes (0,1,0) and
            // m_measureToRight becomes true.
            NCMath.cross(pt1, m_thirdAxis, ref pt2);
            if (NCMath.dot(3, pt2, givenDir) < 0.0)
            {
                NCMath.dscale(3, -1, ref pt2);
                m_measureToRight = true;
            }
            else
            {
                m_measureToRight = false;
            }

            // Only point 0 is compensated, and the nominal line then starts at that compensated
            // point.
            m_pointBuffer.CompensatePoint(0, pt2);
            m_pointBuffer.GetCompedPoint(0, ref m_firstPoint);

            m_nominal.Position = m_firstPoint;

            // The buffer is emptied so the measure run fills it with fresh points.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            SetLearnClearancePlane();

            // highDefAngle, chosen in LearnMeasure when more than two points are requested, runs
            // the queue without a final suspend.
            bool suspendAfter = true;
            if (m_measMode == MeasurementMode.highDefAngle)
            {
                suspendAfter = false;
            }

            // finding is true only in automatic mode; the queue builders then search from the
            // learned points instead of using the plain prehit.
            bool finding = true;
            if (NCLiteCore.Core.ManualPoints())
            {
                finding = false;
            }

            m_learningStep = 1;
            m_useClearancePlane = false;
            BuildExecutionQueue(suspendAfter, finding);

            m_status = CommandStatus.Learning;
            TriggerUI();
            return true;
        }

        /// <summary>
        /// Same sequence as the main-axis variant, with these differences: the line keeps its full
        /// 3D direction and length, the compensation direction is the negated nominal probe offset
        /// passed through PureVector, and no clearance test or clearance plane is set.
        /// </summary>
        private bool LearnMeasureOtherAxis()
        {
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            m_setStatusDone = true;
            DetermineAxes();

            double[] pt1 = new double[3];

            m_pointBuffer.GetUncompedPoint(0, ref m_firstPoint);
            m_pointBuffer.GetUncompedPoint(1, ref m_secondPoint);

            m_learnExecuting = true;

            // compensate points
            double[] cmpDir = new double[3];
            m_tip.Probe_Offset_Nominal.CopyTo(cmpDir, 0);
            NCMath.dscale(3, -1, ref cmpDir);
            NCMath.PureVector(ref cmpDir);

            NCMath.vminus(3, m_firstPoint, m_secondPoint, ref pt1);
            NCMath.normalize(3, ref pt1);
            m_nominal.Position = m_firstPoint;
            m_nominal.Axis = pt1;
            m_length = NCMath.PointPointDistance(m_firstPoint, m_secondPoint);

            m_pointBuffer.CompensatePoint(0, cmpDir);
            m_pointBuffer.GetCompedPoint(0, ref m_firstPoint);

            m_nominal.Position = m_firstPoint;

            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            bool suspendAfter = true;
            if (m_measMode == MeasurementMode.highDefAngle)
            {
                suspendAfter = false;
            }

            bool finding = true;
            if (NCLiteCore.Core.ManualPoints())
            {
                finding = false;
            }

            m_learningStep = 1;
            m_useClearancePlane = false;
            BuildExecutionQueue(suspendAfter, finding);

            m_status = CommandStatus.Learning;
            TriggerUI();
            return true;
        }
        
        public override bool LearnMeasure()
        {
            // More than two points selects highDefAngle; two points select measureAxes.
            if (m_numPointsToMeasure > 2)
            {
                m_measMode = MeasurementMode.highDefAngle;
            }
            else
            {
                m_measMode = MeasurementMode.measureAxes;
            }

            if (Face != MainWorkFace(m_tip))
            {
                return LearnMeasureOtherAxis();
            }

            return LearnMeasureForMainAxes();
        }
        
        /// <summary>
        /// Before measuring, the learned points must be more than 0.5 apart, and the line must not
        /// be within 30° of the third axis (0.866 is cos 30°).
        /// </summary>
        private CommandTestFailure TestParametersOtherAxis(CommandTestStage stage)
        {
            if (m_numPointsToMeasure < 2)
            {
                return CommandTestFailure.NotEnoughPoints;
            }

            if (stage == CommandTestStage.beforeMeasure)
            {
                DetermineAxes();

                double[] ptd = new double[3];
                double[] p1 = new double[3];
                double[] p2 = new double[3];

                m_pointBuffer.GetUncompedPoint(0, ref p1);
                m_pointBuffer.GetUncompedPoint(1, ref p2);
                NCMath.vminus(3, p1, p2, ref ptd);
                if (NCMath.normalize(3, ref ptd) <= 0.5)
                {
                    return CommandTestFailure.tooCloseTogether;
                }

                if (Math.Abs(NCMath.dot(3, ptd, m_thirdAxis)) > 0.866)
                {
                    return CommandTestFailure.highAngle;
                }
            }

            return TestPrehit();
        }

        /// <summary>
        /// On mill-turn machines the wrist is checked first. The wrist-position test runs only
        /// before learning the first point, and any failure is reported as badWristAngle. The probe
        /// vector in machine coordinates must also have a Z component of at least 0.9 in magnitude.
        /// Only when these pass does the face-specific test run.
        /// </summary>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            MachineManager machineManager = NCLiteCore.Core.MachineManager;
            CommandTestFailure reason = CommandTestFailure.OK;

            if (machineManager.isMillTurn())
            {
                SetProbeTipInWristAngle();

                if (reason == CommandTestFailure.OK && stage == CommandTestStage.BeforeLearn && m_currentLearnPoint == 0)
                {
                    reason = TestWristPosition();
                    if (reason != CommandTestFailure.OK)
                    {
                        reason = CommandTestFailure.badWristAngle;
                    }
                }

                if ( reason == CommandTestFailure.OK)
                { 
                    double[] detectDirection = GetProbeVectorInPartCoordinates();
                    PartToMachine(false, detectDirection, ref detectDirection);
                    NCMath.normalize(3, ref detectDirection);
                    if (detectDirection[2] < 0.9 && detectDirection[2] > -0.9)
                    {
                        reason = CommandTestFailure.badWristAngle;
                    }
                }
            }

            if (reason == CommandTestFailure.OK)
            {
                if (Face != MainWorkFace(m_tip))
                {
                    return TestParametersOtherAxis( stage);
                }

                return TestParametersMainAxis(stage);
            }
            
            return reason;
        }

        /// <summary>
        /// After flattening, the line's direction angle must lie within 45° of 0° or 180°. For
        /// example, 30° and 200° pass, while 100° fails with badVectorForBAxis.
        /// </summary>
        private CommandTestFailure TestParametersMainAxis(CommandTestStage stage)
        {
            if (m_numPointsToMeasure < 2)
            {
                return CommandTestFailure.NotEnoughPoints;
            }

            if (stage == CommandTestStage.beforeMeasure)
            {
                DetermineAxes();

                double[] ptd = new double[3];
                double[] p1 = new double[3];
                double[] p1p = new double[3];
                double[] p2 = new double[3];

                m_pointBuffer.GetUncompedPoint(0, ref p1);
                m_pointBuffer.GetUncompedPoint(1, ref p2);
                NCMath.vminus(3, p1, p2, ref ptd);
                ptd[m_third] = 0.0;
                double size = NCMath.normalize(3, ref ptd);
                double angle = Convert2DVectorToAngle(ptd);
                if (angle > 45 && angle < 315 && ( Math.Abs(angle - 180) > 45))
                {
                    return CommandTestFailure.badVectorForBAxis;
                }

                // perp starts at 100, so manual mode always passes the on-line check. In automatic
                // mode another buffered point is flattened and its distance from the line through
                // p1 is tested.
                double perp = 100;
                if (!NCLiteCore.Core.ManualPoints())
                {
                    m_pointBuffer.GetUncompedPoint(2, ref p1p);
                    p1p[m_third] = 0.0;
                    perp = NCMath.PointLineDistance2D(m_third, p1, ptd, p1p, ref p2);
                }

                // The spacing is checked before the on-line distance, so tooCloseTogether takes
                // precedence.
                if (size <= 0.5)
                {
                    return CommandTestFailure.tooCloseTogether;
                }
                else if (perp <= 0.5)
                {
                    return CommandTestFailure.secondPointOnLine;
                }
            }

            CommandTestFailure cr = TestPrehit();
            if (cr != CommandTestFailure.OK)
                return cr;

            return TestClearancePlane(stage);
        }
        
        /// <summary>
        /// Gives the probe tip height: the Z counter plus the Z of the measured probe offset if the
        /// tip is calibrated, otherwise the nominal offset. Returns false when the machine is not
        /// connected or there is no tip.
        /// </summary>
        private bool GetHeight(ref double zval)
        {
            MachineManager mm = NCLiteCore.Core.MachineManager;
            if (!mm.IsConnected())
            {
                return false;
            }

            MachineAxes machineCounters = new MachineAxes();
            mm.GetCounters(ref machineCounters);
            zval = machineCounters.Z;

            TipObject touchTip = m_tip;

            if (touchTip != null)
            {
                double[] tipOffset = new double[3];
                if (m_tip.IsCalibrated)
                {
                    tipOffset = touchTip.Probe_Offset_Measured;
                }
                else
                {
                    tipOffset = touchTip.Probe_Offset_Nominal;
                }

                zval += tipOffset[2];
                return true;
            }

            return false;
        }

        public override bool ComputeGeometry(bool learning)
        {
            bool result = false;

            // The other face fits its own line here; the main face uses the base fit.
            if (Face != MainWorkFace(m_tip))
            {
                result = ComputeLineGeometryForOtherAxis(learning);
            }
            else
            {
                result = base.ComputeGeometry(learning);
            }
            
            // B axes angle is treated like a line offset
            // when a face is being measured.  The angle measured gives
            // the line offset as the table is rotated. I worry that the user
            // will use a face to measure this, so I am going to ignore an angle
            // inside 45 of the table axis and warn the user that this is the wrong 
            // offset they want
            if ( result && m_pointBuffer.NumberPoints == m_numPointsToMeasure )
            {
                // Runs only after a successful fit with every requested point in the buffer.
                double[] workABC = new double[3];
                MachineAxes counters = new MachineAxes();
                GetMachineCounter(out counters);
                counters.ABC.CopyTo(workABC, 0);
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug, string.Format("Set wko table Get A {0} B {1} C {2}-- Target Axis {3}",
                    workABC[0], workABC[1], workABC[2], m_rotaryAxis));

                double measuredAngle = Actual2DDirectionAngle;
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug, string.Format("Measured Angle: {0}", measuredAngle));


                // The rotary counter is picked from ABC by the axis's distance from A. For
                // example, a measured 190° with B at 5° gives 185°. That is within 45° of 180°, so
                // the line direction is reversed; a result of 100° instead aborts with
                // LineAngleIsWrongForOffset, and results within 45° of 0° pass unchanged.
                double wof = measuredAngle - workABC[(int)m_rotaryAxis - (int)MachineAxesEnum.A];

                wof = NCMath.MapAngle0To360(wof);

                System.Console.WriteLine("Line: Angle is MapAngle0To360 = {0}", wof);
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug, string.Format("Set table Measured Angle {0}", wof));
                if (wof > 45 && wof < 315)
                {
                    if (Math.Abs(wof - 180) <= 45)
                    {
                        double[] axisSet = new double[3];

                        // Negating m_actual.Axis turns the line direction through 180°, which
                        // Actual2DDirectionAngle then reads.
                        m_actual.Axis.CopyTo(axisSet, 0);
                        NCMath.dscale(3, -1, ref axisSet);
                        m_actual.Axis = axisSet;
                    }
                    else
                    {
                        AddError(ErrorLevel.CommandAbort, FailureReason.LineAngleIsWrongForOffset);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Compensates every buffered point along the negated nominal probe offset, copies them
        /// into the major/minor plane and fits a line. A nonzero FitLine result aborts the command.
        /// </summary>
        private bool ComputeLineGeometryForOtherAxis(bool learning)
        {
            double pointMajor, pointMinor, dirMajor, dirMinor, formError;
            double[] firstPoint = new double[3];

            double[] cmpDir = new double[3];
            m_tip.Probe_Offset_Nominal.CopyTo(cmpDir, 0);
            NCMath.dscale(3, -1, ref cmpDir);
            NCMath.PureVector(ref cmpDir);

            for (int i = 0; i < m_numPointsInBuffer; i++)
            {
                m_pointBuffer.CompensatePoint(i, cmpDir);
            }

            m_pointBuffer.TransferBuffer2D(true, m_major, m_minor, m_third);

            if (NCMath.FitLine(out pointMajor, out pointMinor, out dirMajor, out dirMinor, out formError) != 0)
            {
                AddError(ErrorLevel.CommandAbort, FailureReason.NotEnoughPointsAfterRadiusCompensation);
                return false;
            }

            double[] tmp = new double[3];
            // tmp starts as buffered point 0, so it keeps its third coordinate while major and
            // minor come from the fit.
            m_pointBuffer.GetUncompedPoint(0, ref tmp);
            tmp[m_major] = pointMajor;
            tmp[m_minor] = pointMinor;
            firstPoint[m_major] = dirMajor;
            firstPoint[m_minor] = dirMinor;
            firstPoint[m_third] = 0;

            // A fit that comes out reversed is flipped to agree with the nominal axis, so the
            // direction always matches the learned order of points.
            if (NCMath.dot(3, firstPoint, m_nominal.Axis) < 0)
            {
                NCMath.dscale(3, -1, ref firstPoint);
            }

            m_actual.Axis = firstPoint;

            m_formError = formError;
            if (learning)
            {
                m_nominal.Position = m_firstPoint;
            }

            double[] ptArray = new double[3];
            // m_actual.Position takes whatever NCMath.ProjectedDistance writes for the fitted
            // point, the fitted direction and the nominal position.
            NCMath.ProjectedDistance(tmp, firstPoint, m_nominal.Position, ref ptArray);
            m_actual.Position = ptArray;
            if (learning)
            {
                // on line in case measured as backwards
                m_length = NCMath.ProjectedDistance2D(m_third, ptArray, firstPoint, m_secondPoint, ref ptArray);
            }
            return true;
        }

        /// <summary>
        /// Queues probe moves along the nominal line: a height move first, then a prehit and a
        /// measure move for each point, then an optional suspend. The queue runs at once.
        /// </summary>
        private bool BuildExecutionQueueOtherAxis(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
            {
                InitializeLastPosition();
            }

            m_setStatusDone = true;
            DetermineAxes();
            // startup code
            if (m_numPointsToMeasure < 2)
            {
                AddError(ErrorLevel.CommandAbort, FailureReason.NotEnoughPoints);
                return false;
            }

            if (finding)
            {
                m_learningStep = 1; // reset to finding for the return execution
            }

            double radius = m_tip.Radius_Measured;
            double[] heightMove = new double[3];
            double[] prehit = new double[3];
            double[] moveTo = new double[3];
            double[] increaseClear = new double[3];
            double[] pmp = new double[3];
            double[] temp = new double[3];

            int curQueueNumber = -1;
            int lclSuspendQueue = 0;

            pmp = m_nominal.Position;

            // temp is the nominal axis turned 90° within the major/minor plane. It is then flipped
            // so its Z component is not negative; that only matters when Z is the major or minor
            // axis.
            temp[m_major] = m_nominal.Axis[m_minor];
            temp[m_minor] = -m_nominal.Axis[m_major];
            temp[m_third] = 0;
            if (temp[2] < 0)
            {
                NCMath.dscale(3, -1, ref temp);
            }

            int measurePoints = m_numPointsToMeasure;

            // Normally the probe moves to prehit minus radius past the line. When finding, it
            // searches SearchDistance instead, starts offset by the prehit along -temp, and
            // measures only two points.
            double searchPrehit = m_motion.m_prehit - radius;
            if (finding)
            {
                searchPrehit = SearchDistance;
                NCMath.delta(pmp, -m_motion.m_prehit, temp, ref pmp);
                // first point found in current direction, second with radius perp
                measurePoints = 2;
            }

            // Points are spaced evenly from the start; for example, length 40 with five points
            // gives a step of 10.
            double stepDistance = m_length / (measurePoints - 1);

            // Add to the execution queue.
            int loop = 0;
            int begQueue = 0;
            int heightQueue = -1;
            for (loop = 0; loop < measurePoints; loop++)
            {
                // Each point moves along the axis by loop times the step. The prehit sits prehit
                // plus radius along temp, and the measure target lies searchPrehit along -temp.
                NCMath.delta(pmp, loop * stepDistance, m_nominal.Axis, ref increaseClear);
                NCMath.delta(increaseClear, m_motion.m_prehit + radius, temp, ref prehit);
                NCMath.delta(increaseClear, -1.0 * searchPrehit, temp, ref moveTo);
                // Before the first prehit, if the tip is above it, the probe moves in XY at its
                // current height first. If the tip is below, only Z rises. At equal height no move
                // is queued.
                if (loop == 0)
                {
                    double zval = 0;
                    if (!GetHeight(ref zval))
                        return false;

                    // I need to move to a higher clearance height before moving down
                    if (zval > prehit[2])
                    {
                        heightMove[0] = prehit[0];
                        heightMove[1] = prehit[1];
                        heightMove[2] = zval;
                        heightQueue = CreateMoveRequest(heightMove, string.Empty, string.Empty);
                    }
                    else if (zval < prehit[2])
                    {
                        heightQueue = this.CreateOneAxisMoveRequest(MachineAxesEnum.Z, prehit[2]);
                    }
                }
                
                MoveToPrehitAndMeasure(prehit, moveTo, ref begQueue, ref lclSuspendQueue, false);
                // The queue starts at the height move when one exists, otherwise at the first
                // prehit.
                if ( loop == 0 )
                {
                    if ( heightQueue >= 0 )
                    {
                        curQueueNumber = heightQueue;
                    }
                    else
                    {
                        curQueueNumber = begQueue;
                    }
                }
            }

            m_currentLearnPoint = -1;
            if (suspendAfter)
            {
                // The suspend is added after all measure moves, so ExecuteQueue runs from the
                // first move through to it.
                lclSuspendQueue = CreateSuspendRequest();
            }

            ExecuteQueue(curQueueNumber, lclSuspendQueue, CommandStatus.Measuring, true);
            return true;
        }

        protected override double[] GetThirdAxisInFeatureCoord()
        {
            double[] v = new double[3];
            PartToFeature(false, m_thirdAxis, ref v);
            return v;
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            // Cleared for both paths before branching.
            m_useClearancePlane = false;

            if (Face != MainWorkFace(m_tip))
            {
                return BuildExecutionQueueOtherAxis(suspendAfter, finding);
            }

            return base.BuildExecutionQueue(suspendAfter, finding);
        }
        
        // when this function is called, there are valid points in the buffer.
        // set the offset as needed.  Return values : true = set offset ; false = abort offset set
        public override bool UpdateWorkOffset(string gName, double[] wof)
        {
            // Only a successful execution writes an offset; wof[0] carries the angle.
            if (m_status == CommandStatus.Done)
            {
                // End Measure for changing work offsets  - Set the Appropriate Work Offsets in the mach
                double newArotary = wof[0];

                // Every axis starts with the same value and only the rotary axis is overwritten,
                // so a single axis is sent.
                MachineAxes wposAxes = new MachineAxes(-1e+20, -1e+20, -1e+20, -1e+20, -1e+20, -1e+20, -1e+20, 
                    -1e+20, -1e+20);

                MachineManager machManager = NCLiteCore.Core.MachineManager;

                // Only one turn is removed here (370 becomes 10); MapOffsetToRange then fits the
                // value to the axis range.
                if (newArotary > 360)
                {
                    newArotary -= 360;
                }

                int aWof = (int)m_rotaryAxis;
                MapOffsetToRange(ref newArotary, m_rotaryAxis);
                wposAxes.SetAxis(aWof, newArotary);

                // The current program and the active offset are updated only after the machine
                // accepts the offset.
                if (machManager.SetMachineWorkOffset(gName, wposAxes) == ErrorCode.ok)
                {
                    // Update the Current Program.
                    WorkOffsets workOffsetStruct = new WorkOffsets();
                    workOffsetStruct.gName = gName;
                    workOffsetStruct.gAxes = wposAxes;
                    ProgramsManager.GetCurrentProgram().UpdateWorkOffset(workOffsetStruct);

                    /* Update the Work Offset Dialog (if it exists) */
                    GlobalManager glblManager = NCLiteCore.Core.GlobalManager;
                    if (glblManager.ActiveWorkOffset != null)
                    {
                        // The active offset is replaced only when it has the same name as the one
                        // just set.
                        if (gName == glblManager.ActiveWorkOffset.gName)
                        {
                            glblManager.ChangeActiveWorkOffset(workOffsetStruct);
                        }
                    }

                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        
        public MachineAxesEnum RotaryAxis
        {
            get
            {
                return m_rotaryAxis;
            }

            // A selects the PlusX face and B selects MinusY; C leaves Face unchanged. The point
            // count then matches StartLearn: two for another face or for manual mode, otherwise
            // three.
            set
            {
                m_rotaryAxis = value;
                if (m_rotaryAxis == MachineAxesEnum.A)
                {
                    Face = MeasurementFace.XPlus;
                }
                else if ( m_rotaryAxis == MachineAxesEnum.B )
                {
                    Face = MeasurementFace.YMinus;
                }
                else if (m_rotaryAxis == MachineAxesEnum.C)
                {
                    m_rotaryAxis = MachineAxesEnum.C;
                }

                DetermineAxes();
                if (Face != MainWorkFace(m_tip) || NCLiteCore.Core.ManualPoints())
                {
                    m_totalLearnPoints = 2;
                }
                else
                {
                    m_totalLearnPoints = 3;
                }
            }
        }

        /// <summary>
        /// Measures the angle of m_actual.Axis from a reference direction in the m_third plane. It
        /// signs the angle from the cross product against the rotation normal, negates it for a
        /// counter-clockwise axis, adds the rotary counter and subtracts the fixed angle. For
        /// example, on B with a 30° angle, clockwise rotation and a counter of 10: 30 + 10 - 90 =
        /// -50, which wraps to 310.
        /// </summary>
        public override double Actual2DDirectionAngle
        {
            get
            {
                double fixedAngle = 0;
                double[] clockwiseDirNorm = new double[3];
                double[] rotateNormal = new double[3];
                double[] testStepDistance = new double[3];

                MachineManager mach = Core.MachineManager;
				
                bool isClockwiseRotary = mach.GetActiveModel().GetClockwise(RotaryAxis);

                MachineAxes counters = new MachineAxes();
                mach.GetCounters(ref counters);

                // Reference and normal per axis: A uses Y about X, B uses Z about Y, and any other
                // axis uses X about Z.
                if (RotaryAxis == MachineAxesEnum.A)
                {
                    fixedAngle = 0.0;
                    clockwiseDirNorm[1] = 1.0;
                    rotateNormal[0] = 1.0;
                }
                else if (RotaryAxis == MachineAxesEnum.B)
                {
                    fixedAngle = 90.0;
                    clockwiseDirNorm[2] = 1.0;
                    rotateNormal[1] = 1.0;
                }
                else
                {
                    fixedAngle = 0.0;
                    clockwiseDirNorm[0] = 1.0;
                    rotateNormal[2] = 1.0;
                }

                double angle = NCMath.AngleBetween2D(m_third, m_actual.Axis, clockwiseDirNorm);

                NCMath.cross(clockwiseDirNorm, m_actual.Axis, ref testStepDistance);
                // Only the m_third component decides the sign.
                if (testStepDistance[m_third] * rotateNormal[m_third] < 0.0)
                {
                    angle *= -1.0;
                }

                int rotaryAxisIndex = (int)RotaryAxis;
                double offset = 0.0;
                counters.GetAxis(rotaryAxisIndex, ref offset);

                if (!isClockwiseRotary)
                {
                    angle *= -1.0;
                }
                angle += offset;
                angle -= fixedAngle;
                if (angle < 0.0) { angle += 360.0; }
                if (angle >= 360.0) { angle -= 360.0; }

                AxisDef rotaryAxisDef = mach.GetMachineAxis(RotaryAxis);
                if (rotaryAxisDef != null)
                {
                    // An angle outside the axis limits is moved by half a turn; with limits -10 to
                    // 200, 250 becomes 70.
                    if (angle < rotaryAxisDef.NegtiveLimit || angle > rotaryAxisDef.PlusLimit)
                    {
                        angle -= 180.0;
                    }
                }

                MapOffsetToRange(ref angle, RotaryAxis);
                return angle;
            }

            set
            {
                // Cannot set angle!
            }
        }

        /// <summary>
        /// Uses the current wrist angle for the tip, and is also called before every trigger.
        /// </summary>
        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        protected override void GetLearnOffset()
        {
            m_workOffset = new WorkOffsets();
        }

       
        public override void Trigger()
        {
            SetProbeTipInWristAngle();
            base.Trigger();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        /// <summary>
        /// Picks the face opposite the probe's nominal offset, with the offset reversed when the
        /// measured length is negative. Z is tested first, then Y, then X, each needing a
        /// normalized component beyond 0.8; for example, (0,0,-1) gives PlusZ. If no component
        /// passes, the result defaults to PlusZ.
        /// </summary>
        protected MeasurementFace MainWorkFace(TipObject tip)
        {
            double[] tipAxis = new double[3];
            tip.Probe_Offset_Nominal.CopyTo(tipAxis, 0);

            if (tip.Measured_Length < 0)
            {
                NCMath.dscale(3, -1, ref tipAxis);
            }
            NCMath.normalize(3, ref tipAxis);

            if (tipAxis[2] < -0.8)
            {
                return MeasurementFace.ZPlus;
            }
            else if (tipAxis[2] > 0.8)
            {
                return MeasurementFace.ZMinus;
            }                
            else if (tipAxis[1] < -0.8)
            {
                return MeasurementFace.YPlus;
            }
            else if (tipAxis[1] > 0.8)
            {
                return MeasurementFace.YMinus;
            }
            else if (tipAxis[0] < -0.8)
            {
                return MeasurementFace.XPlus;
            }
            else if (tipAxis[0] > 0.8)
            {
                return MeasurementFace.XMinus;
            }

            return MeasurementFace.ZPlus; 
        }

        /// <summary>
        /// The last instruction shown after learning always asks the user to run the measurement.
        /// </summary>
        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }
    }
}
