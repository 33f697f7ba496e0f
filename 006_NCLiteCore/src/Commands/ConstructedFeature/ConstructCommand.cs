/*
 * Serves as the base for features built from other commands held in one ordered input list.
 * Subclasses supply Construct, TestParameters, Abort and ReportCommandName. This class resolves
 * inputs by display name, searches dependencies through the inputs, decides report readiness, and
 * reads and writes common XML fields. It also provides frame and angle helpers. AddFeature appends
 * in call order and FirstCommand and SecondCommand read positions 0 and 1, so the order in which
 * inputs are added fixes their roles.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Utilities;
using NCLiteCore.MathRoutines;
using GlobalResource;
namespace NCLiteCore.Commands.ConstructedFeature
{
    public abstract class ConstructCommand : Command
    {
        /// <summary>
        /// AddFeature skips names it cannot resolve, so this list never gets a null through that
        /// path.
        /// </summary>
        protected List<Command> m_Features = new List<Command>();
        /// <summary>
        /// Starts with the select-features prompt, so the UI shows it until a construction sets
        /// another message.
        /// </summary>
        protected string m_cmdMsg = GlobalResource.StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
        protected bool m_isCreationCompleted;

        public abstract CommandTestFailure TestParameters(CommandTestStage stage);
        public abstract bool Construct(bool overrideNominal);
        public abstract string ReportCommandName { get; }
        public abstract void Abort();

        public ConstructCommand(int commandID, TipObject tip)
            : base(commandID, tip)
        {
            this.m_createdType = CommandType.PCD_Constructed_Feature;
            this.m_Features.Clear();
        }

        public List<Command> Features 
        {
            get { return m_Features; }
        }

        /// <summary>
        /// Returns true and uses the rotary-axes command found for targetCmd when there is one.
        /// Otherwise it adds the program work offset to each coordinate only when isPoint is true
        /// and returns false, e.g. (1,2,3) with offset (100,0,-50) gives (101,2,-47). inPoint
        /// and outPoint may be the same array, since each index is read before it is written.
        /// </summary>
        protected bool Transform2Machine(ref Command targetCmd, bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            bool result = false;

            CommandMoveRotaryAxes rotaryAxesCommand = null;
            Core.ProgramsManager.GetMoveRotaryAxesCommand(targetCmd, out rotaryAxesCommand);

            if (rotaryAxesCommand != null)
            {
                rotaryAxesCommand.SetPartTransform();
                rotaryAxesCommand.PartToMachine(isPoint, inPoint, ref outPoint);
                result = true;
            }
            else
            {
                WorkOffsets workOffset = ProgramsManager.GetCurrentProgram().ProgramWorkOffset;
                for (int i = 0; i < 3; i++)
                {
                    outPoint[i] = inPoint[i] + (isPoint ? workOffset.gAxes.XYZ[i] : 0.0);
                }
            }

            return result;
        }
        /// <summary>
        /// Searches depth-first: the result is true if target is a direct input or any input
        /// reports it as a dependent, and the search stops at the first match. Target must not be
        /// null, since Equals is called on it.
        /// </summary>
        public override bool HasDependent(Command target)
        {
            bool result = false;

            if (m_Features.Count > 0)
            {
                foreach (Command cmd in m_Features)
                {
                    if (cmd != null && target.Equals(cmd))
                    {
                        result = true;
                        break;
                    }
                    else if (cmd != null)
                        result = cmd.HasDependent(target);

                    if (result)
                        break;
                }
            }

            return result;
        }

        public override bool IsExecuted
        {
            get
            {
                if (m_status == CommandStatus.Done) return true;
                else return false;
            }
        }

        public override bool IsFeature()
        {
            return true;
        }

        /// <summary>
        /// True only when this command and every input have executed. With no inputs, it also
        /// resets this command's Status to NOT_EXECUTED, so the result is false.
        /// </summary>
        public override bool IsReportOK()
        {
            bool IsReportOK = true;

            if (m_Features != null && m_Features.Count > 0)
            {
                foreach (Command item in m_Features)
                {
                    if (item.Status != CommandStatus.Done)
                    {
                        IsReportOK = false;
                        break;
                    }
                }
            }
            else
            {
                Status = CommandStatus.NOT_EXECUTED;
            }

            if (Status != CommandStatus.Done)
            {
                IsReportOK = false;
            }

            return IsReportOK;
        }
        protected override bool ReportDefaultAxisAvailable(MachineAxesEnum axis)
        {
            return true;
        }

        /// <summary>
        /// Does not call the base version. It starts a fresh report, then reads the display name,
        /// feature index, optional nominal normal and comment. m_nominal must already exist before
        /// this runs.
        /// </summary>
        protected override void LoadCommons(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            this.m_report = new ReportParameters();
            XmlElement element = null;
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out this.m_dispName);
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out this.m_FeatureIndex);
            double[] nominal = new double[3];

            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Normal", "Nominal", out nominal))
            {
                m_nominal.Normal = nominal;
            }

            element = XMLUtilities.GetElement(xmlDoc, xmlParent, "Comment");
            XMLUtilities.GetAttribute(xmlDoc, element, "Context", out this.m_strComment);
        }

        protected override void SaveCommons(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // The report parameters are rebuilt by the Command base version before the common
            // fields are written.
            base.BuildReportParameters();
            base.SaveCommons(xmlDoc, xmlParent);
        }

        /// <summary>
        /// Copies only the identity fields. Subclasses copy their geometry first and then call
        /// this.
        /// </summary>
        public virtual void CopyTo(ref Command featCmd)
        {
            featCmd.DisplayName = DisplayName;
            featCmd.Comment = Comment;
            featCmd.Face = Face;
        }
        public virtual void AddFeature(string dispName)
        {
            Command cmd = ProgramsManager.GetCurrentProgram().GetCommand(dispName);
            if(cmd != null)
                m_Features.Add(cmd);
        }
        
        public virtual void ClearFeatures()
        {
            m_Features.Clear();
        }
        public virtual void ClearConstructionResults()
        {
        }
        public virtual Command FirstCommand
        {
            get
            {
                Command cmd = null;
                if (m_Features.Count > 0)
                    cmd = m_Features[0];
                return cmd;
            }
        }
        public List<Command> CommandList
        {
            get { return m_Features; }
        }
        public virtual Command SecondCommand
        {
            get
            {
                Command cmd = null;
                if (m_Features.Count > 1)
                    cmd = m_Features[1];
                return cmd;
            }
        }
        
        public bool IsCreationCompleted
        {
            get { return m_isCreationCompleted; }
        }
        public string CommandMessage
        {
            get { return m_cmdMsg; }
            set { m_cmdMsg = value; }
        }
        /// <summary>
        /// Angles are unwrapped so that the actual lies within 180 degrees of the nominal, e.g.
        /// nominal 170 and actual -175 differ by -345, so the actual becomes 185.
        /// </summary>
        protected void ConvertVectorsToAngle(MeasurementFace face,
                                             double[] nomAxis,
                                             double[] actualAxis,
                                             out double angle)
        {
            DetermineAxes(face);
            double nomAngle = Convert2DVectorToAngle(nomAxis);
            angle = Convert2DVectorToAngle(actualAxis);
            if (angle - nomAngle > 180.0)
            {
                angle -= 360.0;
            }
            else if (angle - nomAngle < -180.0)
            {
                angle += 360.0;
            }
        }
        protected double Convert2DVectorToAngle(MeasurementFace face, double[] vector)
        {
            DetermineAxes(face);
            NCMath.normalize(3, ref vector);
            return Convert2DVectorToAngle(vector);
        }

        /// <summary>
        /// Builds a unit vector along the face's k axis and transforms the input's 2D nominal
        /// vector as a direction (isPoint false). Angles above 90 are folded so antiparallel counts
        /// as parallel, e.g. 179.9995 becomes -0.0005, which is under the 0.001 tolerance and gives
        /// true. A null cmd returns false.
        /// </summary>
        public bool isFeatureNormalParallelToMachineAxis(Command cmd, MeasurementFace face)
        {
            if (cmd != null)
            {
                int iAxis, jAxis, kAxis;
                AxesUtility.DetermineAxes(face, out iAxis, out jAxis, out kAxis);

                double[] machineAxis = new double[3];
                machineAxis[kAxis] = 1;

                double[] featureNormal = cmd.Nominal2DVector;
                Transform2Machine(ref cmd, false, featureNormal, ref featureNormal);
                double angle = NCLiteCore.MathRoutines.NCMath.AngleBetween3D(machineAxis, featureNormal);

                angle = Math.Abs(angle);
                if (angle > 90)
                    angle = (angle - 180.0) % 180.0;

                if (Math.Abs(angle) < 0.001)
                    return true;
            }

            return false;
        }
    }
}
