/*
 * Probes a single point along the Z direction for a tool-length measurement. LearnMeasure takes
 * the first buffered point as the nominal, BuildExecutionQueue sends one prehit-measure move
 * toward it, and Compute compensates the hit along the Z shaft vector and stores it as the actual
 * position in part coordinates. The part transform is none, and the feature transform is built
 * from machine coordinates.
 */
namespace NCLiteCore.Commands.SetMachine
{
    using GlobalResource;
    using MathRoutines;
    using Utilities;
    using Utilities.Kinematics;
    using Utilities.LogFileOutput;

    using NCLiteCore.ExecuteManager;

    public class CommandSetToolLength : CommandPoint
    {
        private double m_targetHeight;
        private int m_toolNumber = -1;

        public CommandSetToolLength(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {

        }

        public eToolTableType ToolTable
        {
            get;
            set;
        }

        protected override void InitGuideMessages()
        {
            // In manual-point mode the user is asked to take the point; otherwise the probe guide
            // message is shown and the point is probed.
            if (Core.ManualPoints())
            {
                m_learningMessages[0] = StringRes.MSG_POINT_MEASURE;

                m_learnPointType[0] = LearnPointType.ManualMeasure;
            }
            else
            {
                m_learningMessages[0] = StringRes.MSG_SET_TOOL_LENGTH_GUIDE1;

                m_learnPointType[0] = LearnPointType.Probe;
            }
        }

        public override void Trigger()
        {
            // The probe tip is set for the current wrist angle before the base trigger runs.
            SetProbeTipInWristAngle();
            base.Trigger();
        }

        protected override bool CommonStartLearn()
        {
            return base.CommonStartLearn();
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        public override bool LearnMeasure()
        {
            // Resetting the learn index to -1 lets Compute run instead of returning early.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            // Hard coded in part coordinates
            double[] shaftX = new double[3] { 0, 0, 1.0 };
            // The shaft vector (0,0,1) goes through FeatureToPart with false, and the point goes
            // through with true, the same flag ComputeGeometry uses for the point.
            this.FeatureToPart(false, shaftX, ref shaftX);
            NominalNormal = shaftX;

            double[] pnt = new double[3];
            // Learning uses the raw, uncompensated first point as the nominal.
            m_pointBuffer.GetUncompedPoint(0, ref pnt);
            this.FeatureToPart(true, pnt, ref pnt);

            NominalMeasurePoint = pnt;
            // A measuring run without suspend is queued right after learning.
            BuildExecutionQueue(false, true);

            TriggerUI();

            return true;
        }


        private bool CheckWorkOffsetMeaningful()
        {
            return true;
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
                InitializeLastPosition();

            m_isMeasured = false;

            // At least one point must be requested; otherwise an InvalidPointCount error is
            // recorded and nothing is queued.
            if (m_numPointsToMeasure < 1)
            {
                AddError(ErrorLevel.Command, FailureReason.NotEnoughPoints);
                return false;
            }

            // Validate work offset and machine
            if (!this.CheckWorkOffsetMeaningful())
                return false;

            if (!this.ClearanceHeightOkay(false))
                return false;

            double myRadius = m_tip.Radius_Measured;
            double[] probeVector = new double[3] { 0, 0, 1 };
            double[] search = new double[3];

            double[] stagingPoint = new double[3];
            double[] trajectory = new double[3];
            double zOffset;

            int controllerItemID1 = 0;
            int controllerItemID2 = 0;

            double prehitDist = MotionParams.m_prehit;
            // For a normal run, travel past the point is prehit minus tip radius, while staging
            // sits prehit plus radius away; for example, prehit 5 and radius 1 give zOffset 4 and
            // a staging distance of 6.
            prehitDist = m_motion.m_prehit - myRadius;

            SetPartTransform();

            // The feature frame is placed at the nominal point using machine coordinates, which is
            // why search stays at the frame's origin.
            BuildFeatureTransform(this.NominalMeasurePoint);

            // When finding, travel is the full SearchDistance; manual mode stages prehit away from
            // the origin, while probe mode starts at the origin itself.
            if (finding)
            {
                zOffset = SearchDistance;
                if (Core.ManualPoints())
                {
                    NCMath.delta(search, m_motion.m_prehit, probeVector, ref stagingPoint);
                }
                else
                {
                    search.CopyTo(stagingPoint, 0);
                }
            }
            else
            {
                zOffset = prehitDist;
                NCMath.delta(search, m_motion.m_prehit + myRadius, probeVector, ref stagingPoint);
            }

            // trajectory uses -zOffset along probeVector, the opposite sign from the staging
            // point.
            NCMath.delta(search, -zOffset, probeVector, ref trajectory);

            controllerItemID1 = controllerItemID2 = CreatePrehitMeasureRequest(stagingPoint, trajectory, false, "", "");
            // With suspendAfter, a suspend request follows, and ID2 widens the executed range to
            // include it.
            if (suspendAfter)
                controllerItemID2 = CreateSuspendRequest();

            CommandStatus vstat = finding ? CommandStatus.Learning : CommandStatus.Measuring;
            ExecuteQueue(controllerItemID1, controllerItemID2, vstat, true);

            return true;
        }

        public override bool Compute(bool learning)
        {
            // A pending learn point (index 0 or more) means learning is still in progress, so
            // nothing is computed yet.
            if (m_currentLearnPoint >= 0)
                return true;

            if (m_numPointsInBuffer < 1)
            {
                return false;
            }

            if (!ComputeGeometry(learning))
            {
                m_status = CommandStatus.Failure;
            }

            // After a measuring run the command is Updated; after learning, the result becomes the
            // nominal and a measuring run with suspend is queued.
            if (!learning)
            {
                m_status = CommandStatus.Done;
            }
            else
            {
                CopyLearnedToNominal();
                BuildExecutionQueue(true, false);
            }

            return true;
        }

        /// <summary>
        /// Compute the geometry properties - position and normal
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
            bool result = true;

            // A single point has no form error.
            m_formError = 0.0;

            double[] shaftX = new double[3] { 0, 0, 1.0 };
            // The hit is compensated along the Z shaft vector before it is read back.
            m_pointBuffer.CompensatePoint(0, shaftX);

            double[] pnt = new double[3];
            m_pointBuffer.GetCompedPoint(0, ref pnt);

            System.Console.WriteLine(string.Format("Point in Feature coods: {0}_{1}_{2}", pnt[0], pnt[1], pnt[2]));

            this.FeatureToPart(true, pnt, ref pnt);

            System.Console.WriteLine(string.Format("Point in Part coods: {0}_{1}_{2}", pnt[0], pnt[1], pnt[2]));

            // The normal comes from the probe vector, not from the shaft vector used in learning.
            NominalNormal = this.GetProbeVectorInPartCoordinates();

            m_actual.Position = pnt;

            return result;
        }

        public int ToolNumber
        {
            set { m_toolNumber = value; }
        }

        public double TargetHeight
        {
            get { return m_targetHeight; }
            set { m_targetHeight = value; }
        }

        public void UpdateToolLength()
        {
            MachineManager mgr = Core.MachineManager;

            double machineZ = 0, partZ = 0;
            double delta = GetDeviationInNormalForUpdateTool();

            // The deviation goes to the part-side or the machine-side value, depending on which
            // memory type the machine manager reports for tool offsets.
            if (mgr.GetToolOffsetMemoryType() == MemoryType.Part)
            {
                partZ = partZ - delta;
            }
            else
            {
                machineZ = machineZ - delta;
            }
        }

        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            MachineManager mgr = Core.MachineManager;

            CommandTestFailure result = CommandTestFailure.OK;

            // The wrist position is tested only on mill-turn machines, before learning, on the
            // first learn point.
            if (mgr.isMillTurn() && result == CommandTestFailure.OK
                && stage == CommandTestStage.BeforeLearn && m_currentLearnPoint == 0)
                result = TestWristPosition();
            return result;
        }
    }
}
