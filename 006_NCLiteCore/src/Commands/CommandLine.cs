/*
 * Measures a straight edge. The first two probed points give the nominal line: its position, its
 * in-plane direction and its length. A third positioned point, or the probe vector in manual mode,
 * chooses which side of the line is probed. BuildExecutionQueue turns the nominal line into evenly
 * spaced probe moves. Compute and ComputeGeometry then fit a line to the returned points,
 * compensate them for the tip and fit again, giving the actual position, axis and straightness.
 * Learning sets m_currentLearnPoint, m_measureToRight and m_learnExecuting, and later measuring
 * and status handling read these shared fields.
 */
using System;
using Utilities;

namespace NCLiteCore.Commands
{
	/// <summary>
	/// Line feature command. It stores nominal and actual geometry in FeatureLine objects, and its
	/// angle properties always work in the feature frame built around the nominal position.
	/// </summary>
	public class CommandLine : CommandFeature
	{
        /// <summary>
        /// Set only by LearnMeasure, Clone or Load. When true, the compensation vector in
        /// ComputeGeometry and the approach direction in BuildExecutionQueue are both negated, so
        /// the probe works on the other side of the line.
        /// </summary>
        protected bool m_measureToRight;
        public bool MeasureToRight
        {
            get { return m_measureToRight; }
            set { m_measureToRight = value; }
        }
        /// <summary>
        /// True from LearnMeasure until Compute finishes a pass that does not continue into an
        /// inspect run. While it is true, Compute's final status override is skipped.
        /// </summary>
        protected bool m_learnExecuting = false;
        /// <summary>
        /// False only between a non-manual StartLearn and the next LearnMeasure or
        /// BuildExecutionQueue. Compute forces DONE only when this is true and no learn run is
        /// executing.
        /// </summary>
        protected bool m_setStatusDone = true;
        /// <summary>
        /// The ctype argument becomes m_commandType, while the category and created types are
        /// fixed. The learning prompts depend on Core.ManualPoints(): two measured points in manual
        /// mode, otherwise three positioned points, where the third gives the side to probe.
        /// </summary>
        public CommandLine(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject  tip)
			: base(ref executeManager, commandID, tip)
		{
            m_categoryType = CommandType.PCD_Category_Line;
            m_createdType = CommandType.CMD_TYPE_MEASUREMENT;
            m_nominal = new Features.FeatureLine();
            m_actual = new Features.FeatureLine();
            m_commandType = ctype;
            m_formErrorName = GlobalResource.StringRes.FORM_Straightness;
            // Two is the minimum that TestParameters and BuildExecutionQueue accept.
            // BuildExecutionQueue divides the line length by (points - 1), so one point would
            // divide by zero.
            m_numPointsToMeasure = 2;
            m_pointsPerLevel = 2;
            m_numLevels = 1;
			// -1 means no learn is in progress. Compute returns early whenever this is 0 or more.
			m_currentLearnPoint		= -1;
			m_totalLearnPoints		= 0;
            if (Core.ManualPoints())
            {
                m_learningMessages = new string[2];
                m_learnPointType = new LearnPointType[2];
                m_learningMessages[0] = GlobalResource.StringRes.MSG_LINE_MEASURE_FIRST;
                m_learningMessages[1] = GlobalResource.StringRes.MSG_LINE_MEASURE_SECOND;
                m_learnPointType[0] = LearnPointType.Probe;
                m_learnPointType[1] = LearnPointType.Probe;
            }
            else
            {
                m_learningMessages = new string[3];
                m_learnPointType = new LearnPointType[3];
                m_learningMessages[0] = GlobalResource.StringRes.MSG_LINE_POSITION_FIRST;
                m_learningMessages[1] = GlobalResource.StringRes.MSG_LINE_POSITION_SECOND;
                m_learningMessages[2] = GlobalResource.StringRes.MSG_LINE_POSITION_DIRECTION;
                m_learnPointType[0] = LearnPointType.POINT;
                m_learnPointType[1] = LearnPointType.POINT;
                m_learnPointType[2] = LearnPointType.POINT;                
            }

            

            return;
		}


		#region Learn
        /// <summary>
        /// Starts collecting learn points. Later, LearnMeasure reads the points from m_pointBuffer
        /// at indices 0, 1 and (if not manual) 2.
        /// </summary>
        public override bool StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn();
            m_currentLearnPoint     = 0;
            if (Core.ManualPoints())
            {
                m_totalLearnPoints = 2;
            }
            else
            {
                m_totalLearnPoints = 3;                
            }

            // Builds the feature transform around a zero origin, so the feature frame has no
            // offset while the raw learn points are collected.
            double[] zero = new double[3];
            BuildFeatureTransform(zero);

            if (m_manualPoints)
            {
                // The manual measure request is queued and run at once, using the returned index
                // as both the start and the end of execution.
                int ls = this.CreateManualMeasureRequest(false);
                m_executeManager.Execute(ls, ls);                
            }
            else
            {
                m_setStatusDone = false;
            }
            
            TriggerUI();
            return true;
        }


        /// <summary>
        /// Turns the learned points into the nominal line, then queues the first measuring pass. It
        /// returns false, with no queue built, if the clearance check fails.
        /// </summary>
        public override bool LearnMeasure()
        {
            // Clears the learn counters so that the next Compute call no longer returns early.
            m_currentLearnPoint = -1;
            m_totalLearnPoints  = 0;
            m_setStatusDone = true;
            double[] normalDir  = new double[3];
            double[] measure    = new double[3];
            double[] feelDir    = new double[3];

            m_pointBuffer.GetUncompedPoint(0, ref m_firstPoint);
            m_pointBuffer.GetUncompedPoint(1, ref m_secondPoint);
            m_learnExecuting = true;
            // We want to save the learnt measure points in part coordinates
            // Compute direction
            if (!ClearanceHeightOkay(true))
            {
                return false;
            }

            // The side to probe comes from the probe vector stored with point 0 in manual mode.
            // Otherwise it is the difference between the second and third positioned points.
            if (Core.ManualPoints())
            {                
                m_pointBuffer.GetVector(0, ref feelDir);
            }
            else
            {
                double[] thirdPt = new double[3];
                m_pointBuffer.GetUncompedPoint(2, ref thirdPt);
                NCLiteCore.MathRoutines.NCMath.vminus(3, m_secondPoint, thirdPt, ref feelDir);
            }

            // Z is zeroed before normalizing, so the nominal axis always lies in the XY plane of
            // the feature frame.
            NCLiteCore.MathRoutines.NCMath.vminus(3, m_firstPoint, m_secondPoint, ref normalDir);
            normalDir[2] = 0.0;
            NCLiteCore.MathRoutines.NCMath.normalize(3, ref normalDir);
            // In-plane length of the learned line, for example 50 for points (0,0) and (30,40).
            // BuildExecutionQueue spaces the probe points over this length.
            m_length = NCLiteCore.MathRoutines.NCMath.PointPointDistance2D(2, m_firstPoint, m_secondPoint);
            
            // comp vector based upon which side tip goes
            NCLiteCore.MathRoutines.NCMath.cross(normalDir, m_thirdAxis, ref measure);
            
            // The cross product gives the in-plane perpendicular to the line. Example with
            // m_thirdAxis = +Z and a line along +X: cross gives -Y. If the probe pointed toward
            // +Y, the dot product is negative, the vector is flipped to +Y and the side is marked
            // as right.
            if (NCLiteCore.MathRoutines.NCMath.dot(3, measure, feelDir) < 0.0)
            {	// Measuring to the right of the line
                NCLiteCore.MathRoutines.NCMath.dscale(3, -1.0, ref measure);
                m_measureToRight = true;
            }
            else
            {
                m_measureToRight = false;
            }

            // Only point 0 is compensated here. Its compensated position becomes the nominal start
            // of the line.
            m_pointBuffer.CompensatePoint(0, measure);
            m_pointBuffer.GetCompedPoint(0, ref m_firstPoint);

            // As throughout this class, the boolean is true for positions and false for
            // directions.
            this.FeatureToPart(true, m_firstPoint, ref m_firstPoint);
            m_nominal.Position = m_firstPoint;
            FeatureToPart(false, normalDir, ref normalDir);
            m_nominal.Axis = normalDir;
 
            // This must run before BuildExecutionQueue, because the clearance plane set here feeds
            // the queue's clearance checks.
            SetLearnClearancePlane();
            bool suspend = true;
            // Inspect mode runs the pass without suspending afterwards; other modes suspend when
            // the pass ends.
            if (m_measMode == MeasurementMode.INSPECT)
            {
                suspend = false;
            }
            // With positioned points, the first pass is a two-point finding pass. Manual points
            // already lie on the edge, so no search is needed.
            bool bFindFirst = true;
            if (Core.ManualPoints())
            {
                bFindFirst = false;
            }
            m_learningStep = 1;
            BuildExecutionQueue(suspend, bFindFirst);
            m_status = CommandStatus.Measuring;
            TriggerUI();
            return true;
        }
        #endregion

		#region Measure methods


       /// <summary>
       /// Checks the learned points and then the prehit and clearance settings. The first failure
       /// found is returned.
       /// </summary>
       public override CommandTestFailure TestParameters(CommandTestStage stage)
       {
           if (m_numPointsToMeasure < 2) return  CommandTestFailure.NotEnoughPoints;
           if (stage == CommandTestStage.CMD_INITIAL)
           {
               double[] pt1 = new double[3];
               double[] pt2 = new double[3];
               double[] pt3 = new double[3];
               double[] dir = new double[3];
               double length = 0.0;
               double dist = 100.0;
               m_pointBuffer.GetUncompedPoint(0, ref pt1);
               m_pointBuffer.GetUncompedPoint(1, ref pt2);
               NCLiteCore.MathRoutines.NCMath.vminus(3, pt1, pt2, ref dir);
               // Only the in-plane separation counts. For example, points 0.4 apart in XY fail
               // even if they differ in Z.
               dir[2] = 0.0;
               length = NCLiteCore.MathRoutines.NCMath.normalize(3, ref dir);
               if (!Core.ManualPoints())
               {
                   m_pointBuffer.GetUncompedPoint(2, ref pt3);
                   pt3[2] = 0.0;
                   // The distance of the third point from the line through the first two. pt2 is
                   // overwritten with the foot point, but it is not used again. In manual mode
                   // dist stays at 100, so the second check always passes.
                   dist = NCLiteCore.MathRoutines.NCMath.PointLineDistance2D(2, pt1, dir, pt3, ref pt2);
               }

               if (length <= 0.5)
               {
                   return CommandTestFailure.STRAIGHTNESS_POINTS_TOO_CLOSE;
               }
               if (dist <= 0.5)
               {
                   return CommandTestFailure.STRAIGHTNESS_POINTS_MUST_BE_MOVED;
               }
           }

           // The prehit and clearance tests run at every stage, not only the initial one.
           CommandTestFailure failure = TestPrehit();
           if (failure != CommandTestFailure.OK)
           {
               return failure;
           }

           failure = TestClearancePlane(stage);
               
           return failure;
       }



        /// <summary>
        /// Height of the nominal point along the tip normal, expressed in part coordinates, plus
        /// the tip diameter and the prehit. Example: a projection of 10, a diameter of 6 and a
        /// prehit of 2 give 18.
        /// </summary>
        public override double GetSafeHeight()
        {
            double[] feel = m_tip.NormalVector;
            this.MachineToPart(false, feel, ref feel);
            double height;
            height = NCLiteCore.MathRoutines.NCMath.dot(3, feel, this.NominalMeasurePoint);
            height += m_tip.Diameter_Measured + m_motion.m_prehit;
            return height;
        }
        /// <summary>
        /// Computes the same height as GetSafeHeight. It passes when no clearance plane is in use,
        /// and fails when the height exceeds the plane height. Example: 18 against a plane at 15
        /// sets PROBLEM_NOT_MEASURED and logs an error.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning)
        {
            if (!m_useClearancePlane)
            {
                return true;
            }
            double[] feel = m_tip.NormalVector;
            this.MachineToPart(false, feel, ref feel);
            double height;
            height = NCLiteCore.MathRoutines.NCMath.dot(3, feel, this.NominalMeasurePoint);
            height += m_tip.Diameter_Measured + m_motion.m_prehit;
            Features.FeaturePlane pln = new Features.FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref pln);
            if (height > pln.Height)
            {
                m_status = CommandStatus.Failure;
                AddError(ErrorLevel.ERROR_OPERATIONABORTED, FailureReason.BadClearanceHeight);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the clearance plane from the programs manager. If that plane is not in use, a
        /// plane is made at three prehit distances above the nominal point along the tip normal,
        /// with axis K. Example: a height of 10 and a prehit of 2 give 16.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            // Use prehit distance
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            if (m_clearancePlane.ClearancePlaneUse == false)
            {
                double[] feel = m_tip.NormalVector;
                this.MachineToPart(false, feel, ref feel);
                double height;
                height = NCLiteCore.MathRoutines.NCMath.dot(3, feel, this.NominalMeasurePoint);
                m_clearancePlane.Height = height + 3 * m_motion.m_prehit;
                m_clearAxis = MachineAxesEnum.AXIS_K;
            }
            // Always enabled afterwards, so later ClearanceHeightOkay calls do perform the
            // comparison.
            m_useClearancePlane = true;
        }

        #endregion Measure methods
        #region Clone


        /// <summary>
        /// Creates a new command of the same type through the programs manager, then copies the
        /// common, line-specific, report and common properties onto it.
        /// </summary>
        public override Command Clone()
        {
            CommandFeature lClone = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;
            CommandLine lSence = (CommandLine)lClone;
            CloneCommand(lClone);
            lSence.MeasureToRight = MeasureToRight;
            lClone.NominalNormal = NominalNormal;
            lClone.Nominal2DDirectionAngle = Nominal2DDirectionAngle;
            lClone.NominalMeasurePoint = NominalMeasurePoint;
            lClone.PatternLength = PatternLength;
            // Actual values are copied only from an executed command, so an unexecuted clone keeps
            // its default actuals.
            if (IsExecuted)
            {
                lClone.ActualNormal = ActualNormal;
                lClone.Actual2DDirectionAngle = Actual2DDirectionAngle;
                lClone.ActualMeasurePoint = ActualMeasurePoint;
            }
            lClone.CloneReport(m_report);
            // Call Common Properties clone
            CloneCommonProperties(lClone);

            
            return lClone;
        }




        #endregion Clone


		#region Learn-Measure
		
		/// <summary>
		/// Learning is done in StartLearn and LearnMeasure, so each step only reports success.
		/// </summary>
		public override bool Learn(int step)
        {
            return true;
		}

        /// <summary>
        /// Fits a line twice. The first fit on the raw points gives the direction that decides the
        /// compensation side. Each point is then compensated, and a second fit gives the actual
        /// axis, position and form error. It returns false when either fit reports an error.
        /// </summary>
        public  override bool ComputeGeometry(bool learning)
        {
            // Loads buffer points into the fitting routine using components 0, 1 and 2. The flag
            // is false here and true after compensation.
            m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);
            double A, B, C, test, norm;
            if (NCLiteCore.MathRoutines.NCMath.FitLine(out A, out B, out C, out norm, out test) != 0)
            {
                AddError(ErrorLevel.ERROR_OPERATIONABORTED, FailureReason.MathError);
                return false;
            }

            double[] vector = new double[3];
            double[] feature = new double[3];
            double[] other = new double[3];
            // The fit returns a point on the line as (A, B) and its direction as (C, norm).
            vector[0] = C;
            vector[1] = norm;
            vector[2] = 0.0;

            NCLiteCore.MathRoutines.NCMath.normalize(3, ref vector);
            double[] nrmlDir = new double[3];
            nrmlDir = m_nominal.Axis;
            PartToFeature(false, nrmlDir, ref nrmlDir);
            // Orients the fitted direction to agree with the nominal axis, so that a reversed fit
            // does not report an angle error near 180 degrees.
            if (NCLiteCore.MathRoutines.NCMath.dot(3, vector, nrmlDir) < 0.0)
            {
                NCLiteCore.MathRoutines.NCMath.dscale(3, -1.0, ref vector);
            }

            // Compensate
            double[] offset = this.GetThirdAxisInFeatureCoord();
            NCLiteCore.MathRoutines.NCMath.cross(vector, offset, ref feature);

            // Negating for right-side probing makes the compensation agree with the side chosen
            // during learning.
            if (m_measureToRight)
            {
                NCLiteCore.MathRoutines.NCMath.dscale(3, -1.0, ref feature);
            }

            int i;
            // Each point in the buffer is shifted along the same in-plane offset before the second
            // fit.
            for (i = 0; i < m_numPointsInBuffer; i++)
            {
                m_pointBuffer.CompensatePoint(i, feature);
            }
            m_pointBuffer.TransferBuffer2D(true, 0, 1, 2);
            if (NCLiteCore.MathRoutines.NCMath.FitLine(out A, out B, out C, out norm, out test) != 0)
            {
                AddError(ErrorLevel.ERROR_OPERATIONABORTED, FailureReason.MathError);
                return false;
            }
            double[] temp = new double[3];
            // The line point keeps the Z of the first raw point, while X and Y come from the fit.
            m_pointBuffer.GetUncompedPoint(0, ref temp);
            temp[0] = A;
            temp[1] = B;
            vector[0] = C;
            vector[1] = norm;
            vector[2] = 0.0;

            if (NCLiteCore.MathRoutines.NCMath.dot(3, vector, nrmlDir) < 0.0)
            {
                NCLiteCore.MathRoutines.NCMath.dscale(3, -1.0, ref vector);
            }
            double[] dirActual = new double[3];
            FeatureToPart(false, vector, ref dirActual);
            m_actual.Axis = dirActual;
            // The straightness value reported by the second fit becomes the form error.
            m_formError = test;

            double[] pos = new double[3];
            PartToFeature(true, m_nominal.Position, ref pos);
            double[] projected = new double[3];
            // The actual position is the nominal position projected onto the fitted line, so it
            // stays near the nominal start instead of drifting along the line.
            NCLiteCore.MathRoutines.NCMath.ProjectedDistance(temp, vector, pos, ref projected);
            if (learning)
            {
                double[] end = new double[3];
                m_pointBuffer.GetUncompedPoint(1, ref pos);
                // During learning, the length is measured again as the distance along the fitted
                // line from the projected start to the projection of point 1.
                m_length = NCLiteCore.MathRoutines.NCMath.ProjectedDistance2D(2, projected, vector, pos, ref end);
            }
            FeatureToPart(true, projected, ref projected);
            m_actual.Position = projected;

            m_actual.Normal = this.GetProbeVectorInPartCoordinates();
            if (learning == false)
            {
                m_isMeasured = true;
            }
            return true;
        }

		/// <summary>
		/// Runs once the probe moves finish. It computes the geometry, sets the status, may queue
		/// the inspect pass and always empties the point buffer.
		/// </summary>
		public override bool Compute(bool learning)
		{
			// While learn points are still being collected there is nothing to fit yet.
			if (m_currentLearnPoint >= 0)
			{
					return true;
			}

            if (m_numPointsInBuffer < 1)
			{
				return false;
			}
            bool retVal = ComputeGeometry(learning);
			if (learning)
			{
                if (retVal == false)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    // After a successful learn, the fitted line becomes the nominal. Inspect mode
                    // then goes on into a suspended measuring pass with no finding.
                    CopyLearnedToNominal();
                    if (this.m_measMode == MeasurementMode.INSPECT)
                    {
                        m_status = CommandStatus.Measuring;
                        BuildExecutionQueue(true, false);
                    }
                    else
                    {
                        m_learnExecuting = false;
                        m_status = CommandStatus.Done;
                    }			
                }				
			}
			else
			{
                m_learnExecuting = false;			
                if (retVal == false)
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    if (this.m_measMode == MeasurementMode.INSPECT)
                    {
                        CopyLearnedToNominal();
                    }
                    m_status = CommandStatus.Done;
                }				
			}			
			// The buffer is cleared on success and on failure alike, so the next pass starts
			// empty.
			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
            // After a learn that continued into an inspect pass, m_learnExecuting is still true,
            // so EXECUTING is kept.
            if (m_setStatusDone && m_learnExecuting == false)
            {
                m_status = CommandStatus.Done;
            }
            return retVal;
		}

        /// <summary>
        /// Snaps the actual position, axis and normal and stores them as the nominal values.
        /// </summary>
        public override void CopyLearnedToNominal()
        {
            m_nominal.Position = getSnapValue(m_actual.Position);
            m_nominal.Axis = getSnapVectorValue(m_actual.Axis);
            NominalNormal = getSnapVectorValue(m_actual.Normal);            
        }

        /// <summary>
        /// Overridable. This class uses it as the axis that, crossed with the line direction, gives
        /// the in-plane probing direction.
        /// </summary>
        protected virtual double[] GetThirdAxisInFeatureCoord()
        {
            return m_thirdAxis;
        }
        #endregion Learn-Measure

		#region Execute

        /// <summary>
        /// Builds the probe moves along the nominal line in the feature frame centered on the
        /// nominal position. The first point starts a move block and the last point ends it; a
        /// suspend, if requested, replaces the block's end. It returns false if fewer than two
        /// points are set, or if the clearance check fails on a non-finding pass.
        /// </summary>
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
            {
                InitializeLastPosition();
            }
            m_setStatusDone = true;
            if (m_numPointsToMeasure < 2)
            {
                AddError(ErrorLevel.ERROR_OPERATIONABORTED, FailureReason.POINT_MUST_BE_SELECTED);
                return false;
            }

            if (finding == false && this.ClearanceHeightOkay(false) == false)
            {
                return false;
            }

            if (finding)
            {
                m_learningStep = 1;
            }
			
            SetPartTransform();
			BuildFeatureTransform(m_nominal.Position);
            // Uses the tip radius as the extra stand-off added to the motion prehit.
            double prehit = m_tip.Radius_Measured;
			double[] point		= new double[3];
			double[] direction	= new double[3];
			double[] movePos	= new double[3];
			double[] moveVector = new double[3];
			double[] transDir	= new double[3];
			int ms1				= 0;
			int ms2				= 0;

            double[] fproj      = new double[3];
            this.PartToFeature(false, m_nominal.Axis, ref fproj);
            NCLiteCore.MathRoutines.NCMath.cross(fproj, GetThirdAxisInFeatureCoord(), ref transDir);
            if (m_measureToRight)
            {
                NCLiteCore.MathRoutines.NCMath.dscale(3, -1.0, ref transDir);
            }

			// Note: We cannot use spin offset in these calculations
			// Since we are learning the line, we cannot post-process to return the 
			// direction to it's original place.
			int numPoints = m_numPointsToMeasure;
			// Example: a prehit of 5 and a radius of 3 start each hit 8 off the line and aim 2
			// past it. A finding pass aims SearchDistance past the line instead.
			double gridDistance = m_motion.m_prehit - prehit;
			if (finding)
			{
				gridDistance = SearchDistance;
                // A finding pass uses only two hits, and its base is shifted back by one prehit
                // against transDir.
                NCLiteCore.MathRoutines.NCMath.delta(movePos, -m_motion.m_prehit, transDir, ref movePos);
				numPoints = 2;
			}
			// Even spacing, for example a length of 50 with 5 points gives a hit every 12.5 from
			// the origin.
			double delta   = m_length/(numPoints-1);
			int j;
			int moveStart = 0;
			int moveEnd = 0;
			for (j = 0; j < numPoints; j++)
			{
				NCLiteCore.MathRoutines.NCMath.delta(movePos, j*delta, fproj, ref moveVector);  
				NCLiteCore.MathRoutines.NCMath.delta(moveVector, (m_motion.m_prehit+prehit), transDir, ref point);
				NCLiteCore.MathRoutines.NCMath.delta(moveVector, -1.0*gridDistance, transDir, ref direction);

				// The first hit opens the move block at its approach point. Later hits move to
				// their prehit point and measure.
				if (j == 0 )
				{
					StartMove(point, ref ms1);
					CreatePrehitMeasureRequest(point, direction, false, "", "");
				}
				else
				{
					MoveToPrehitAndMeasure(point, direction, ref moveStart, ref moveEnd, false);
				}
				if (j == numPoints-1)
				{
					EndMove(point, ref ms2);		
				}

			}

            // Marks the learn as finished, so that Compute processes the returned points.
            m_currentLearnPoint = -1;
			if (suspendAfter)
			{
				ms2 = CreateSuspendRequest();	
			}            
            ExecuteQueue(ms1, ms2, CommandStatus.Measuring, true);
            return true;
        }
		/// <summary>
		/// Always switches to MEASURE mode and builds a non-finding pass. The learn offset is
		/// fetched again only when suspending.
		/// </summary>
		public override bool Execute(bool suspend)
		{
            if (suspend)
            {
                GetLearnOffset();
            }
			m_measMode = MeasurementMode.MeasureOnly;
            return BuildExecutionQueue(suspend, false);


		}
        #endregion Execute

		#region Types

		public override bool IsFeature()
		{
			return true;
		}
		
		/// <summary>
		/// Of the MeasuredUsable overrides, only C returns true, so XmlOutput never writes separate
		/// X, Y or Z location outputs.
		/// </summary>
		public override bool MeasuredUsableX()
		{
			return false;
		}
		
		public override bool MeasuredUsableY()
		{
			return false;
		}
		
		public override bool MeasuredUsableZ()
		{
			return false;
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
            return true;
        }

        public override bool DefinesPointInFace(MeasurementFace face)
        {
            return false;
        }

        /// <summary>
        /// Reduces the face value modulo LINE_IN_Z + 1, so only faces whose remainder equals
        /// LINE_IN_Z count as a line face for this command.
        /// </summary>
        public override bool DefinesLineInFace(MeasurementFace face)
        {
            int axis = ((int)face) % ((int)(MeasurementFace.LINE_IN_Z + 1));
            if ((int)MeasurementFace.LINE_IN_Z == axis)
            {
                return true;
            }

            return false;
        }

		#endregion Types

        #region Report

        /// <summary>
        /// Evaluates X, Y and Z from the report points, then the angle, then straightness.
        /// </summary>
        protected override void BuildReportParameters()
        {
            double[] np = NominalReportPoint;
            double[] ap = ActualReportPoint;
            base.BuildReportParameters();
            EvaluationStruct em = m_report.getX();
            EvaluateParameter(ref em, np[0], ap[0], true);
            em = m_report.getY();
            EvaluateParameter(ref em, np[1], ap[1], true);
            em = m_report.getZ();
            EvaluateParameter(ref em, np[2], ap[2], true);
            em = m_report.getAngle();
            double angactual = this.Actual2DDirectionAngle;
            // Adjusts the actual angle to lie close to the nominal, so that the deviation is not
            // off by a full turn.
            angactual = Utilities.NCConvert.ConvertReportAngleClose(this.Nominal2DDirectionAngle, angactual);
            EvaluateParameter(ref em, this.Nominal2DDirectionAngle, angactual, true);
            EvaluateFormParameter();	// Straightness
        }

        #endregion Report
        #region Save and Load


		/// <summary>
		/// Writes Point, Direction, Grid and SideToMeasure as sibling elements after the common
		/// data. Report tolerances are written only when ProgramsManager.FileVersion is above 0.
		/// </summary>
		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
            System.Xml.XmlElement xmlNode = null;

            // Save the commons ( EG step ID, and name
            SaveCommons(xmlDoc, xmlParent);

            xmlNode = xmlDoc.CreateElement("Point");
            xmlParent.AppendChild(xmlNode);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Nominal", m_nominal.Position, true, 3);

            xmlNode = xmlDoc.CreateElement("Direction");
            xmlParent.AppendChild(xmlNode);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Nominal", this.NominalDirection, true, 3);
            
            xmlNode = xmlDoc.CreateElement("Grid");
            xmlParent.AppendChild(xmlNode);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Length", m_length, true);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlNode, "NumPoints", m_numPointsToMeasure, true);


            xmlNode = xmlDoc.CreateElement("SideToMeasure");
            xmlParent.AppendChild(xmlNode);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Value", m_measureToRight, true);
            

            if (ProgramsManager.FileVersion > 0)
            {
                xmlNode = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(xmlNode);
                System.Xml.XmlElement xmlAxis = xmlDoc.CreateElement("X");
                xmlNode.AppendChild(xmlAxis);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Enabled", m_report.ReportAxis.ReportX, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "plusTol", m_report.getX().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "minTol", m_report.getX().m_minusTol, true);

                xmlAxis = xmlDoc.CreateElement("Y");
                xmlNode.AppendChild(xmlAxis);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Enabled", m_report.ReportAxis.ReportY, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "plusTol", m_report.getY().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "minTol", m_report.getY().m_minusTol, true);

                xmlAxis = xmlDoc.CreateElement("Z");
                xmlNode.AppendChild(xmlAxis);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Enabled", m_report.ReportAxis.ReportZ, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "plusTol", m_report.getZ().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "minTol", m_report.getZ().m_minusTol, true);

                //angle
                xmlAxis = xmlDoc.CreateElement("Angle");
                xmlNode.AppendChild(xmlAxis);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Enabled", m_report.ReportAxis.ReportANGLE, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "plusTol", m_report.getAngle().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "minTol", m_report.getAngle().m_minusTol, true);
                //angle

                //form
                xmlAxis = xmlDoc.CreateElement("Form");
                xmlNode.AppendChild(xmlAxis);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Enabled", m_report.ReportAxis.ReportFORM, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "plusTol", m_report.getForm().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "minTol", m_report.getForm().m_minusTol, true);
                //form
            }
        }

        /// <summary>
        /// Reads the elements in the same order that Save writes them. Point and Direction replace
        /// the nominal values only when the element is found.
        /// </summary>
        public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);

            double[] attrib = new double[3];
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Point", "Nominal", ref attrib))
            {
                m_nominal.Position = attrib;
            }

            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Direction", "Nominal", ref attrib))
            {
                NominalDirection = attrib;
            }

            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "Length", out m_length);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "NumPoints", out m_numPointsToMeasure);

            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SideToMeasure", "Value", out m_measureToRight);

            // Report parameters are loaded through the shared routine, not from the per-axis
            // elements read here.
            LoadReportParameters(xmlDoc, xmlParent);
        }
        #endregion Save and Load
        #region XML data output


		/// <summary>
		/// Writes a FeatureCmd element with theoretical and measured centroids converted to inches,
		/// followed by angle and straightness outputs. The straightness output has a nominal of 0.
		/// </summary>
		public override void XmlOutput( System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlNode)
		{
			System.Xml.XmlElement xmlCommand = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", PCDObjectTypes.PCDOT_FEATURE_LINE); 

            // ID
            Utilities.XMLUtilities.AddProperty(xmlDoc, xmlCommand, "ID", this.DisplayName);

            // Nominal and Actual points
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmlCommand, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
			Utilities.XMLUtilities.CreateElementIJK(xmlDoc, xmlCommand, "TheoVector", m_nominal.Normal);

			Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmlCommand, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));

			// With the current overrides these checks always fail, so no X, Y or Z location
			// outputs are written.
			if (MeasuredUsableX())
			{
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.PCDOT_FEATURE_X, "X", this.DisplayName,
					GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]),
					this.m_report.getX().m_plusTol, this.m_report.getX().m_minusTol, DisplayName);
			}

			if (MeasuredUsableY())
			{
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.PCDOT_FEATURE_Y, "Y", this.DisplayName,
					GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]),
					this.m_report.getY().m_plusTol, this.m_report.getY().m_minusTol, DisplayName);
			}

			if (MeasuredUsableZ())
			{
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.PCDOT_FEATURE_Z, "Z", this.DisplayName,
					GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]),
					this.m_report.getZ().m_plusTol, this.m_report.getZ().m_minusTol, DisplayName);
			}

            // Output the Angle
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.PCDOT_FEATUREORIENTATION_A, "Angle", this.DisplayName,
             this.Nominal2DDirectionAngle, this.Actual2DDirectionAngle,
             this.m_report.getAngle().m_plusTol, this.m_report.getAngle().m_minusTol, DisplayName);

            // Line Straightness
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.PCDOT_FEATUREFORMDISTANCEROUNDNESS_S, "Straightness", this.DisplayName, 
				0.0, GlobalUtility.ToInchUnit(this.FormError),
                m_report.getForm().m_plusTol, m_report.getForm().m_minusTol, DisplayName);    
		}

        #endregion XML data output
        #region OverRide


        /// <summary>
        /// Line commands always take part in reporting.
        /// </summary>
        public override bool NeedReported()
        {
            return true;
        }
        #endregion OverRide

        /// <summary>
        /// Both accessors rebuild the part and feature transforms at the nominal position, so the
        /// angle is always relative to the current feature frame.
        /// </summary>
        public override double Nominal2DDirectionAngle
        {
            get
            {
                SetPartTransform();
                BuildFeatureTransform(m_nominal.Position);
                double[] feaVec = new double[3];
                PartToFeature(false, this.Nominal2DVector, ref feaVec);
                return ConvertFeatureVectorToAngle(feaVec);
            }
            set
            {
                SetPartTransform();
                BuildFeatureTransform(m_nominal.Position);
                double[] feaVec = new double[3];
                ConvertAngleToFeatureVector(value, ref feaVec);
                FeatureToPart(false, feaVec, ref feaVec);
                Nominal2DVector = feaVec;
            }
        }

        /// <summary>
        /// Wraps the actual angle to within 180 degrees of the nominal. Example: a nominal of 10
        /// and an actual of 350 give a difference of 340, so -10 is returned.
        /// </summary>
        public override double Actual2DDirectionAngle
        {
            get
            {
                SetPartTransform();
                BuildFeatureTransform(m_nominal.Position);
                double[] anominal = this.Nominal2DVector;
                double[] aactual = this.Actual2DVector;
                PartToFeature(false, anominal, ref anominal);
                PartToFeature(false, aactual, ref aactual);
                double angnominal = Convert2DVectorToAngle(anominal);
                double result = Convert2DVectorToAngle(aactual);                
                if (result - angnominal > 180.0)
                {
                    result -= 360.0;
                }
                else  if (result - angnominal < -180.0)
                {
                    result += 360.0;
                }
                
                return result;
            }
            // The setter applies no wrapping. The given angle is converted to a feature vector and
            // stored in part coordinates.
            set
            {
                SetPartTransform();
                BuildFeatureTransform(m_nominal.Position);
                double[] feaVec = new double[3];
                ConvertAngleToFeatureVector(value, ref feaVec);
                FeatureToPart(false, feaVec, ref feaVec);
                Actual2DVector = feaVec;
            }
        }
    }
}
