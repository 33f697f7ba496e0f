/*
 * Base for probing commands that act on the machine directly rather than on a program step. The
 * part transform is none, feature transforms use machine coordinates, and no clearance plane is
 * used while learning. The probe tip follows the current wrist angle when the command is
 * triggered, and also when learning starts with manual points. Execution builds the
 * subclass's queue in the learn's offset; queue building, computing and learning all return false
 * here, and Clone returns null. UpdateWorkOffset1D and
 * UpdateWorkOffset2D push a completed measurement to a named work offset and pick the axes to
 * write from the nominal normal. Save and Load keep the learned geometry a run needs.
 * DetermineProbeAlongAxis reports which machine axis the probe points along.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;
using Utilities;
using Utilities.Kinematics;
using GlobalResource;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// This class is a base class for dimensioning feature commands that
    /// are not associated with a program instruction.  The base class provides
    /// simple implementation of commonly used routines.
    /// </summary>

    public class CommandBaseFeatureForNotInProgram : CommandFeature
    {
        public CommandBaseFeatureForNotInProgram(ref ExecuteManagerClass executeManager, int commandID, TipObject tip) : base(ref executeManager, commandID, tip)
        {
        }

        public override void Trigger()
        {
            SetProbeTipInWristAngle();
            base.Trigger();
        }

        protected override void GetLearnOffset()
        {
            // Overwrites the cached m_workOffset with a freshly constructed WorkOffsets instead of
            // reading one from the machine.
            WorkOffsets tworkOffset = new WorkOffsets();
            tworkOffset.CopyTo(ref m_workOffset);
        }

        public override bool StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn();
            m_currentLearnPoint = 0;

            // The tip is matched to the wrist angle at the start of learning only when manual
            // points are used.
            if (Core.ManualPoints())
            { SetProbeTipInWristAngle(); }

            return (true);
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        public override void SetLearnClearancePlane()
        {
            m_useClearancePlane = false;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            CommandTestFailure failure = CommandTestFailure.OK;

            // Only means something in front end.
            if ((stage == CommandTestStage.ADDING) && (m_currentLearnPoint == 0))
            {
                // The wrist position is checked only while the command is being added, before any
                // point has been learned.
                failure = TestWristPosition();
            }

            return failure;
        }

        protected virtual void InitLearningParam()
        {
        }

        protected bool UpdateWorkOffset2D(string gName, double[] wof)
        {
            bool required = false;

            // The normal is copied into tnorm before normalizing, so the value read from
            // NominalNormal is not altered.
            double[] tnorm = new double[3];
            NominalNormal.CopyTo(tnorm, 0);
            NCMath.normalize(3, ref tnorm);
            // Nothing is written unless the command has completed; otherwise false is returned
            // without calling UpdateWorkOffsetAction.
            if (m_status == CommandStatus.Done)
            {
                double nullReplacementValue = -1.0E+20;
                double[] wofToUpdate = new double[3];
                // An axis whose normalized normal component is exactly plus or minus 1 receives
                // -1.0E+20, and the other axes receive wof. For normal (0,0,1) and wof (5,7,9) the
                // result is (5,7,-1.0E+20). A tilted normal has no component of exactly 1, so all
                // three wof values pass through.
                wofToUpdate[0] = (Math.Abs(tnorm[0]) == 1.0) ? nullReplacementValue : wof[0];
                wofToUpdate[1] = (Math.Abs(tnorm[1]) == 1.0) ? nullReplacementValue : wof[1];
                wofToUpdate[2] = (Math.Abs(tnorm[2]) == 1.0) ? nullReplacementValue : wof[2];
                required = UpdateWorkOffsetAction(gName, wofToUpdate);
            }
            return required;
        }

        protected bool UpdateWorkOffset1D(string gName, double[] wof)
        {
            bool required = false;

            double[] tnorm = new double[3];
            NominalNormal.CopyTo(tnorm, 0);
            NCMath.normalize(3, ref tnorm);
            if (m_status == CommandStatus.Done)
            {
                double nullReplacementValue = -1.0E+20;
                double[] wofToUpdate = new double[3];
                // This is the inverse of the 2D case: only the axis the normal lies along keeps
                // its wof value. For normal (0,-1,0) and wof (5,7,9) the result is
                // (-1.0E+20,7,-1.0E+20). A tilted normal leaves all three axes at -1.0E+20.
                wofToUpdate[0] = (Math.Abs(tnorm[0]) == 1.0) ? wof[0] : nullReplacementValue;
                wofToUpdate[1] = (Math.Abs(tnorm[1]) == 1.0) ? wof[1] : nullReplacementValue;
                wofToUpdate[2] = (Math.Abs(tnorm[2]) == 1.0) ? wof[2] : nullReplacementValue;
                required = UpdateWorkOffsetAction(gName, wofToUpdate);
            }
            return required;
        }

        public override Command Clone()
        {
            return (null);
        }

        /// <summary>
        /// A run measures the feature again in the learn's (machine) offset through the
        /// subclass's queue; this base builds none, so here it returns false.
        /// </summary>
        public override bool Execute(bool suspend)
        {
            GetLearnOffset();
            return BuildExecutionQueue(suspend, false);
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            return (false);
        }

        /// <summary>
        /// Writes the learned geometry a run measures again from, under the names the circle and
        /// corner commands use: the nominal centre, the search distance, a circle's diameter, and
        /// a corner's sides, their normals and the touch offsets along them.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            SaveCommons(xmlDoc, xmlParent);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "Center", "Nominal", m_nominal.Position);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "Search", "Distance", m_searchDistance);
            if (m_nominal is Features.FeatureCircle)
                XMLUtilities.CreateElement(xmlDoc, xmlParent, "Diameter", "Nominal", m_nominal.Diameter);
            if (m_nominal is Features.FeatureCorner)
            {
                XMLUtilities.CreateElement(xmlDoc, xmlParent, "FirstSideDir", "Vector", m_firstLineDir);
                XMLUtilities.CreateElement(xmlDoc, xmlParent, "SecondSideDir", "Vector", m_secondLineDir);
                XMLUtilities.CreateElement(xmlDoc, xmlParent, "FirstSideNormal", "Vector", m_firstLineNormal);
                XMLUtilities.CreateElement(xmlDoc, xmlParent, "SecondSideNormal", "Vector", m_secondLineNormal);
                XmlElement lengths = XMLUtilities.CreateElement(xmlDoc, xmlParent, "Lengths", "Length1", m_offset[0, 0]);
                XMLUtilities.AddAttribute(xmlDoc, lengths, "Length2", m_offset[0, 1]);
                XMLUtilities.AddAttribute(xmlDoc, lengths, "Length3", m_offset[1, 0]);
                XMLUtilities.AddAttribute(xmlDoc, lengths, "Length4", m_offset[1, 1]);
            }
        }

        /// <summary>
        /// Reads what Save writes; a missing element leaves the value as it is.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);
            double[] center = new double[3];
            double diameter;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref center))
                m_nominal.Position = center;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Search", "Distance", ref m_searchDistance);
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out diameter))
                m_nominal.Diameter = diameter;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstSideDir", "Vector", ref m_firstLineDir);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondSideDir", "Vector", ref m_secondLineDir);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstSideNormal", "Vector", ref m_firstLineNormal);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondSideNormal", "Vector", ref m_secondLineNormal);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length1", ref m_offset[0, 0]);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length2", ref m_offset[0, 1]);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length3", ref m_offset[1, 0]);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length4", ref m_offset[1, 1]);
        }

        public override bool Compute(bool learning)
        {
            return (false);
        }

        public override bool ComputeGeometry(bool learning)
        {
            return (false);
        }

        public override void CopyLearnedToNominal()
        {
        }

        public override bool Learn(int step)
        {
            return (false);
        }

        public override bool LearnMeasure()
        {
            return (false);
        }

        /// <summary>
        /// DetermineProbeAlongAxis
        /// 
        /// Determine if the probe is aligned along the x, y or z within a tolerance.
        /// </summary>
        /// <param name="alongAxis"></param>
        /// <returns></returns>
        public bool DetermineProbeAlongAxis(out MeasurementFace alongAxis)
        {
            // The undefined enum value -1 is left in alongAxis whenever false is returned.
            alongAxis = (MeasurementFace)(-1);
            MachineManager mm = Core.MachineManager;

            // Get Rotation position.
            double baseValue = 0;
            // If the wrist angle cannot be read, the method fails without examining the probe.
            if (GetMillturnWristAngle(out baseValue))
            {

                // Table at zero position so just reference probe direction
                if (baseValue == 0)
                {
                    // At an angle of exactly 0, the machine's configured probe direction is used
                    // without any transform.
                    alongAxis = mm.ProbeDirection;
                }
                else
                {
                    // Otherwise the probe vector is taken from part to machine coordinates, and
                    // the first of X, Y and Z with an absolute component above 0.9 wins. A vector
                    // (0.95, 0.31, 0) gives X, while (0.7, 0.7, 0.14) matches no axis and returns
                    // false.
                    double[] tipAngles = GetProbeVectorInPartCoordinates();
                    PartToMachine(false, tipAngles, ref tipAngles);

                    // Determine if tip is aligned within along tolerance axis in machine X.
                    if (Math.Abs(tipAngles[(int)MachineAxesEnum.X]) > 0.9)
                        alongAxis = MeasurementFace.X;
                    // Determine if tip is aligned within along tolerance axis in machine Y.
                    else if (Math.Abs(tipAngles[(int)MachineAxesEnum.Y]) > 0.9)
                        alongAxis = MeasurementFace.Y;
                    // Determine if tip is aligned within along tolerance axis in machine Z.
                    else if (Math.Abs(tipAngles[(int)MachineAxesEnum.Z]) > 0.9)
                        alongAxis = MeasurementFace.Z;
                    else
                        return false;
                }
            }
            else
                return false;

            return true;
        }

        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }
    }
}
