/*
 * Builds a G68 coordinate rotation from three referenced features held in fixed slots. The first
 * feature gives a coordinate on the plane's major axis, the second a coordinate on its minor axis,
 * and the third an angle from its 2D direction. Construct converts each feature's actual data, or
 * its nominal data if it has not run, into machine coordinates and stores the three results in
 * m_values. Execute calls Construct, requires all three features to have run, subtracts the
 * per-slot user offsets and sends the result to the machine manager. The work plane set beforehand
 * decides which axes are read, and Save and Load keep the plane, feature names and offsets,
 * rebuilding the slots by name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GlobalResource;
using Utilities;
using NCLiteCore;
using NCLiteCore.ExecuteManager;

namespace NCLiteCore.Commands.ConstructedFeature
{
    /// <summary>
    /// m_Features is kept at three entries in fixed order: index 0 major, 1 minor, 2 rotation. Most
    /// members rely on this order and treat a null entry as an unset slot.
    /// </summary>
    public class CommandG68 : ConstructCommandFeature
    {
        /// <summary>
        /// The getter returns a fresh three-slot array filled by CopyTo, so replacing an element of
        /// the result does not change the command's slots. The setter copies into the existing
        /// array from index 0: a source longer than three elements makes CopyTo throw, and a
        /// shorter one leaves the remaining slots untouched.
        /// </summary>
        public defdouble[] OffsetValues
        {
            get
            {
                defdouble[] dbl = new defdouble[3];
                m_offsetValue.CopyTo(dbl, 0);
                return dbl;
            }
            set
            {
                value.CopyTo(m_offsetValue, 0);
            }
        }

        /// <summary>
        /// Same copy pattern over the values Construct last produced: 0 is the major coordinate, 1
        /// the minor coordinate and 2 the rotation angle, all in machine coordinates before offsets
        /// are subtracted.
        /// </summary>
        public defdouble[] MMRValues
        {
            get
            {
                if (m_values == null)
                    return m_values;
                defdouble[] dbl = new defdouble[3];
                m_values.CopyTo(dbl, 0);
                return dbl;
            }
            set
            {
                value.CopyTo(m_values, 0);
            }
        }

        /// <summary>
        /// The slot accessors return null when the list is shorter than the index, which is the
        /// state after Abort clears it.
        /// </summary>
        public Command MajorCommand
        {
            get
            {
                Command cmd = null;
                if (m_Features.Count > 0)
                    cmd = m_Features[0];
                return cmd;
            }
        }
        public Command MinorCommand
        {
            get
            {
                Command cmd = null;
                if (m_Features.Count > 1)
                    cmd = m_Features[1];
                return cmd;
            }
        }
        public Command RotateCommand
        {
            get
            {
                Command cmd = null;
                if (m_Features.Count > 2)
                    cmd = m_Features[2];
                return cmd;
            }
        }

        /// <summary>
        /// Chooses which axis indices AxesUtility.DetermineAxes returns in Construct and which
        /// plane the rotation angle is measured in. It must be set before Construct or Execute for
        /// a new plane to take effect.
        /// </summary>
        public MeasurementFace G68WorkPlane
        {
            get { return m_workPlane; }
            set { m_workPlane = value; }
        }

        private List<Command> m_cmds = new List<Command>(3);

        /// <summary>
        /// Offsets subtracted in Execute, one per slot. They are kept apart from m_values so that a
        /// new Construct never overwrites them.
        /// </summary>
        defdouble[] m_offsetValue = new defdouble[3];
        defdouble[] m_values = new defdouble[3];  // 0: MajorValue, 1: MinorValue, 2: Rotate

        MeasurementFace m_workPlane = MeasurementFace.XY;

        public CommandG68(ref ExecuteManagerClass executeManager, int commandID, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_commandType = CommandType.PCD_G68_Rotate_Coordinate;
            // Three null placeholders keep indices 0 to 2 valid, so the Count checks in Construct
            // and Execute pass and the slot accessors return null until features are assigned.
            m_Features = new List<Command>(3);
            m_Features.Add(null);
            m_Features.Add(null);
            m_Features.Add(null);

            // Every element is created up front because Construct writes .Val and Execute reads it
            // without null checks.
            m_offsetValue[0] = new defdouble();
            m_offsetValue[1] = new defdouble();
            m_offsetValue[2] = new defdouble();

            m_values[0] = new defdouble();
            m_values[1] = new defdouble();
            m_values[2] = new defdouble();

            m_cmdMsg = StringRes.PCD_SEL_FEATURES_DEFINE_G68;
        }

        /// <summary>
        /// 构建G68约束特征
        /// </summary>
        /// <returns></returns>
        public override bool Construct(bool overrideNominal)
        {
            // A short list only occurs after Abort or a clear. A list of three nulls passes this
            // check and is caught by the null test below, which returns false without setting a
            // message.
            if (m_Features.Count < 3)
            {
                m_cmdMsg = StringRes.PCD_SEL_FEATURES_DEFINE_G68;
                return false;
            }

            Command cmd0 = m_Features[0];
            Command cmd1 = m_Features[1];
            Command cmd2 = m_Features[2];

            if (cmd0 == null || cmd1 == null || cmd2 == null)
                return false;

            // Fills the axis indices for the current plane. m_major and m_minor pick the
            // coordinate read from the first two features, and m_third is later passed to SetG68.
            AxesUtility.DetermineAxes(m_workPlane, out m_major, out m_minor, out m_third);
            double v;

            // Each slot reads one number, using actual data if the feature has run and nominal
            // data otherwise. Construct therefore still returns true with unmeasured features, and
            // Execute relies on FeaturesMeasured to reject that case. The parse helpers' bool
            // results are not checked.
            ParseCommandforLinearAxis(cmd0, m_major, out v);
            m_values[0].Val = v;

            ParseCommandforLinearAxis(cmd1, m_minor, out v);
            m_values[1].Val = v;

            ParseCommandforRotaryAxis(cmd2, m_workPlane, out v);
            m_values[2].Val = v;

            return true;
        }

        /// <summary>
        /// 解析特征中的线性轴(X,Y,Z)上的坐标数值
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="axisIndex">0: Major; 1: Minor; 2: Z</param>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool ParseCommandforLinearAxis(Command cmd, int axisIndex, out double val)
        {
            // Transform2Machine is called with true for points here and with false for direction
            // vectors elsewhere in this class. The point is converted into parameters and only the
            // axisIndex component is kept. Returns true when actual data was used and false when
            // it fell back to the nominal point.
            double[] parameters = new double[3];
            if (cmd.IsExecuted)
            {
                this.Transform2Machine(ref cmd, true, cmd.ActualMeasurePoint, ref parameters);
                val = parameters[axisIndex];
                return true;
            }
            this.Transform2Machine(ref cmd, true, cmd.NominalMeasurePoint, ref parameters);
            val = parameters[axisIndex];
            return false;
        }

        /// <summary>
        /// 解析特征中的旋转轴上的坐标数值
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="face"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool ParseCommandforRotaryAxis(Command cmd, MeasurementFace face, out double val)
        {
            // val is zeroed first so it is assigned on every path. For an executed feature, both
            // the actual and nominal 2D vectors are converted to machine coordinates and passed to
            // ConvertVectorsToAngle, nominal first and actual second. An unmeasured feature gets
            // the angle of its nominal vector alone.
            val = 0;
            double[] parameters = new double[3];
            double[] parameters2 = new double[3];
            if (cmd.IsExecuted)
            {
                this.Transform2Machine(ref cmd, false, cmd.Actual2DVector, ref parameters);
                this.Transform2Machine(ref cmd, false, cmd.Nominal2DVector, ref parameters2);
                ConvertVectorsToAngle(face, parameters2, parameters, out val);
                return true;
            }
            this.Transform2Machine(ref cmd, false, cmd.Nominal2DVector, ref parameters2);
            val = Convert2DVectorToAngle(face, parameters2);
            return false;
        }

        /// <summary>
        /// Returns a feature value in both part and machine coordinates. A non-negative index reads
        /// that component of a point, while a negative index selects the rotary case, which uses
        /// the feature's 2D vectors. Both branches return true.
        /// </summary>
        public bool GetCommandValue(MeasurementFace face, int index, Command cmd, out double axisPartValue, out double axisMachValue)
        {
            bool b = false;
            if (index >= 0)  //非旋转轴:支持点、线、面计算其值。
            {
                // axisPartValue is read before the transform because para is passed as both source
                // and target of Transform2Machine and holds machine coordinates afterwards.
                double[] para = (cmd.IsExecuted) ? cmd.ActualMeasurePoint : cmd.NominalMeasurePoint;
                axisPartValue = para[index];
                Transform2Machine(ref cmd, true, para, ref para);
                axisMachValue = para[index];
                b = true;
            }
            else  //旋转轴, 只支持线，计算其角度值。
            {
                double[] p1 = new double[3];
                double[] p2 = new double[3];
                if (cmd.IsExecuted)
                {
                    // The part value uses the raw vectors and the machine value uses the
                    // transformed ones, in the same nominal-then-actual order as
                    // ParseCommandforRotaryAxis.
                    ConvertVectorsToAngle(face, cmd.Nominal2DVector, cmd.Actual2DVector, out axisPartValue);
                    Transform2Machine(ref cmd, false, cmd.Nominal2DVector, ref p1);
                    Transform2Machine(ref cmd, false, cmd.Actual2DVector, ref p2);
                    ConvertVectorsToAngle(face, p1, p2, out axisMachValue);
                }
                else
                {
                    axisPartValue = Convert2DVectorToAngle(face, cmd.Nominal2DVector);
                    Transform2Machine(ref cmd, false, cmd.Nominal2DVector, ref p1);
                    axisMachValue = Convert2DVectorToAngle(face, p1);
                }
                b = true;
            }
            return b;
        }

        /// <summary>
        /// 添加目标特征：主轴、副轴和旋转轴特征。
        /// </summary>
        /// <param name="majorCommand"></param>
        /// <param name="minorCommand"></param>
        /// <param name="rCommand"></param>
        public void AddTargetFeatures(string majorCommand, string minorCommand, string rCommand)
        {
            // Always rebuilds exactly three entries in slot order. An empty or null name stores a
            // null so the later slots keep their index. Names are resolved through the current
            // program at call time, so the referenced commands must already exist there.
            m_Features.Clear();
            Command cmd = null;
            Program prog = ProgramsManager.GetCurrentProgram();
            if (!string.IsNullOrEmpty(majorCommand))
            {
                cmd = prog.GetCommand(majorCommand);
                m_Features.Add(cmd);
            }
            else
                m_Features.Add(null);

            if (!string.IsNullOrEmpty(minorCommand))
            {
                cmd = prog.GetCommand(minorCommand);
                m_Features.Add(cmd);
            }
            else
                m_Features.Add(null);

            if (!string.IsNullOrEmpty(rCommand))
            {
                cmd = prog.GetCommand(rCommand);
                m_Features.Add(cmd);
            }
            else
                m_Features.Add(null);
        }

        /// <summary>
        /// True only when all three slots are filled; FeaturesMeasured adds the requirement that
        /// each one has run.
        /// </summary>
        public bool FeatureOK()
        {
            if (MajorCommand == null || MinorCommand == null || RotateCommand == null)
                return false;
            return true;
        }

        public bool FeaturesMeasured()
        {
            if (!FeatureOK())
                return false;
            if (!MajorCommand.IsExecuted || !MinorCommand.IsExecuted || !RotateCommand.IsExecuted)
                return false;
            return true;
        }

        public override void Abort()
        {
            // Leaves the list empty rather than holding three nulls, so Execute fails its count
            // check until AddTargetFeatures is called again.
            m_Features.Clear();
            m_status = Utilities.CommandStatus.WaitingDone;
            m_isCreationCompleted = false;
        }

        public override bool Execute(bool suspendAfter)
        {
            // A wrong count sets Failure, while unmeasured features set CANCELLED
            // instead; both cases return false.
            if (m_Features.Count != 3)
            {
                m_status = CommandStatus.Failure;
                return false;
            }
            Construct(false);
            if (!FeaturesMeasured())
            {
                m_status = Utilities.CommandStatus.CANCELLED;
                return false;
            }
            // Example: a measured major coordinate of 50.0 with an offset of 10.0 gives x = 40.0.
            // The rotation angle minus its offset is sent as z.
            double x = m_values[0].Val - m_offsetValue[0].Val;
            double y = m_values[1].Val - m_offsetValue[1].Val;
            double z = m_values[2].Val - m_offsetValue[2].Val;

            // G68指令中心由坐标偏移计算。
            ErrorCode errCode = Core.MachineManager.SetG68(m_third, x, y, z);   // 发送G68指令
            
            // 执行结果
            if(errCode == ErrorCode.ok)
                m_status = CommandStatus.Done;
            else
                m_status = CommandStatus.Failure;

            // Returns true whenever a command was sent; the machine's answer is recorded only in
            // m_status.
            return true;
        }
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        public override void CopyTo(ref Command featCmd)
        {
            if (featCmd != null && featCmd as CommandDistance != null)
            {
                CommandDistance cmdDistance = featCmd as CommandDistance;
                cmdDistance.ClearFeatures();
                cmdDistance.AddFeature(this.FirstCommand.DisplayName);
                cmdDistance.AddFeature(this.SecondCommand.DisplayName);

                cmdDistance.CloneReport(m_report);
                base.CopyTo(ref featCmd);
            }
            else if (featCmd != null && featCmd as CommandG68 != null)
            {
                CommandG68 cmdTarget = featCmd as CommandG68;
                if (m_report != null)
                    cmdTarget.CloneReport(m_report);
                base.CopyTo(ref featCmd);
            }
        }

        public override Command Clone()
        {
            CommandG68 cmdG68 = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandG68;

            // Empty names for unset slots make the clone's AddTargetFeatures store null in the
            // same positions.
            string major = (MajorCommand != null) ? this.MajorCommand.DisplayName : string.Empty;
            string minor = (MinorCommand != null) ? this.MinorCommand.DisplayName : string.Empty;
            string r = (RotateCommand != null) ? this.RotateCommand.DisplayName : string.Empty;
            cmdG68.AddTargetFeatures(major, minor, r);
            // The offset values are copied into the clone's own elements.
            for (int i = 0; i < 3; i++)
                cmdG68.m_offsetValue[i].Val = this.m_offsetValue[i].Val;
            cmdG68.G68WorkPlane = this.m_workPlane;

            cmdG68.Comment = this.Comment;

            Command temp = cmdG68;
            this.CopyTo(ref temp);
            return cmdG68;
        }

        public override bool IsExecuted
        {
            get
            {
                // Unset slots are skipped, so only assigned features that have not run make this
                // false. The command's own status must also be Satisfied from a successful
                // Execute.
                bool res = true;
                foreach (Command cmd in m_Features)
                {
                    if (cmd != null && !cmd.IsExecuted)
                    {
                        res = false;
                        break;
                    }
                }
                if (m_status != CommandStatus.Done)
                    res = false;
                return res;
            }
        }

        public override string ReportCommandName
        {
            get { return DisplayName; }
        }

        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();
        }

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement childNodes = null;
            SaveCommons(xmlDoc, xmlParent);

            childNodes = xmlDoc.CreateElement("WorkPlane");  //Work Plane.
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Value", this.m_workPlane.ToString(), true);

            childNodes = xmlDoc.CreateElement("Major");
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Feature", (this.MajorCommand == null) ? "" : this.MajorCommand.DisplayName, true);
            // An offset that is missing, or whose Used flag is clear, is written as 0.
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Offset", (this.m_offsetValue[0] != null && m_offsetValue[0].Used) ? this.m_offsetValue[0].Val : 0, true);

            childNodes = xmlDoc.CreateElement("Minor");
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Feature", (this.MinorCommand == null) ? "" : this.MinorCommand.DisplayName, true);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Offset", (this.m_offsetValue[1] != null && m_offsetValue[1].Used) ? this.m_offsetValue[1].Val : 0, true);

            childNodes = xmlDoc.CreateElement("Rotation");
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Feature", (this.RotateCommand == null) ? "" : this.RotateCommand.DisplayName, true);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Offset", (this.m_offsetValue[2] != null && m_offsetValue[2].Used) ? this.m_offsetValue[2].Val : 0, true);
        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double val = 0;
            // Offsets are recreated before reading so that values from earlier loads or edits do
            // not carry over into slots absent from the file.
            m_offsetValue = new defdouble[3];
            m_offsetValue[0] = new defdouble();
            m_offsetValue[1] = new defdouble();
            m_offsetValue[2] = new defdouble();

            LoadCommons(xmlDoc, xmlParent);
            string key1, key2, key3, key4;

            // An empty value keeps the current plane. A name that does not match a MeasurementFace
            // member makes Enum.Parse throw.
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "WorkPlane", "Value", out key4);
            if (!string.IsNullOrEmpty(key4))
                this.m_workPlane = (MeasurementFace)Enum.Parse(typeof(MeasurementFace), key4);

            // The non-short-circuit | with true makes the condition depend only on the name. The
            // offset is read only for a slot whose feature name is present and not empty.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Major", "Feature", out key1) | true && !string.IsNullOrEmpty(key1))
            {
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Major", "Offset", out val))
                {
                    m_offsetValue[0].Val = val;
                }
            }

            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Minor", "Feature", out key2) | true && !string.IsNullOrEmpty(key2))
            {
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Minor", "Offset", out val))
                {
                    m_offsetValue[1].Val = val;
                }
            }

            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Rotation", "Feature", out key3) | true && !string.IsNullOrEmpty(key3))
            {
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Rotation", "Offset", out val))
                {
                    m_offsetValue[2].Val = val;
                }
            }

            // Called last so the slot feature names become command references in major, minor,
            // rotation order.
            AddTargetFeatures(key1, key2, key3);
        }

        public override bool IsReportOK()
        {
            return false;
        }
    }
}
