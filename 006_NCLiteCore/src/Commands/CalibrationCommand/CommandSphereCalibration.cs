/*
 * Runs a probe-tip calibration on a reference sphere as a step machine keyed on m_learningStep and
 * m_status. In learn mode, StartLearn queues a counter read (step 10). Compute(true) then checks
 * the jog and makes a first touch (step 11). Next it probes an equator ring and fits it (step 98),
 * shifts the tip offset and queues a full probing run. In run mode, BuildExecutionQueue chooses a
 * spiral or 161-point pattern. Compute(false) fits a sphere to the buffered points, can filter
 * outliers and passes the result to the tip's ComputeCalibration. The nominal and measured
 * spheres, the tip, the point buffer and the clearance plane are shared across these steps, and
 * each builder sets the status that Compute tests next.
 */
using System;
using Utilities;
using System.Collections.Generic;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using NCLiteCore;

namespace NCLiteCore.Commands.CalibrationCommand
{
    /// <summary>
    /// Sphere calibration command: m_nominal is the sphere the probe is expected to find and
    /// m_actual the sphere fitted from touches; both are filled in as the learn or run steps
    /// advance.
    /// </summary>
    public class CommandSphereCalibration : CommandCalibration
    {
        /// <summary>
        /// The tip registered for stylus-tip recalibration takes priority over the tip passed in.
        /// The passed tip is used only as the fallback and to seed the number of points to measure.
        /// </summary>
        public CommandSphereCalibration(
            ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager,
            int commandID,
            CommandType ctype,
            TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_nominal = new FeatureSphere();
            m_actual = new FeatureSphere();
            m_commandType = ctype;
            // With a null tip the point count is not seeded here.
            if (tip != null)
            {
                m_numPointsToMeasure = tip.NumberOfMeasuredPoints;
            }

            // Set initial values
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 0;
            m_tip = Core.TipManager.GetSpecialTypeFullCalTip(CalType.STYLUSTIPRECAL);
            if (m_tip == null)
            {
                m_tip = tip;
            }
        }

        #region public override


        /// <summary>
        /// Switches to the tip of the current orientation, replacing the one chosen in the
        /// constructor, and queues learn step 10. It always returns false. Progress then continues
        /// in Compute(true), which reads m_learningStep.
        /// </summary>
        public override bool StartLearn()
        {
            CommonStartLearn();
            m_tip = Core.TipManager.GetCurrentOrientationTip();

			// start initial learn sequence
			Learn(10);

            TriggerUI();

            return false;
        }

        /// <summary>
        /// Always returns false, so no separate learn-measure step is done by this command.
        /// </summary>
        public override bool LearnMeasure()
        {
            return false;
        }

        /// <summary>
        /// Checks prehit, then feed rate, then clearance plane, and returns the first failure, so
        /// later checks are skipped once one fails.
        /// </summary>
        public override Utilities.CommandTestFailure TestParameters(Utilities.CommandTestStage stage)
        {
            Utilities.CommandTestFailure result;

            result = this.TestPrehit();

            if (result != Utilities.CommandTestFailure.OK)
            {
                return result;
            }

            result = this.TestFeedRate();

            if (result != Utilities.CommandTestFailure.OK)
            {
                return result;
            }

            result = this.TestClearancePlane(stage);

            return result;
        }

        /// <summary>
        /// Only sets the flag that makes StartMove route its approach through the clearance plane.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            m_useClearancePlane = true;
        }

        /// <summary>
        /// Makes the measured probe offset the new nominal; step 98 of Compute calls it right after
        /// UpdateTipOffset.
        /// </summary>
        public override void CopyLearnedToNominal()
        {
            m_tip.Probe_Offset_Nominal = m_tip.Probe_Offset_Measured;
        }
        #endregion 
        #region learn_methods
        /// <summary>
        /// Queues one learn step and records it in m_learningStep so Compute(true) knows which
        /// result arrived. Step 10 reads the machine counters. Step 11 checks the jog, places the
        /// clearance plane through the jogged nose and prehits along the tip direction. Returns
        /// false only when a jog check fails; an unknown step queues nothing and returns true.
        /// </summary>
        public override bool Learn(int step)
		{
            GetLearnOffset();

            m_learningStep = step;
            m_status = CommandStatus.Learning;
            double[] position = new double[3] ;
            double[] learnedNosePos = new double[3] ;
            double[] clearanceMovePoint = new double[3];

            int tag = 0;

            switch (step)
			{
				// we are just starting
				case 10:
                    // Step 11 later reads point 0 of the buffer as the jogged nose position.
                    tag = CreateReadCounterRequest(true);
                    Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Created Read Counter Request " + tag.ToString());
                    // Execute queue will start teach mode and set up variables to monitor movement
                    ExecuteQueue( tag, tag, CommandStatus.Learning);
					break;

                case 11:
                    m_pointBuffer.GetUncompedPoint(0, ref learnedNosePos);

                    // Jog checks are skipped in find-center mode; a failing check has already
                    // logged its error and set STATUS_FAIL before false is returned.
                    if (!m_findCenter)
                    {
                        if (!(CheckStartJogOKInZ(learnedNosePos) && CheckStartJogOKInXY(learnedNosePos)))
                        {
                            return false;
                        }
                    }

                    learnedNosePos.CopyTo(position, 0);

                    // The clearance plane passes through the jogged nose with the tip normal
                    // converted into part coordinates.
                    double[] direction = m_tip.NormalVector;
                    MachineToPart(false, direction, ref direction);
                    m_clearancePlane.SetClearancePlane(false, learnedNosePos, direction);

                    // GetTipPosition reads and writes the same array, so position now holds the
                    // tip position rather than the raw nose position.
                    m_tip.GetTipPosition(position, ref position);

                    // The touch target lies searchDistance along the tip direction from the tip
                    // position; by default that is one nominal sphere radius.
                    double searchDistance = GetSearchDistanceForOnProbingEstimation();
                    NCMath.delta(position, searchDistance, m_tip.TipDirection, ref clearanceMovePoint);

                    tag = CreatePrehitMeasureRequest(position, clearanceMovePoint, true, "", "");

                    ExecuteQueue(tag, tag, CommandStatus.Learning);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Virtual so a derived command can change how far the first touch searches; here it is the
        /// nominal sphere radius.
        /// </summary>
        protected virtual double GetSearchDistanceForOnProbingEstimation()
        {
            return m_nominal.Radius;
        }

        /// <summary>
        /// Fails when the jogged nose is more than 6 units from the line through the nominal centre
        /// along the tip direction. Example: a nose 7 units off that axis gives dist 7 &gt; 6 and
        /// raises CALIB_XYERROR.
        /// </summary>
        private bool CheckStartJogOKInXY(double[] nosePos)
        {
            bool result = true;

            double[] intPoint = new double[3];

            double dist;
            dist = NCMath.PointLineDistance(m_nominal.Position, m_tip.TipDirection, nosePos, ref intPoint);

            if (dist > 6)
            {
                AddError(Utilities.ErrorLevel.Error, Utilities.FailureReason.CALIB_XYERROR);
                m_status = Utilities.CommandStatus.Failure;
                return false;
            }

            return result;
        }

        /// <summary>
        /// Compares the nose-to-centre distance measured along the tip direction with the ideal jog
        /// distance, which is tip length to end plus sphere radius plus prehit. Example: 50 + 12.5
        /// + 2 = 64.5. A measured 95 gives a deviation of 30.5 &gt; 25 and CALIB_MORE_REV, and a
        /// measured 35 gives −29.5 and CALIB_MORE_FWD.
        /// </summary>
        private bool CheckStartJogOKInZ(double[] nosePos)
        {
            bool result = true;
            double[] intPoint = new double[3];

            double projDistNoseToCenter = Math.Abs(NCMath.ProjectedDistance(m_nominal.Position, m_tip.TipDirection, nosePos, ref intPoint));
            double distanceBestJog = m_tip.TipLengthEnd + m_nominal.Radius + m_motion.m_prehit;

            double zDeviation = projDistNoseToCenter - distanceBestJog;

            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "CheckStartJogOKInZ zDeviation " + m_tip.TipDirection[0].ToString() + "," + m_tip.TipDirection[1].ToString() + "," + m_tip.TipDirection[2].ToString());
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "CheckStartJogOKInZ zDeviation " + nosePos[0].ToString() + "," + nosePos[1].ToString() + "," + nosePos[2].ToString());
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "CheckStartJogOKInZ projDistNoseToCenter " + projDistNoseToCenter.ToString());
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "CheckStartJogOKInZ distanceBestJog " + distanceBestJog.ToString());
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "CheckStartJogOKInZ zDeviation" + zDeviation.ToString());
            
            if (zDeviation < -25)
            {
                AddError(Utilities.ErrorLevel.Error, Utilities.FailureReason.CALIB_MORE_FWD);
                m_status = Utilities.CommandStatus.Failure;
                return false;
            }
            else if (zDeviation > 25)
            {
                AddError(Utilities.ErrorLevel.Error, Utilities.FailureReason.CALIB_MORE_REV);
                m_status = Utilities.CommandStatus.Failure;
                return false;
            }

            return result;
        }

        /// <summary>
        /// learning true advances the learn steps from m_learningStep; learning false evaluates a
        /// measurement run. Returns false on a failed step, or in run mode while the buffer still
        /// lacks the expected point count.
        /// </summary>
        public override bool Compute(bool learning)
		{
            if (learning)
            {
                switch (m_learningStep)
                {
                    // Counters have been read, so go on to the jog check and first touch.
                    case 10:
                        if (!Learn(11)) return false;
                        break;
                    case 11:
                        // The first touch lies one tip length plus one radius from the centre
                        // along the tip direction. Tip length 50 and radius 12.5, for example, put
                        // the estimated centre 62.5 along that direction from the touched point.
                        var ballRadius = m_nominal.Radius;
                        double[] pointRef = new double[3];

                        m_pointBuffer.GetUncompedPoint(0, ref pointRef);
                        NCMath.delta(pointRef, m_tip.TipLengthEnd + ballRadius, m_tip.TipDirection, ref m_learnCenter);
                        
                        // In find-center mode the estimate becomes the nominal sphere and step 99
                        // ends the learn steps after the ring is queued; otherwise step 98 fits
                        // the ring first.
                        if (m_findCenter)
                        {
                            m_nominal.Position = m_learnCenter;
                            m_nominal.Radius = ballRadius;
                            m_learningStep = 99;
                            LearnSphereCenterInEquator(m_findCenter);
                            return true;
                        }

                        m_learningStep = 98;
                        LearnSphereCenterInEquator(m_findCenter);
                        break;
                    case 98:
                        // Fits the equator-ring points, shifts the tip offset by the difference
                        // between the nominal and fitted centres and promotes it to nominal, then
                        // queues the full probing run.
                        m_pointBuffer.TransferBuffer3D(false);
                        double[] center = new double[3];
                        double radius;
                        double formError;

                        // A non-zero fit result is a failure; m_learningStep stays 98 and no run
                        // is queued.
                        if (NCMath.FitSphere(ref center, out radius, out formError) != 0)
                        {
                            AddError(ErrorLevel.Error, FailureReason.MathError);
                            return false;
                        }

                        m_actual.Position = center;
                        m_actual.Radius = radius;

                        TipObject tipObj = m_tip as TipObject;
                        if (tipObj != null)
                        {
                            tipObj.UpdateTipOffset(m_nominal.Position, m_actual.Position);
                            CopyLearnedToNominal();
                        }

                        m_learningStep = 99;
                        BuildExecutionQueue(true, true);  // No matter what we've just learned, compute a full calibration

                        break;

                }
                return true;
            }
            else
            {
                // A waiting run whose buffer holds fewer or more points than expected returns
                // false without changing status.
                if (m_status == CommandStatus.Pending)
                {
                    if (m_numPointsInBuffer != m_numPointsToMeasure)
                    {
                        return false;
                    }

                    // In find-center mode a circle fit replaces the sphere fit, and on success its
                    // centre becomes the nominal position, about which later runs calibrate the tip.
                    if (m_findCenter)
                    {
                        bool result1 = ComputeFindSphereCenter();

                        if (!result1)
                        {
                            m_status = CommandStatus.Failure;
                            return result1;
                        }
                        else
                        {
                            m_nominal.Position = m_actual.Position;
                            m_findCenter = false;
                            m_status = CommandStatus.Done;
                            return result1;
                        }
                    }
                }

                // Fits all buffered points, optionally with outliers filtered; m_actual and
                // m_formError receive the result.
                bool result = ComputeGeometry(true);

                if (!result)
                {
                    m_status = CommandStatus.Failure;
                    return result;
                }

                // Stores the run context on the tip (artifact, rotary angles, work offset, prehit,
                // feed) before ComputeCalibration uses the fitted centre, radius and point buffer.
                TipObject tip = m_tip as TipObject;

                if (tip != null)
                {
                    tip.TipCalType = CalType.STYLUSTIPRECAL;
                    tip.FormError = m_formError;
                    tip.ArtifactCenter = m_nominal.Position;
                    tip.ArtifactRadius = m_nominal.Radius;
                    tip.RotaryABC = m_rotAngles;
                    tip.UsedWorkoffset = m_workOffset.gName;
                    tip.Prehit = m_motion.m_prehit;
                    tip.FeedRate = m_motion.m_moveSpeed;

                    tip.ComputeCalibration(m_actual.Position, m_actual.Radius, ref m_pointBuffer);
                }

                m_status = CommandStatus.Done;

                return result;
            }
		}

        /// <summary>
        /// Queues numPointsToMeasure touches around center in a plane at the centre's height. Each
        /// touch moves above its start on the clearance plane, may rotate the probe, prehits inward
        /// and moves back up. Angles begin at one step, not zero: 4 points give 90, 180, 270 and
        /// 360 degrees. Radius 12.5, prehit 2 and tip radius 1 give a start of 15.5 and an end of
        /// 10.5 from the centre. tagStart is the first move, up to the clearance plane from the
        /// current position.
        /// </summary>
        protected void MeasureOneLevelInSphereEquator(double[] center, FeaturePlane clearancePlane, int numPointsToMeasure, bool bUseProbeOrientation, ref int tagStart)
        {
            double[] p1 = new double[3];
            double[] p2 = new double[3];
            double[] cmd_start = new double[3];
            double[] measNormal = new double[3];
            double angleStep;
            var tipRadius = m_tip.Radius_Measured;
            angleStep = 360.0 / numPointsToMeasure;
            double angleNormal = angleStep;
            double startDistance = m_nominal.Radius + m_motion.m_prehit + tipRadius;
            double endDistance = m_nominal.Radius - m_motion.m_prehit;
            double[] currentPos = new double[3];
            double[] currentDir = new double[3];

            GetCurrentPosition(ref currentPos, ref currentDir);
            clearancePlane.GetClearanceMovePoint(currentPos, ref currentPos);
            tagStart = CreateMoveRequest(currentPos, "", "");

            for (int index = 0; index < numPointsToMeasure; index++)
            {
                measNormal[0] = NCMath.DCos(angleNormal);
                measNormal[1] = NCMath.DSin(angleNormal);
                measNormal[2] = 0.0;

                NCMath.delta(center, startDistance, measNormal, ref p1);
                NCMath.delta(center, endDistance, measNormal, ref p2);
                p1.CopyTo(cmd_start, 0);
                clearancePlane.GetClearanceMovePoint(cmd_start, ref cmd_start);
                CreateMoveRequest(cmd_start, "", "");

                if (bUseProbeOrientation)
                {
                    CreateProbeRotationRequest(angleNormal);
                }
                CreatePrehitMeasureRequest(p1, p2, true, "", "");
                CreateMoveRequest(cmd_start, "", "");

                angleNormal += angleStep;
            }
        }

        /// <summary>
        /// Queues the equator ring around m_learnCenter and a final climb to the clearance plane.
        /// Find-center mode rotates the probe per point and ends in STATUS_WAITING, the status the
        /// run branch of Compute tests. Otherwise it ends in STATUS_BUSY for step 98 of
        /// Compute(true).
        /// </summary>
        void LearnSphereCenterInEquator(bool findingCenter)
        {
            SetPartTransform();

            if (findingCenter)
            {
                m_numPointsToMeasure = 4;
            }
            else
            {
                m_numPointsToMeasure = 5;
            }

            double[] center = new double[3];

            NCMath.vcopy(3, m_learnCenter, ref center);

            // Reset before MeasureOneLevelInSphereEquator reads Radius_Measured for the start
            // distance.
            m_tip.Radius_Measured = m_tip.Radius_Nominal;

            int tag_start = 0;
            int tag_end = 0;

            // The plane is shifted by the tip length to centre before any ring point is derived
            // from it.
            m_clearancePlane.ShiftClearancePlane(m_tip.TipLengthCenter, true);
            MeasureOneLevelInSphereEquator(center, m_clearancePlane, 4, findingCenter, ref tag_start);

            double[] lastPosition = GetLastMovePostionInFeature();
            m_clearancePlane.GetClearanceMovePoint(lastPosition, ref lastPosition);
            tag_end = CreateMoveRequest(lastPosition, "", "");

            if (findingCenter)
            {
                ExecuteQueue(tag_start, tag_end, CommandStatus.Pending);
            }
            else
            {
                ExecuteQueue(tag_start, tag_end, CommandStatus.Learning, false);
            }
        }

        /// <summary>
        /// Queues touches at the spiral points from NCMath.CreateSpiralSpherePoints, whose return
        /// value replaces m_numPointsToMeasure. Each touch starts radius + prehit + half the
        /// nominal tip diameter from the centre and ends prehit inside the radius. Only the first
        /// touch uses StartMove and a plain measure; the rest are prehit measures. With
        /// suspendAfter, a suspend request becomes the end tag.
        /// </summary>
        protected bool BuildSpiralSphereExecutionQueue(int numPoints, bool suspendAfter)
        {
            SetLearnClearancePlane();

            TipObject tipObj = (TipObject)m_tip;
            double[] normalVector = m_tip.NormalVector;
            // dirFactor is 1 when the tip points toward negative values on the third axis and −1
            // otherwise.
            int dirFactor = m_tip.TipDirection[m_third] < 0.0 ? 1 : -1;
            double[,] spiralPoints;

            m_numPointsToMeasure = NCMath.CreateSpiralSpherePoints(numPoints, dirFactor, out spiralPoints);

            double[] moveNorm;
            double[] measNorm = new double[3];
            double[] p2 = new double[3];

            double[] ang = new double[2];
            double maxContactInDistance = tipObj.Diameter_Nominal * 0.5;

            double minRadDist = m_nominal.Radius + m_motion.m_prehit + maxContactInDistance;
            double maxRadDist = m_nominal.Radius - m_motion.m_prehit;

            moveNorm = m_nominal.Position;
            NCMath.delta(m_nominal.Position, 2 * m_nominal.Radius, normalVector, ref moveNorm);
            int tag_start_saved = 0;

            for (int index = 0; index < m_numPointsToMeasure; index++)
            {
                ang[0] = spiralPoints[index, 0];
                ang[1] = spiralPoints[index, 1];
                ConvertAnglesTo3DVector(ang, ref measNorm);
                NCMath.delta(m_nominal.Position, minRadDist, measNorm, ref moveNorm);
                NCMath.delta(m_nominal.Position, maxRadDist, measNorm, ref p2);

                if (index == 0)
                {
                    StartMove(moveNorm, ref tag_start_saved);
                    CreateMeasureRequest(p2, measNorm, true);
                }
                else
                {
                    CreatePrehitMeasureRequest(moveNorm, p2, true, "", "");
                }
            }

            m_clearancePlane.GetClearanceMovePoint(moveNorm, ref moveNorm);
            int tag_end_saved = CreateMoveRequest(moveNorm, "", "");

            m_status = CommandStatus.Pending;

            if (suspendAfter)
            {
                tag_end_saved = CreateSuspendRequest();

            }

            m_status = CommandStatus.Pending;
            ExecuteQueue(tag_start_saved, tag_end_saved, CommandStatus.Pending);

            return true;
        }

        /// <summary>
        /// Builds 10 levels of 16 points plus one final point, 161 in all. Levels tilt 0, 9, …, 81
        /// degrees times dirFactor, and points are 22.5 degrees apart. Odd levels run backward from
        /// 337.5 down to 0, so each level starts next to where the previous one ended.
        /// </summary>
        protected bool Build161PointSphereExecutionQueue(bool suspendAfter)
        {
            int pointIndex = 0;
            int numLevels = 10;
            int iLevel;
            double angleStart;
            double angleStep;
            double levelStep = 9.0;
            double[] normalVector = m_tip.NormalVector;
            int dirFactor = m_tip.TipDirection[m_third] < 0.0 ? 1 : -1;

            // 10 × 16 + 1 = 161; the extra point is the final one queued after the levels.
            m_numPointsToMeasure = numLevels * 16 + 1;
            SetLearnClearancePlane();
            TipObject tipObj = (TipObject)m_tip;
            double[] moveNorm = new double[3] ;
            double[] measNorm = new double[3];
            double[] levelAng = new double[m_numPointsToMeasure];
            double[] spherePnt = new double[m_numPointsToMeasure];
            double[] ang = new double[2];
            double[] move = new double[3];
            int tag_start = 0;

            for (iLevel = 0; iLevel < numLevels; iLevel++)
            {
                if (iLevel % 2 == 0)
                {
                    angleStep = 22.5;
                    angleStart = 0.0;
                }
                else
                {
                    angleStep = -22.5;
                    angleStart = 360.0 + angleStep;
                }

                for (int iRing = 0; iRing < 16; iRing++)
                {
                    levelAng[pointIndex] = dirFactor * iLevel * levelStep;
                    spherePnt[pointIndex] = angleStart;
                    angleStart += angleStep;
                    pointIndex++;
                }
            }

            double maxContactInDistance = tipObj.Diameter_Nominal * 0.5;

            double minRadDist = m_nominal.Radius + m_motion.m_prehit + maxContactInDistance;
            double maxRadDist = m_nominal.Radius - m_motion.m_prehit;
            NCMath.delta(m_nominal.Position, 2 * m_nominal.Radius, normalVector, ref moveNorm);

            pointIndex = 0;

            for (iLevel = 0; iLevel < numLevels; iLevel++)
            {
                // Decides whether a straight move between neighbouring start points would pass too
                // close to the sphere. chordDistance is the level's height above the equator and
                // offset is the horizontal radius of the approach circle, both at radius + prehit.
                // r is the sphere's circle at that height plus a quarter of the tip diameter.
                // 2·acos(r/offset) is the widest step whose chord stays outside r.
                angleStep = 22.5;

                double tiltAngle = levelAng[pointIndex];

                int addInterMoveExecutions = 0;
                double interMoveAngle = 0;
                var chordDistance = ((minRadDist - maxContactInDistance) * NCMath.DSin(tiltAngle));

                // Levels whose height reaches within 0.01 of the radius get no extra moves.
                if (chordDistance < m_nominal.Radius - 0.01)
                {

                    var offset = ((minRadDist - maxContactInDistance) * NCMath.DCos(tiltAngle));
                    var r = Math.Sqrt((m_nominal.Radius * m_nominal.Radius) - (chordDistance * chordDistance)) + (maxContactInDistance * 0.5);
                    var cosAngle = r / offset;
                    // When r/offset is 1 or more the angle is set to 30, which exceeds 22.5, so no
                    // extra moves are added. Example at tilt 0: radius 50, prehit 1 and tip radius
                    // 1 give offset 51, r 50.5 and an angle of about 16.1. That gives one extra
                    // move, halving each 22.5-degree step.
                    interMoveAngle = cosAngle < 1 ? 2 * (NCMath.DAcos(cosAngle)) : 30;

                    if (interMoveAngle < angleStep)
                    {
                        addInterMoveExecutions = (int)(angleStep / interMoveAngle);
                        interMoveAngle = angleStep / (addInterMoveExecutions + 1);
                    }
                }


                for (int iRing = 0; iRing < 16; iRing++)
                {
                    ang[0] = levelAng[pointIndex];
                    ang[1] = spherePnt[pointIndex];
                    ConvertAnglesTo3DVector(ang, ref measNorm);
                    NCMath.delta(m_nominal.Position, minRadDist, measNorm, ref moveNorm);
                    NCMath.delta(m_nominal.Position, maxRadDist, measNorm, ref move);

                    if (iLevel == 0 && iRing == 0)
                    {
                        StartMove(moveNorm, ref tag_start);
                        CreateMeasureRequest(move, measNorm, true);
                    }
                    else
                    {
                        // At the first point of each later level, the probe first moves from the
                        // last queued position, projected onto the plane through the new start
                        // point normal to normalVector, before stepping to the new level.
                        if (iRing == 0)
                        {
                            double[] lastPosition = GetLastMovePostionInFeature();

                            // Account for plane orientation
                            NCMath.PointProjectPlane(moveNorm, normalVector, lastPosition, ref lastPosition);
                            CreateMoveRequest(lastPosition, "", "");
                        }

                        CreatePrehitMeasureRequest(moveNorm, move, true, "", "");
                    }

                    // Extra moves sweep at the approach radius from this point's angle toward the
                    // next point's, with negative angles wrapped by adding 360. None follow the
                    // 16th point, which has no next point in its level.
                    if (addInterMoveExecutions > 0 && iRing < 15)
                    {
                        var startAngle = spherePnt[pointIndex];
                        if (startAngle < 0) startAngle += 360;
                        var endAngle = spherePnt[pointIndex+1];
                        if (endAngle < 0) endAngle += 360;
                        var addMoveAngle = (endAngle - startAngle) / (addInterMoveExecutions + 1);

                        for (int i = 0; i < addInterMoveExecutions; i++)
                        {
                            var interAngle = startAngle + ((i + 1) * addMoveAngle);
                            ang[1] = interAngle;
                            ConvertAnglesTo3DVector(ang, ref measNorm);
                            NCMath.delta(m_nominal.Position, minRadDist, measNorm, ref moveNorm);
                            CreateMoveRequest(moveNorm, "", "");
                        }
                    }

                    pointIndex++;
                }
            }

            // The 161st point, at tilt dirFactor × 90 degrees, is measured after all levels. The
            // clearance plane is then shifted by the tip length to centre and the probe retracts
            // through it.
            ang[0] = dirFactor * 90;
            ang[1] = 0;
            ConvertAnglesTo3DVector(ang, ref measNorm);
            NCMath.delta(m_nominal.Position, minRadDist, measNorm, ref moveNorm);
            NCMath.delta(m_nominal.Position, maxRadDist, measNorm, ref move);
            CreatePrehitMeasureRequest(moveNorm, move, true, "", "");

            m_clearancePlane.ShiftClearancePlane(m_tip.TipLengthCenter, true);
            m_clearancePlane.GetClearanceMovePoint(moveNorm, ref moveNorm);

            int tag_end = CreateMoveRequest(moveNorm, "", "");
            if (suspendAfter)
            {
                tag_end = CreateSuspendRequest();
            }

            m_status = CommandStatus.Pending;

            ExecuteQueue(tag_start, tag_end, CommandStatus.Pending);

            return true;
        }

        /// <summary>
        /// Uses the spiral pattern when the configured count is strictly between 50 and 1000, and
        /// otherwise the 161-point pattern; finding is not read here.
        /// </summary>
        public override bool BuildExecutionQueue(bool suspendAfter , bool finding)
        {
            InitializeLastPosition();
            SetPartTransform();

            int numSpiralPoints = Core.NumberSpiralPoints();

            if (numSpiralPoints > 50 && numSpiralPoints < 1000)
            {
                return BuildSpiralSphereExecutionQueue(numSpiralPoints, suspendAfter);
            }

            return Build161PointSphereExecutionQueue(suspendAfter);
        }

        /// <summary>
        /// Loads the work offset first. The counter name zeroes its axes, a name longer than one
        /// character is read from the machine, and any other name returns false without queuing
        /// anything.
        /// </summary>
        public override bool Execute(bool suspend)
        {
            MachineManager manager = Core.MachineManager;
            if (m_workOffset.gName == GlobalConstParameters.ConstCounter)
            {
                m_workOffset.gAxes.ZeroAll ( );
            }
            else if (m_workOffset.gName.Length > 1)
            {
                manager.GetMachineWorkOffset(m_workOffset.gName, ref m_workOffset.gAxes );
            }
            else
            {
                return false; //error as no work work defined
            }

            return BuildExecutionQueue(suspend, false);
        }

        /// <summary>
        /// Fits a circle to the buffered ring points and places its two coordinates on the major
        /// and minor axes from DetermineAxes and its third from the first touch. It stores that centre
        /// and the nominal radius on the tip, then queues a move to the clearance plane above it
        /// and a suspend, run in STATUS_WAITING.
        /// </summary>
        private bool ComputeFindSphereCenter()
        {
            // Get Data from queue
            m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);
            double radius;
            double radius_fiterror;
            double centerMajor;
            double centerMinor;
            int intTagEnd;
            int intTagStartReverse;

            if (NCMath.FitCircle(out centerMajor, out centerMinor, out radius, out radius_fiterror) != 0)
            {
                AddError(ErrorLevel.Error, FailureReason.MathError);
                return false;
            }

            MachineManager Mgr = Core.MachineManager;
            DetermineAxes(Mgr.ProbeDirection);  

            double[] center = new double[3];

            center[m_major] = centerMajor;
            center[m_minor] = centerMinor;
            // The height from the first touch: its ball centre lies a ball and a sphere radius back
            // along the tip direction from step 11's estimate, and that far from the found centre.
            double contact = m_tip.TipRadius + m_nominal.Radius;
            double[] ball = new double[3];
            NCMath.delta(m_learnCenter, -contact, m_tip.TipDirection, ref ball);
            double side = Math.Pow(ball[m_major] - centerMajor, 2) + Math.Pow(ball[m_minor] - centerMinor, 2);
            center[m_third] = ball[m_third] + m_tip.TipDirection[m_third] * Math.Sqrt(contact * contact - side);

            m_actual.Position = center;

            if (m_tip != null)
            {
                m_tip.ArtifactCenter = m_actual.Position;
                m_tip.ArtifactRadius = m_nominal.Radius;
            }

            double[] clearancePoint = new double[3];
            m_clearancePlane.GetClearanceMovePoint(center, ref clearancePoint);
            intTagEnd = CreateMoveRequest(clearancePoint, "", "");
            intTagStartReverse = CreateSuspendRequest();

            ExecuteQueue(intTagEnd, intTagStartReverse, CommandStatus.Pending);

            return true;
        }

        /// <summary>
        /// Fits a sphere to all buffered points. With a CalibrationFilter percentage below 1 that
        /// fit is the result. Otherwise, after vecCompensation.Rank(), entry k of ErrorMap yields a
        /// buffer index, and the first and last numOmit ranked entries are dropped. The form error
        /// always comes from the first fit.
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
		    // Get Data from queue
            if (Core.SpecialDebug())
            {
                CreatePointBufferOutput(@"\SphereCalibPts.txt");
                OverridePointBuffer(@"\Calib.Pts");
            }

            m_pointBuffer.TransferBuffer3D(false);

            double radius;
            double radius_fiterror;
            double[] center = new double[3];

			if (NCMath.FitSphere(ref center,  out radius,  out radius_fiterror) != 0)
			{
				AddError(ErrorLevel.Error, FailureReason.MathError);

				return false;
			}

            int percentageRemove = Core.CalibrationFilter();

            if (percentageRemove < 1)
            {
                m_actual.Position = center;
                m_actual.Radius = radius;
                m_formError = radius_fiterror;

                return true;
            }
            else
            {
                double[] p0 = new double[3];
                double[] d01 = new double[3];

                VectorCompensation vecCompensation = new VectorCompensation(m_numPointsInBuffer, false);

                for (int k = 0; k < m_numPointsInBuffer; k++)
                {
                    m_pointBuffer.GetUncompedPoint(k, ref p0);
                    d01[0] = p0[0] - center[0];
                    d01[1] = p0[1] - center[1];
                    d01[2] = p0[2] - center[2];
                    double error = NCMath.normalize(3, ref d01) - radius;
                    vecCompensation.DefineError(k, error);
                }
                vecCompensation.Rank();

                // The percentage is split between both ends: 10% of 161 points gives 1610 / 200 =
                // 8 per end, leaving 145 points for the refit. At least one point is dropped per
                // end.
                int numOmit = (percentageRemove * m_numPointsInBuffer) / 200;
                if (numOmit < 1) numOmit = 1;

                int stop = m_numPointsInBuffer - numOmit;
                PointBufferElement[] pointBufferTemp = new PointBufferElement[m_numPointsInBuffer];
                int validPointCount = 0;
                for (int k = numOmit; k < stop; k++)
                {
                    int ind = (int)vecCompensation.ErrorMap[k].Error;
                    m_pointBuffer.GetUncompedPoint(ind, ref p0);
                    pointBufferTemp[validPointCount++] = new PointBufferElement(p0, 0.0);
                }
                // The refit runs only when more than 10 points survive; otherwise the unfiltered
                // centre and radius are kept.
                if (validPointCount > 10)
                {
                    NCMath.SetPointBufferSize(validPointCount, 3);
                    for (int k = 0; k < validPointCount; k++)
                    {
                        NCMath.AddPointToMath(k, pointBufferTemp[k].m_xyz[0], pointBufferTemp[k].m_xyz[1], pointBufferTemp[k].m_xyz[2]);
                    }
                    double radius_fiterrorFiltered;
                    if (NCMath.FitSphere(ref center, out radius, out radius_fiterrorFiltered) != 0)
                    {
                        AddError(ErrorLevel.Error, FailureReason.MathError);

                        return false;
                    }
                }
                m_actual.Position = center;
                m_actual.Radius = radius;
                m_formError = radius_fiterror;

                return true;
            }
        }

        #endregion
        #region public override properties

        /// <summary>
        /// Asks the programs manager for a new command of the same type with this tip; no state of
        /// this instance is passed to it.
        /// </summary>
        public override Command Clone()
        {
            CommandFeature clone = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;
            return clone;
        }

		public override string FinalGuideMessage
		{
			get
			{
				return GlobalResource.StringRes.MSG_SPHERE_CALIBRATION_JOG;
			}
		}
        #endregion 

        /// <summary>
        /// Maps the part origin (a zero vector) into feature coordinates and adds the safe height
        /// to its third coordinate.
        /// </summary>
        protected override double GetClearanceHeightInFeatureCoord()
        {
            double[] workOffset = new double[3];
            double[] part1 = new double[3];

            PartToFeature(true, workOffset, ref part1);
            double result = part1[2] + GetSafeHeight();

            return result;
        }

        /// <summary>
        /// Clearance plane height plus the probe offset along the third axis.
        /// </summary>
        public override double GetSafeHeight()
        {
            return m_clearancePlane.Height + m_tip.Probe_Offset[m_third];
        }

        /// <summary>
        /// With the clearance plane in use, the probe climbs to the plane from its current
        /// position. If GetClearanceMovePoint reports one, it then crosses to the point above
        /// safePoint, and finally it descends to safePoint; the first move's tag is returned.
        /// Otherwise a single direct move is queued.
        /// </summary>
        protected override void StartMove(double[] safePoint, ref int tag_start)
        {
            if (m_useClearancePlane)
            {
                double[] pos = new double[3];
                double[] dir = new double[3];
                double[] part1 = new double[3];
                double[] part2 = new double[3];
                GetCurrentPosition(ref pos, ref dir);
                m_clearancePlane.GetClearanceMovePoint(pos, ref part1);
                NCMath.vcopy(3, safePoint, ref part2);
                tag_start = CreateMoveRequest(part1, "", "");
                if (m_clearancePlane.GetClearanceMovePoint(part2, ref part2))
                {
                    CreateMoveRequest(part2, "", "");
                }
                CreateMoveRequest(safePoint, "", "");
            }
            else
            {
                tag_start = CreateMoveRequest(safePoint, "", "");
            }
        }
    }
}
