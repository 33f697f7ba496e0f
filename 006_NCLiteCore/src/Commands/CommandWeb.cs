/*
 * Measures a web between two parallel faces from three probe touches: two on the first face fix
 * the web direction and one on the opposite face fixes the width. Learning runs StartLearn, then
 * LearnMeasure turns the raw touched points into a nominal width, centre and direction and queues
 * a probing cycle through BuildExecutionQueue. Compute then calls ComputeGeometry on the returned
 * points and, while learning, copies the results into the nominal. Execution rebuilds the same
 * queue from the stored nominal, so the width vector, both lengths and the feature transform must
 * be set before a queue is built. Save and Load keep these values in XML, and the report and
 * XmlOutput methods compare actual with nominal against tolerances.
 */
using System;
using System.Collections.Generic;
using Utilities;
using GlobalResource;
using CtrlrInterface;
using System.Xml;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using NCLiteCore.ExecuteManager;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Keeps the nominal and the measured web in m_nominal and m_actual; m_widthVector, m_length
    /// and m_length2 are shared by learning, queue building, geometry and file I/O.
    /// </summary>
    public class CommandWeb : CommandFeature
    {
            /// <summary>
            /// Both feature objects start empty, and the command always expects exactly three learn
            /// points; whether the operator touches them by hand or only positions the probe
            /// decides their prompts and point types.
            /// </summary>
            public CommandWeb(ref ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype, TipObject tip)
            :base(ref executeManager, commandID, tip )
        {
            m_nominal = new FeatureWeb();
            m_actual = new FeatureWeb();
            m_commandType = ctype;
            m_createdType = CommandType.CHAIN_TYPE;
            m_numPointsInBuffer = 0;
            m_numLevels = 1;

            // -1 marks that no learn point is pending; Compute skips the geometry while this is 0
            // or more.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            m_learningMessages = new string[3];
            m_learnPointType = new LearnPointType[3];

            // Manual points are recorded as tip centres; otherwise the probe is only positioned
            // and each point floats until the cycle measures it.
            if (Core.ManualPoints())
            {
                m_learningMessages[0] = StringRes.MSG_WEB_MEASURE_FIRST_SIDE_FIRST_POINT;
                m_learningMessages[1] = StringRes.MSG_MEASURE_FIRST_SIDE_SECOND_POINT;
                m_learningMessages[2] = StringRes.MSG_WEB_MEASURE_SECOND_SIDE;

                m_learnPointType[0] = LearnPointType.TIP_CENTER;
                m_learnPointType[1] = LearnPointType.TIP_CENTER;
                m_learnPointType[2] = LearnPointType.TIP_CENTER;
            }
            else
            {
                m_learningMessages[0] = StringRes.MSG_WEB_POSITION_FIRST_SIDE_FIRST_POINT;
                m_learningMessages[1] = StringRes.MSG_WEB_POSITION_FIRST_SIDE_SECOND_POINT;
                m_learningMessages[2] = StringRes.MSG_WEB_POSITION_SECOND_SIDE;

                m_learnPointType[0] = LearnPointType.FLOAT_POINT;
                m_learnPointType[1] = LearnPointType.FLOAT_POINT;
                m_learnPointType[2] = LearnPointType.FLOAT_POINT;
            }

        }

        public override bool StartLearn()
        {
            // call to the base class
            GetLearnOffset();
            // The learn offset is taken before the shared start code runs.
            CommonStartLearn();

            // build the measurement for the different points.
            m_totalLearnPoints = 3;

            // revert to x-y-z and turn off the coordinate compensations

            double[] newR = new double[3];
            // newR is all zeros, so the feature transform carries no translation while the points
            // are learned.
            BuildFeatureTransform(newR);

            // With manual points a single manual measure request is queued and executed at once,
            // from and to the same index.
            if (m_manualPoints == true)
            {
                int mid = CreateManualMeasureRequest(false);
                m_executeManager.Execute(mid, mid);
            }

            TriggerUI();

            return true;
        }

        /// <summary>
        /// Turns the three learned points into the nominal web and queues the probing cycle;
        /// returns false, with nothing queued, when the first two points are too close or the
        /// clearance height check fails.
        /// </summary>
        public override bool LearnMeasure()
        {
            // Reset first, so that Compute, which returns early while m_currentLearnPoint is 0 or
            // more, will compute once the queued cycle returns.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            double[] lineVector = new double[3];
            double[] widthVector = new double[3];
            double[] P1 = new double[3];
            double[] P2 = new double[3];
            double[] P3 = new double[3];
            double[] R = new double[3];
            double tipRadius = m_tip.Radius_Measured;

            // Raw points: 0 and 1 lie on the first face and 2 on the opposite face, matching the
            // learn prompts.
            m_pointBuffer.GetUncompedPoint(0, ref P1);
            m_pointBuffer.GetUncompedPoint(1, ref P2);
            m_pointBuffer.GetUncompedPoint(2, ref P3);

            // The web direction runs from P2 to P1 and is flattened to the XY plane before
            // normalizing, so a height difference between the two touches does not tilt it.
            NCMath.vminus(3, P1, P2, ref lineVector);
            lineVector[2] = 0;
            NCMath.normalize(3, ref lineVector);

            // Points under 0.005 apart in XY give no usable direction, so learning stops here.
            m_length = NCMath.PointPointDistance2D(2, P1, P2);
            if (m_length < 0.005)
            {
                return false;
            }

            // The starting width vector is perpendicular to both the web line and m_thirdAxis; its
            // sign is corrected below.
            NCMath.cross(lineVector, m_thirdAxis, ref m_widthVector);
            System.Console.WriteLine("------------Measure {0} --------------", DisplayName);
            System.Console.WriteLine("First Point: ({0}, {1}, {2})", P1[0], P1[1], P1[2]);
            System.Console.WriteLine("Second Point: ({0}, {1}, {2})", P2[0], P2[1], P2[2]);
            System.Console.WriteLine("Line Vector: ({0}, {1}, {2})", lineVector[0], lineVector[1], lineVector[2]);
            System.Console.WriteLine("ThirdAxis Vector: ({0}, {1}, {2})", m_thirdAxis[0], m_thirdAxis[1], m_thirdAxis[2]);

            // Pt 3 is "behind" L1 and L2 from the viewpoint of the user - therefore.....
            // X3' = X3 - (0,0,1) * [(X1-X3) . (lineVector X (0,0,1))]
            // if (((X1 - X3) dot widthVector) < 0)  then  widthVector = -widthVector
            NCMath.vminus(3, P3, P1, ref widthVector);
            // The sign is flipped so the width vector points from P3 towards P1 (vminus gives
            // P1-P3). Example: P1=(10,0,0) and P2=(0,0,0) give lineVector (1,0,0); with
            // m_thirdAxis (0,0,1) the cross product is (0,-1,0); P3=(5,8,0) gives P1-P3=(5,-8,0)
            // and a dot of 8, so the vector stays (0,-1,0).
            if (NCMath.dot(3, widthVector, m_widthVector) < 0)
            {
                NCMath.dscale(3, -1.0, ref m_widthVector);
            }
            System.Console.WriteLine("Width Vector: ({0}, {1}, {2})", m_widthVector[0], m_widthVector[1], m_widthVector[2]);

            // the nominals are computed in the part coordinate system
            m_nominal.Width = NCMath.PointLineDistance2D(2, P1, lineVector, P3, ref R) - 2 * tipRadius;

            // The width just set is P3's distance from the line through P1, less one tip radius
            // per side because the raw points are tip centres; in the example above with a tip
            // radius of 1 it is 8 - 2 = 6. The centre estimate R is then offset from P1 across the
            // width and along the line.
            NCMath.delta(P1, -0.5 * m_nominal.Width - tipRadius, m_widthVector, ref R);
            NCMath.delta(R, 0.5 * m_length, lineVector, ref R);
            // m_length2 is P3's position along the line relative to R as given by
            // ProjectedDistance2D; BuildExecutionQueue uses it to place the second-face touch.
            m_length2 = NCMath.ProjectedDistance2D(2, R, lineVector, P3, ref widthVector);

            System.Console.WriteLine("Width Vector: ({0}, {1}, {2})", m_widthVector[0], m_widthVector[1], m_widthVector[2]);
            System.Console.WriteLine("Center Point: ({0}, {1}, {2})", R[0], R[1], R[2]);

            // Throughout this file the transform flag is false for directions and true for points;
            // the nominal is stored in part coordinates.
            FeatureToPart(false, lineVector, ref lineVector);
            m_nominal.Axis = lineVector;

            FeatureToPart(true, R, ref R);
            m_nominal.Position = R;

            System.Console.WriteLine("Line Vector in Part: ({0}, {1}, {2})", lineVector[0], lineVector[1], lineVector[2]);
            System.Console.WriteLine("Center Point in Part: ({0}, {1}, {2})", R[0], R[1], R[2]);

            // clearance height
            if (ClearanceHeightOkay(true) == false)
            {
                return false;
            }

            // set the local clearance plane
            SetLearnClearancePlane();

            // The clearance check above runs before SetLearnClearancePlane, so it uses whichever
            // clearance-plane setting was active; afterwards a plane is always in use. doCross
            // becomes BuildExecutionQueue's suspendAfter argument, so high-speed mode queues no
            // suspend, and manual points skip finding.
            bool doCross = true;
            if (m_measMode == MeasurementMode.HIGH_SPEED_MODE)
            {
                doCross = false;
            }

            bool find = true;
            if (Core.ManualPoints())
            {
                find = false;
            }
            m_learningStep = 1;
            BuildExecutionQueue(doCross, find);

            // The command now waits for the queued cycle; the returned points are handled by
            // Compute.
            m_status = CommandStatus.Pending;
            TriggerUI();
            return true;


        }

        // test the parameters -
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Learn-stage checks on the raw points in XY: P1 to P2 must exceed 0.5 and P3 must lie
            // more than 0.5 from their line, or the web is too short or too thin to probe. P2 is
            // reused as the output of the distance call after its last read.
            if (stage == CommandTestStage.LEARN_MEASURE_STAGE)
            {
                double[] P1 = new double[3];
                double[] P2 = new double[3];
                double[] P3 = new double[3];
                double[] lineV = new double[3];

                m_pointBuffer.GetUncompedPoint(0, ref P1);
                m_pointBuffer.GetUncompedPoint(1, ref P2);
                m_pointBuffer.GetUncompedPoint(2, ref P3);
                NCMath.vminus(3, P1, P2, ref lineV);
                lineV[2] = 0;
                P3[2] = 0;
                double len = NCMath.normalize(3, ref lineV);

                double ddist = NCMath.PointLineDistance2D(2, P1, lineV, P3, ref P2);
                if (len <= 0.5)
                {
                    return CommandTestFailure.FEAT_TOO_SMALL;
                }
                if (ddist <= 0.50)
                {
                    return CommandTestFailure.TOO_CLOSE_TO_AXIS;
                }
            }

            // Execution needs a stored width above zero.
            if ((stage == CommandTestStage.EXECUTE_STAGE) || (stage == CommandTestStage.EXECUTE_AAREBORER_STAGE))
            {
                if (m_nominal.Width <= 0)
                {
                    return CommandTestFailure.INVALID_WEB_VALUES_STORED;
                }
            }

            // Prehit and clearance-plane checks run for every stage, in this order, and the first
            // failure is returned.
            CommandTestFailure result = TestPrehit();
            if (result != CommandTestFailure.OK)
            {
                return result;
            }

            result = TestClearancePlane(stage);
            return result;
        }

        public override double GetSafeHeight()
        {
            // the assumption here is that the measurement height is the Z coordinate of the nominal
            // instrumented point
            // calculate the global value of the instrumented point.
            double[] n = m_tip.NormalVector;
            // The tip normal is taken into part coordinates so its dot with the nominal measure
            // point gives the measuring height along it; tip diameter and prehit are added on top.
            // Example: normal (0,0,1), point Z 20, diameter 6 and prehit 2 give 28.
            MachineToPart(false, n, ref n);
            double retVal = NCMath.dot(3, n, NominalMeasurePoint) + (m_tip.Diameter_Measured + m_motion.m_prehit);
            return retVal;
        }
        // make sure that the clearance height is in the correct location
        // this member function converts the PCD object to a plane, and then tests to see if the
        // plane is still okay.
        public override bool ClearanceHeightOkay(bool learning)
        {
            // if we are not using the clearance plane, just return true
            if (m_useClearancePlane == false)
            {
                // With no clearance plane in use there is no height limit to keep.
                return true;
            }

            // compute the height of this point
            // we want to make sure that we are going to measure at this point. if the trajectory is above
            // the instrumented point height + the prehit distance is above the clearance height, then we have
            // a problem
            double[] n = m_tip.NormalVector;
            MachineToPart(false, n, ref n);
            // Same height as GetSafeHeight computes.
            double height = NCMath.dot(3, n, NominalMeasurePoint) + (m_tip.Diameter_Measured + m_motion.m_prehit);

            // get the clearance plane
            FeaturePlane cp = new FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref cp);

            // check the height - if it is greater than the clearance plane height, return false
            if (height > cp.Height)
            {
                // A height exactly on the plane passes; only a higher one fails, setting the
                // compute-error status and logging a critical failure.
                m_status = CommandStatus.Failure;
                AddError(ErrorLevel.Fatal, FailureReason.BadClearanceHeight);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the clearance plane from the programs manager; if that plane is not in use, a
        /// local one is set three prehit distances above the measuring height, along Z. Example:
        /// height 20 and prehit 2 give 26. Either way the plane is switched on, so later
        /// ClearanceHeightOkay calls always test it.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            if (m_clearancePlane.ClearancePlaneUse == false)
            {
                double[] n = m_tip.NormalVector;
                MachineToPart(false, n, ref n);
                double height = NCMath.dot(3, n, NominalMeasurePoint);
                m_clearancePlane.Height = height + 3.0 * m_motion.m_prehit;
                m_clearAxis = MachineAxesEnum.Z;
            }
            m_useClearancePlane = true;
        }

        /// <summary>
        /// Single learn steps need no work here; everything happens in LearnMeasure and Compute.
        /// </summary>
        public override bool Learn(int step)
        {
            return true;
        }

        /// <summary>
        /// The nominal values are replaced by the measured ones after snapping through getSnapValue
        /// and getSnapVectorValue.
        /// </summary>
        public override void CopyLearnedToNominal()
        {
            m_nominal.Position = getSnapValue(m_actual.Position);
            m_nominal.Width = getSnapValue(m_actual.Width);
            m_nominal.Axis = getSnapVectorValue(m_actual.Axis);
        }

        // the command compute. This function computes the measured value of a command based on the
        // points that have been collected.
        // first check to be sure that the points are correct.
        public override bool ComputeGeometry(bool learning)
        {
            // Computes width, centre and direction from the three returned points; it always
            // returns true.
            double[] R = new double[3];
            double[] P1 = new double[3];
            double[] P2 = new double[3];
            double[] P3 = new double[3];
            double[] d = new double[3];
            double[] wVector = new double[3];


            m_pointBuffer.GetUncompedPoint(0, ref P1);
            m_pointBuffer.GetUncompedPoint(1, ref P2);
            m_pointBuffer.GetUncompedPoint(2, ref P3);

            m_formError = 0.0;

            NCMath.vminus(3, P1, P2, ref d);
            d[2] = wVector[2] = 0.0;

            // determine the width vector -- the cross product of the line direction and the normal to the
            // plane.
            wVector[0] = d[1];
            // wVector is d turned a quarter turn in XY: d=(1,0,0) gives (0,-1,0).
            wVector[1] = -d[0];

            // test to be sure that the 3rd point is on the correct side
            double[] scratch = new double[3];
            NCMath.vminus(3, P3, P1, ref scratch);
            NCMath.normalize(3, ref wVector);
            NCMath.normalize(3, ref scratch);

            // As in LearnMeasure, the width vector is flipped to point from P1 towards P3; both
            // vectors are normalized first so only the sign of the dot matters.
            if (NCMath.dot(3, scratch, wVector) < 0)
            {
                NCMath.dscale(3, -1.0, ref wVector);
            }

            // d is normalized on every pass; only while learning are the width vector and
            // first-side length stored, so during execution m_length keeps its learned value.
            double length = NCMath.normalize(3, ref d);
            if (learning)
            {
                wVector.CopyTo(m_widthVector, 0);
                m_length = length;
            }

            // compensate the points
            m_pointBuffer.CompensatePoint(0, wVector);
            // Points 0 and 1 are compensated along the width vector and point 2 along its reverse,
            // since it touched the opposite face.
            m_pointBuffer.CompensatePoint(1, wVector);
            NCMath.dscale(3, -1.0, ref wVector);
            m_pointBuffer.CompensatePoint(2, wVector);
            // read the points
            m_pointBuffer.GetCompedPoint(0, ref P1);
            m_pointBuffer.GetCompedPoint(1, ref P2);
            m_pointBuffer.GetCompedPoint(2, ref P3);

            // The width is the distance from the compensated P3 to the line through the
            // compensated P1 along d.
            m_actual.Width = NCMath.PointLineDistance2D(2, P1, d, P3, ref scratch);

            // verify the direction vector
            if (learning == false)
            {
                // During execution d is turned to agree with the nominal axis, so the measured
                // direction does not flip with the touch order.
                if (NCMath.dot(3, d, m_nominal.Axis) < 0)
                {
                    NCMath.dscale(3, -1.0, ref d);
                }
            }
            // The centre is offset from P1 by half the width along wVector, which was reversed
            // above, and by half m_length along d; its Z is then zeroed.
            NCMath.delta(P1, 0.5 * m_actual.Width, wVector, ref R);
            NCMath.delta(R, 0.5 * m_length, d, ref R);
            R[2] = 0;

            System.Console.WriteLine("------------Measure {0} ComputeGeometry--------------", DisplayName);
            System.Console.WriteLine("First Point: ({0}, {1}, {2})", P1[0], P1[1], P1[2]);
            System.Console.WriteLine("Second Point: ({0}, {1}, {2})", P2[0], P2[1], P2[2]);
            System.Console.WriteLine("Opposite Point: ({0}, {1}, {2})", P3[0], P3[1], P3[2]);
            System.Console.WriteLine("Line Vector: ({0}, {1}, {2})", d[0], d[1], d[2]);
            System.Console.WriteLine("ThirdAxis Vector: ({0}, {1}, {2})", m_thirdAxis[0], m_thirdAxis[1], m_thirdAxis[2]);
            System.Console.WriteLine("Width Vector: ({0}, {1}, {2})", wVector[0], wVector[1], wVector[2]);
            System.Console.WriteLine("Width: {0}", m_actual.Width);
            System.Console.WriteLine("Length: {0}", m_length);
            System.Console.WriteLine("Length2: {0}", m_length2);

            // Centre and direction go into part coordinates before being stored, matching the
            // nominal from LearnMeasure.
            FeatureToPart(true, R, ref R);
            FeatureToPart(false, d, ref d);
            m_actual.Axis = d;

            m_actual.Position = R;

            System.Console.WriteLine("Line Vector in Part: ({0}, {1}, {2})", m_actual.Axis[0], m_actual.Axis[1], m_actual.Axis[2]);
            System.Console.WriteLine("Center Point in Part: ({0}, {1}, {2})", m_actual.Position[0], m_actual.Position[1], m_actual.Position[2]);


            // Only an execution marks the command measured; BuildExecutionQueue clears the mark
            // again.
            if (learning == false)
            {
                m_isMeasured = true;
            }
            return true;
        }

        /// <summary>
        /// Computes once the whole cycle has returned: while m_currentLearnPoint is 0 or more it
        /// returns true without computing, and with an empty buffer it returns false.
        /// </summary>
        public override bool Compute(bool learning)
        {
            if (m_currentLearnPoint >= 0)
            {
                return true;
            }

            if (m_numPointsInBuffer < 1)
            {
                return false;
            }

            bool ret = ComputeGeometry(learning);
            // When learning succeeds the result becomes the nominal; high-speed mode then queues a
            // second, suspended cycle without finding before learning counts as done.
            if (learning == true)
            {
                if (ret == false)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    CopyLearnedToNominal();
                    if (m_measMode == MeasurementMode.HIGH_SPEED_MODE)
                    {
                        // if we do HSM and are in learn then we must do a measurement before execution (compute)
                        m_status = CommandStatus.Pending;
                        // do not find
                        BuildExecutionQueue(true, false);
                    }
                    else
                    {
                        m_status = CommandStatus.LEARN_SUCCEEDED;
                    }
                }
            }
            else
            {
                if (ret == false)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    // During execution only high-speed mode overwrites the nominal with the
                    // result; either way success sets LEARN_SUCCEEDED.
                    if (m_measMode == MeasurementMode.HIGH_SPEED_MODE)
                    {
                        CopyLearnedToNominal();
                    }
                    m_status = CommandStatus.LEARN_SUCCEEDED;
                }
            }
            // The buffer is always emptied, after failure too, so the next cycle starts without
            // stale points.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            return ret;
        }

        // build execution queue..
        // build the execution queue depending on if the suspend after command is set.
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            // initialize the last position if we're suspending
            if (suspendAfter)
            {
                // Queues the probing cycle in feature coordinates: two touches on the first face,
                // one on the second, then a retract; the last position is initialised here only
                // when a suspend will be appended.
                InitializeLastPosition();
            }
            // CheckWidthVector runs before w is taken from m_widthVector below.
            CheckWidthVector();
            // Clearing the flag means the command counts as measured only after this queue's
            // points are computed.
            m_isMeasured = false;

            double tipRadius = m_tip.Radius_Measured;
            // When finding, the clearance check is skipped; otherwise a failed check returns false
            // before anything is queued.
            if (finding == false)
            {
                // in find - we assume that the clearance plane has already been tested. otherwise we need to test it here
                if (ClearanceHeightOkay(false) == false)
                {
                    return false;
                }
            }

            if (finding == true)
            {
                // we never actually set the learning step if we never learn
                m_learningStep = 1;
                                                    // we set the learning step to be sure that the calculation is done in machine Coordinates,
                                                    // rather than feature coordinates.
            }

            // w refers to the m_widthVector array itself, not a copy.
            double[] w = m_widthVector;

            // determine the normal vector to the plane
            // calculate the intersection of the x-y plane and the normal, which will be the z axis of our
            // new coordinate system.
            SetPartTransform();

            double[] translation;
            // The feature transform is rebuilt on the nominal centre, so the offsets below are
            // measured from that centre in feature coordinates.
            translation = m_nominal.Position;

            // rotate the translation to be sure that the center points are correct
            BuildFeatureTransform(translation);

            // build a search vector -
            double[] axis = m_nominal.Axis;
            // The nominal direction goes from part into feature coordinates before the touch
            // points are laid along it.
            PartToFeature(false, axis, ref axis);

            System.Console.WriteLine("------------Measure {0} BuildExecutionQueue--------------", DisplayName);
            System.Console.WriteLine("Line Vector in Part: ({0}, {1}, {2})", m_nominal.Axis[0], m_nominal.Axis[1], m_nominal.Axis[2]);
            System.Console.WriteLine("Center Point in Part: ({0}, {1}, {2})", m_nominal.Position[0], m_nominal.Position[1], m_nominal.Position[2]);
            System.Console.WriteLine("Line Vector: ({0}, {1}, {2})", axis[0], axis[1], axis[2]);
            System.Console.WriteLine("ThirdAxis Vector: ({0}, {1}, {2})", m_thirdAxis[0], m_thirdAxis[1], m_thirdAxis[2]);
            System.Console.WriteLine("Width Vector: ({0}, {1}, {2})", w[0], w[1], w[2]);

            int wIndex = 0;
            int endIndex = 0;

            // translate here will be the starting point for our measurement - it we add
            // the translation * w, we end up with the start point for the other leg of the measurement.
            double[] R = new double[3];
            // R stays all zeros, the feature origin, where the nominal centre was placed.
            double[] tempR = new double[3];
            double[] backR = new double[3];
            // zRotation is never changed and serves as the Z of every touch point, 0 in feature
            // coordinates.
            double zRotation = 0;
            double searchWidth = m_nominal.Width;

            // Automatic finding narrows the search width by one prehit on each side; manual points
            // keep the full width.
            if ((finding == true) && (Core.ManualPoints() == false))
            {
                searchWidth = searchWidth - 2.0 * m_motion.m_prehit;
            }
            // dd places each touch's limit on the side of the centre opposite its start; negative
            // values are clamped to 0. Example: width 10, prehit 2 and tip radius 1 give dd = 5 -
            // 2 + 1 = 4, while each start point sits 5 + 2 + 1 = 8 from the centre.
            double dd = 0.5 * searchWidth - m_motion.m_prehit + tipRadius;
            if (dd < 0)
            {
                dd = 0;
            }

            int firstMotionIndex = 0;
            int lastMotionIndex = 0;

            // the measure height means that which the search will take place. 
            // the initial prehit plane
            double height = GetClearanceHeightInFeatureCoord();

            // the first move is the move t the top of the search..
            // we start at the prehit distance - m_nominal.Width + prehit + tip radius
            NCMath.delta(R, 0.5 * searchWidth + m_motion.m_prehit + tipRadius, w, ref tempR);
            // The first start point is offset from the centre by the start distance along w and by
            // half m_length back along the axis, and lifted to the clearance height for the
            // approach.
            NCMath.delta(tempR, -0.5 * m_length, axis, ref tempR);
            tempR[2] = height;

            // StartMove returns the index of the first queued motion, which ExecuteQueue needs at
            // the end.
            StartMove(tempR, ref firstMotionIndex);
            // The start point is then lowered to the touch level for the probing move.
            tempR[2] = zRotation;

            // the search will then proceed by moving down.....
            R.CopyTo(backR, 0);
            // The limit point lies dd from the centre against w, at the same axial position as the
            // start.
            NCMath.delta(R, -dd, w, ref backR);
            NCMath.delta(backR, -0.5 * m_length, axis, ref backR);
            backR[2] = zRotation;


            // create the noraml probe request and a limiter....
            CreatePrehitMeasureRequest(tempR, backR, false, "", "");

            // actually create the move request
            // these are relative coordinates - the move requests do what we need them to do but
            // create a negative 
            NCMath.delta(tempR, m_length, axis, ref tempR);
            // Both points shift by the full m_length along the axis, so the second touch on the
            // first face sits half m_length ahead of the centre and the two touches are m_length
            // apart.
            NCMath.delta(backR, m_length, axis, ref backR);
            MoveToPrehitAndMeasure(tempR, backR, ref wIndex, ref endIndex, false);

            // execute trailing edge measurement.............

            if (m_localClearancePlane == false)
            {
                // if we do not have a local clearance plane, then define 2 move requests
                CreateMoveRequest(tempR, "", "");
                // Without a local clearance plane the probe retracts straight up from the second
                // touch to the clearance height before crossing the web.
                tempR[2] = height;
                CreateMoveRequest(tempR, "", "");
            }

            // compose the next move request and send it. 
            // we move up and past the next edge
            NCMath.delta(R, -(0.5 * searchWidth + m_motion.m_prehit + tipRadius), w, ref tempR);

            // The second face is approached from the other side of the centre, at m_length2 along
            // the axis, at clearance height.
            NCMath.delta(tempR, m_length2, axis, ref tempR);
            tempR[2] = height;
            if (m_localClearancePlane == false)
            {
                CreateMoveRequest(tempR, "", "");
            }
            // move to the limit...
            tempR[2] = zRotation;

            // Its limit lies dd from the centre towards w, mirroring the first face.
            NCMath.delta(R, dd, w, ref backR);
            NCMath.delta(backR, m_length2, axis, ref backR);
            backR[2] = zRotation;


            MoveToPrehitAndMeasure(tempR, backR, ref wIndex, ref endIndex, false);

            //clear the clearance plane
            tempR[2] = height;
            // The final retract to clearance height closes the motion block and supplies the last
            // index.
            EndMove(tempR, ref lastMotionIndex);

            // Reset so Compute will compute when this cycle's points come back.
            m_currentLearnPoint = -1;
            if (suspendAfter == true)
            {
                // With a suspend, the suspend request becomes the last index of the executed
                // range.
                lastMotionIndex = CreateSuspendRequest();
            }
            ExecuteQueue(firstMotionIndex, lastMotionIndex, CommandStatus.Pending, true);

            return true;
        }
        /// <summary>
        /// Execution always builds the queue in classic mode and without finding; the learn offset
        /// is refreshed only when a suspend is requested.
        /// </summary>
        public override bool Execute(bool suspend)
        {
            if (suspend == true)
            {
                GetLearnOffset();
            }

            // setting the measurement mode -> the correct value - so that the ExecuteQueue will do the correct mode

            m_measMode = MeasurementMode.CLASSIC_MODE;


            // build the execution queue
            return (BuildExecutionQueue(suspend, false));
        }

        // methods that determine the way a measurement is used in a first article check
        public override bool IsFeature()
        {
            return true;
        }

        public override Command Clone()
        {
            // A fresh command of the same type is created through the programs manager and
            // receives base data, nominals, report and common properties; measured values are
            // copied only if the command has run.
            CommandFeature retVal = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;
            // clone the base class
            CloneCommand(retVal);

            retVal.IDOD = IDOD;
            // set the nominals
            retVal.NominalMeasurePoint = NominalMeasurePoint;
            retVal.NominalWidth = NominalWidth;
            retVal.NominalDirection = NominalDirection;
            CommandWeb web = retVal as CommandWeb;
            if (web != null)
            {
                web.m_length = m_length;
                web.m_length2 = m_length2;
                web.m_widthVector = (double[])m_widthVector.Clone();
            }

            // set the actuals, if it has been executed.
            if (IsExecuted)
            {
                retVal.ActualMeasurePoint = ActualMeasurePoint;
                retVal.ActualWidth = ActualWidth;
                retVal.ActualDirection = ActualDirection;
            }
            retVal.CloneReport(m_report);
            CloneCommonProperties(retVal);
            return retVal;
        }

        // all the possible report calls...
        public override bool MeasuredUsableX()
        {
            return true;
        }
        public override bool MeasuredUsableY()
        {
            return true;
        }
        public override bool MeasuredUsableZ()
        {
            return true;
        }
        public override bool MeasuredUsableA()
        {
            return false;
        }
        public override bool MeasuredUsableB()
        {
            return false;
        }
        public override bool MeasuredUsableC()
        {
            return false;
        }
        public override bool DefinesPointInFace(MeasurementFace face)
        {
            return false;
        }
        public override bool DefinesLineInFace(MeasurementFace face)
        {
            // Faces are grouped by their integer value modulo 3; every face in the ALONG_Z group
            // defines a line, and no face defines a point.
            MeasurementFace Fuh = (MeasurementFace)((int)face % 3);
            if (MeasurementFace.ALONG_Z == Fuh)
                return true;
            return false;
        }

        // determine the report parameters
        protected override void BuildReportParameters()
        {
            // The base class fills its parameters first; then X, Y and Z are evaluated from the
            // report points, followed by width and the 2D direction angle.
            double[] n = NominalReportPoint;
            double[] a = ActualReportPoint;

            base.BuildReportParameters();

            EvaluationStruct s = m_report.getX();
            EvaluateParameter(ref s, n[0], a[0], true);
            s = m_report.getY();
            EvaluateParameter(ref s, n[1], a[1], true);
            s = m_report.getZ();
            EvaluateParameter(ref s, n[2], a[2], true);
            s = m_report.getWidth();
            EvaluateParameter(ref s, NominalWidth, ActualWidth, true);
            s = m_report.getAngle();
            EvaluateParameter(ref s, Nominal2DDirectionAngle, Actual2DDirectionAngle, true);
        }

        // methods that are called on save and load functions....
        // save the feature to an xxml file
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // After the common data, writes the nominal centre, direction, width vector, width,
            // both lengths and point count; Load reads the same element names.
            XmlElement e = null;

            // call the base class
            SaveCommons(xmlDoc, xmlParent);

            // the stored values
            e = xmlDoc.CreateElement("Center");
            xmlParent.AppendChild(e);
            XMLUtilities.AddAttribute(xmlDoc, e, "Nominal", m_nominal.Position, true, 3);
            // width = m_edgeWidth

            // the direction
            e = xmlDoc.CreateElement("Direction");
            xmlParent.AppendChild(e);
            XMLUtilities.AddAttribute(xmlDoc, e, "Vector", NominalDirection, true, 3);

            // the width
            CheckWidthVector();
            // The same width-vector check BuildExecutionQueue applies runs before the vector is
            // written.
            e = xmlDoc.CreateElement("WidthVector");
            xmlParent.AppendChild(e);
            XMLUtilities.AddAttribute(xmlDoc, e, "Vector", m_widthVector, true, 3);

            // the width
            e = xmlDoc.CreateElement("Width");
            xmlParent.AppendChild(e);
            XMLUtilities.AddAttribute(xmlDoc, e, "Width", m_nominal.Width, true);

            // the length and width
            e = xmlDoc.CreateElement("Length");
            xmlParent.AppendChild(e);
            XMLUtilities.AddAttribute(xmlDoc, e, "FirstSide", m_length, true);
            XMLUtilities.AddAttribute(xmlDoc, e, "SecondSide", m_length2, true);

            // the number of points
            e = xmlDoc.CreateElement("PointsToMeasure");
            xmlParent.AppendChild(e);
            XMLUtilities.AddAttribute(xmlDoc, e, "Value", PointsToMeasure, true);

            // The report block with enable flags and plus and minus tolerances for X, Y, Z, width
            // and angle is written only when the file version is above 0.
            if (ProgramsManager.FileVersion > 0)
            {
                e = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(e);

                XmlElement ce = xmlDoc.CreateElement("X");
                e.AppendChild(ce);
                XMLUtilities.AddAttribute(xmlDoc, ce, "Enabled", m_report.ReportAxis.ReportX, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "plusTol", m_report.getX().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "minTol", m_report.getX().m_minusTol, true);

                ce = xmlDoc.CreateElement("Y");
                e.AppendChild(ce);
                XMLUtilities.AddAttribute(xmlDoc, ce, "Enabled", m_report.ReportAxis.ReportY, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "plusTol", m_report.getY().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "minTol", m_report.getY().m_minusTol, true);

                ce = xmlDoc.CreateElement("Z");
                e.AppendChild(ce);
                XMLUtilities.AddAttribute(xmlDoc, ce, "Enabled", m_report.ReportAxis.ReportZ, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "plusTol", m_report.getZ().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "minTol", m_report.getZ().m_minusTol, true);

                ce = xmlDoc.CreateElement("Width");
                e.AppendChild(ce);
                XMLUtilities.AddAttribute(xmlDoc, ce, "Enabled", m_report.ReportAxis.ReportWIDTH, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "plusTol", m_report.getWidth().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "minTol", m_report.getWidth().m_minusTol, true);

                ce = xmlDoc.CreateElement("Angle");
                e.AppendChild(ce);
                XMLUtilities.AddAttribute(xmlDoc, ce, "Enabled", m_report.ReportAxis.ReportANGLE, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "plusTol", m_report.getAngle().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, ce, "minTol", m_report.getAngle().m_minusTol, true);
            }
        }

        // load the feature from an xmxl file
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double widthValue = 0;
            LoadCommons(xmlDoc, xmlParent);

            double[] checkVector = new double[3];
            // checkVector is read into for both centre and direction; each value is applied only
            // when its element is found, otherwise the current nominal stays.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref checkVector))
            {
                m_nominal.Position = checkVector;
            }

            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Direction", "Vector", ref checkVector))
            {
                NominalDirection = checkVector;
            }

            // Files above version 217 carry the width vector; older ones rebuild it from the
            // direction and m_thirdAxis, without the side-of-P3 sign correction LearnMeasure
            // applies.
            if (ProgramsManager.LoadedFileVersion > 217)
            {
                XMLUtilities.GetElementValue(xmlDoc, xmlParent, "WidthVector", "Vector", ref m_widthVector);
            }
            else
            {
                // otherwise use the default
                NCMath.cross(NominalDirection, m_thirdAxis, ref m_widthVector);
            }

            // The width keeps its current value when its element is absent; the lengths and point
            // count are read without such a check.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Width", "Width", out widthValue) == true)
            {
                m_nominal.Width = widthValue;
            }

            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Length", "FirstSide", out m_length);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Length", "SecondSide", out m_length2);



            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "Value", out m_numPointsToMeasure);

            LoadReportParameters(xmlDoc, xmlParent);

        }

        // output the method to create an xml file....
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            XmlElement nd;

            // The output is typed as a line command; centres and width are converted to inches,
            // while the angle and all tolerances are written as stored.
            nd = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", PCDObjectTypes.LINE_COMMAND);
            XMLUtilities.AddProperty(xmlDoc, nd, "ID", DisplayName);

            XMLUtilities.CreateElementXYZ(xmlDoc, nd, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
            XMLUtilities.CreateElementIJK(xmlDoc, nd, "TheoVector", m_nominal.Normal);
            XMLUtilities.CreateElementXYZ(xmlDoc, nd, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));

            if (MeasuredUsableX() == true)
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.X_COMMAND,
                                   "X", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]),
                                   m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            }

            if (MeasuredUsableY() == true)
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.Y_COMMAND,
                                   "Y", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]),
                                   m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);
            }

            if (MeasuredUsableZ() == true)
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.Z_COMMAND,
                                    "Z", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]),
                                    m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
            }

            // Angle and width rows are written unconditionally; X, Y and Z rows depend on the
            // MeasuredUsable checks, which all return true here.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ANGLE_COMMAND,
                                "Angle", DisplayName, Nominal2DDirectionAngle, Actual2DDirectionAngle,
                                m_report.getAngle().m_plusTol, m_report.getAngle().m_minusTol, DisplayName);

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.WIDTH_COMMAND,
                                "Width", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Width), GlobalUtility.ToInchUnit(m_actual.Width),
                                m_report.getWidth().m_plusTol, m_report.getWidth().m_minusTol, DisplayName);
        }

        public override bool NeedReported()
        {
            return true;
        }

        // override a few routines to provide I/O for the report parameters
        public override double Nominal2DDirectionAngle
        {
            get
            {
                // DetermineAxes runs first in both accessors so the angle is taken in the current
                // axes.
                DetermineAxes();
                return Convert2DVectorToAngle(m_nominal.Axis);
            }

            set
            {
                DetermineAxes();
                double[] tempAxis = new double[3];
                // Setting the angle replaces the nominal axis with the vector built from it.
                ConvertAngleTo2DVector(value, ref tempAxis);

                m_nominal.Axis = tempAxis;
            }
        }

    }
}
