/*
 * Defines a feature frame, where one learned point and the table angles at which it was taken fix
 * the frame's translation and rotary state. The constructor scans the machine's enabled axes and
 * records up to two rotary tables and two wrists. During learning, Compute copies the first
 * buffered point and its ABC angles into the nominal values and signals the UI to set the frame
 * rotation point. Outside learning, Compute completes the command once the rotary table step has
 * finished. Save and Load persist the safe point, the translation point with its origin type, the
 * table angles and the wrist angles as XML elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NCLiteCore.ExecuteManager;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using GlobalResource;
using Utilities;
using Utilities.EventArgs;
using Utilities.Kinematics;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// This class implements the feature frame defining tool.
    /// </summary>

    public class CommandFeatureFrame : CommandFeature
    {
        /// <summary>
        /// One learned flag per linear axis. HasLearnedZero and NumberAxesLearned read these flags,
        /// and the constructor and Reset clear them.
        /// </summary>
        protected bool[] m_isLearned = new bool[3];
        /// <summary>
        /// the learned point based on the RW0, used to translate the zero of part coordinates
        /// </summary>
        private double[] m_learnedPointRWO = new double[3];
        /// <summary>
        /// the learned point based on the part coordinates
        /// </summary>
        private double[] m_learnedPointPart = new double[3];

        private int m_numTables;
        private int m_numWrists;
        /// <summary>
        /// Machine axis IDs of the first two enabled rotary-table axes and wrist axes, filled by
        /// the constructor; unfilled slots keep the enum's default value.
        /// </summary>
        private MachineAxesEnum[] m_tableAxes = new MachineAxesEnum[2];
        private MachineAxesEnum[] m_wristAxes = new MachineAxesEnum[2];

        public CommandFeatureFrame(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip) : base(ref executeManager, commandID, tip)
        {
            m_commandType = ctype;

            m_nominal = new FeaturePlane();
            m_isLearned[0] = m_isLearned[1] = m_isLearned[2] = false;
            m_currentLearnPoint = 0;
            // A single MOVE step is learned; Reset restores the same values.
            m_totalLearnPoints = 1;

            // Create learning messages.
            m_learningMessages = new string[1];
            m_learningMessages[0] = StringRes.MSG_FEATURE_FRAME_LEARN1;

            // Manual Points.
            m_learnPointType = new LearnPointType[1];
            m_learnPointType[0] = LearnPointType.Move;

            m_needMonitorRunning = true;

            AxisDef[] am = Core.MachineManager.Axes;
            m_numTables = 0;
            // Axes are visited in the order Core.MachineManager.Axes returns them. The loop stops
            // as soon as a second rotary table or a second wrist is recorded, so axes after that
            // one are not examined for either kind. Stopping there also keeps the writes within
            // the two-slot arrays.
            foreach (AxisDef a in am)
            {
                if (a.AxisEnabled && a.KinematicsType == AxisType.ROTARY)
                {
                    m_tableAxes[m_numTables] = a.MaptoNCGAxisID;
                    m_numTables++;
                    if (m_numTables > 1)
                    { break; }
                }
                if (a.AxisEnabled && a.KinematicsType == AxisType.wrist)
                {
                    m_wristAxes[m_numWrists] = a.MaptoNCGAxisID;
                    m_numWrists++;
                    if (m_numWrists > 1)
                    { break; }
                }
            }
        }

        public void Reset()
        {
            // Restores the learning state set by the constructor; the table and wrist axis lists
            // and the command type are kept.
            m_isLearned[0] = m_isLearned[1] = m_isLearned[2] = false;
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 1;
            m_learningMessages = new string[1];
            m_learningMessages[0] = StringRes.MSG_FEATURE_FRAME_LEARN1;
            m_learnPointType = new LearnPointType[1];
            m_learnPointType[0] = LearnPointType.Move;
        }

        public void SetAxisLearned(int axis, double val)
        {
        }

        /// <summary>
        /// Check if all axes are learned.
        /// </summary>
        /// <returns>true if learned</returns>
        public bool HasLearnedZero()
        {
            // True only when all three axis flags are set.
            if (m_isLearned[0] && m_isLearned[1] && m_isLearned[2])
                return true;
            return false;
        }

        /// <summary>
        /// Finish the learning.  Call this function when all points are learned.
        /// </summary>
        /// <returns>true if successful</returns>
        public bool ConvertLearned()
        {
            return false;
        }

        public void TransformZero(double[] xyz, out double[] transformedxyz)
        {
            transformedxyz = new double[3];
            xyz.CopyTo(transformedxyz, 0);
        }

        public MachineAxesEnum[] RotateAxes
        {
            // Returns the internal array itself, so callers share the stored axis IDs and can
            // change them.
            get { return m_tableAxes; }
        }

        public MachineAxesEnum[] WristAxes
        {
            get { return m_wristAxes; }
        }

        public override bool StartLearn()
        {
            CommonStartLearn();
            GetLearnOffset();           // Caches machine work offset used

            m_currentLearnPoint = 0;
            return (true);
        }

        public override bool LearnMeasure()
        {
            return (false);
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }
        public override void SetLearnClearancePlane()
        {
            m_useClearancePlane = false;
        }

        public override bool Learn(int step)
        {
            return false;
        }

        public override bool ComputeGeometry(bool learning)
        {
            return true;
        }

        public override bool Compute(bool learning)
        {
            // Learned and no points.

            if (learning)
            {
                // Learning needs at least one buffered point; with none, nothing is stored and
                // false is returned.
                if (m_numPointsInBuffer < 1)
                { return false; }
                double[] point = new double[3];
                double[] abc = new double[3];
                // Only the first buffered point is used: its uncompensated position and its ABC
                // angles become the nominal measure point and the nominal angles.
                m_pointBuffer.GetUncompedPoint(0, ref point);
                m_pointBuffer.GetABC(0, ref abc);
                NominalMeasurePoint = point;
                NominalABC = abc;

                // The UI is told to take this point as the frame rotation point, and the buffer is
                // then cleared for the next step.
                CommandArgs args = new CommandArgs(CommandArgsType.SETFRAMEROTATIONPOINT);
                TriggerUIWithArgs(args);
                m_numPointsInBuffer = 0;
                m_pointBuffer.Reset();
            }
            else
            {
                // Outside learning, the command cannot finish until the rotary table step has
                // reported completion.
                if (!m_RotTableCompleted)
                { return false; }

                // Probably do not need to check for the finished.
                if (m_currentLearnPoint < m_totalLearnPoints)
                {
                    // Advances the learn step but never past m_totalLearnPoints, which is 1 after
                    // the constructor or Reset.
                    m_currentLearnPoint++;
                }

                // Only a pending measure request is promoted to COMPLETE; any other status is left
                // as it is.
                if (m_status == CommandStatus.REQUESTMEASURE)
                { m_status = CommandStatus.Done; }
                m_numPointsInBuffer = 0;
                m_pointBuffer.Reset();
            }
            return (true);
        }

        public override void CopyLearnedToNominal()
        {
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            return (true);
        }

        /// <summary>
        ///  Create a TipObject based on Wrist position.
        /// </summary>
        public void CreateTipObjectBasedWristAngle()
        {
            MachineManager machine = Core.MachineManager;

            // Only mill-turn machines switch tips; on other machines the current tip is kept.
            if (machine.isMillTurn())
            {
                TipManager m_tipmgr = Core.TipManager;
                MachineAxesEnum tableAxis = (MachineAxesEnum)(-1);
                machine.GetWristAxis(ref tableAxis);
                // The wrist axis ID is turned into an offset from Table1 to index m_wristAngles,
                // so an axis one past Table1 reads m_wristAngles[1].
                int tableAxisIndex = (int)(tableAxis) - (int)(MachineAxesEnum.Table1);
                double axisPos = m_wristAngles[tableAxisIndex];
                // The tip manager is asked for a new tip only when the stored angle is not exactly
                // equal to the current tip's AngleLocation.
                if (m_tip.AngleLocation != axisPos)
                {
                    m_tip = m_tipmgr.GetTip(axisPos, true);
                }
            }
        }

        public void BuildPart2FeatureFrameTransform()
        {
            KinematicsModel tmp = Core.MachineManager.GetActiveModel();
            // Both positions carry the same m_rotAngles and differ only in their linear part,
            // (0,0,1) versus (1,0,0).
            MachineAxes tma = new MachineAxes(0, 0, 1, m_rotAngles[0], m_rotAngles[1], m_rotAngles[2], 0, 0, 0);
            MachineAxes fma = new MachineAxes(1, 0, 0, m_rotAngles[0], m_rotAngles[1], m_rotAngles[2], 0, 0, 0);
            MachineAxes ctma = new MachineAxes();
            MachineAxes ctfa = new MachineAxes();
            // Each position is mapped through the active kinematics model relative to the cached
            // work offset's axes, giving ctma and ctfa.
            tmp.ConvertCNCToZero(tma, m_workOffset.gAxes, false, ref ctma);
            tmp.ConvertCNCToZero(fma, m_workOffset.gAxes, false, ref ctfa);


            double[] swap = new double[9];
            double[] fwap = new double[9];
            ctma.GetAxes(ref swap);
            ctfa.GetAxes(ref fwap);
            // the tmp is the part coordinates axis
            
            double[] n1 = new double[3];
            double[] n2 = new double[3];
            Vector.subtract(3, swap, ref n1, 0, 3);
            Vector.subtract(3, fwap, ref n2, 0, 3);
        }

        public override bool IsFeatureFrame()
        {
            return true;
        }

        public override bool IsDefineRotaryAxes()
        {
            return true;
        }

        public override bool Execute(bool suspend)
        {
            if (suspend)
            {
                // A suspended run re-reads the learn offset first; building the queue always
                // reports success.
                GetLearnOffset();
            }
            return (BuildExecutionQueue(suspend, false));
        }

        public override Command Clone()
        {
            // The copy is created through the programs manager for the same command type and tip.
            // The comment, translation point, nominal position, nominal ABC and rotation angles
            // are then carried over.
            CommandFeatureFrame iblock = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeatureFrame;

            iblock.Comment = Comment;
            iblock.TranslatePoint = m_translatePoint;
            iblock.NominalMeasurePoint = m_nominal.Position;

            iblock.NominalABC = m_nominalABC;
            iblock.RotAngles = m_rotAngles;

            return (iblock);
        
        }

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            SaveCommons(xmlDoc, xmlParent);
            XmlElement xmlSubParent = null;

            // SAFE PT.        
            xmlSubParent = xmlDoc.CreateElement("SafePoint");
            // The safe point is the nominal position; each element stores three values in its
            // value attribute.
            xmlParent.AppendChild(xmlSubParent);
            XMLUtilities.AddAttribute(xmlDoc, xmlSubParent, "value", m_nominal.Position, true, 3);
            // TRANSLATION
            xmlSubParent = xmlDoc.CreateElement("TransPoint");
            xmlParent.AppendChild(xmlSubParent);
            XMLUtilities.AddAttribute(xmlDoc, xmlSubParent, "value", m_translatePoint, true, 3);
            // OriginType is stored as the integer value of m_featureFrameOrigin.
            XMLUtilities.AddAttribute(xmlDoc, xmlSubParent, "OriginType", (int)m_featureFrameOrigin, true);

            xmlSubParent = xmlDoc.CreateElement("TableAngles");
            xmlParent.AppendChild(xmlSubParent);
            XMLUtilities.AddAttribute(xmlDoc, xmlSubParent, "value", m_rotAngles, true, 3);
            xmlSubParent = xmlDoc.CreateElement("WristAngles");
            xmlParent.AppendChild(xmlSubParent);
            XMLUtilities.AddAttribute(xmlDoc, xmlSubParent, "value", m_wristAngles, true, 3);
        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);

            // SAFE PT
            double[] tval = new double[3];
            // tval is reused for every read, and the elements are read in the same order Save
            // writes them.
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SafePoint", "value", ref tval);
            m_nominal.Position = tval;
            // RWO
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "TransPoint", "value", ref tval);
            TranslatePoint = tval;

            try
            {
                int originType;
                // A missing OriginType attribute, or an exception while reading it, falls back to
                // ZERODEGREEROTATION; the exception is also logged.
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "TransPoint", "OriginType", out originType))
                {
                    m_featureFrameOrigin = (FeatureFrameOriginType)originType;
                }
                else
                {
                    m_featureFrameOrigin = FeatureFrameOriginType.ZERODEGREEROTATION;
                }
            }
            catch (Exception e)
            {
                m_featureFrameOrigin = FeatureFrameOriginType.ZERODEGREEROTATION;
                LogFileOutput.Bugout.WriteException(e);
                LogFileOutput.Bugout.CreateException(e);
            } 

            // Table and wrist angles are replaced only when their elements are present, so XML
            // without them leaves the current values in place.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "TableAngles", "value", ref tval))
            {
                RotAngles = tval;
            }
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "WristAngles", "value", ref tval))
            {
                WristAngles = tval;
            }
        }

        public override string FinalGuideMessage
        {
            get { return StringRes.MSG_FEATURE_FRAME_LEARN2; }
        }

        public int NumberAxesLearned
        {
            get
            {
                int i;
                int sum = 0;
                // Counts the set flags, giving a value from 0 to 3.
                for (i = 0; i < 3; i++)
                {
                    if (m_isLearned[i])
                    { sum++; }
                }
                return sum;
            }
        }

        public void UpdateTranslatePoint()
        {
            // PART_ZERO takes the point learned in part coordinates, and every other origin type
            // takes the RWO-based point. The values are copied into the existing m_translatePoint
            // array.
            if (m_featureFrameOrigin == FeatureFrameOriginType.Part)
            {
                m_learnedPointPart.CopyTo(m_translatePoint, 0);
            }
            else
            {
                m_learnedPointRWO.CopyTo(m_translatePoint, 0);
            }
        }
    }
}
