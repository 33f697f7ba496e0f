/*
 * Measures one point to set the probe length against a work offset. StartLearn resets the offset
 * cache and, with manual points, runs a manual measure request. LearnMeasure then computes the
 * learned point, makes it the nominal position and builds the execution queue. BuildExecutionQueue
 * moves to a start point beside the nominal point along the tip normal, probes toward it and
 * suspends, leaving the status at REQUESTMEASURE. Compute then turns the buffered hit into
 * m_actual. Once m_setStatusDone is set, it also subtracts the named tool work offset's value on
 * the measured axis. Save and Load keep the learned point and the search distance a run probes
 * with.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NCLiteCore.ExecuteManager;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using GlobalResource;
using Utilities;

namespace NCLiteCore.Commands
{
    public class CommandSetProbeLength : CommandFeature
    {
        public CommandSetProbeLength(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip) : base(ref executeManager, commandID, tip)
        {
            m_nominal = new FeaturePoint();
            m_actual = new FeaturePoint();

            m_commandType = ctype;
            m_numPointsToMeasure = 1;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 1;
            m_numLevels = 1;

            // -1 means no learn step is in progress; Compute only does its work while this value
            // is negative.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            m_learningMessages = new string[1];
            m_learnPointType = new LearnPointType[1];

            if (Core.ManualPoints())
            {
                m_learningMessages[0] = StringRes.MSG_POINT_MEASURE;
                m_learnPointType[0] = LearnPointType.Probe;
            }
            else
            {
                m_learningMessages[0] = StringRes.MSG_POINT_POSITION;
                m_learnPointType[0] = LearnPointType.Move;
            }
        }

        public string ToolWorkOffsetName
        {
            get { return m_toolWorkOffsetName; }
            set
            { m_toolWorkOffsetName = value; }
        }
        /// <summary>
        /// An empty name, or the ConstCounter constant, means no work offset is subtracted.
        /// </summary>
        protected string m_toolWorkOffsetName = "";

        protected override void GetLearnOffset()
        {
            WorkOffsets tworkOffset = new WorkOffsets();
            tworkOffset.CopyTo(ref m_workOffset);
        }

        public override bool StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn();
            m_totalLearnPoints = 1;

            // Manual points.
            if (m_manualPoints)
            {
                // With manual points, a measure request is queued and run at once as a
                // single-request range.
                int firstId = CreateManualMeasureRequest(false);
                m_executeManager.Execute(firstId, firstId);
            }
            // Cleared so that the learning computation keeps the raw point and does not subtract
            // the tool work offset.
            m_setStatusDone = false;
            TriggerUI();
            return (true);
        }
        /// <summary>
        /// Stays true from construction and after each queue build; only StartLearn clears it.
        /// </summary>
        protected bool m_setStatusDone = true;

        public override bool LearnMeasure()
        {
            // need learning measure
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            // m_currentLearnPoint was set to -1 above because Compute returns at once, without
            // computing, while it is 0 or more.
            if (!Compute(true))
            {
                return false;
            }
                
            DetermineAxes();
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            // The learned actual position becomes the nominal target before the clearance plane
            // and the queue are built from it.
            m_nominal.Position = m_actual.Position;
            SetLearnClearancePlane();
            m_learningStep = 1;
            BuildExecutionQueue(true, true);
            TriggerUI();
            return (true);
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        public override void SetLearnClearancePlane()
        {
            m_clearancePlane.Face = m_face;
            // The plane lies on the side opposite the tip direction along m_third. Manual: nominal
            // 10, tip radius 3, prehit 2 and a negative tip direction give 10 + (3 + 4) = 17.
            // Automatic with the same values gives 12, and the plane is not used.
            int direction = (m_tip.TipDirection[m_third] < 0) ? 1 : -1;
            if (Core.ManualPoints())
            {
                m_clearancePlane.Height = m_nominal.Position[m_third] + direction * (m_tip.Radius_Nominal + 2.0 * m_motion.m_prehit);
                m_useClearancePlane = true;
            }
            else
            {
                m_clearancePlane.Height = m_nominal.Position[m_third] + direction * m_motion.m_prehit;
                m_useClearancePlane = false;
            }

            m_clearAxis = (MachineAxesEnum)m_third;
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }

        public override Command Clone()
        {
            CommandFeature iblock =
                Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;

            iblock.Face = Face;
            // The clearance plane face is taken from Face, the same way SetLearnClearancePlane
            // sets it.
            iblock.ClearancePlaneFace = Face;
            iblock.ClearancePlaneHeight = ClearancePlaneHeight;

            return (iblock);
        }

        public override bool Learn(int step)
        {
            return true;
        }

        /// <summary>
        /// Writes the learned point a run probes at and the search distance it probes over.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            SaveCommons(xmlDoc, xmlParent);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "PointPosition", "Nominal", m_nominal.Position);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "Search", "Distance", m_searchDistance);
        }

        /// <summary>
        /// Reads what Save writes; a missing element leaves the value as it is.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);
            double[] point = new double[3];
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointPosition", "Nominal", ref point))
                m_nominal.Position = point;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Search", "Distance", ref m_searchDistance);
        }

        public override bool ComputeGeometry(bool learning)
        {
            DetermineAxes();
            m_formError = 0;
            double[] actualData = new double[3];
            if (learning)
            {
                // Learning keeps the uncompensated hit. Execution first compensates the point with
                // the tip normal, converted from machine to part coordinates.
                m_pointBuffer.GetUncompedPoint(0, ref actualData);
            }
            else
            {
                double[] normal = m_tip.NormalVector;
                MachineToPart(false, normal, ref normal);
                m_pointBuffer.CompensatePoint(0, normal);
                m_pointBuffer.GetCompedPoint(0, ref actualData);
            }
            m_actual.Position = actualData;
            if (m_setStatusDone)
            {
                double[] pa = m_actual.Position;   
                double t = 0;
                // When a usable offset name is set and that offset exists with a value on m_third,
                // the value is subtracted from that coordinate only. A hit at 150.0 with an offset
                // of 100.0 gives 50.0.
                if (m_toolWorkOffsetName != GlobalConstParameters.ConstCounter && m_toolWorkOffsetName != "")
                {
                    WorkOffsets w = Core.MachineManager.GetWorkOffset(m_toolWorkOffsetName);
                    if (w != null && w.gAxes.GetAxis(m_third, ref t))
                    {
                        pa[m_third] -= t;
                    }
                }

                m_actual.Position = pa;
            }
            return true;
        }

        public override bool Compute(bool learning)
        {
            DetermineAxes();
            // While a learn step is in progress, nothing is computed here.
            if (m_currentLearnPoint >= 0)
            {
                return true;
            }
            // Without a buffered hit, false is returned and the status is unchanged.
            if (m_numPointsInBuffer < 1)
            {
                return false;
            }
            // A geometry failure marks FAILTESTED, otherwise DONE; either way the buffer is
            // cleared and true is returned.
            if (!ComputeGeometry(learning))
            {
                m_status = CommandStatus.Failure;
            }
            else
            {
                m_status = CommandStatus.Done;
            }
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            return (true);
        }

        public override void CopyLearnedToNominal()
        {
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            InitializeLastPosition();
            // With no points to measure, a warning is recorded and no queue is built.
            if (m_numPointsToMeasure < 1)
            {
                AddError(ErrorLevel.Warning, FailureReason.NotEnoughPoints);
                return false;
            }

            DetermineAxes();

            double tipradius = m_tip.Radius_Measured;
            double[] tpoint = new double[3];
            double[] tStartpoint = new double[3];
            double[] tEndpoint = new double[3];
            int firstId = 0;
            int lastId = 0;

            // Position needs to be set once clearance is set.
            NCMath.vcopy(3, m_nominal.Position, ref tpoint);
            double[] normal = m_tip.NormalVector;
            MachineToPart(false, normal, ref normal);
            // Manual: the start is offset along the tip normal by prehit plus tip radius, and the
            // end by minus prehit. Automatic: the start is offset by the tip radius, and the end
            // by minus the search distance.
            if (Core.ManualPoints())
            {
                NCMath.delta(tpoint, m_motion.m_prehit + tipradius, normal, ref tStartpoint);
                NCMath.delta(tpoint, -m_motion.m_prehit, normal, ref tEndpoint);
            }
            else
            {
                NCMath.delta(tpoint, tipradius, normal, ref tStartpoint);
                NCMath.delta(tpoint, (-1.0 * m_searchDistance), normal, ref tEndpoint);
            }

            StartMove(tStartpoint, ref firstId);

            lastId = CreatePrehitMeasureRequest(tStartpoint, tEndpoint, false, "", "");
            m_currentLearnPoint = -1;

            // The queue runs from the start move to this suspend request, so the ID from the
            // measure request is replaced.
            lastId = CreateSuspendRequest();
            ExecuteQueue(firstId, lastId, CommandStatus.Measuring, true);

            // From here on, computations subtract the tool work offset.
            m_setStatusDone = true;
            return true;
        }

        public override bool Execute(bool suspend)
        {
            // The learn offset is reset before every execution, not only when suspending.
            GetLearnOffset();
            return (BuildExecutionQueue(suspend, false));
        }

        public override string FinalGuideMessage
        {
            get { return StringRes.MSG_GO_MEASURE_EXECUTE; }
        }
    }
}
