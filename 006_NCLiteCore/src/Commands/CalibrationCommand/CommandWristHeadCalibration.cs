/*
 * Calibrates a touch probe on a rotating wrist head by touching one reference sphere at each angle
 * in WristAngleList, then turning those touches into per-angle tip offsets and errors. Execute
 * resolves the work offset and calls BuildExecutionQueue, which queues, for each angle, an
 * optional clearance move, a wrist rotation, an approach and a sphere touch pattern, and finally a
 * suspend. When the point buffer holds NumPointsPerSphere points for every angle, Compute runs
 * ComputeGeometry. ComputeSphereCenters fits one sphere per angle, ComputeWristVectorAndCenter
 * fits a plane and a circle through those centres, and ComputeWristErrors fills m_calData. The
 * point buffer, the centre buffer, m_calData and WristAngleList must all stay in the same angle
 * order. SaveCalibrationData, LoadCalibrationData and StoreResultsToProbeObject move settings and
 * results between this command, the wrist calibration file and the tip manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;                                                                          // number format
using NCLiteCore.Features;                                                                            // dimension features
using NCLiteCore.Schema.Wrist;
using NCLiteCore.MathRoutines;
using Utilities;                                                                                  // misc utilities
using Utilities.LogFileOutput;                                                                        // debug tools
using Utilities.MachineDefinition;

namespace NCLiteCore.Commands.CalibrationCommand
{
    /// <summary>
    /// Command for wrist calibration
    /// </summary>
    public class CommandWristHeadCalibration : CommandFeature
    {

        #region Constructors

        /// <summary>
        /// Constructor for CommandWristCalibration.
        /// </summary>
        /// <param name="executeManager">Execute Manager</param>
        /// <param name="commandID">Unique Command ID</param>
        /// <param name="ctype">Command Type</param>
        /// <param name="tip">Tip object</param>
        public CommandWristHeadCalibration(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            // m_actual later receives the fitted wrist circle: its centre, plane normal and
            // radius.
            m_nominal = new FeatureRing();                                                  // Nominals
            m_actual = new FeatureRing();                                                   // Actuals

            m_commandType = ctype;
            m_numPointsInBuffer = 0;
            m_IDOD = DiameterType.OD;
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 0;
            m_useClearancePlane = true;

            // probeObject is the tip manager's Clone result; BuildExecutionQueue takes a new one
            // on every run.
            TipManager tipManagerTemp = Core.TipManager;
            probeObject = tipManagerTemp.Clone();
            // Sets m_face and the axis indices (m_third, m_clearAxis) that the queue building and
            // clearance tests read.
            SetLearnClearancePlane();
            // m_axisID is filled by reference with the machine's wrist rotation axis; every save,
            // load and rotation below is keyed on it.
            Core.MachineManager.GetWristAxis(ref m_axisID);
        }
        #endregion

        /// <summary>
        /// Start Learning
        /// </summary>
        /// <returns>Success or Failure</returns>
        /// <remarks>
        /// Calls base class version and then sets member variables.
        /// </remarks>
        public override bool StartLearn()
        {
            // Resets the learn counters after the shared start-up; this method always returns
            // true.
            CommonStartLearn();
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 0;
            return true;
        }

        /// <summary>
        /// Start Learn and Measure
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Calls StartLearn and Execute
        /// </remarks>
        public override bool LearnMeasure()
        {
            // The result of Execute is not passed on, so LearnMeasure always returns true.
            StartLearn();                           // sets up training program
            Execute(true);                          // execute
            return true;
        }

        /// <summary>
        /// Copies Learned values to Nominal
        /// </summary>
        /// <remarks>
        /// Not required for this command
        /// </remarks>
        public override void CopyLearnedToNominal()
        {
        }

        /// <summary>
        /// Test Parameters for this command
        /// </summary>
        /// <param name="stage">Stage for which tests should be done</param>
        /// <returns>The test failure</returns>
        /// <remarks>
        /// Starts off by testing prehit.
        /// </remarks>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Prehit is tested first; a prehit failure is returned without running the clearance
            // plane test.
            CommandTestFailure result = TestPrehit();
            if (result != CommandTestFailure.OK)
                return result;            // if prehit failure, then no need to test further

            result = TestClearancePlane(stage);
            return result;
        }

        /// <summary>
        /// Sets Clearance Plane for learning
        /// </summary>
        /// <remarks>
        /// Clearance plane always active
        /// </remarks>
        public override void SetLearnClearancePlane()
        {
            // DetermineFace runs before DetermineAxes so that m_face is already set from the table
            // axis when the axes are derived.
            DetermineFace();
            DetermineAxes();
            m_useClearancePlane = true;
        }

        /// <summary>
        /// Sets up Part Transform for highest level measurement
        /// </summary>
        /// <remarks>
        /// Sets up No Transform.
        /// </remarks>
        public override void SetPartTransform()
        {
            // Measurements stay in machine coordinates; no part transform is applied.
            SetPartTransformAsNone();
        }

        /// <summary>
        /// Sets up the probe tip in the wrist angle command before the calibration command.
        /// </summary>
        public override void SetProbeTipInWristAngle()
        {
        }

        /// <summary>
        /// Learn routine
        /// </summary>
        /// <param name="step">Step to be learned</param>
        /// <returns>Success or failure</returns>
        /// <remarks>
        /// No learning is required for this command.
        /// </remarks>
        public override bool Learn(int step)
        {
            // There are no learn steps, so every step reports failure.
            return false;                               // no learning in this feature
        }

        /// <summary>
        /// Compute Routine.
        /// </summary>
        /// <param name="learning">True if learning</param>
        /// <returns>Success or Failure</returns>
        public override bool Compute(bool learning)
        {
            // While suspended, compute waits for a full buffer: with 5 points per sphere and 4
            // wrist angles, nothing is computed until 20 points are stored.
            if ((m_status == CommandStatus.Measuring) && (m_numPointsInBuffer < m_numPointsPerSphere * m_wristCalAngleList.Count))
                return false;                                   // not done collecting yet, so no computation

            bool ret = ComputeGeometry(learning);               // compute geometry
            if (!ret) // compute failed
            {
                m_status = CommandStatus.Failure;
            }
            else // compute succeeds
            {
                m_status = CommandStatus.Done;
            }

            // The buffer is emptied whether the compute passed or failed, so a failed result needs
            // a new measuring run.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            return ret;

        }

        #region Execution

        /// <summary>
        /// Determines which face (axis) the part is measured on.
        /// </summary>
        private void DetermineFace()
        {
            MachineManager machineManagerTemp = Core.MachineManager;
            // The table axis index is cast straight to a MeasurementFace and copied to the
            // clearance plane.
            m_face = (MeasurementFace)machineManagerTemp.GetTableAxisIndex();
            m_clearancePlane.Face = m_face;
        }

        /// <summary>
        /// Build Execution Queue
        /// </summary>
        /// <param name="suspendAfter">True if suspend the command after queue completion</param>
        /// <param name="finding">True for center find</param>
        /// <returns>True for succeess</returns>
        /// <remarks>
        /// Builds the execution queue needed to perform the measurement.
        /// For each wrist angle the probe moves to the clearance plane if needed, rotates the wrist,
        /// approaches the sphere and measures it.
        /// </remarks>
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            TipManager tipManagerTemp = Core.TipManager;
            // A new clone here means the per-angle tips looked up below reflect the tip manager as
            // it is at the start of this run.
            probeObject = tipManagerTemp.Clone();

            DetermineFace();
            DetermineAxes();

            if (suspendAfter)
                InitializeLastPosition();                           // helps with distinguishing first moves

            int firstRequest = -1;

            // Index of the wrist axis counted from A, used as the rotation axis index for
            // RotateVector2D.
            int secondAxis = (int)m_axisID - (int)MachineAxesEnum.A;
            m_isClockwise = Core.MachineManager.IsRotInClockWise(m_axisID);

            // A clockwise wrist rotates the arm with negative angles; the same sign is used later
            // in ComputeWristErrors.
            int direction = m_isClockwise ? -1 : 1;
            m_tip = Core.TipManager.GetCurrentOrientationTip();

            // m_startPoint tracks where the probe will be before each angle; if the current
            // position cannot be read, nothing is queued.
            if (GetCurrentPosition(true, false, ref m_startPoint) == false)      // get current position
            {
                return false;                                    // failed.  maybe no machine connection
            }

            double[] currentPosition = new double[3];           // current position
            double[] targetPoint = new double[3];               // target of move
            double[] toolCenter = new double[3];                // tool center
            double[] lastMove = new double[3];                  // last move position
            double[] vectorTool = new double[3];                // normal vector

            SphereToolCenter.CopyTo(toolCenter, 0);             // tool center
            m_thirdAxis.CopyTo(vectorTool, 0);                          // normal vector

            // The computed current position becomes the last commanded position that the first
            // queued moves start from.
            GetCurrentPosition(true, true, ref currentPosition);             // get computed current position for learning

            SetLastCommandPostion(currentPosition);

            //get ready to arrange head angle movements

            double radius = probeObject.DefinedTipRadius;
            double[] startArm = new double[3];
            double anglelocation;
            // The calibrated tip's offset and angle location are the reference arm that every
            // wrist angle is rotated from.
            probeObject.GetCalibratedTip().Probe_Offset.CopyTo(startArm, 0);
            anglelocation = probeObject.GetCalibratedTip().AngleLocation;

            // One TipCalData per wrist angle, in WristAngleList order; ComputeWristErrors and
            // GetTipCalData rely on this order and on the stored angles.
            m_calData = new TipCalData[WristAngleList.Count];

            // +1 when the clearance plane lies above the sphere centre along the third axis, -1
            // when it lies below; this sets which side counts as clear.
            int clearTipSign = (ClearancePlaneHeight > SphereToolCenter[m_third]) ? 1 : -1;
            for (int ii = 0; ii < WristAngleList.Count; ii++)
            {
                double[] destArm = new double[3];
                m_calData[ii] = new TipCalData();
                double wrapangle = WristAngleList[ii];
                m_calData[ii].TipAngle = wrapangle;
                int index = 0;
                // An existing wrist tip for this angle is reused from probeObject; otherwise a new
                // tip is created for the angle.
                TipObject currentTip = probeObject.GetTip(wrapangle, CalType.WristHead, ref index);
                if (currentTip == null)
                    currentTip = new TipObject(probeObject, wrapangle, false);
                currentTip.TipCalType = CalType.WristHead;          // Fix  #597
                currentTip.NumberOfMeasuredPoints = NumPointsPerSphere;
                m_calData[ii].NumberOfMeasuredPoints = NumPointsPerSphere;
                //find new probe location
                double ff = anglelocation + wrapangle;
                // Rotates the reference arm by (anglelocation + wrapangle) times direction; for
                // example anglelocation 0 and wrapangle 90 on a clockwise wrist rotates it by -90.
                NCMath.RotateVector2D(secondAxis, startArm, ff * direction, ref destArm);
                currentTip.Probe_Offset_Nominal = destArm;          // we do NOT want to generate an XYZ version of our Probe_Offset
                currentTip.Radius_Nominal = radius;
                // The nominal offset is stored before any measurement so clearance targets and
                // start points can use it.
                destArm.CopyTo(m_calData[ii].NominalOffset, 0);             // save the nominal offsets first

                m_tip = currentTip;
                int tempRequest = -1;

                int tt = (int)m_clearAxis;
                // True when the start point is still on the sphere side of the clearance plane, so
                // the probe must first retract along the clearance axis.
                if (clearTipSign > 0 ? m_startPoint[tt] < m_clearancePlane.Height : m_startPoint[tt] > m_clearancePlane.Height)
                {                                                           // if we don't have to worry about clearance
                    // The retract target adds this angle's nominal arm along the clearance axis to
                    // the plane height.
                    double tp = m_clearancePlane.Height + m_calData[ii].NominalOffset[tt];               // target clearance value
                    tempRequest = CreateOneAxisMoveRequest(m_clearAxis, tp);
                    if (firstRequest < 0) // set first request
                    {
                        firstRequest = tempRequest;
                    }
                    // Later angles compare against the retracted height, so they only retract
                    // again if the previous touches left the probe below the plane.
                    m_startPoint[tt] = tp;                                          // start point is now clearance plane
                }

                // The wrist rotates only after the retract, so the arm swings at clearance height;
                // the first queued request is kept as the queue's start.
                tempRequest = CreateMoveWristRequest(m_axisID, wrapangle, MachineAxesEnum.NONE, 0);
                if (firstRequest < 0) // set first request
                {
                    firstRequest = tempRequest;
                }
                lastMove = GetLastMovePostionInFeature();                     // get last move position to determine tip distance

                // Stand-off from the sphere centre along the tip normal: for example, sphere
                // radius 12.7, prehit 2 and tip radius 1 give 19.05 + 2 + 1 = 22.05.
                double ta = SphereToolRadius * 1.5 + PrehitDistance + m_tip.TipRadius;       // tip distance
                targetPoint = new double[3];
                double[] targetPointForWrist = new double[3];
                NCMath.delta(SphereToolCenter, ta, m_tip.NormalVector, ref targetPoint);
                // The stand-off point is projected onto a plane with the tip normal through the
                // last move position, and the approach goes to that projected point.
                NCMath.PointProjectPlane(targetPoint, m_tip.NormalVector, lastMove, ref targetPointForWrist);
                CreateMoveRequest(targetPointForWrist, "", "");
                // lastMove is updated by hand because the sphere routine takes it as the starting
                // position.
                targetPointForWrist.CopyTo(lastMove, 0);

                vectorTool = SphereToolVector;
                NCMath.normalize(3, ref vectorTool);
                SphereTool tool = new SphereTool(SphereToolCenter, vectorTool, SphereToolRadius);
                // Queues NumPointsPerSphere touches on the sphere for this angle; the points land
                // in the buffer in the same order as WristAngleList.
                BuildExecutionQueueSphereForWristHeadCalibration(NumPointsPerSphere, tool, m_tip, ref lastMove, true);
                lastMove = GetLastMovePostionInFeature();                           // get last move position
  
                // Removes this angle's nominal arm from the last position so the next clearance
                // test compares an arm-free position with the plane height.
                NCMath.delta(lastMove, -1.0f, m_calData[ii].NominalOffset, ref m_startPoint);    // get start after the last hit moved
            }

            // One suspend ends the whole multi-angle sequence; Compute later checks the point
            // count against this suspended state.
            int suspendRequest = CreateSuspendRequest();
            ExecuteQueue(firstRequest, suspendRequest, CommandStatus.Measuring, true);

            return true;
        }

        /// <summary>
        /// Tests the clearance plane parameters.
        /// </summary>
        /// <param name="stage">Stage for which tests should be done</param>
        /// <returns>The test failure</returns>
        /// <remarks>
        /// Uses the base class clearance plane test.
        /// </remarks>
        protected override CommandTestFailure TestClearancePlane(CommandTestStage stage)
        {
            CommandTestFailure result = (CommandTestFailure)0;
            // No extra clearance rules are added; the base class test decides the result.
            result = base.TestClearancePlane(stage);
            return result;
        }

        /// <summary>
        /// Test for clearance height okay for wrist calibration
        /// </summary>
        /// <param name="learning">Learning or not</param>
        /// <returns> True if clearance height for wrist calibration is okay.</returns>
        /// <remarks>
        /// During wrist calibration, the tip length may change. If the tip tip center is always 
        /// used to determine the clearance height, it is possible to not have enough clearance height
        /// for a longer tip.
        /// </remarks>
        public override bool ClearanceHeightOkay(bool learning)
        {
            bool res= true;
            TipManager tipManager = Core.TipManager;
            TipObject tip = Core.TipManager.GetCurrentOrientationTip();
            // +1 when the clearance plane is above the sphere centre, -1 when it is below.
            int heightSign = (ClearancePlaneHeight > SphereToolCenter[m_third]) ? 1 : -1;
            // Closest safe height for the tip centre over the sphere: for example, centre 100,
            // sphere radius 12.7, tip radius 1 and prehit 2 give 115.7 when the plane is above.
            double height = SphereToolCenter[m_third] + heightSign * (SphereToolRadius + m_tip.Radius_Measured + m_motion.m_prehit);

            //find max offset for ball center to clearfance height
            foreach (double angle in WristAngleList)
            {
                tip = tipManager.GetSpecificOrientationTip(angle);
                // Each angle's tip length along the third axis is added; with the example above
                // and an offset of -50, 165.7 must not be beyond the plane height (200 passes).
                double tmpHeight = height + heightSign * Math.Abs(tip.Probe_Offset[m_third]);
                if (heightSign > 0 ?  ClearancePlaneHeight < tmpHeight : ClearancePlaneHeight > tmpHeight)
                {
                    // The first angle whose tip would reach past the plane fails the whole check.
                    res = false;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="suspend">True if suspend after command</param>
        /// <returns>Success</returns>
        public override bool Execute(bool suspend)
        {
            MachineManager machineManagerTemp = Core.MachineManager;
            // The counter work offset uses zero axes; any other name longer than one character is
            // read from the machine; other names stop the command before queuing.
            if (m_workOffset.gName == GlobalConstParameters.ConstCounter)
            {
                m_workOffset.gAxes.ZeroAll();
            }
            else if (m_workOffset.gName.Length > 1)
            {
                machineManagerTemp.GetMachineWorkOffset(m_workOffset.gName, ref m_workOffset.gAxes);
            }
            else
                return false;

            return BuildExecutionQueue(suspend, false);                             // build queue
        }

        /// <summary>
        /// compute wrist rotation plane vector and wrist center position from data collected at each at the first sphere of wrist angle list(0 degree).
        /// </summary>
        /// <param name="centerPointBuffer">point buffer that store the sphere centers.</param>
        /// <returns></returns>
        private bool ComputeWristVectorAndCenter(CommandPointBuffer centerPointBuffer)
        {
            // m_face is temporarily set from the wrist axis so DetermineAxes makes m_third the
            // wrist rotation axis for the fits below.
            m_face = (MeasurementFace)((int)m_axisID - (int)MachineAxesEnum.A);
            DetermineAxes();
            double[] stationaryVector = new double[] { 0, 0, 0 };

            // Unit vector along the wrist axis, used only to choose the sign of the fitted plane
            // normal.
            stationaryVector[m_major] = stationaryVector[m_minor] = 0.0f;
            stationaryVector[m_third] = 1.0f;
            // Loads the uncompensated sphere centres into the fitting routine, which FitPlane then
            // reads.
            centerPointBuffer.TransferBuffer3D(false);
            double resErr;
            // Fits the plane of the wrist rotation; m_circleCenter gets the plane point for now
            // and is replaced by the circle centre further down.
            int ret = NCMath.FitPlane(ref m_circleCenter, ref m_planeNormal, out resErr);
            if (ret != 0)
            {
                AddError(ErrorLevel.Warning, FailureReason.MathError);
                return false;
            }
            // The plane normal is flipped to point along the positive wrist axis, so the axial
            // errors keep the same sign between runs.
            if (NCMath.dot(3, stationaryVector, m_planeNormal) < 0)
                NCMath.dscale(3, -1, ref m_planeNormal);
            NCMath.normalize(3, ref m_planeNormal);
            m_actual.Normal = m_planeNormal;

            Transform Tout = new Transform();
            // Builds a transform into a frame based on the fitted plane, so each centre can be
            // fitted as a 2D point.
            Tout.NewMat(m_planeNormal, m_circleCenter, 2);
            Tout.BuildMat(m_majorAxis, 2);

            //get the 2d circle center
            CommandPointBuffer temp = new CommandPointBuffer();
            // Each sphere centre is mapped into the plane frame and collected in a separate
            // buffer; centerPointBuffer itself is left unchanged.
            for (int ii = 0; ii < centerPointBuffer.NumberPoints; ii++)
            {
                double[] compensationVector = new double[] { 0.0f, 0.0f, 0.0f };
                double[] compsFeedback = new double[] { 0.0f, 0.0f, 0.0f };
                double[] testpointOut = new double[3];
                double[] testpoint = new double[3];
                centerPointBuffer.GetUncompedPoint(ii, ref testpoint);
                Tout.aaforw(true, testpoint, ref testpointOut);
                temp.AddPoint(testpointOut, compensationVector, compsFeedback, m_tip);               // add to buffer
            }

            // Only the first two frame coordinates are fitted, so a centre's height off the plane
            // does not affect the circle.
            temp.TransferBuffer2D(false, 0, 1, 2);     //find 2d center plane
            double clx, cly, clr;
            ret = NCMath.FitCircle(out clx, out cly, out clr, out resErr);
            if (ret != 0)
            {
                AddError(ErrorLevel.Warning, FailureReason.MathError);
                return false;
            }

            // The 2D circle centre, placed on the plane, is mapped back to machine coordinates to
            // give the 3D wrist centre.
            double[] testpointInCenterInCircle = new double[] { clx, cly, 0.0f };  //compute the 3d wrist center
            double[] testpointIn3dCenter = new double[3];

            Tout.aaback(true, testpointInCenterInCircle, ref testpointIn3dCenter);
            testpointIn3dCenter.CopyTo(m_circleCenter, 0);
            
            Bugout.WriteFile(DebugLevels.Debug2, "[WristHead Cal]Wrist Center from Fit2DCircle: {0}", m_circleCenter);

            m_actual.Position = m_circleCenter;
            // clr is the radius on which the measured sphere centres rotate about the wrist.
            m_actual.Radius = clr;

            double[] refPoint = new double[3];
            // The first centre, which belongs to the first entry of WristAngleList, is the
            // reference for the tangential errors.
            centerPointBuffer.GetUncompedPoint(0, ref refPoint);
            ComputeWristErrors(m_circleCenter, refPoint, m_planeNormal, clr, ref centerPointBuffer);

            // Restores the face and axes from the table axis, because m_face was changed to the
            // wrist axis above.
            SetLearnClearancePlane();
            return true;
        }

        /// <summary>
        /// compute wrist rotation plane vector and wrist center position from measured ball points of 0-degree.
        /// compute radial and axial error from ball radius found.
        /// </summary>
        /// <param name="centerPointBuffer">point buffer for ball centers</param>
        /// <returns></returns>
        private bool ComputeSphereCenters(ref CommandPointBuffer centerPointBuffer)
        {
            double resErr;
            double radius;
            double[] center = new double[3];
            int actualNumSpheres = 0;
            int offsetIndex = 0;

            // All tip records from this run share one timestamp.
            m_calTime = DateTime.Now;
            foreach (double tipAngle in WristAngleList)
            {
                TipCalData tipData = GetTipCalData(tipAngle);
                
                TipObject prob = probeObject.GetWristTip(tipAngle);
                if (prob == null)
                    prob = new TipObject(probeObject, tipAngle, false);
                // Every angle uses the same point count, so with fewer than four points, the
                // minimum for a sphere fit, every angle is skipped and no centres are added.
                int numPoints = m_numPointsPerSphere;
                if (numPoints < 4)
                {
                    actualNumSpheres++;                                         // do not have enough points, skip to next sphere
                    continue;
                }

                // Points for each angle sit in consecutive blocks; with 5 points per sphere, the
                // third angle reads buffer points 10 to 14.
                m_pointBuffer.TransferBuffer3D(false, offsetIndex, numPoints); //sphere that has the tip angle
                if (NCMath.FitSphere(ref center, out radius, out resErr) != 0)
                {
                    AddError(ErrorLevel.Warning, FailureReason.MathError);
                    return false;
                }

                // The first fit runs on uncompensated tip-centre points, so the fitted radius is
                // sphere radius plus tip radius: 13.7 fitted minus 12.7 gives a tip radius of 1.0.
                prob.Radius_Measured = (radius - m_sphereRadius);                 //wrist tip raduis 
                tipData.MeasuredTipRadius = (radius - m_sphereRadius);
                // Each point is compensated along the unit vector between the fitted centre and
                // that point.
                for (int j = 0; j < numPoints; j++)
                {
                    int ind = j + offsetIndex;
                    double[] comp = new double[3];
                    double[] point = new double[3];
                    m_pointBuffer.GetUncompedPoint(ind, ref point);
                    NCMath.vminus(3, center, point, ref comp);
                    NCMath.normalize(3, ref comp);
                    m_pointBuffer.CompensatePoint(ind, comp);
                }

                // The fit is redone on the compensated points; its residual becomes the form error
                // and its centre is the one kept.
                m_pointBuffer.TransferBuffer3D(true, offsetIndex, numPoints);   //redo with compenseted points
                if (NCMath.FitSphere(ref center, out radius, out resErr) != 0)
                {
                    AddError(ErrorLevel.Warning, FailureReason.MathError);
                    return false;
                }
                tipData.formError = resErr;
                prob.FormError = resErr;
                tipData.calTime = m_calTime;
                double[] feed = new double[3]; //empty test vector
                // The centre is stored with its tip, so the centre buffer follows WristAngleList
                // order, which ComputeWristErrors relies on.
                centerPointBuffer.AddPoint(center, feed, feed, prob);               // add to buffer
                // The block offset moves only after a successful fit, so the next angle reads the
                // next block.
                offsetIndex += numPoints;
                actualNumSpheres++;
            }

            return true;
        }


        public override bool ComputeGeometry(bool learning)
        {
            // In special debug mode the raw points are also written to a text file before fitting.
            if (Core.SpecialDebug())
            {
                CreatePointBufferOutput(@"\HeadCalibPts.txt");
            }

            // The sphere centres are fitted first, then the wrist plane, circle and errors from
            // them; ComputeGeometry returns false when a fit fails, otherwise it sets DataReady.
            CommandPointBuffer sphenteroftool = new CommandPointBuffer();
            if (!ComputeSphereCenters(ref sphenteroftool))
                return false;
            if (!ComputeWristVectorAndCenter(sphenteroftool))
                return false;
            DataReady = true;
            return true;
        }

       
        private bool GetTheOffsets0_90Angles(ref double[] offsets0, ref double[] offsets1)
        {
            bool bRet = false;

            // Looks up the 0 degree record and a second record 90 degrees from it, each within
            // GetTipCalData's 0.01 degree tolerance.
            double angleForMeasure = 0;
            TipCalData tipOffset0 = GetTipCalData(angleForMeasure);
            TipCalData tipOffset1 = GetTipCalData(angleForMeasure + 90); //try 90 first
            if (tipOffset0 != null)
            {
                if (tipOffset1 == null)
                {
                    // When no +90 record exists, -90 is used instead.
                    tipOffset1 = GetTipCalData(angleForMeasure - 90); // if not found 90, then try -90 again.
                }
                if (tipOffset1 != null)
                {
                    // Offsets are copied into the caller's arrays only when both records exist;
                    // otherwise false is returned and the arrays are left as they were.
                    tipOffset0.MeasuredOffset.CopyTo(offsets0, 0);
                    tipOffset1.MeasuredOffset.CopyTo(offsets1, 0);
                    bRet = true;
                }
            }
            return bRet;
        }

        public double[] ComputeTheOffsetsWith0_90Angles()
        {
            // Returns a zero vector when no 0 and ±90 pair is available; otherwise it returns the
            // tip manager's pivot result for the two measured offsets.
            double[] theOffset = new double[3] { 0, 0, 0 };
            double[] offsets0 = new double[3];
            double[] offsets1 = new double[3];
            if (GetTheOffsets0_90Angles(ref offsets0, ref offsets1))
            {
                Core.TipManager.ComputeThePivotOffsetsWith0_90Angles(offsets0, offsets1).CopyTo(theOffset, 0);
            }
            return theOffset;
        }

        #endregion

        #region Utility

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Uses the Programs Manager to clone itself.
        /// </remarks>
        public override Command Clone()
        {
            // Creates a new command of the same type with the current tip through the programs
            // manager.
            return Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
        }
        #endregion

        public TipCalData GetTipCalData(double angle)
        {
            // A linear search returns the first record whose angle is within 0.01 degree, so with
            // duplicate angles only the first is found; it returns null when nothing matches.
            if (m_calData.Length > 0)
            {
                foreach (TipCalData data in m_calData)
                {
                    if (Math.Abs(data.TipAngle - angle) <= 0.01)
                    {
                        return data;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Per-angle calibration record; fields left at -1.0e20 have not been written by a compute
        /// or a load.
        /// </summary>
        public class TipCalData
        {
            public double TipAngle;
            public int NumberOfMeasuredPoints = 4;       //  Number of measured points    
            public double MeasuredLength = -1.0e20;     //  Measured length of tip
            public double MeasuredTipRadius = -1.0e20;   //  Measured radius of tip
            public double[] NominalOffset = new double[3]; //  Nominal Offset of tip
            public double[] MeasuredOffset = new double[3]; //  Measured Offset of tip
            public double formError = -1.0e20; //form error for each tip position
            public double axialError = -1.0e20;
            public double radialError = -1.0e20;
            public double tangentialError = -1.0e20;
            public DateTime calTime = GlobalConstParameters.DateTime_InitCalibration;
        }

        /// <summary>
        /// Rebuilt per run with one record per wrist angle, or on load with one slot per wrist tip;
        /// slots for tips of another calibration type stay null.
        /// </summary>
        public TipCalData[] m_calData;
        private int m_numPointsPerSphere;

        public double[] m_artifactCenterMeasured = new double[3];

        /// <summary>
        /// Gets and sets the number of points per sphere.
        /// </summary>
        public int NumPointsPerSphere
        {
            get { return m_numPointsPerSphere; }
            set { m_numPointsPerSphere = value; }           // sets number points
        }

        /// <summary>
        /// Value returned if compute is in sucessful
        /// </summary>
        public bool DataReady;

        /// <summary>
        /// Clears the calibration in the command
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// For a wrist command, clear the parameters used for compensation.
        /// </remarks>
        public void ClearCalibration()
        {
            // Reloading the saved calibration replaces the current results; DataReady is cleared
            // only when nothing could be loaded.
            if (!LoadCalibrationData())
                DataReady = false;

            // this code is added to allow the learn button to become enabled.
            Status = CommandStatus.TrainingNeeded;
        }

        /// <summary>
        /// Source of the calibrated reference tip and of the per-angle tips used during queue
        /// building and sphere fitting.
        /// </summary>
        private TipManager probeObject;                                 // backup probe length for calibration

        /// <summary>
        /// Set when sphere centres are computed or when a calibration is loaded.
        /// </summary>
        private System.DateTime m_calTime;

        /// <summary>
        /// Artifact sphere radius.
        /// </summary>
        protected double m_sphereRadius;

        #region Protected Members
        /// <summary>
        /// Artifact centre, stem vector and rotary angles; the SphereTool properties return copies
        /// of these arrays and copy values into them.
        /// </summary>
        protected double[] m_sphereCenter = new double[3];
        protected double[] m_sphereVector = new double[3];
        protected double[] m_RotaryABC = new double[3];

        public double[] m_xformed = new double[3];

        public double[] m_circleCenter = new double[3];
        public double[] m_planeNormal = new double[3];

        public double[] m_otherCenter = new double[3];

        /// <summary>
        /// Read once when the command is created; SaveCalibrationData and LoadCalibrationData
        /// both key the file entry on the current setting.
        /// </summary>
        Utilities.eSpindleType spindleType = Core.GlobalManager.SaveSpindleType;

        /// <summary>
        /// List of spindle angles to calibrate wrist and probe tip.
        /// </summary>
        List<double> m_wristCalAngleList = new List<double>();


        /// <summary>
        /// Wrist rotation axis, filled in the constructor and used as the key in the calibration
        /// file.
        /// </summary>
        MachineAxesEnum m_axisID = MachineAxesEnum.NONE;
        #endregion
        #region SphereTool

        /// <summary>
        /// Gets the ball center.
        /// </summary>
        public double[] SphereToolCenter
        { get { double[] v = new double[3]; m_sphereCenter.CopyTo(v, 0); return v; } set { value.CopyTo(m_sphereCenter, 0); } }

        /// <summary>
        /// Gets the ball vector.
        /// </summary>
        public double[] SphereToolVector
        { get { double[] v = new double[3]; m_sphereVector.CopyTo(v, 0); return v; } set { value.CopyTo(m_sphereVector, 0); } }

        /// <summary>
        /// Gets the ball table angles.
        /// </summary>
        public double[] SphereToolTableAngles
        { get { double[] v = new double[3]; m_RotaryABC.CopyTo(v, 0); return v; } set { value.CopyTo(m_RotaryABC, 0); } }

        /// <summary>
        /// Gets the ball radius.
        /// </summary>
        public double SphereToolRadius
        { get { return m_sphereRadius; } set { m_sphereRadius = value; } }

        #endregion

        #region constains
        /// <summary>
        /// Gets and sets the list of spindle angles to calibrate wrist and probe tip.
        /// </summary>
        public List<double> WristAngleList
        {
            // Returns the live list, so changes made through it change the angles measured.
            get { return m_wristCalAngleList; }
            // The setter copies the values into a new list, so later changes to the caller's list
            // do not reach the command.
            set { m_wristCalAngleList = new List<double>(); foreach (double i in value) { m_wristCalAngleList.Add(i); } }
        }

        /// <summary>
        /// Gets and sets the axis wrist rotatio
        /// </summary>
        public MachineAxesEnum AxisID
        {
            get { return m_axisID; }
            // Changing the axis changes which wrist entry later saves and loads use.
            set { m_axisID = value; }
        }

        /// <summary>
        /// Gets the number of wrist angles.
        /// </summary>
        public int NumWristAngles
        { get { return m_wristCalAngleList.Count; } }


        /// <summary>
        /// Final Guide Message
        /// </summary>
        public override string FinalGuideMessage { get { return GlobalResource.StringRes.MSG_GO_MEASURE_EXECUTE; } }

        #endregion

        /// <summary>
        /// Gets the calibration time
        /// </summary>
        public DateTime CalibrateTime { get { return m_calTime; } }

        /// <summary>
        /// Save calibration data to the wrist calibration file
        /// </summary>
        public void SaveCalibrationData()
        {
            try
            {
                WristCalDataProvider wristCalDataProvider = new WristCalDataProvider();
                // The existing file is loaded first and this wrist's settings and results are then
                // written into it.
                wristCalDataProvider.LoadFile();
                wristCalDataProvider.SetTableInfo(m_axisID, Core.GlobalManager.SaveSpindleType, this);                 //read info and calibration settings and write into data reader
                // The file lives under the public documents path, and its statistics go to the
                // report manager's statistics path for the same file name.
                string filePath = NCGUtility.PublicDocPath + GlobalResource.ConstantDef.PCD_CALIBRATION_WRIST_FILE;
                wristCalDataProvider.SaveFile(filePath);                                            // save to file
                ReportManager rm = Core.ReportManager;  
                wristCalDataProvider.SaveStatisticsFile(rm.get_StatCalibrationFilePath(GlobalResource.ConstantDef.PCD_CALIBRATION_WRIST_FILE));                                  // saves statistics

                TipManager tipManager = Core.TipManager;
                if (tipManager != null)
                {
                    // The tip manager is given the provider just saved, so it uses the new wrist
                    // data without reloading.
                    tipManager.WristProvider = wristCalDataProvider;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown; the caller cannot tell whether the save
                // worked.
                Bugout.CreateException(e);
                Bugout.WriteException(e);
            }
        }

        /// <summary>
        /// Load calibration data
        /// </summary>
        /// <returns></returns>
        public bool LoadCalibrationData()
        {
            try
            {
                WristCalDataProvider wristCalDataProvider = new WristCalDataProvider();
                // Returns false when the file cannot be loaded or has no entry for this axis and
                // the current spindle type.
                if (wristCalDataProvider.LoadFile())
                {
                    WristHeadWrist wrist = wristCalDataProvider.GetWrist(m_axisID, Core.GlobalManager.SaveSpindleType); //get wrist;

                    if (wrist == null)
                    {
                        return false;
                    }

                    m_calTime = wrist.CalibrationTime;

                    CalibrationSettings Aset = new CalibrationSettings(wrist);
                    CalibrationResults Ares = new CalibrationResults(wrist);

                    // Settings restored from the file: artifact, motion, clearance height, rotary
                    // angles, work offset, angle list and points per sphere.
                    Aset.ArtifactCenter.CopyTo(m_sphereCenter, 0);
                    Aset.StemVector.CopyTo(m_sphereVector, 0);
                    m_sphereRadius = Aset.ArtifactRadius;
                    m_motion.m_moveSpeed = Aset.FeedRate;
                    m_motion.m_prehit = Aset.Prehit;
                    ClearancePlaneHeight = Aset.SafeHeight;
                    m_RotaryABC = Aset.RotaryABC;

                    WorkOffset = new WorkOffsets();
                    WorkOffset.gName = Aset.UsedWorkOffset;
                    // The angle list is rebuilt in file order, which sets the measuring order for
                    // the next run.
                    m_wristCalAngleList.Clear();
                    for (int i = 0; i < Aset.Positions.Length; i++)
                    {
                        m_wristCalAngleList.Add(Aset.Positions[i]);
                    }
                    NumPointsPerSphere = Aset.PointsPerSphere;

                    // Fitted rotation centre, normal and radius are restored into both the fields
                    // and the actual ring feature.
                    Ares.RotateCenter.CopyTo(m_circleCenter, 0);
                    m_actual.Position = Ares.RotateCenter;
                    Ares.RotateVector.CopyTo(m_planeNormal, 0);
                    m_actual.Normal = Ares.RotateVector;
                    m_actual.Radius = Ares.RotateRadius;

                    //load tip calibration
                    List<TipObject> tips = Core.TipManager.GetAllWristTips();
                    // Tip results come from the tip manager's wrist tips, not from the file, and
                    // each record's angle is the tip's angle location.
                    m_calData = new TipCalData[tips.Count];
                    for (int i = 0; i < tips.Count; i++)
                    {
                        if (tips[i].TipCalType == CalType.WristHead)
                        {
                            m_calData[i] = new TipCalData();
                            m_calData[i].TipAngle = tips[i].AngleLocation;
                            CreateCalibrationDataFromTip(ref m_calData[i], tips[i]);
                        }
                    }
                    // DataReady is set only after every part of the load has finished without an
                    // exception.
                    DataReady = true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Bugout.CreateException(e);
                Bugout.WriteException(e);
                // Any exception during loading is logged and reported as a failed load.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the first len values of row dim of a 2D array into a 1D array.
        /// </summary>
        private void CopyData(double[,] source, int dim, int len, ref double[] target)
        {
            for (int j = 0; j < len; j++)
            {
                target[j] = source[dim, j];
            }
        }

        /// <summary>
        /// Writes the first len values of a 1D array into row dim of a 2D array.
        /// </summary>
        private void CopyData(double[] source, ref double[,] target, int dim, int len)
        {
            for (int j = 0; j < len; j++)
            {
                target[dim, j] = source[j];
            }
        }

        private void CreateTipFromCalibrationData(ref TipObject tip, TipCalData data)
        {
            // Artifact, rotary angles, work offset and calibration time are the command's shared
            // values and are the same for every wrist tip.
            tip.ArtifactCenter = m_sphereCenter;
            tip.ArtifactRadius = m_sphereRadius;
            tip.ArtifactVector = m_sphereVector;
            tip.Axial_Error = data.axialError;
            tip.CalibrationTime = m_calTime;
            tip.Radius_Measured = data.MeasuredTipRadius;
            tip.FormError = data.formError;
            // Both the nominal and the measured offset of the tip take the measured offset.
            tip.Probe_Offset_Nominal = data.MeasuredOffset;
            tip.Probe_Offset_Measured = data.MeasuredOffset;
            tip.Radial_Error = data.radialError;
            tip.RotaryABC = m_RotaryABC;
            tip.Tangential_Error = data.tangentialError;
            tip.TipCalType = CalType.WristHead;
            tip.UsedWorkoffset = m_workOffset.gName;
            tip.NumberOfMeasuredPoints = NumPointsPerSphere;
        }

        private void CreateCalibrationDataFromTip(ref TipCalData data, TipObject tip)
        {
            // Copies the tip's stored results back into a record; MeasuredLength comes from the
            // tip's centre length.
            data.NumberOfMeasuredPoints = tip.NumberOfMeasuredPoints;
            data.MeasuredTipRadius = tip.Radius_Measured;
            data.formError = tip.FormError;
            data.axialError = tip.Axial_Error;
            data.radialError = tip.Radial_Error;
            data.tangentialError = tip.Tangential_Error;
            data.NominalOffset = tip.Probe_Offset_Nominal;
            data.MeasuredOffset = tip.Probe_Offset_Measured;
            data.calTime = tip.CalibrationTime;
            data.MeasuredLength = tip.TipLengthCenter;
        }

        public void StoreResultsToProbeObject()
        {
            TipManager tipManager = Core.TipManager;
            // The regular calibrated tip is read before any wrist tip is written.
            TipObject regularTip = tipManager.GetCalibratedTip();
            for (int i = 0; i < m_calData.Length; i++)
            {
                TipObject tip = tipManager.GetWristTip(m_calData[i].TipAngle);
                if (tip == null)
                    tip = new TipObject(tipManager, m_calData[i].TipAngle, false);
                CreateTipFromCalibrationData(ref tip, m_calData[i]);
                // Each wrist tip is found by angle and replaced, or created when missing.
                tipManager.AddTipObject(tip, true);                         // add or replace tip object
            }
            // The regular tip taken before the loop is written again last, after all wrist tips.
            tipManager.AddTipObject(regularTip, true);                      // replace regular tip object

            // Saves the probe file so the results persist.
            tipManager.SaveProbeFile();                                 // make sure it gets saved
        }

        /// <summary>
        /// Compute wrist errors for each collected sphere (tip) based on fit planar circle and fit sphere.
        /// </summary>
        /// <remarks>
        /// This function uses the three primary parameters:
        /// 1.  Z-axis (wrist axis)
        /// 2.  Vector for X-axis pointing to computed circle center from any ball center
        /// 3.  Circle center.
        /// The compute routine creates a right handed coordinate system based on these three values
        /// and then error computes each tip in the coordinate system.  Errors are computed on the center.
        /// </remarks>
        private void ComputeWristErrors(double[] origin, double[] baseSphereCenter, double[] zAxis, double fitRadius, ref CommandPointBuffer centerPointBuffer)
        {
            // Builds a right-handed frame on the fitted circle: Z is the plane normal, X lies
            // along the line between the first sphere centre and the circle centre, projected into
            // the plane, and Y is Z cross X; each centre is then measured in this frame.
            Bugout.WriteFile(DebugLevels.Debug2, "**************Tangential Error Output**************");
            Bugout.WriteFile(DebugLevels.Debug2, "Parameters");
            Bugout.WriteFile(DebugLevels.Debug2, "Circle Center: {0}", origin);
            Bugout.WriteFile(DebugLevels.Debug2, "Z Axis: {0}", zAxis);
            Bugout.WriteFile(DebugLevels.Debug2, "Circle Radius: {0}", fitRadius);

            Transform trans = new Transform();
            double[] vectorForXAxis = new double[3];
            double[] yAxis = new double[3];
            NCMath.vminus(3, origin, baseSphereCenter, ref vectorForXAxis);               // get X-Axis vector
            Bugout.WriteFile(DebugLevels.Debug2, "3D X axis: {0}", vectorForXAxis);
            // Projection removes any component along the wrist axis, so X lies in the rotation
            // plane even when the first centre is off the plane.
            NCMath.VectorProjectPlane(zAxis, vectorForXAxis, ref vectorForXAxis);        // project z to xy
            NCMath.normalize(3, ref vectorForXAxis);                                     // normalize
            Bugout.WriteFile(DebugLevels.Debug2, "Projected X axis for transform: {0}", vectorForXAxis);
            NCMath.cross(zAxis, vectorForXAxis, ref yAxis);                              // find Y axis
            NCMath.normalize(3, ref yAxis);                                              // normalize
            trans.Set(origin, vectorForXAxis, yAxis, zAxis);                    // create transform

            double[] offset = new double[3];
            double startAngle = 0;
            double anglelocation = 0;
            // Same sign rule as in BuildExecutionQueue, so measured angles follow the commanded
            // rotation direction.
            int direction = (m_isClockwise) ? -1 : 1;

            double[] uncompedPointInCenterOfBuffer = new double[3];    //point in center of tip in sphere center buffer
            double[] transformedPoint = new double[3];
            // Centre i is matched to WristAngleList[i] and to m_calData[i], so every angle must
            // have produced a centre, in order.
            for (int i = 0; i < centerPointBuffer.NumberPoints; i++)
            {
                centerPointBuffer.GetUncompedPoint(i, ref uncompedPointInCenterOfBuffer);
                Bugout.WriteFile(DebugLevels.Debug2, "Center Point No.{0}", (double)(i + 1));
                Bugout.WriteFile(DebugLevels.Debug2, "3D Point (no comp): {0}", uncompedPointInCenterOfBuffer);

                TipCalData data = GetTipCalData(m_wristCalAngleList[i]);
                trans.aaforw(true, uncompedPointInCenterOfBuffer, ref transformedPoint);                    // transform point
                Bugout.WriteFile(DebugLevels.Debug2, "3D Point transformed: {0}", transformedPoint);
                // The height above the rotation plane is the axial error.
                data.axialError = transformedPoint[2];                                                    // z is axial error
                Bugout.WriteFile(DebugLevels.Debug2, "Axial Error from transformed Point: {0}", data.axialError);
                // Radial error is the distance in the plane minus the fitted radius: a centre at
                // (10.02, 0, 0.003) with radius 10.0 gives radial error 0.02 and axial error
                // 0.003.
                data.radialError = NCMath.Length(2, transformedPoint) - fitRadius;                       // x,y is radial error
                Bugout.WriteFile(DebugLevels.Debug2, "Radial Error from transformed 2D Point: {0}", data.radialError);
                // The measured offset is the difference between the fitted centre and the artifact
                // centre, and its length is stored as the measured tip length.
                NCMath.vminus(3, uncompedPointInCenterOfBuffer, m_sphereCenter, ref offset);
                offset.CopyTo(data.MeasuredOffset, 0);
                Bugout.WriteFile(DebugLevels.Debug2, "3D Offset: {0}", offset);
                m_calData[i].MeasuredLength = NCMath.Length(3, offset);
                // tangential error
                double[] temp2dVect = new double[3];
                transformedPoint.CopyTo(temp2dVect, 0);
                // Only the direction matters for the angle, so the vector is normalised before the
                // polar angle is taken from its X and Y.
                NCMath.normalize(3, ref temp2dVect); // normalize, to simplify the signed angle calculation

                if (i == 0)
                {
                    // The first angle is the reference: its tip angle becomes anglelocation here,
                    // unlike the calibrated tip angle used in BuildExecutionQueue.
                    anglelocation = data.TipAngle;
                    startAngle = NCMath.MapAngleMinus180To180(NCMath.DAtan2(temp2dVect[1], temp2dVect[0])) + anglelocation;
                    startAngle = NCMath.MapAngleMinus180To180(startAngle);

                    data.tangentialError = startAngle - NCMath.MapAngleMinus180To180(anglelocation);                  // the tangential error at first is zero.start angle is actual zero in work
                    Bugout.WriteFile(DebugLevels.Debug2, "First position is referenced position and is always 0.");
                }
                else
                {
                    // Expected angle from the commanded rotation: with anglelocation 0, tip angle
                    // 90 and a counter-clockwise wrist this gives 90, and for a clockwise wrist
                    // -90; 270 wraps to -90.
                    double scanAngle = (data.TipAngle - anglelocation) * direction + anglelocation;
                    scanAngle = NCMath.MapAngleMinus180To180(scanAngle);
                    double realAngle = NCMath.MapAngleMinus180To180(NCMath.DAtan2(temp2dVect[1], temp2dVect[0])) + anglelocation;
                    realAngle = NCMath.MapAngleMinus180To180(realAngle);
                    // The difference is multiplied by direction, so both rotation senses give the
                    // same sign; a measured 90.02 against an expected 90 gives 0.02.
                    data.tangentialError = NCMath.MapAngleMinus180To180(realAngle - scanAngle) * direction;
                }
                Bugout.WriteFile(DebugLevels.Debug2, "Tangential Error From Transformed 2D Vector: {0}", data.tangentialError);
            }


        }
    }
}
