/*
 * Calibrates one rotary table axis by probing a sphere artifact at several table angles, fitting a
 * sphere centre at each angle, then fitting a plane and a circle through those centres to get the
 * table normal, centre and radius. Execute loads the work offset and calls BuildExecutionQueue,
 * which queues the moves: a clearance move, the other rotary tables to their artifact angles, and
 * for each angle a table rotation, probing of the sphere at its predicted position, and a retreat
 * to the clearance plane. Compute waits until the point buffer holds every probe point, then
 * ComputeGeometry runs ComputeSphereCenters followed by ComputeTableVectorAndCenter. m_sphereData
 * and m_rangeAngle are set in BuildExecutionQueue and read during compute, so a queue must be
 * built before geometry is computed.
 */
using System;
using System.Collections.Generic;
using Utilities;
using Utilities.MachineDefinition;
using Utilities.Kinematics;
using Utilities.LogFileOutput;
using GlobalResource;
using NCLiteCore.Features;
using NCLiteCore.ExecuteManager;
using NCLiteCore;
using NCLiteCore.MathRoutines;

namespace NCLiteCore.Commands.CalibrationCommand
{
    public class CommandRotTableCalibration : CommandFeature
    {
        /// <summary>
        /// One row per table position: column 0 is the requested table angle, columns 1 to 3 the
        /// fitted sphere centre, 4 the fitted radius and 5 the fit rms.
        /// </summary>
        public double[,] m_sphereData;
        /// <summary>
        /// Signed sweep span in degrees (sweep2 - sweep1) set while building the queue; its
        /// absolute value chooses the circle fit method in ComputeTableVectorAndCenter.
        /// </summary>
        private double m_rangeAngle;
        protected double m_sphereRadius;
        /// <summary>
        /// Artifact centre, stem vector and recorded table angles, read and written only as copies
        /// through the SphereTool properties; the angle array is indexed by rotary axis dimension.
        /// </summary>
        protected double[] m_sphereCenter = new double[3];
        protected double[] m_sphereVector = new double[3];
        protected double[] m_sphereTableAngle = new double[3];
        private double[] m_learnCenter = new double[3];
        private double[] m_topCenterPt = new double[3];

        /// <summary>
        /// Seeds the plane fit and receives the fitted table centre afterwards.
        /// </summary>
        public double[] m_circleCenter = new double[3];
        /// <summary>
        /// Fitted plane normal, flipped if needed so it points the same way as the calibrated axis.
        /// </summary>
        public double[] m_planeNormal = new double[3];
        /// <summary>
        /// On two-table machines, the point on the other table's axis returned by the line-line
        /// intersection with this table's axis.
        /// </summary>
        public double[] m_otherCenter = new double[3];
        /// <summary>
        /// Compared with the initial calibration constant; a later time means a measured table
        /// centre exists.
        /// </summary>
        private DateTime m_caliTime = GlobalConstParameters.DateTime_InitCalibration;

        /// <summary>
        /// With the defaults, 4 positions times 5 points means Compute waits for 20 buffered
        /// points.
        /// </summary>
        private int m_numPositions = 4;
        private int m_numPointsPerSphere = 5;
        private MachineAxesEnum m_axisID = MachineAxesEnum.NONE;
        public CommandRotTableCalibration(ref ExecuteManagerClass executeManager, int commandID,
                                            CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            // Ring features hold the result as normal, position and radius, which is what the
            // circle fit produces.
            m_nominal = new FeatureRing();
            m_actual = new FeatureRing();
            m_commandType = ctype;
            m_numPointsInBuffer = 0;
            m_IDOD = DiameterType.OD;
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 0;

            m_useClearancePlane = true;
        }
        #region ICommand Members
        /// <summary>
        /// Resets the learn counters and replaces the tip with the orientation the machine
        /// currently reports.
        /// </summary>
        public override bool StartLearn()
        {
            CommonStartLearn();

            m_currentLearnPoint = 0;
            m_totalLearnPoints = 0;
            SetLearnClearancePlane();

            // Get the current orientation from the machine.
            m_tip = Core.TipManager.GetCurrentOrientationTip();
            return true;
        }

        /// <summary>
        /// Learning runs the full measurement with suspension after the last move; nothing is
        /// copied to the nominal.
        /// </summary>
        public override bool LearnMeasure()
        {
            Execute(true);
            return true;
        }

        public override void CopyLearnedToNominal()
        {
            //Tool calibration does not support learning. 
        }

        /// <summary>
        /// The RSpace stage always passes; otherwise the prehit test runs first and its failure is
        /// returned before the clearance plane is checked.
        /// </summary>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            if (stage == CommandTestStage.RSpace)
                return CommandTestFailure.OK;

            CommandTestFailure result = TestPrehit();

            if (result != CommandTestFailure.OK)
                return result;

            result = TestClearancePlane(stage);

            return result;
        }
        public override void SetLearnClearancePlane()
        {
            m_useClearancePlane = true;
        }

        public override void SetPartTransform()
        {
            // No part transform, so probe points stay in work offset coordinates for the fits.
            SetPartTransformAsNone();
        }

        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
       }

        public override bool Learn(int step)
        {
            return false; //Tool calibration does not support learning. 
        }

        /// <summary>
        /// This command does not use mcodes, subcommand handlers, or xform codes
        /// because it no longer executes a part program
        /// </summary>
        /// <returns></returns>
        public override bool Compute(bool learning)
        {
            // While still busy and the buffer holds fewer than points-per-sphere times positions
            // (20 by default), this returns false and leaves the status unchanged.
            bool success = false;
            if (m_status == CommandStatus.Measuring && m_numPointsInBuffer < m_numPointsPerSphere * m_numPositions)
                return false;
            success = ComputeGeometry(learning);
            if (!success)
            {
                m_status = CommandStatus.Failure;
            }
            else
            {
                m_status = CommandStatus.Done;
            }
            // The buffer is cleared after success and failure alike, so the next run starts from
            // empty.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            return success;
        }
        #endregion

        /// <summary>
        /// Rotates the recorded artifact centre and stem vector about each enabled rotary axis
        /// pivot by that axis's recorded table angle, the dominant axis first and then the rest.
        /// Clockwise axes use +1 here, the opposite sign to RotTheOtherTable2SphereToolPosition, so
        /// that method can move the artifact back out. If no dominant axis is defined, the first
        /// loop is skipped and the second loop handles every enabled rotary axis.
        /// </summary>
        private void TransformTo00Position(ref double[] sphereCenter, ref double[] stemVector)
        {
            MachineManager mm = Core.MachineManager;

            AxisDef[] axesColl = mm.Axes;
            double[] pivotCoord = new double[3];
            MachineAxesEnum machDomin = mm.MachineDominantAxis;
            if (machDomin != MachineAxesEnum.NONE)
            {
                foreach (AxisDef axis in axesColl)
                {
                    if (axis.AxisEnabled && axis.MaptoNCGAxisID == machDomin)
                    {
                        if (axis.KinematicsType == AxisType.rotary_table)
                        {
                            MachineAxesEnum kAxisID = axis.MaptoNCGAxisID;
                            axis.PivotXYZ.CopyTo(pivotCoord, 0);
                            // Used as an index into three-element arrays, so it must fall in 0 to
                            // 2.
                            int dim = (int)kAxisID - 6;
                            int dirCoeff = axis.RotateDirection == RotaryDirection.ClockWise ? 1 : -1;
                            NCMath.RotatePoint2D(dim, pivotCoord, sphereCenter, dirCoeff * this.SphereToolTableAngle[dim], ref sphereCenter);
                            NCMath.RotatePoint2D(dim, pivotCoord, stemVector, dirCoeff * this.SphereToolTableAngle[dim], ref stemVector);
                            
                        }
                    }
                }
            }

            foreach (AxisDef axis in axesColl)
            {
                if (axis.AxisEnabled && axis.MaptoNCGAxisID != machDomin)
                {
                    if (axis.KinematicsType == AxisType.rotary_table)
                    {
                        MachineAxesEnum kAxisID = axis.MaptoNCGAxisID;
                        axis.PivotXYZ.CopyTo(pivotCoord, 0);
                        int dim = (int)kAxisID - 6;
                        int dirCoeff = axis.RotateDirection == RotaryDirection.ClockWise ? 1 : -1;
                        NCMath.RotatePoint2D(dim, pivotCoord, sphereCenter, dirCoeff * this.SphereToolTableAngle[dim], ref sphereCenter);
                        NCMath.RotatePoint2D(dim, pivotCoord, stemVector, dirCoeff * this.SphereToolTableAngle[dim], ref stemVector);
                    }
                }
            }

        }

        /// <summary>
        /// Reads pivot and unit direction of the enabled rotary axis mapped to m_axisID from
        /// DefinedAxes; if none matches, the passed arrays keep whatever they held.
        /// </summary>
        private void GetCurrentRotaryOriginalData(ref double[] rotPivot, ref double[] rotVector)
        {
            AxisDef[] axesColl = Core.MachineManager.DefinedAxes;

            foreach (AxisDef axis in axesColl)
            {
                if (axis.AxisEnabled && axis.KinematicsType == AxisType.rotary_table && axis.MaptoNCGAxisID == m_axisID)
                {
                    axis.PivotXYZ.CopyTo(rotPivot, 0);
                    axis.RotationIJK.CopyTo(rotVector, 0);
                    NCMath.normalize(3, ref rotVector);
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// True only when some component of the normalised direction is exactly 1.0; a slightly
        /// tilted axis such as (0, 0.001, 0.9999995) returns false and sends BuildExecutionQueue
        /// down the 3D rotation path.
        /// </summary>
        private bool IsTableRotAroundMachineAxis()
        {
            double[] rotPivot = new double[3];
            double[] rotVector = new double[3];
            GetCurrentRotaryOriginalData(ref rotPivot, ref rotVector);
            NCMath.normalize(3, ref rotVector);
            for (int i = 0; i < 3; i++)
            {
                if (rotVector[i] == 1d) return true;
            }
            return false;
        }
        /// <summary>
        /// Queues a move for every enabled rotary axis other than the calibrated one: non-dominant
        /// axes go to their recorded artifact angle, the dominant axis to 0. The centre and stem
        /// vector are rotated by the same amount so they follow the artifact. Returns the index of
        /// the last queued move, or -1 when none was queued.
        /// </summary>
        private int RotTheOtherTable2SphereToolPosition(ref double[] sphereCenter, ref double[] stemVector)
        {
            int prevMoveIndex = -1;
            MachineManager mm = Core.MachineManager;
            AxisDef[] axesColl = mm.Axes;
            double[] pivotCoord = new double[3];
            MachineAxesEnum machDomin =  mm.MachineDominantAxis;
            foreach (AxisDef axis in axesColl)
            {
                if (axis.AxisEnabled && axis.MaptoNCGAxisID != m_axisID)
                {
                    if (axis.KinematicsType == AxisType.rotary_table)
                    {
                        MachineAxesEnum kAxisID = axis.MaptoNCGAxisID;
                        int dim = (int)kAxisID - 6;
                        double dReq = axis.MaptoNCGAxisID != machDomin ? this.SphereToolTableAngle[dim] : 0.0;
                        prevMoveIndex = CreateMoveRotaryTableRequest(kAxisID, dReq);
                        axis.PivotXYZ.CopyTo(pivotCoord, 0);
                        int dirCoeff = axis.RotateDirection == RotaryDirection.ClockWise ? -1 : 1;
                        NCMath.RotatePoint2D(dim, pivotCoord, sphereCenter, dirCoeff * dReq, ref sphereCenter);
                        NCMath.RotatePoint2D(dim, pivotCoord, stemVector, dirCoeff * dReq, ref stemVector);
                    }
                }
            }
            return prevMoveIndex;
        }
        /// <summary>
        /// Returns false without touching pos when the machine is not connected. The counters are
        /// shifted by the tip length along the tip direction to get the tip centre, then the work
        /// offset is subtracted to give part coordinates.
        /// </summary>
        private bool GetCurrentTipPosition(ref double[] pos)
        {
            MachineManager mm = Core.MachineManager;
            if (!mm.IsConnected())
                return false;
            MachineAxes position = new MachineAxes();
            mm.GetCounters(ref position);
            NCMath.delta(position.XYZ, m_tip.TipLengthCenter, m_tip.TipDirection, ref pos);

            // translate back to Part Zero
            if (m_workOffset != null)
            {
                pos[0] -= m_workOffset.gAxes.X;
                pos[1] -= m_workOffset.gAxes.Y;
                pos[2] -= m_workOffset.gAxes.Z;
            }
            return true;
        }
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
                InitializeLastPosition();
            int firstMoveIndex = -1;
            int prevMoveIndex = 0;
            MachineManager mm = Core.MachineManager;
            int deg_index;
            mm.GetRotaryAxisDegreeIndex(AxisID, out deg_index);
            
            m_isClockwise = mm.IsRotInClockWise(m_axisID);
            Bugout.WriteFile(DebugLevels.Debug, "Rotary table calibration <BuildExecutionQueue> ID: {0}, isClockwise: {1}", m_axisID, m_isClockwise);

            DetermineAxes();
            double[] rotPivot;
            // Uses the measured table centre if a calibration has already been stored, otherwise
            // the nominal ring position; this pivot serves only the planar rotation branch below.
            GetMeasuredRotaryCenter(out rotPivot);

            Bugout.WriteFile(DebugLevels.Debug, "Rotary table pivot XYZ (from GetMeasuredRotaryCenter): {0}", rotPivot);

            double[] tipNormal = m_tip.NormalVector;
            // +1 when the tip points negative along the third axis; the clearance plane then lies
            // on the positive side, and a position at or above its height counts as already clear.
            int dirCoeff = m_tip.TipDirection[m_third] < 0.0 ? 1 : -1;
            double[] sphereCenter = new double[3];
            double[] stemVector = new double[3];
            this.SphereToolVector.CopyTo(stemVector, 0);
            NCMath.normalize(3, ref stemVector);
            this.SphereToolCenter.CopyTo(sphereCenter, 0);
            
            // Maps the artifact pose to all tables at zero, so each later rotation starts from one
            // known reference.
            TransformTo00Position(ref sphereCenter, ref stemVector);

            Bugout.WriteFile(DebugLevels.Debug, "Artifact Sphere tool Vector: {0}", stemVector);
            Bugout.WriteFile(DebugLevels.Debug, "Artifact Sphere tool Center position: {0}", this.SphereToolCenter);

            //Get Probe position
            double[] pos = new double[3];
            if (!GetCurrentTipPosition(ref pos))
                return false;
            //Generate the plane
            double[] clearanceP = new double[3] { sphereCenter[0], sphereCenter[1], m_clearancePlane.Height};
            FeaturePlane clearanceplane = new FeaturePlane();
            clearanceplane.SetClearancePlane(true, clearanceP, tipNormal);

            // If the tip is already on the clear side, only the other tables are positioned;
            // otherwise the tip first moves onto the plane so the table rotations happen clear of
            // the part.
            if (dirCoeff > 0 ? pos[2] >= m_clearancePlane.Height : pos[2] <= m_clearancePlane.Height)
            {
                firstMoveIndex = prevMoveIndex = RotTheOtherTable2SphereToolPosition(ref sphereCenter, ref stemVector);
            }
            else
            {
                // Move the tip position to the clearance plane first if it hasn't reach the clearance plane.
                clearanceplane.GetClearanceMovePoint(pos, ref pos);
                firstMoveIndex = prevMoveIndex = CreateMoveRequest(pos);
                RotTheOtherTable2SphereToolPosition(ref sphereCenter, ref stemVector);
            }

            double step_sweep = 0.0;
            double sweep1 = m_sweeps[0];
            double sweep2 = m_sweeps[1];
            int numpos = m_numPositions;
            // A zero or full 360 degree span spreads the positions evenly over one turn: sweep1 =
            // 0 with 4 positions gives step 90, angles 0, 90, 180, 270, and sweep2 becomes 270.
            // Any other span includes both ends: -30 to 30 with 4 positions gives step 20 and
            // angles -30, -10, 10, 30.
            if (Math.Abs(sweep2-sweep1) < 0.001 || Math.Abs( (Math.Abs(sweep2 - sweep1) - 360.0) )< 0.001 )
            {
                step_sweep = 360.0 / numpos;
                sweep2 = sweep1 + (numpos-1) * step_sweep;
            }
            else
            {
                step_sweep = (sweep2 - sweep1) / (numpos - 1);
            }
            // For the full-turn example this is 270, at least 180, so the unconstrained circle fit
            // is used later.
            m_rangeAngle = sweep2 - sweep1;
            double sphereRadius = m_sphereRadius;
            // Allocated here and filled in ComputeSphereCenters, so the queue must be built before
            // geometry is computed.
            m_sphereData = new double[m_numPositions, 6];
            for (int i = 0; i < numpos; i++)
            {
                double dReq = sweep1 + step_sweep * i;
                if(deg_index == 1)
                {
                    // For example 0 to 100 degrees with 4 positions gives 33.333, requested as 33;
                    // the rounded value is what gets stored in column 0.
                    dReq = Math.Round(dReq);
                }
                m_sphereData[i, 0] = dReq;
                int nextMoveIndex = CreateMoveRotaryTableRequest(m_axisID, dReq);
                if (firstMoveIndex < 0)
                    firstMoveIndex = nextMoveIndex;

                double[] newSphereCenter = new double[3];
                double[] newStemVector = new double[3];
                // -1 for a clockwise axis, so the predicted artifact turns the same way the table
                // does.
                int dirCoeff2 = m_isClockwise ? -1 : 1;

                SphereTool sphereTool;
                double[] cpPoint1;

                // An axis along a machine axis uses a planar rotation about rotPivot; any other
                // axis uses a full 3D rotation about the pivot and direction in the machine
                // definition.
                if (IsTableRotAroundMachineAxis())
                {
                    int dim = (int)m_axisID - 6;
                    NCMath.RotatePoint2D(dim, rotPivot, sphereCenter, dReq * dirCoeff2, ref newSphereCenter);
                    NCMath.RotateVector2D(dim, stemVector, dReq * dirCoeff2, ref newStemVector);
                }
                else
                {
                    double[] rotPivot1 = new double[3];
                    double[] rotVector1 = new double[3];
                    GetCurrentRotaryOriginalData(ref rotPivot1, ref rotVector1);
                    NCMath.normalize(3, ref stemVector);

                    NCMath.RotatePoint3D(rotPivot1, rotVector1, sphereCenter, dReq * dirCoeff2, ref newSphereCenter);
                    NCMath.RotateVector3D(stemVector, rotVector1, dReq * dirCoeff2, ref newStemVector);
                }

                double[] pos1 = new double[3];
                // Starts from the last queued position; after the sphere probing is queued it
                // becomes the point the retreat to the clearance plane is computed from.
                pos1 = GetLastMovePostionInFeature();

                sphereTool = new SphereTool(newSphereCenter, newStemVector, SphereToolRadius);
                
                // Queues the probe points for the predicted sphere at this angle; the points
                // arrive in position order, which lets ComputeSphereCenters split the buffer into
                // fixed-size blocks.
                BuildExecutionQueueSphereForWristHeadCalibration(m_numPointsPerSphere, sphereTool, m_tip, ref pos1, false);

                cpPoint1 = new double[3];
                clearanceplane.GetClearanceMovePoint(pos1, ref cpPoint1);
                prevMoveIndex = CreateMoveRequest(cpPoint1);
            }
            // The product is zero or negative when the sweep crosses or touches zero: -30 to 30
            // gives -900 and the table returns to 0, while 10 to 100 leaves it at 100.
            if (sweep1 * sweep2 <= 0.0)
            {
                prevMoveIndex = CreateMoveRotaryTableRequest(m_axisID, 0.0);
            }
            if (suspendAfter)
                prevMoveIndex = CreateSuspendRequest();

            // Cleared before execution so only this run's probe points are counted by Compute.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            m_status = CommandStatus.Measuring;
            ExecuteQueue(firstMoveIndex, prevMoveIndex, CommandStatus.Measuring, true);
            return true;
        }

        /// <summary>
        /// Estimates the furthest extent of the probe along Z over the whole sweep and checks it
        /// lies on the near side of the clearance plane, using the same side convention as
        /// BuildExecutionQueue.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning)
        {
            double clearanceMoveZToUse = 0.0;
            double[] sphereCenter = new double[3];
            SphereToolCenter.CopyTo(sphereCenter, 0);
            int dirCoeff = m_tip.TipDirection[m_third] < 0.0 ? 1 : -1;
            if(AxisID == MachineAxesEnum.C)
            {
                // For the C axis the artifact centre height stays fixed while the table turns, so
                // only the sphere radius, tip radius and prehit are added on the tip side.
                clearanceMoveZToUse = sphereCenter[2] + dirCoeff * (SphereToolRadius + m_tip.Radius_Measured + m_motion.m_prehit);
            }
            else
            {
                int bigCoeff = (Core.MachineManager.IsRotInClockWise(m_axisID) ? 1 : -1);
                // Distance from the sphere centre to the nominal measure point in the rotation
                // plane of this axis; alpha is the elevation angle of that point seen from the
                // centre.
                double distP2SphereCenter = NCMath.PointPointDistance2D((int)m_axisID - 6, sphereCenter, NominalMeasurePoint);
                double maxDeltaZ = 0.0;
                double[] sphereCenter2NomalPoint = new double[3];
                NCMath.vminus(3, sphereCenter, NominalMeasurePoint, ref sphereCenter2NomalPoint);
                double alpha = Math.Asin(sphereCenter2NomalPoint[2] / distP2SphereCenter);
                // Sweep ends in radians, signed by rotation direction and offset by alpha.
                double sweep1 = -1 * bigCoeff * Sweeps[0] * Math.PI / 180.0 + alpha;
                double sweep2 = -1 * bigCoeff * Sweeps[1] * Math.PI / 180.0 + alpha;
                // Opposite cosine signs with the right direction mean the arc passes its top, so
                // the full distance is the rise. Example: distance 100, alpha 0, sweeps 0 and 120:
                // with bigCoeff -1 the ends are 0 and 2.094 rad, the cosines 1 and -0.5, and -1 *
                // (-1.5) > 0 gives 100; with bigCoeff 1 the ends are 0 and -2.094 and the rise is
                // max(0, -0.866) = 0.
                if (Math.Cos(sweep1) * Math.Cos(sweep2) < 0.0
                    && (bigCoeff * (Math.Cos(sweep2) - Math.Cos(sweep1))) > 0.0)
                {
                    maxDeltaZ = distP2SphereCenter;
                }
                else
                {
                    maxDeltaZ = distP2SphereCenter * ((Math.Sin(sweep1) > Math.Sin(sweep2)) ? Math.Sin(sweep1) : Math.Sin(sweep2));
                }

                clearanceMoveZToUse = NominalMeasurePoint[2] + maxDeltaZ
                                                + SphereToolRadius + m_tip.Radius_Measured + m_motion.m_prehit;
            }
            if (dirCoeff > 0)
                return clearanceMoveZToUse <= m_clearancePlane.Height;
            else
                return clearanceMoveZToUse >= m_clearancePlane.Height;
        }

        /// <summary>
        /// Maps A, B and C to their plus faces; any other axis leaves m_face as it was, and the
        /// result is always true.
        /// </summary>
        private bool SetWorkFace(MachineAxesEnum axisID)
        {
            switch (axisID)
            {
                case MachineAxesEnum.A:
                    m_face = MeasurementFace.XPlus;
                    break;
                case MachineAxesEnum.B:
                    m_face = MeasurementFace.YPlus;
                    break;
                case MachineAxesEnum.C:
                    m_face = MeasurementFace.ZPlus;
                    break;
                default:
                    break;
            }
            return true;
        }

        public override bool Execute(bool suspend)
        {

            MachineManager mm = Core.MachineManager;
            // The constant counter name zeroes the offset; any name longer than one character is
            // read from the machine; anything else fails before a queue is built.
            if (m_workOffset.gName == GlobalConstParameters.ConstCounter)
            {
                m_workOffset.gAxes.ZeroAll();
            }
            else if (m_workOffset.gName.Length > 1)
            {
                mm.GetMachineWorkOffset(m_workOffset.gName, ref m_workOffset.gAxes);
            }
            else
            {
                return false;
            }
            return BuildExecutionQueue(suspend, false);
        }
        /// <summary>
        /// Fits a plane through the sphere centres, builds a frame in that plane, fits a circle to
        /// the centres expressed in that frame and maps its centre back to 3D. Sets m_actual
        /// normal, position and radius and updates m_circleCenter.
        /// </summary>
        private bool ComputeTableVectorAndCenter(CommandPointBuffer centerPointBuffer)
        {
            double[] bestFitP = new double[3];
            m_circleCenter.CopyTo(bestFitP, 0);
            double[] assmDefVect = new double[3];
            double rms;
            int axisID = (int)AxisID - 6;
            // Unit vector along the calibrated axis, negated for minus faces; a fitted normal
            // (0,0,-1) on a C axis with a plus face has dot -1 and is flipped to (0,0,1).
            assmDefVect[axisID] = 1d;
            if (m_face == MeasurementFace.XMinus || m_face == MeasurementFace.YMinus || m_face == MeasurementFace.ZMinus)
            {
                assmDefVect[axisID] = -1d;
            }

            // FitPlane works on what this transfer loads, so the transfer must come first.
            centerPointBuffer.TransferBuffer3D(false);

            if (NCMath.FitPlane(ref bestFitP, ref m_planeNormal, out rms) != 0)
            {
                AddError(ErrorLevel.Fatal, FailureReason.MathError);
                return false;
            }
            Console.WriteLine("Plane Fit IJK " + m_planeNormal[0] + " " + m_planeNormal[1] + " " + m_planeNormal[2]);
            Console.WriteLine("test IJK " + assmDefVect[0] + " " + assmDefVect[1] + " " + assmDefVect[2]);
            if (NCMath.dot(3, assmDefVect, m_planeNormal) < 0.0)
                NCMath.dscale(3, -1.0, ref m_planeNormal);
            Console.WriteLine("Plane Computed IJK " + m_planeNormal[0] + " " + m_planeNormal[1] + " " + m_planeNormal[2]);
            m_actual.Normal = m_planeNormal;


            Transform tform = new Transform();
            double[] vect1 = new double[3];
            double[] vect2 = new double[3];
            double[] putinnormal = new double[3];
            m_planeNormal.CopyTo(putinnormal, 0);
            // Frame: X is m_majorAxis projected into the plane, Y is normal cross X and Z is the
            // normal, with its origin at the plane point, so transformed centres lie near Z = 0
            // for the 2D circle fit.
            NCMath.VectorProjectPlane(putinnormal, m_majorAxis, ref vect1);
            NCMath.normalize(3, ref vect1);
            NCMath.cross(putinnormal, vect1, ref vect2);
            NCMath.normalize(3, ref vect2);
            tform.Set(bestFitP, vect1, vect2, putinnormal );
            CommandPointBuffer cpb = new CommandPointBuffer();
            //transform relevent circle and table points
            int index;
            double[] pt = new double[3];
            double[] transformedPt = new double[3];
            double[] dummy1 = new double[3];
            int numPts = centerPointBuffer.NumberPoints;
            for (index = 0; index < numPts; index++)
            {
                centerPointBuffer.GetUncompedPoint(index, ref pt);
                tform.aaforw(true, pt, ref transformedPt);
                // The zero arrays fill the unused arguments.
                cpb.AddPoint(transformedPt, dummy1, dummy1, m_tip);
                Console.WriteLine("3D Point " + pt[0] + " " + pt[1] + " " + pt[2]);
                Console.WriteLine("Xformed  " + transformedPt[0] + " " + transformedPt[1] + " " + transformedPt[2]);
            }
            cpb.TransferBuffer2D(false, 0, 1, 2);

            double circleLX, circleLY, circleLR;
            double circleRange = Math.Abs(m_rangeAngle);
            // Under 180 degrees the arc is partial, so the radius is seeded from the chord between
            // the first and last centres: a chord of 100 over 90 degrees gives 100 / (2 * sin 45)
            // = 70.71.
            if (circleRange < 180.0)
            {
                double[] p1 = new double[3];
                double[] p2 = new double[3];
                cpb.GetUncompedPoint(0, ref p1);
                cpb.GetUncompedPoint(numPts - 1, ref p2);

                circleLR = NCMath.Distance(p1, p2)/ (2.0 * NCMath.DSin(circleRange / 2.0));

                if (NCMath.FitCircleR(out circleLX, out circleLY, ref circleLR, out rms) != 0)
                {
                    AddError(ErrorLevel.Fatal, FailureReason.MathError);
                    return false;
                }
            }
            else
            {
                if (NCMath.FitCircle(out circleLX, out circleLY, out circleLR, out rms) != 0)
                {
                    AddError(ErrorLevel.Fatal, FailureReason.MathError);
                    return false;
                }
            }

            dummy1[0] = circleLX;
            dummy1[1] = circleLY;
            dummy1[2] = 0.0;
            Console.WriteLine("Xformed Table Center  " + dummy1[0] + " " + dummy1[1] + " " + dummy1[2]);
            Console.WriteLine("3D Center " + bestFitP[0] + " " + bestFitP[1] + " " + bestFitP[2]);
            // Maps the 2D circle centre back into 3D, giving a point on the axis in the plane of
            // the sphere centres.
            tform.aaback(true, dummy1, ref bestFitP);
            Console.WriteLine("Circle Computed XYZ " + bestFitP[0] + " " + bestFitP[1] + " " + bestFitP[2]);
            Console.WriteLine("Circle Computed Radius " + circleLR);
            KinematicsModel mm = Core.MachineManager.GetActiveModel();
            // With two tables, this axis line (centre and normal) is intersected with the other
            // table's axis line, and the coordinate along this axis index is taken from the
            // intersection point.
            if (mm.NumTables == 2)
            {
                MachineAxesEnum otherAxisID = MachineAxesEnum.NONE;
                if (mm.GetOtherTableAxis(AxisID, ref otherAxisID))
                {
                    double[] otherPivot = new double[3];
                    double[] otherVector = new double[3];
                    if (mm.GetRotaryAxisPivotXYZ(otherAxisID, ref otherPivot)
                        && mm.GettRotaryAxisVector(otherAxisID, ref otherVector))
                    {
                        double[] nominalSphereCenter = new double[3];
                        NCMath.LineLineIntersect3D(bestFitP, m_planeNormal, otherPivot, otherVector,
                            ref nominalSphereCenter, ref m_otherCenter);
                        int axis = (int)AxisID - 6;
                        bestFitP[axis] = nominalSphereCenter[axis];
                        m_actual.Position = bestFitP;
                        // For an axis not exactly along a machine axis, the whole intersection
                        // point becomes the stored centre.
                        if (!IsTableRotAroundMachineAxis())
                        {
                            nominalSphereCenter.CopyTo(bestFitP, 0);
                        }
                    }
                }
            }
            else
            {
                // Single table: the nominal position is projected onto the fitted axis line, and
                // only components where the face vector is exactly 1.0 take the projected value;
                // for a face vector (0,0,1), X and Y come from the fit and Z from the projection.
                double[] projected = new double[3];
                NCMath.ProjectedDistance(bestFitP, m_planeNormal, m_nominal.Position, ref projected);
                double[] dir = WorkFaceUtility.GetFaceVector(m_face);
                for (int i = 0; i < 3; i++)
                    projected[i] = (dir[i] == 1.0) ? projected[i] : bestFitP[i];
                m_actual.Position = projected;
            }
            // Stored here, it seeds the plane fit of the next computation.
            bestFitP.CopyTo(m_circleCenter, 0);

            // Radius of the circle through the sphere centres, that is the artifact's distance
            // from the axis.
            m_actual.Radius = circleLR;
            
            return true;
        }

        /// <summary>
        /// For each position, takes the block of points starting at i times the points per sphere
        /// (5 points: position 2 uses indexes 10 to 14). It fits a sphere to raw points,
        /// compensates each point along its direction to that centre and refits. A failed fit adds
        /// a severe error and returns false, leaving later rows unfilled.
        /// </summary>
        private bool ComputeSphereCenters(ref CommandPointBuffer centerPointBuffer)
        {
            double radius, rms;
            double[] bestFitP = new double[3];
            // The caller's buffer is replaced, which is why it is passed by ref.
            centerPointBuffer = new CommandPointBuffer();
            
            for (int i = 0; i < m_numPositions; i++)
            {
                m_pointBuffer.TransferBuffer3D(false, m_numPointsPerSphere * i, m_numPointsPerSphere);
                if (NCMath.FitSphere(ref bestFitP, out radius, out rms) != 0)
                {
                    AddError(ErrorLevel.Fatal, FailureReason.MathError);
                    return false;
                }
                int k;
                double[] norm = new double[3];
                double[] rawpt = new double[3];
                for (k = 0; k < m_numPointsPerSphere; k++)
                {
                    int index = m_numPointsPerSphere * i + k;
                    m_pointBuffer.GetUncompedPoint(index, ref rawpt);
                    // Direction from the raw point toward the first fitted centre, used as the
                    // compensation normal for that point.
                    NCMath.vminus(3, bestFitP, rawpt, ref norm);
                    NCMath.normalize(3, ref norm);
                    m_pointBuffer.CompensatePoint(index, norm);
                }

                // The second fit uses the compensated points, so the stored centre, radius and rms
                // come from it.
                m_pointBuffer.TransferBuffer3D(true, m_numPointsPerSphere * i, m_numPointsPerSphere);
                if (NCMath.FitSphere(ref bestFitP, out radius, out rms) != 0)
                {
                    AddError(ErrorLevel.Fatal, FailureReason.MathError);
                    return false;
                }

                m_sphereData[i, 1] = bestFitP[0];
                m_sphereData[i, 2] = bestFitP[1];
                m_sphereData[i, 3] = bestFitP[2];
                m_sphereData[i, 4] = radius;
                m_sphereData[i, 5] = rms;
                double[] dummy = new double[3];
                centerPointBuffer.AddPoint(bestFitP, dummy, dummy, m_tip);
            }

            return true;
        }

        /// <summary>
        /// Writes the raw points to a file in special debug mode. Failures in either step are
        /// reported through AddError, and this method then returns false.
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
            if (Core.SpecialDebug())
                CreatePointBufferOutput(@"\TableCalibPts.txt");

            DetermineAxes();
            CommandPointBuffer centerPointBuffer = new CommandPointBuffer();
            if (!ComputeSphereCenters(ref centerPointBuffer))
                return false;

            if (!ComputeTableVectorAndCenter(centerPointBuffer))
                return false;
            
            return true;

        }
        public override Command Clone()
        {
            // Creates a fresh command of the same type with the current tip; none of this
            // instance's fields are passed in the call.
            return Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
        }

        /// <summary>
        /// The getter returns a copy; the setter copies into the existing array, so a value longer
        /// than three elements makes CopyTo throw and a shorter one leaves the remaining entries
        /// unchanged.
        /// </summary>
        public double[] SphereToolCenter
        {
            get
            {
                double[] sphereCenter = new double[3];
                m_sphereCenter.CopyTo(sphereCenter, 0);
                return sphereCenter;
            }
            set
            {
                value.CopyTo(m_sphereCenter, 0);
            }
        }
        public double[] SphereToolVector
        {
            get
            {
                double[] stemVector = new double[3];
                m_sphereVector.CopyTo(stemVector, 0);
                return stemVector;
            }
            set
            {
                value.CopyTo(m_sphereVector, 0);
            }
        }
        /// <summary>
        /// Indexed by rotary axis dimension, matching the dim computed from the axis enum.
        /// </summary>
        public double[] SphereToolTableAngle
        {
            get
            {
                double[] TableAngle = new double[3];
                m_sphereTableAngle.CopyTo(TableAngle, 0);
                return TableAngle;
            }
            set
            {
                value.CopyTo(m_sphereTableAngle, 0);
            }
        }
        public double SphereToolRadius
        {
            get { return m_sphereRadius; }
            set { m_sphereRadius = value; }
        }
        /// <summary>
        /// Together with NumSpherePoints, sets how many points Compute waits for before it fits.
        /// </summary>
        public int NumPositions
        {
            get { return m_numPositions; }
            set { m_numPositions = value; }
        }
        public int NumSpherePoints
        {
            get { return m_numPointsPerSphere; }
            set { m_numPointsPerSphere = value; }
        }
        public MachineAxesEnum AxisID
        {
            get { return m_axisID; }
            set { m_axisID = value; }
        }
        public DateTime CalibrateTime
        {
            get { return m_caliTime; }
            set { m_caliTime = value; }
        }

        public override string FinalGuideMessage
        {
            get { return StringRes.MSG_GO_MEASURE_EXECUTE; }
        }
        /// <summary>
        /// Copies the first len columns of row dim of source into target, which must hold at least
        /// len elements.
        /// </summary>
        private void CopyData(double[,] source, int dim, int len, ref double[] target)
        {
            for (int i = 0; i < len; i++)
                target[i] = source[dim, i];
        }
        /// <summary>
        /// Returns the measured ring position and true once CalibrateTime is later than the initial
        /// calibration constant, otherwise the nominal position and false.
        /// </summary>
        private bool GetMeasuredRotaryCenter(out double[] actualCenter)
        {
            actualCenter = new double[3];
            if (CalibrateTime.CompareTo(GlobalConstParameters.DateTime_InitCalibration) > 0)
            {
                m_actual.Position.CopyTo(actualCenter, 0);
                return true;
            }
            else
            {
                m_nominal.Position.CopyTo(actualCenter, 0);
                return false;
            }
        }
    }
}
