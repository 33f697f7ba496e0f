/*
 * Sets the X and Y of a work offset from the centre of a bore. Learning takes a jogged centre and,
 * optionally, a second point on the bore wall. With one point the probe searches +X, -X, +Y and -Y
 * from the centre; with two it searches from the wall point toward the centre and then sideways in
 * both directions. Compute advances these steps one measurement at a time, then ComputeGeometry
 * fits a circle, compensates each point for the tip and fits again. The result becomes the
 * nominal, and BuildExecutionQueue queues a full four-point measurement whose circle feeds
 * UpdateWorkOffset2D. All learn searches run in a feature frame centred on the learned centre.
 */
using System;
using Utilities;
using Utilities.Kinematics;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using GlobalResource;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    public class CommandSetTwoAxesBoreWorkOffset : CommandBaseFeatureForNotInProgram
    {
        /// <summary>
        /// Search length for every learn search, copied from m_searchDistance in LearnMeasure.
        /// </summary>
        private double m_learnRadius;
        /// <summary>
        /// True when the operator taught a second point on the bore wall that differs from the
        /// centre.
        /// </summary>
        private bool m_bTwoLearnPoints;
        /// <summary>
        /// First learned point, raw; the feature frame is built on it.
        /// </summary>
        private double[] m_learnCenter = new double[3];
        /// <summary>
        /// Start of the learn searches in feature coordinates. It is reset to the origin, then X
        /// and Y are set from the midpoints of opposite hits.
        /// </summary>
        private double[] m_centerInFeatureCoord = new double[3];
        /// <summary>
        /// Second learned point in feature coordinates, with Z cleared.
        /// </summary>
        private double[] m_boreSidePointInFeature = new double[3];

        public CommandSetTwoAxesBoreWorkOffset(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            this.m_nominal = new FeatureCircle();
            this.m_actual = new FeatureCircle();
            this.m_commandType = ctype;
            // The final measurement takes four points on one level; BuildExecutionQueue refuses
            // fewer than three.
            this.m_numPointsToMeasure = 4;
            this.m_numPointsInBuffer = 0;
            this.m_pointsPerLevel = 4;
            this.m_numLevels = 1;
            this.m_currentLearnPoint = -1;
            this.m_totalLearnPoints = 0;
            this.m_learningMessages = new string[2];
            this.m_learnPointType = new LearnPointType[2];
            this.m_learningMessages[0] = StringRes.MSG_CIRCLE_BORE_POSITION_CENTER;
            this.m_learnPointType[0] = LearnPointType.Move;
            this.m_learningMessages[1] = StringRes.MSG_CIRCLE_BORE_WORK_OFFSET_EDGE_OR_EXECUTE;
            this.m_learnPointType[1] = LearnPointType.Move;
        }

        public override bool StartLearn()
        {
            base.StartLearn();
            m_totalLearnPoints = 2; // allow for two points within an inner circular pocket
            this.TriggerUI();
            return true;
        }

        public override bool ShowStartMeasureButton
        {
            get
            {
                // The measure button appears once at least one learn point has been taken.
                return m_currentLearnPoint >= 1;
            }
        }

        public override bool LearnMeasure()
        {
            m_bTwoLearnPoints = false;
            // A learn index of 2 means two positions were taught.
            if (m_currentLearnPoint == 2)
            {
                m_bTwoLearnPoints = true;
            }
            
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            // The first learned point is read before the counters are used again, because the
            // feature frame is built on it.
            this.m_pointBuffer.GetUncompedPoint(0, ref m_learnCenter);
            
            m_learnRadius = m_searchDistance;

            //Set the feature center.
            BuildFeatureTransform(m_learnCenter);
            // The centre is zeroed, so the learn searches start at the feature origin, which is
            // the learned centre.
            m_centerInFeatureCoord = new double[3];
            SetLearnClearancePlane();
            
            if (m_bTwoLearnPoints)
            {
                double[] second = new double[3];
                this.m_pointBuffer.GetUncompedPoint(1, ref second);
                // A second point equal to the centre counts as no second point, and the
                // four-direction search is used instead.
                if (NCMath.arrayEquals(second, m_learnCenter))
                {
                    m_bTwoLearnPoints = false;
                    Learn(1);
                }
                else
                {
                    //update the bore side point in feature coordinates.
                    this.PartToFeature(true, second, ref this.m_boreSidePointInFeature);
                    // Z is cleared so the direction toward the centre stays in the measuring
                    // plane.
                    m_boreSidePointInFeature[2] = 0;                   
                    Learn(6);
                }
            }
            else
            {
                Learn(1);
            }

            this.TriggerUI();
            return true;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            CommandTestFailure fstatus = base.TestParameters(stage);
            if (fstatus != CommandTestFailure.OK)
            {
                return fstatus;
            }
            //check distances
            if (m_searchDistance <= 0.0)
            {
                return CommandTestFailure.BadSearchDistance;
            }
            else if (m_motion.m_prehit <= 0.0)
            {
                return CommandTestFailure.BadPrehit;
            }

            return CommandTestFailure.OK;
        }

        public override bool Learn(int step)
        {
            // The step is stored so Compute knows which search finished when its point comes back.
            this.m_learningStep = step;			
            // Executing status tells Compute that a learn pass is running, so a good fit is copied
            // to the nominal.
            this.m_status = CommandStatus.Learning;
            double[] start = new double[3];
            double[] end = new double[3];
            double[] hitPoint = new double[3];
            double[] firstUnitVector = new double[3];
            int id = 0;
            int id1 = 0;
            double[] centerPos = new double[3];
            
            switch (step)
            {
                case 1:
                    {
                        //search in X to get width in x
                        firstUnitVector[0] = 1.0;
                        firstUnitVector[1] = 0.0;
                        firstUnitVector[2] = 0.0;
                        //Initial searching.
                        NCMath.delta(m_centerInFeatureCoord, m_learnRadius, firstUnitVector, ref hitPoint);
                        // Step 1 searches m_learnRadius along +X from the centre; a radius of 25
                        // gives a target of (25,0,0).
                        id = id1 = CreatePrehitMeasureRequest(m_centerInFeatureCoord, hitPoint, false, "", "");
                        ExecuteQueue(id, id1, this.m_status, true);

                        break;
                    }
                case 2:
                    {
                        //search in -X to get width in -X...to find center in x later
                        firstUnitVector[0] = -1.0;
                        firstUnitVector[1] = 0.0;
                        firstUnitVector[2] = 0.0;
                        //Initial searching.
                        NCMath.delta(m_centerInFeatureCoord, m_learnRadius, firstUnitVector, ref hitPoint);
                        id = id1 = CreatePrehitMeasureRequest(m_centerInFeatureCoord, hitPoint, false, "", "");
                        ExecuteQueue(id, id1, this.m_status, false);
                        break;
                    }
                case 3:
                    {
                        //search in Y to get width in Y..to find center in y later
                        //Get center in X.
                        this.m_pointBuffer.GetUncompedPoint(0, ref start);
                        this.m_pointBuffer.GetUncompedPoint(1, ref end);
                        // The X centre is the midpoint of the +X and -X hits: hits at 12 and -8
                        // give 2, so the Y searches start on the bore's X centre.
                        m_centerInFeatureCoord[0] = (end[0] + start[0]) * 0.5;
                        firstUnitVector[0] = 0.0;
                        firstUnitVector[1] = 1.0;
                        firstUnitVector[2] = 0.0;

                        NCMath.delta(m_centerInFeatureCoord, m_learnRadius, firstUnitVector, ref hitPoint);
                        id = id1 = CreatePrehitMeasureRequest(m_centerInFeatureCoord, hitPoint, false, "", "");
                        ExecuteQueue(id, id1, this.m_status, false);
                        break;
                    }
                case 4:
                    {
                        //search in -Y to get width in -Y...to find center in y later
                        firstUnitVector[0] = 0.0;
                        firstUnitVector[1] = -1.0;
                        firstUnitVector[2] = 0.0;
                        NCMath.delta(m_centerInFeatureCoord, m_learnRadius, firstUnitVector, ref hitPoint);
                        id = id1 = CreatePrehitMeasureRequest(m_centerInFeatureCoord, hitPoint, false, "", "");
                        ExecuteQueue(id, id1, this.m_status, false);
                        break;
                    }
                case 6:
                    {
                        // The buffer is cleared so only the three wall-point searches are fitted.
                        this.m_numPointsInBuffer = 0;
                        this.m_pointBuffer.Reset();
                        // User has defined two points on an inner pocket.
                        // Search from the pocket side point toward the pocket center

                        centerPos[0] = centerPos[1] = centerPos[2] = 0.0;
                        double[] direction = new double[3];
                        // The direction runs from the wall point to the origin and is normalised,
                        // and the target lies m_learnRadius along it. Wall point (10,0) with
                        // radius 5 gives a target of (5,0).
                        NCMath.vminus(3, centerPos, m_boreSidePointInFeature, ref direction);

                        NCMath.normalize(3, ref direction);
                        firstUnitVector[0] = m_boreSidePointInFeature[0] + m_learnRadius * direction[0];
                        firstUnitVector[1] = m_boreSidePointInFeature[1] + m_learnRadius * direction[1];
                        firstUnitVector[2] = 0.0;

                        id = CreatePrehitMeasureRequest(m_boreSidePointInFeature, firstUnitVector, false, "", "");
                        m_executeManager.Execute(id, id);
                        break;
                    }
                case 7:
                    {
                        centerPos[0] = centerPos[1] = centerPos[2] = 0.0;
                        double[] direction = new double[3];
                        NCMath.vminus(3, centerPos, m_boreSidePointInFeature, ref direction);
                        double[] ccw_first_vector = new double[3];
                        NCMath.normalize(3, ref direction);

                        // The sideways direction is the cross product of the inward direction with
                        // feature Z, normalised; the target is m_learnRadius along it from the
                        // wall point.
                        NCMath.cross(direction, new double[3] { 0.0, 0.0, 1.0 }, ref ccw_first_vector);
                        NCMath.normalize(3, ref ccw_first_vector);
                        firstUnitVector[0] = m_boreSidePointInFeature[0] + m_learnRadius * ccw_first_vector[0];
                        firstUnitVector[1] = m_boreSidePointInFeature[1] + m_learnRadius * ccw_first_vector[1];
                        firstUnitVector[2] = 0.0;

                        id = CreatePrehitMeasureRequest(m_boreSidePointInFeature, firstUnitVector, false, "", "");
                        m_executeManager.Execute(id, id);
                        break;
                    }
                case 8:
                    {
                        centerPos[0] = centerPos[1] = centerPos[2] = 0.0;
                        double[] direction = new double[3];
                        NCMath.vminus(3, centerPos, m_boreSidePointInFeature, ref direction);
                        double[] cw_first_vector = new double[3];
                        NCMath.normalize(3, ref direction);

                        NCMath.cross(direction, new double[3] { 0.0, 0.0, 1.0 }, ref cw_first_vector);
                        NCMath.normalize(3, ref cw_first_vector);
                        // This uses the same sideways vector as step 7 but subtracts it, so the
                        // search goes the opposite way.
                        firstUnitVector[0] = m_boreSidePointInFeature[0] - m_learnRadius * cw_first_vector[0];
                        firstUnitVector[1] = m_boreSidePointInFeature[1] - m_learnRadius * cw_first_vector[1];
                        firstUnitVector[2] = 0.0;

                        id = CreatePrehitMeasureRequest(m_boreSidePointInFeature, firstUnitVector, false, "", "");
                        m_executeManager.Execute(id, id);
                        break;
                    }
                case 98:
                    {
                        // Nothing is queued here; reaching this step tells Compute that the three
                        // wall-point hits are ready to fit.
                        break;
                    }
                case 99:
                    {
                        this.m_pointBuffer.GetUncompedPoint(2, ref start);
                        this.m_pointBuffer.GetUncompedPoint(3, ref end);
                        // The Y centre is the midpoint of the +Y and -Y hits, and the probe then
                        // moves to the centre it found.
                        m_centerInFeatureCoord[1] = (end[1] + start[1]) * 0.5;
                        id = id1 = CreateMoveRequest(m_centerInFeatureCoord, "", "");// move to y offset likewise in minus side
                      
                        //Do not go back to default position(Center)
                        ExecuteQueue(id, id1, this.m_status, false);
                        break;
                    }
                case 5:
                    {
                        break; /* finished*/
                    }
            }
             
            return true;
        }
       
        public override bool Compute(bool learning)
        {
            
            // A non-negative learn index means points are still being taught, so nothing is
            // computed.
            if (m_currentLearnPoint >= 0)
            {
                return true;  // continue measuring
            }

            if (m_numPointsInBuffer < 1)
            {
                // With an empty buffer there is nothing to fit.
                return false;
            }

            if (learning)
            {
                // Each finished learn search starts the next one: 1, 2, 3, 4, 99 for one learned
                // point, and 6, 7, 8, 98 for two.
                switch (m_learningStep)
                {
                    case 1:
                        {
                            Learn(2);
                            break;
                        }
                    case 2:
                        {
                            Learn(3);
                            break;
                        }
                    case 3:
                        {
                            Learn(4);
                            break;
                        }
                    case 4:
                        {
                            Learn(99);
                            break;
                        }
                    case 6:
                        {
                            Learn(7);
                            break;
                        }
                    case 7:
                        {
                            Learn(8);
                            break;
                        }
                    case 8:
                        {
                            Learn(98);
                            break;
                        }
                }

                // Learn has already updated m_learningStep, so only the closing steps 98 and 99 go
                // on to fit the circle; the others wait for their next point.
                if (m_learningStep != 98 && m_learningStep != 99)
                {
                    return true;
                }
            }

            bool retVal = ComputeGeometry(learning);
            // In a learn pass a good fit becomes the nominal, and the full measurement queue is
            // built.
            if(m_status == CommandStatus.Learning)
            {
                if (!retVal)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    CopyLearnedToNominal();
                    m_status = CommandStatus.Done;
                    BuildExecutionQueue(true, false); // not from finding - requires own execution
                }
            }
            else
            {
                if (!retVal)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    // After a measuring pass in Fast mode the result is copied to the nominal and
                    // the queue rebuilt; the computed result is then marked done.
                    if (m_measMode == MeasurementMode.Fast)
                    {
                        CopyLearnedToNominal();
                        m_status = CommandStatus.Done;
                        BuildExecutionQueue(true, false); // not from finding - requires own execution
                    }
                    
                    m_status = CommandStatus.Done;
                }
            }
            // The buffer is cleared whether or not the fit succeeded; the fit result is what is
            // returned.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            return retVal; // command succeeded
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding) // no suspend, for touchoffs
        {
            if (suspendAfter)
            {
                InitializeLastPosition();
            }
           
            // compute normalized direction vectors, figure half way, set nominal center and radius
            this.m_isMeasured = false;
            this.m_numPointsInBuffer = 0;
            this.m_pointBuffer.Reset();
            // The clearance height is checked only when not called from finding.
            if (!finding && !ClearanceHeightOkay(false))
            {
                return false;
            }

            //Walk it off the surface to find the center of the hole		
            double dangerDistance = (double)(m_tip.Radius_Measured);  
            // An ID smaller than 1.2 tip radii is refused. With a tip radius of 1.0 the bore
            // radius must be at least 1.2.
            if ((this.m_nominal.Radius < 1.2 * dangerDistance) && (this.m_IDOD == DiameterType.ID))
            {
                return false;  						// design feature is too small for the tip'
            }

            // check for minimum circle size
            if (this.m_numPointsToMeasure < 3)
            {
                // A circle needs at least three points.
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }

            //set the part transform so that its normal along the Z direction.
            SetPartTransform();

            //Set the feature transform.
            BuildFeatureTransform(this.m_nominal.Position);

            return this.BuildExecutionQueueBore(suspendAfter, finding);
        }


        protected bool BuildExecutionQueueBore(bool suspendAfter, bool finding)
        {
            int id = 0;
            int id1 = 0;

            double dangerDistance = (double)(m_tip.Radius_Measured); //assume that we can measure without hitting side
            double[] nomPoint = new double[3];
            // The nominal measure point is converted to feature coordinates, then raised by
            // m_MeasurementHeight along feature Z.
            PartToFeature(true, this.NominalMeasurePoint, ref nomPoint);



            // get the offset from the target
            double[] thirdAxisUnit = new double[] { 0.0, 0.0, 1.0 };

            NCMath.delta(nomPoint, this.m_MeasurementHeight, thirdAxisUnit, ref nomPoint);


            // All points are measured on one level around that raised point, with the tip radius
            // as the danger distance.
            MeasureOneLevelBore(nomPoint, this.m_numPointsToMeasure, dangerDistance, 0, ref id, ref id1, false, finding, this.m_featureTransform);


            // A learn index of -1 makes Compute treat the returned points as a measurement.
            m_currentLearnPoint = -1; // start measuring position, this is the cad position in feature coords

            if (suspendAfter)
            {
                // With suspendAfter set, the queue ends with a suspend request.
                id1 = CreateSuspendRequest();
            }

            ExecuteQueue(id, id1, CommandStatus.Measuring, true); // finished after measurement
            return true;
        }
        public override void CopyLearnedToNominal()
        {
            // The nominal takes snapped values of the measured position, diameter and normal.
            this.m_nominal.Position = getSnapValue(m_actual.Position);
            this.m_nominal.Diameter = getSnapValue(m_actual.Diameter);
            this.m_nominal.Normal = getSnapVectorValue(this.m_actual.Normal);
        }

        public override bool ComputeGeometry(bool learning)
        {
            double[] normals = new double[3];
            double[] errors = new double[3];
            double centerX;
            double centerY;
            double radius;
            double formError;
            int status;
            int i = 0;

            // The first fit uses only the raw X and Y values, to find a centre for the
            // compensation directions.
            this.m_pointBuffer.TransferBuffer2D(false, 0, 1, 2); // 2D circle calc uses x,y only
            status = NCLiteCore.MathRoutines.NCMath.FitCircle(out centerX, out centerY, out radius, out formError);
            if (status != 0)
            {
                AddError(ErrorLevel.Fatal, FailureReason.MathError);
                return false;
            }
            System.Console.WriteLine("First Circle Fit " + centerX.ToString() + " " + centerY.ToString());


            

            // Each point is compensated along its in-plane normal: toward the fitted centre for an
            // ID, away from it for an OD. Example: an ID with centre (0,0) and point (10,0) gives
            // normal (-1,0,0).
            for (i = 0; i < this.m_numPointsInBuffer; i++)
            {
                m_pointBuffer.GetUncompedPoint(i, ref errors);
                if (this.m_IDOD == DiameterType.ID)
                {
                    //Get a normal in the measuring plane.
                    normals[0] = centerX - errors[0];
                    normals[1] = centerY - errors[1];
                }
                else
                {
                    normals[0] = errors[0] - centerX;
                    normals[1] = errors[1] - centerY;
                }
                normals[2] = 0.0;
                NCMath.normalize(3, ref normals);
                m_pointBuffer.CompensatePoint(i, normals);
            }

            // The second fit uses the compensated points and gives the centre, radius and form
            // error that are kept.
            this.m_pointBuffer.TransferBuffer2D(true, 0, 1, 2);
            status = NCLiteCore.MathRoutines.NCMath.FitCircle(out centerX, out centerY, out radius, out formError);
            if (status != 0)
            {
                AddError(ErrorLevel.Fatal, FailureReason.MathError);
                return false;
            }

            errors[0] = centerX;
            errors[1] = centerY;
            errors[2] = 0.0;
            normals = new double[] { 0.0, 0.0, 1.0 };
            FeatureToPart(false, normals, ref normals);
            // The fitted centre is converted from feature to part coordinates before it is stored.
            FeatureToPart(true, errors, ref errors);
            this.m_actual.Position = errors;
            this.m_actual.Radius = radius;
            this.m_actual.Normal = GetProbeVectorInPartCoordinates();
            this.m_formError = formError;
                       

            this.m_numPointsMeasured = this.m_numPointsInBuffer;
            // Only a measuring pass marks the feature as measured.
            if (!learning)
            {
                this.m_isMeasured = true;
            }

            return true;
        }

		public override bool UpdateWorkOffset(string gName, double[] wof)
		{
            return UpdateWorkOffset2D(gName, wof);
	    }

        public override string ExecuteMessage
        {
            get { return StringRes.MSG_EXECUTING; }
        }

        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }
    }

}
