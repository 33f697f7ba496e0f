using Utilities;
using NCLiteCore.ExecuteManager;

using GlobalResource;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    /// <summary>
    /// Summary description for CommandSetTwoAxesODCornerWorkOffset.
    /// </summary>
    public class CommandSetTwoAxesODCornerWorkOffset : CommandBaseFeatureForNotInProgram
    {
        public CommandSetTwoAxesODCornerWorkOffset(ref ExecuteManagerClass executeManager, int commandID,
            CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_nominal = new Features.FeatureCorner();
            m_actual = new Features.FeatureCorner();
            m_commandType = ctype;
            m_IDOD = DiameterType.OD;
            this.InitLearningParam();
        }

        protected override void InitLearningParam()
        {
            m_numPointsToMeasure = 4;
            m_numPointsInBuffer = 0;

            m_currentLearnPoint = -1;
            m_totalLearnPoints = 4;
            m_learningMessages = new string[4];
            m_learnPointType = new LearnPointType[4];

			MachineManager mm = Core.MachineManager;
            if (Core.ManualPoints())
            {
                m_learningMessages[0] = StringRes.MSG_CORNER_MEASURE_FIRST_SIDE_FIRST_POINT;
                m_learningMessages[1] = StringRes.MSG_CORNER_MEASURE_FIRST_SIDE_SECOND_POINT;
                m_learningMessages[2] = StringRes.MSG_CORNER_MEASURE_SECOND_SIDE_FIRST_POINT;
                m_learningMessages[3] = StringRes.MSG_CORNER_MEASURE_SECOND_SIDE_SECOND_POINT;
                m_learnPointType[0] = LearnPointType.Probe;
                m_learnPointType[1] = LearnPointType.Probe;
                m_learnPointType[2] = LearnPointType.Probe;
                m_learnPointType[3] = LearnPointType.Probe;
            }
            else
            {
                if (mm.isMillTurn())
                    m_learningMessages[0] = StringRes.MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT1_FOR_WRIST;
                else
                    m_learningMessages[0] = StringRes.MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT;
                m_learningMessages[1] = StringRes.MSG_CORNER_POSITION_FIRST_SIDE_SECOND_POINT;
                m_learningMessages[2] = StringRes.MSG_CORNER_POSITION_SECOND_SIDE_FIRST_POINT;
                m_learningMessages[3] = StringRes.MSG_CORNER_POSITION_SECOND_SIDE_SECOND_POINT;
                m_learnPointType[0] = LearnPointType.Read;
                m_learnPointType[1] = LearnPointType.Read;
                m_learnPointType[2] = LearnPointType.Read;
                m_learnPointType[3] = LearnPointType.Read;
            }
        }

        public override void Trigger()
        {
			MachineManager mm = Core.MachineManager;
            if (mm.isMillTurn())
            {
                if (m_currentLearnPoint == 0)
                {
                    this.SetProbeTipInWristAngle();
                    double[] wristCenter = new double[3];
                    wristCenter[0] = wristCenter[1] = wristCenter[2] = 0.0;
                    this.BuildFeatureTransform(wristCenter);

                    this.TriggerUI();
                }
                this.ReadPoint(false);
                return;
            }
            base.Trigger();
        }

        #region Learning Sequence

        public override bool StartLearn()
        {
            base.StartLearn();
            m_totalLearnPoints = 4;
            if (m_manualPoints)
            {
                this.SetProbeTipInWristAngle();
                double[] wristCenter = new double[3];
                wristCenter[0] = wristCenter[1] = wristCenter[2] = 0.0;
                this.BuildFeatureTransform(wristCenter);

                int tag_exec = this.CreateManualMeasureRequest(false);
                m_executeManager.Execute(tag_exec, tag_exec);
            }

            TriggerUI();
            return true;
        }

        public override bool LearnMeasure()
        {
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            if (!this.ComputeGeometry(true))
                return false;

            m_learningStep = 1; //Now enter the execution sequence
            this.BuildFeatureTransform(m_actual.Position);

            this.CopyLearnedToNominal();

#if !PocketNC
            this.SetLearnClearancePlane();
#endif

            this.BuildExecutionQueue(true, true);
            TriggerUI();
            return true;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {

            if (m_motion.m_prehit <= 0) return CommandTestFailure.BadPrehit;
            if (m_searchDistance <= 0) return CommandTestFailure.BadSearchDistance;


            if (stage == CommandTestStage.WORKOFFSET)
            {
                double[] px = new double[3], py = new double[3];
                double[] qx = new double[3], qy = new double[3];
                double[] x = new double[3], y = new double[3];

                m_pointBuffer.GetUncompedPoint(0, ref px);
                m_pointBuffer.GetUncompedPoint(1, ref py);
                m_pointBuffer.GetUncompedPoint(2, ref qx);
                m_pointBuffer.GetUncompedPoint(3, ref qy);

                MathRoutines.NCMath.vminus(3, px, py, ref x);
                MathRoutines.NCMath.vminus(3, qx, qy, ref y);
                x[2] = y[2] = 0;
                double nx = MathRoutines.NCMath.normalize(3, ref x);
                double ny = MathRoutines.NCMath.normalize(3, ref y);
                double p = MathRoutines.NCMath.dot(3, x, y);
                if (nx <= 0.5 || ny <= 0.5 || p > 0.99 || p < -0.99)
                    return CommandTestFailure.LEARN_POINTS_BAD;
            }

            if (Core.MachineManager.isMillTurn())
            {
                CommandTestFailure rval = CommandTestFailure.OK;
                if (rval == CommandTestFailure.OK && stage == CommandTestStage.LEARN
                    && m_currentLearnPoint == 0)
                    rval = TestWristPosition();
                return rval;
            }

            return CommandTestFailure.OK;
        }
#if !PocketNC
        public override void SetLearnClearancePlane()
        {
            double[] normal = m_tip.NormalVector;
            m_clearancePlane.Height = MathRoutines.NCMath.dot(3, normal, m_actual.Position) + 3 * m_motion.m_prehit;
            m_useClearancePlane = true;
        }
#endif

        #endregion

        #region Execution Sequence

        public override bool Learn(int step)
        {
            return true;
        }

        public override void CopyLearnedToNominal()
        {
            m_nominal.Position = getSnapValue(m_actual.Position);
            m_nominal.Angle = getSnapAngleValue(m_actual.Angle);
            double corner_ang = this.ConvertFeatureVectorToAngle(m_actual.Axis);
            corner_ang = getSnapAngleValue(corner_ang);
            double[] normal = new double[3];
            this.ConvertAngleToFeatureVector(corner_ang, ref normal);
            m_nominal.Axis = normal;
        }

        #endregion

        public override bool ComputeGeometry(bool learning)
        {
            m_formError = 0.0;
            return this.ComputeCornerGeometry(learning, false);
        }

        public override bool Compute(bool learning)
        {
            if (m_currentLearnPoint >= 0)
                return true;//too early for this Compute

            if (m_numPointsInBuffer >= m_numPointsToMeasure)
            {
                bool good = ComputeGeometry(learning);
                if (!good)
                {
                    m_status = CommandStatus.Failure;
                    return good;
                }
                else
                    m_status = CommandStatus.Done;
                return good;
            }
            else
                return false; //not enough data
        }

        public override bool UpdateWorkOffset(string gName, double[] wof)
        {
            return UpdateWorkOffset2D(gName, wof);
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            this.InitializeLastPosition();
            return BuildExecutionQueueCornerOD(suspendAfter, finding, true);
        }

        public override bool Execute(bool suspend)
        {
            GetLearnOffset();
            return BuildExecutionQueue(suspend, false);
        }

        public override string ExecuteMessage
        {
            get { return StringRes.MSG_EXECUTING; }
        }

        public override string FinalGuideMessage
        {
            get { return StringRes.MSG_GO_MEASURE_EXECUTE; }
        }
    }
}
