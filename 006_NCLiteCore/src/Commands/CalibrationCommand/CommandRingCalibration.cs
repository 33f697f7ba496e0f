/*
 * Drives a ring-gauge probe calibration as a step machine. Learn(step) queues the machine requests
 * for one stage, and Compute, called with the results, reads the point buffer and calls Learn with
 * the next step. Learning either finds the ring centre by probing plus and minus on the major and
 * minor axes with probe rotations (steps 100–106, then 120), or, in validate mode, checks the jog
 * position and probes each way once before moving to the centre (150–154, then 160). The learned
 * centre, held in m_learnCenter, seeds BuildExecutionQueue, which probes 36 bore points and one
 * face point. Compute with learning false then fits a circle to them and hands the result to the
 * tip's ring calibration.
 */
using NCLiteCore.ExecuteManager;
using GlobalResource;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Utilities;

namespace NCLiteCore.Commands.CalibrationCommand
{
    /// <summary>
    /// State is shared across calls: m_learningStep selects the stage, m_learnCenter carries the
    /// centre estimate from stage to stage, and m_pointBuffer holds the hits of the last queued
    /// requests.
    /// </summary>
    public class CommandRingCalibration : CommandCalibration
    {
        public CommandRingCalibration(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            // Nominal and actual start as empty rings; Learn and BuildExecutionQueue read the
            // nominal radius and position, so these must hold the ring's nominal values before
            // learning starts.
            m_nominal = new FeatureRing();
            m_actual = new FeatureRing();
            m_commandType = ctype;
            m_numPointsInBuffer = 0;
            m_IDOD = DiameterType.ID;

            m_currentLearnPoint = 0;
            m_totalLearnPoints = 0;

            // A tip registered for full ring calibration is preferred, and the tip passed in is
            // used only when none exists.
            m_tip = Core.TipManager.GetSpecialTypeFullCalTip(CalType.RING);
            if (m_tip == null)
            {
                m_tip = tip;
            }
        }

        public override bool StartLearn()
        {
            CommonStartLearn();
            // Replaces the constructor's tip with the current orientation tip, so every learn step
            // uses that tip's radius, normal and lengths.
            m_tip = Core.TipManager.GetCurrentOrientationTip();

            // Find-centre mode starts at step 100 with the four-direction search; otherwise step
            // 150 starts the validate path, whose first Compute call also checks the start
            // position.
            if (m_findCenter)
            {
                Learn(100);
            }
            else
            {
                Learn(150);
            }
            TriggerUI();
            return true;
        }

        public override bool LearnMeasure()
        {
            return false;
        }

        public override void CopyLearnedToNominal()
        {
            // The offset just measured becomes the nominal offset; Compute step 160 calls this
            // right after UpdateTipOffset.
            m_tip.Probe_Offset_Nominal = m_tip.Probe_Offset_Measured;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Checks run in the order prehit, feed rate, clearance plane, and only the first
            // failure is returned.
            CommandTestFailure ctf = CommandTestFailure.OK;

            ctf = TestPrehit();
            if (ctf != CommandTestFailure.OK)
            {
                return ctf;
            }
            ctf = TestFeedRate();
            if (ctf != CommandTestFailure.OK)
            {
                return ctf;
            }

            ctf = TestClearancePlane(stage);
            return ctf;
        }

        public override void SetLearnClearancePlane()
        {
            // Learning never moves through a clearance plane; both Learn and BuildExecutionQueue
            // call this before building moves.
            m_useClearancePlane = false;
        }

        public override bool Learn(int step)
        {
            // When the clearance or face check fails this returns false before m_learningStep is
            // changed, so the sequence stays at the previous step.
            DetermineAxes();
            SetLearnClearancePlane();
            if (!ClearanceAndFaceOkay())
            {
                return false;
            }

            m_learningStep = step;
            m_status = CommandStatus.Learning;
            // m_numPointsToMeasure is 5 while learning; BuildExecutionQueue later sets 37, the
            // count Compute requires for the final fit.
            m_numPointsToMeasure = 5;

            double[] sstart = new double[3];
            double[] send = new double[3];
            double[] tempPosition = new double[3];
            double[] tempPosition2 = new double[3];
            double[] vector = new double[3];

            double toolRadius = m_tip.Radius_Nominal;
            int opIndex = 0;
            int opIndex2 = 0;
            // Each probe runs along one axis from startOffset to endOffset, measured from the
            // current centre estimate. Example: nominal radius 10, prehit 2 and tool radius 1 give
            // a start 7 from the centre, short of the contact at 9, and an end 14, past the wall.
            // A negative start is clamped so the move begins at the centre.
            double startOffset = m_nominal.Radius - m_motion.m_prehit - toolRadius;

            if (startOffset < 0)
                startOffset = 0.0;

            double endOffset = m_nominal.Radius + 2 * (m_motion.m_prehit);
            switch (step)
            {
                // Reads the machine counter so that step 101 can take the current position from
                // point 0 of the buffer.
                case 100:
                    opIndex2 = CreateReadCounterRequest(true);
                    ExecuteQueue(opIndex2, opIndex2, CommandStatus.Learning, true);
                    break;


                case 101:
                    // The counter position is shifted by TipLengthCenter against the tip's normal,
                    // first converted to part space, so that m_learnCenter refers to the tip
                    // centre rather than to the position that was read.
                    m_pointBuffer.GetUncompedPoint(0, ref tempPosition2);
                    tempPosition2.CopyTo(m_learnCenter, 0);
                    double[] normVector1 = m_tip.NormalVector;
                    MachineToPart(false, normVector1, ref normVector1);
                    NCMath.delta(m_learnCenter, m_tip.TipLengthCenter * (-1), normVector1, ref m_learnCenter);

                    // The first search probe runs toward plus major with the probe rotated to 0
                    // degrees; each direction has its own rotation: 0, 180, 90 and 270.
                    vector[m_major] = 1;
                    vector[m_minor] = 0;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex = CreateProbeRotationRequest(0);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, true);
                    break;


                case 102:
                    // This minus-major hit completes the major pair; step 103 reads the two hits
                    // as buffer points 0 and 1.
                    vector[m_major] = -1;
                    vector[m_minor] = 0;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex = CreateProbeRotationRequest(180);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, false);
                    break;


                case 103:
                    m_pointBuffer.GetUncompedPoint(0, ref tempPosition);
                    m_pointBuffer.GetUncompedPoint(1, ref tempPosition2);
                    // The centre's major coordinate becomes the midpoint of the two opposite hits,
                    // so hits at 10.2 and -9.8 give 0.2. The minor coordinate keeps its old value
                    // until step 105.
                    m_learnCenter[m_major] = (tempPosition[m_major] + tempPosition2[m_major]) / 2;
                    // The move to the corrected centre is queued first, so the minor-axis probes
                    // start from it.
                    opIndex = CreateMoveRequest(m_learnCenter);

                    vector[m_major] = 0;
                    vector[m_minor] = 1;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    CreateProbeRotationRequest(90);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, true);
                    break;


                case 104:
                    vector[m_major] = 0;
                    vector[m_minor] = -1;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex = CreateProbeRotationRequest(270);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, false);
                    break;


                case 105:
                    m_pointBuffer.GetUncompedPoint(0, ref tempPosition);
                    m_pointBuffer.GetUncompedPoint(1, ref tempPosition2);
                    // The same midpoint rule is applied on the minor axis, using the hits from
                    // steps 103 and 104.
                    m_learnCenter[m_minor] = (tempPosition[m_minor] + tempPosition2[m_minor]) / 2;
                    opIndex = CreateMoveRequest(m_learnCenter);

                    // Steps 105 and 106 repeat the major pair from the now centred position,
                    // giving hits near the true centre before step 120.
                    vector[m_major] = -1;
                    vector[m_minor] = 0;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    CreateProbeRotationRequest(180);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, false);
                    break;


                case 106:
                    vector[m_major] = 1;
                    vector[m_minor] = 0;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex = CreateProbeRotationRequest(0);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, false);
                    break;


                case 120:
                    // Returns to the learned centre and suspends; Compute for step 120 then fits
                    // the centre from the buffer.
                    opIndex = CreateMoveRequest(m_learnCenter);
                    opIndex2 = CreateSuspendRequest();
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, false);
                    break;


                case 150:
                    // The validate path uses the same counter read and centring as steps 100–104,
                    // but without probe rotations and with only one pass per axis.
                    opIndex2 = CreateReadCounterRequest(true);
                    ExecuteQueue(opIndex2, opIndex2, CommandStatus.Learning, true);
                    break;


                case 151:
                    m_pointBuffer.GetUncompedPoint(0, ref tempPosition2);
                    tempPosition2.CopyTo(m_learnCenter, 0);
                    double[] normVector = m_tip.NormalVector;
                    MachineToPart(false, normVector, ref normVector);
                    NCMath.delta(m_learnCenter, m_tip.TipLengthCenter * (-1), normVector, ref m_learnCenter);

                    vector[m_major] = 1;
                    vector[m_minor] = 0;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex2, opIndex2, CommandStatus.Learning, true);
                    break;


                case 152:
                    vector[m_major] = -1;
                    vector[m_minor] = 0;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex2, opIndex2, CommandStatus.Learning, false);
                    break;


                case 153:
                    m_pointBuffer.GetUncompedPoint(0, ref tempPosition);
                    m_pointBuffer.GetUncompedPoint(1, ref tempPosition2);
                    m_learnCenter[m_major] = (tempPosition[m_major] + tempPosition2[m_major]) / 2;
                    opIndex = CreateMoveRequest(m_learnCenter);

                    vector[m_major] = 0;
                    vector[m_minor] = 1;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex, opIndex2, CommandStatus.Learning, true);
                    break;


                case 154:
                    vector[m_major] = 0;
                    vector[m_minor] = -1;
                    vector[m_third] = 0;
                    NCMath.delta(m_learnCenter, startOffset, vector, ref sstart);
                    NCMath.delta(m_learnCenter, endOffset, vector, ref send);
                    opIndex2 = CreatePrehitMeasureRequest(sstart, send, true);
                    ExecuteQueue(opIndex2, opIndex2, CommandStatus.Learning, false);
                    break;


                case 160:
                    m_pointBuffer.GetUncompedPoint(0, ref tempPosition);
                    m_pointBuffer.GetUncompedPoint(1, ref tempPosition2);
                    m_learnCenter[m_minor] = (tempPosition[m_minor] + tempPosition2[m_minor]) / 2;
                    // Step 160 only queues the move to the fully centred point and adds no hit,
                    // which is why Compute exempts this step from the empty-buffer check.
                    opIndex2 = CreateMoveRequest(m_learnCenter);
                    ExecuteQueue(opIndex2, opIndex2, CommandStatus.Learning, false);
                    break;


                case 155:
                    break;


                case 156:
                    break;


                case 157:
                    break;


                case 158:
                    break;


                case 159:
                    break;
            }
            return true;
        }

        public override bool Compute(bool learning)
        {
            System.Console.WriteLine("Ring Compute Learning " + learning.ToString() + " learnstep " + m_learningStep.ToString() + " m_currentLearnPoint " + m_currentLearnPoint.ToString());
            // Every step except 160 needs at least one buffer point; returning false here leaves
            // m_learningStep unchanged.
            if (m_learningStep != 160 && m_numPointsInBuffer < 1)
            {
                return false;
            }

            if (learning)
            {
                switch (m_learningStep)
                {
                    case 100:
                    case 150:
                        // The counter reading is the jogged nose position that both checks below
                        // compare against the ring's nominal position.
                        double[] startPos = new double[3];
                        this.m_pointBuffer.GetUncompedPoint(0, ref startPos);
                        //only perform these checks if we are in validate mode
                        if (!m_findCenter)
                        {
                            // In validate mode the jogged position must lie within 25 along the
                            // tip axis and within 6 across it before probing starts; find-centre
                            // mode skips both checks.
                            if (!CheckStartJogOKInZ(startPos))
                            { 
                                return false;
                            }
                            if (!CheckStartJogOKInXY(startPos))
                            {
                                return false;
                            }
                        }

                        // Each handled step advances by one; the find-centre path jumps from 106
                        // to 120, and the validate path from 154 to 160.
                        Learn(m_learningStep + 1);
                        break;

                    case 101:
                    case 151:
                        Learn(m_learningStep + 1);
                        break;

                    case 102:
                    case 152:
                        Learn(m_learningStep + 1);
                        break;

                    case 103:
                    case 153:
                        Learn(m_learningStep + 1);
                        break;

                    case 104:
                        Learn(m_learningStep + 1);
                        break;

                    case 105:
                        Learn(m_learningStep + 1);
                        break;

                    case 106:
                        Learn(120);
                        break;

                    case 120:
                        // A successful fit ends the find-centre learn done, with m_actual at the
                        // fitted centre; a failed fit marks it FAILED and stops the sequence.
                        if (ComputeCenter())
                        {
                            m_status = CommandStatus.Done;
                        }
                        else
                        {
                            m_status = CommandStatus.Failure;
                            return false;
                        }

                        break;

                    case 154:
                        Learn(160);
                        break;

                    case 160:
                        // The step is set to 161 before any work, so a later call in this state
                        // reaches the default branch and does not repeat the offset update.
                        m_learningStep = 161;
                        TipObject ring = m_tip;
                        if (ring != null)
                        {
                            double[] pos3 = new double[3];
                            this.m_learnCenter.CopyTo(pos3, 0);

                            double[] normVector = m_tip.NormalVector;
                            MachineToPart(false, normVector, ref normVector);
                            // The major and minor coordinates come from the learned centre, and
                            // the height comes from the nominal height plus TipLengthCenter along
                            // the part-space normal; UpdateTipOffset then compares the nominal
                            // position with this actual position.
                            pos3[m_third] = m_nominal.Position[m_third] + m_tip.TipLengthCenter * normVector[m_third];

                            this.m_actual.Position = pos3;
                            m_actual.Radius = m_nominal.Radius;
                            ring.UpdateTipOffset(m_nominal.Position, m_actual.Position);
                            ring.FormError = m_formError;
                            CopyLearnedToNominal();
                        }
                        // Once the offsets are updated, the full 37-point measurement is queued
                        // with a suspend at its end.
                        BuildExecutionQueue(true, false);
                        break;

                    case 155:
                        break;

                    case 156:
                        break;

                    case 157:
                        break;

                    case 158:
                        break;

                    case 159:
                        break;

                    default:
                        break;
                }
                return true;
            }

            // Outside learning the buffer must hold exactly the 37 points queued by
            // BuildExecutionQueue, 36 bore points and one face point; any other count returns
            // false without changing the status.
            if (m_numPointsInBuffer != m_numPointsToMeasure)
            {
                return false;
            }

            bool ok = ComputeGeometry(learning);

            if (!ok)
            {
                m_status = CommandStatus.Failure;
                return ok;
            }

            TipObject laser = m_tip;
            if (laser != null)
            {
                // The tip records the artifact it was calibrated on. ComputeRingCalibration then
                // receives the fitted centre and radius, the part-space normal and the whole point
                // buffer.
                laser.TipCalType = CalType.RING;
                laser.ArtifactCenter = m_nominal.Position;
                laser.ArtifactRadius = m_nominal.Radius;
                laser.UsedWorkoffset = m_workOffset.gName;

                double[] normVector = m_tip.NormalVector;
                MachineToPart(false, normVector, ref normVector);
                laser.ComputeRingCalibration(m_actual.Position, m_actual.Radius, normVector, ref m_pointBuffer);
            }
            m_status = CommandStatus.Pending;
            return ok;
        }

        //returns false if checking fails, true if checks ok
        private bool CheckStartJogOKInXY(double[] nosePos)
        {
            bool result = true;
            // this is the center of the artifact
            double[] center = new double[3];
            // The expected centre in the major/minor plane is the nominal position less the
            // calibration nominals; the third coordinate stays zero and is ignored by the 2D
            // distance.
            center[m_major] = m_nominal.Position[m_major] - m_calibrationNominals[m_major];
            center[m_minor] = m_nominal.Position[m_minor] - m_calibrationNominals[m_minor];

            double d = NCMath.PointPointDistance2D(m_third, nosePos, center);
            // A nose position more than 6 units from that centre across the tip axis fails with
            // the not-aligned error.
            if (d > 6)
            {
                AddError(ErrorLevel.Error, FailureReason.MACHINE_NOT_ALIGNED_FOR_CALIBRATION);
                m_status = CommandStatus.Failure;
                return false;
            }
            return result;
        }
        //returns false if checking fails, true if checks ok
        private bool CheckStartJogOKInZ(double[] nosePos)
        {
            bool result = true;
            double[] pos = new double[3];
            // dd is the absolute distance of the nose from the nominal position along the tip
            // direction, and d shifts it by the tip end length. Example: dd 5 with TipLengthEnd
            // -20 gives d 25, which still passes; dd 6 gives 26 and fails as too far.
            double dd = Math.Abs(NCMath.ProjectedDistance(m_nominal.Position, m_tip.TipDirection, nosePos, ref pos));
            // tip.EndLen is a negative number, we add it to dd, to find the distance between the pos and the nose tip_length_end
            double tipLengthEnd = m_tip.TipLengthEnd;
            double d = dd - tipLengthEnd;
            // -25 mm is almost 1 inch.
            if (d < -25)
            {
                AddError(ErrorLevel.Error, FailureReason.MACHINE_TOO_CLOSE_FOR_CALIBRATION);
                m_status = CommandStatus.Failure;
                return false;
            }
            if (d > 25)
            {
                AddError(ErrorLevel.Error, FailureReason.MACHINE_TOO_FAR_FOR_CALIBRATION);
                m_status = CommandStatus.Failure;
                return false;
            }
            return result;
        }
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            InitializeLastPosition();

            DetermineAxes();
            SetLearnClearancePlane();

            // The scan is 36 bore points plus one face point; both Compute and ComputeGeometry
            // depend on this total.
            m_numPointsToMeasure = 37;
            if (m_numPointsToMeasure < 4)
            {
                AddError(ErrorLevel.Error, FailureReason.NotEnoughPoints);
                return false;
            }


            double toolRadius = m_tip.Radius_Nominal;

            double[] sstart = new double[3];
            double[] send = new double[3];
            double[] TS = new double[3];

            // The bore scan is centred on the nominal position, with its height (index 2) taken
            // from the learned centre.
            m_nominal.Position.CopyTo(sstart, 0);
            sstart[2] = m_learnCenter[2];

            //this is the end position we need to get back to. This is sensor specific.
            double curHeight = (m_tip.TipDirection[m_third] < 0) ? 25 : -25;
            // Example: a scan height of -10 with a negative third tip-direction component gives an
            // end height of 15; a positive component gives -35.
            double endHeight = sstart[m_third] + (curHeight);

            int opIndex = 0;
            int opIndex2 = 0;
            int opIndex3 = 0;
            int ocountOpIndex3 = 0;

            // This third-axis move to the scan height is the first request, and its index opens
            // the range passed to ExecuteQueue.
            opIndex = CreateOneAxisMoveRequest((MachineAxesEnum)m_third, sstart[m_third]);
            // Queues m_numPointsToMeasure - 1, that is 36, bore points at the scan height.
            MeasureOneLevelBore(sstart, m_numPointsToMeasure - 1, toolRadius, 0, ref ocountOpIndex3, ref opIndex3, true, false, m_featureTransform);

            // create the clearance plane (optional) at endHeight
            CreateOneAxisMoveRequest((MachineAxesEnum)m_third, endHeight);

            // The last point is probed along the third axis, from endHeight toward the scan
            // height. Its position lies nominal radius plus twice the tool radius along the major
            // axis, outside the bore: radius 10 and tool radius 1 put it 12 from the centre.
            // ComputeGeometry takes its third coordinate as the ring's height.
            NCMath.delta(sstart, (m_nominal.Radius + (2d * toolRadius)), m_majorAxis, ref send);
            TS[m_major] = send[m_major];
            TS[m_minor] = send[m_minor];
            TS[m_third] = endHeight;

            CreatePrehitMeasureRequest(TS, send, true);

            // now create the move back up
            opIndex2 = CreateOneAxisMoveRequest((MachineAxesEnum)m_third, endHeight);

            if (suspendAfter)
            {
                opIndex2 = CreateSuspendRequest();//both need to be set because one might be added later.
            }

            // The queue spans the first height move through the last request, which is the suspend
            // when suspendAfter is set.
            ExecuteQueue(opIndex, opIndex2, CommandStatus.Pending, true);
            return true;
        }
        public override bool Execute(bool suspend)
        {
            MachineManager mm = Core.MachineManager;

            var mName = m_workOffset.gName;
            // The counter name means no work offset, so all axes are zeroed. A name longer than
            // one character is fetched from the machine. Any other name returns false without
            // queuing anything.
            if (mName == GlobalConstParameters.ConstCounter)
            {
                m_workOffset.gAxes.ZeroAll();
            }
            else if (mName.Length > 1)
            {
                mm.GetMachineWorkOffset(mName, ref m_workOffset.gAxes);
            }
            else  
            {
                return false;
            }
            return BuildExecutionQueue(suspend, false);
        }

        private bool ComputeCenter()
        {
            double xc;
            double yc;
            double xw;
            double yw;

            // Hits are projected onto the major/minor plane before fitting; ComputeCenter keeps
            // only the fitted centre, not the fitted radius.
            m_pointBuffer.TransferBuffer2D(false, m_major, m_minor, m_third);


            if (NCMath.FitCircle(out xc, out yc, out xw, out yw) != 0)
            {
                AddError(ErrorLevel.Error, FailureReason.MathError);
                return false;
            }


            double[] actual = new double[3];
            actual[m_major] = xc;
            actual[m_minor] = yc;
            // No height is measured here, so the third coordinate is set to negative infinity.
            actual[m_third] = double.NegativeInfinity;
            m_actual.Position = actual;
            return true;
        }


        public override bool ComputeGeometry(bool learning)
        {
            double xc;
            double yc;
            double xw;
            double yw;

            DetermineAxes();

            double[] endPos = new double[3];
            // The face point is the last one queued. It is read, then removed before fitting, so
            // only the 36 bore hits enter the circle fit.
            m_pointBuffer.GetUncompedPoint(m_numPointsToMeasure - 1, ref endPos);

            m_pointBuffer.RemovePoint(m_numPointsToMeasure - 1);
            m_pointBuffer.TransferBuffer2D(false, m_major, m_minor, m_third);


            // A nonzero return from FitCircle is treated as a fit failure.
            if (NCMath.FitCircle(out xc, out yc, out xw, out yw) != 0)
            {

                AddError(ErrorLevel.Error, FailureReason.MathError);
                return false;
            }

            double[] actual = new double[3];
            actual[m_major] = xc;
            actual[m_minor] = yc;
            actual[m_third] = endPos[m_third];
            m_actual.Position = actual;
            // xw is taken as the fitted radius and yw as the form error stored for the tip.
            m_actual.Radius = xw;
            m_formError = yw;

            return true;
        }

        public override Command Clone()
        {
            // Only the command type and the current tip are passed to the programs manager, which
            // creates the new command.
            return Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip);
        }

        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_RING_CALIBRATION_JOG;
            }
        }
    }
}
