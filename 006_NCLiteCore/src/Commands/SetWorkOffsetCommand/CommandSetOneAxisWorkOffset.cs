/*
 * Sets one axis of a work offset from a single probed surface point. Learning takes the first
 * buffered point, builds a feature frame at it, copies it to the nominal and stores the probing
 * direction in m_thirdAxis. BuildExecutionQueue then queues a move, a prehit measurement and a
 * suspend. When that measurement returns, Compute calls ComputeGeometry, which compensates the
 * point along m_thirdAxis and stores it in machine coordinates as the actual position used by
 * UpdateWorkOffset1D. The manual-points setting decides two things: the learn prompt, and whether
 * the probe backs off and returns or searches outward from the nominal point.
 */
using System;
using Utilities;
using Utilities.Kinematics;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;
using GlobalResource;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    public class CommandSetOneAxisWorkOffset : CommandBaseFeatureForNotInProgram
    {
        public CommandSetOneAxisWorkOffset(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_nominal = new FeaturePoint();
            m_actual = new FeaturePoint();
            m_commandType = ctype;
            m_numPointsToMeasure = 1;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 1;
            m_numLevels = 1;
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            // Only one learn point is used. Its prompt and type depend on manual-points mode:
            // Locational when the operator touches the surface by hand, Move when the operator
            // jogs to a position.
            m_learningMessages = new string[1];
            m_learnPointType = new LearnPointType[1];

            MachineManager mManager = Core.MachineManager;

            if (Core.ManualPoints())
            {
                m_learningMessages[0] = StringRes.MSG_POINT_MEASURE;
                m_learnPointType[0] = LearnPointType.Locational;
                if (mManager.isMillTurn())
                {
                    // On mill-turn machines the prompt gets a prefix asking the operator to line
                    // the probe up with a machine axis.
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_POINT_MEASURE;
                }
            }
            else
            {
                m_learningMessages[0] = StringRes.MSG_POINT_POSITION;
                m_learnPointType[0] = LearnPointType.Move;
                if (mManager.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_POINT_POSITION;
                }
            }
        }

        public override bool StartLearn()
        {
            base.StartLearn();
            m_totalLearnPoints = 1;

            // In manual-points mode the measure request is created and executed at once, so the
            // operator's touch is captured without a separate move.
            if (m_manualPoints)
            {
                int id1 = CreateManualMeasureRequest(false);
                m_executeManager.Execute(id1, id1);
            }

            this.TriggerUI();

            return true;
        }

        public override bool LearnMeasure()
        {
            // Resetting the learn counters ends learning. Compute relies on m_currentLearnPoint
            // being negative to treat the next returned point as a measurement.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            double[] point = new double[3];
            m_pointBuffer.GetUncompedPoint(0, ref point);

            m_actual.Position = point;

            m_learningStep = 1;

            // The feature frame is centred on the learned point, so the PartToFeature calls in
            // BuildExecutionQueue work relative to it.
            BuildFeatureTransform(point);
            CopyLearnedToNominal();

            // The nominal normal is converted into feature coordinates and kept in m_thirdAxis.
            // This is the direction used for the approach, the hit target and tip compensation.
            MachineToFeature(false, this.NominalNormal, ref m_thirdAxis);
            SetLearnClearancePlane();

            // The buffer is emptied so the learned point is not read again as the measured one.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            BuildExecutionQueue(true, true); // only true if own execution complete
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

        public override void SetLearnClearancePlane()
        {
            m_clearancePlane.Face = m_face;
            if (Core.ManualPoints())
            {
                //get plane in activecoordinates
                m_clearancePlane.Height = m_nominal.Position[m_third] + m_thirdSign * (m_tip.Radius_Nominal + 2.0 * m_motion.m_prehit); 
                m_useClearancePlane = true;
            }
            else
            {
                m_useClearancePlane = false;
            }

            // m_third is used directly as the machine-axis index for clearance moves.
            m_clearAxis = (MachineAxesEnum)m_third;
        }

        public override bool Learn(int step)
        {
            return true;
        }

        public override bool ComputeGeometry(bool learning)
        {
            m_formError = 0.0;
            double[] point = new double[3];

            // While learning, the raw point is used. For a measurement the point is first
            // compensated for the tip along m_thirdAxis (converted from part to feature
            // coordinates) and then read back.
            if (learning)
            {
                m_pointBuffer.GetUncompedPoint(0, ref point);
            }
            else
            {                              
                double[] offset = new double[3];
                PartToFeature(false, m_thirdAxis, ref offset);
                m_pointBuffer.CompensatePoint(0, offset);

                m_pointBuffer.GetCompedPoint(0, ref point);
            }

            // The point is converted to machine coordinates in place before it becomes the actual
            // position.
            FeatureToMachine(true, point, ref point);               
            m_actual.Position = point;

            return true;
        }

        public override bool Compute(bool learning)
        {
            // A non-negative learn index means points are still being collected, so nothing is
            // computed yet.
            if (m_currentLearnPoint >= 0)
            {
                return true;  // continue measuring
            }

            // With an empty buffer there is nothing to compute, and false is returned.
            if (m_numPointsInBuffer < 1)
            {
                return false;
            }

            if (!ComputeGeometry(learning))
            {
                m_status = CommandStatus.Failure;                
            }
            else
            {                
                m_status = CommandStatus.Done;
            }

            // The buffer is cleared whether or not the geometry succeeded. A failure shows only in
            // m_status, and true is still returned.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            return true; // command succeeded
        }

		public override bool UpdateWorkOffset(string gName, double[] wof)
		{
            return UpdateWorkOffset1D(gName, wof);
	    }

        public override void CopyLearnedToNominal()
        {
            m_nominal.Position = m_actual.Position;
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding) // no suspend, for touchoffs
        {
            InitializeLastPosition();
            DetermineAxes();
            // check for minimum number of points
            if (m_numPointsToMeasure < 1)
            {
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }

            // The measured tip radius is the extra back-off distance in manual mode.
            double dangerDistance = (double)(m_tip.Radius_Measured);  

            double[] point = new double[3];
            double[] centerPoint = new double[3];
            double[] hitPoint = new double[3];
            double[] firstAxisFeatureCoord = new double[3];

            // m_thirdAxis is copied so the conversion below leaves the stored direction unchanged.
            this.m_thirdAxis.CopyTo(firstAxisFeatureCoord, 0);//For the hitpoint, we can simply choose any value of other two axes.

            m_nominal.Position.CopyTo(point, 0);  //nominal point on part

            int id = 0;
            int id1 = 0;

            PartToFeature(true, point, ref point); //figured t nominal point in feature coordinates

            MachineToFeature(false, firstAxisFeatureCoord, ref firstAxisFeatureCoord); //figured the direction axis in feature coordinates

            //get approach and hit points
            if (Core.ManualPoints())
            {
                // manual position, back off away and probe back in
                NCMath.delta(point, m_motion.m_prehit + dangerDistance, m_thirdAxis, ref centerPoint);
                // Manual mode starts prehit plus tip radius outside the point along m_thirdAxis
                // and aims prehit beyond it. With prehit 2 and radius 1.5 the probe runs from +3.5
                // to -2.0 along that axis.
                NCMath.delta(point, -1.0 * m_motion.m_prehit, m_thirdAxis, ref hitPoint);
            }
            else
            {
                // Automatic mode starts at the nominal point and searches SearchDistance against
                // the converted direction.
                point.CopyTo(centerPoint, 0);    //move to nominal point
                NCMath.delta(point, -1.0 * this.SearchDistance, firstAxisFeatureCoord, ref hitPoint);                
            }

            StartMove(centerPoint, ref id);

            id1 = CreatePrehitMeasureRequest(centerPoint, hitPoint, false, "", "");            

            // A learn index of -1 makes Compute treat the returned point as a measurement, not a
            // learn step.
            m_currentLearnPoint = -1;

            id1 = CreateSuspendRequest(); 
            // The queue runs from the start move onward in the measuring state, so Compute marks
            // the command done once it completes.
            ExecuteQueue(id, id1, CommandStatus.Measuring, true);
            return true;
        }

        public override string ExecuteMessage
        {
            get { return StringRes.MSG_EXECUTING; }
        }

        public override void SetProbeTipInWristAngle()
        {
            double wristAngle = 0.0;
            // The tip changes only when a mill-turn wrist angle can be read; otherwise the current
            // tip stays.
            if (GetMillturnWristAngle(out wristAngle))
            {
                m_tip = Core.TipManager.GetTip(wristAngle, true);
            }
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
