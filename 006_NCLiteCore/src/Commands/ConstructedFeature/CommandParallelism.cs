/*
 * Measures parallelism between two features that both support angle construction. The angle
 * between their actual directions is taken, with a reading within 0.0001 of 180 folded to 0, and
 * compared with the nominal angle. The tangent of the difference times the evaluation length gives
 * the actual parallelism. Construct and Execute both compute this: Construct also checks the
 * feature count and rebuilds report parameters, while Execute only requires both features to be
 * Satisfied. UpdateNominals takes the nominal angle and parallelism from report parameters, Save
 * and Load store the feature names, nominal angle, length and tolerances, and XmlOutput writes the
 * result to the report.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GlobalResource;
using Utilities;
using NCLiteCore;
using NCLiteCore.MathRoutines;
using NCLiteCore.ReportAxesManager;

namespace NCLiteCore.Commands.ConstructedFeature
{
    public class CommandParallelism : CommandConstructAngle
    {
        /// <summary>
        /// Nominal parallelism comes from UpdateNominals, and the actual value is recomputed in
        /// Construct and Execute. The evaluation length scales the tangent, so a length of 0 (the
        /// default and the value after Abort) always gives a parallelism of 0.
        /// </summary>
        double m_NominalParallelism;    // 系统参数
        double m_ActualParallelism;     // 实测值
        double m_EvaluateLength;        // 测量长度

        /*属性成员*/
        public double NominalParallelism
        {
            get { return m_NominalParallelism; }
            set { m_NominalParallelism = value; }
        }
        public double ActualParallelism
        {
            get { return m_ActualParallelism; }
            set { m_ActualParallelism = value; }
        }
        public double EvaluateLength
        {
            get { return m_EvaluateLength; }
            set { m_EvaluateLength = value; }
        }

        //Construct Parallelism
        public CommandParallelism(int commandID, TipObject tip)
            : base(commandID, tip)
        {
            // Nominal and actual angles start at 0, so until UpdateNominals or Load sets a nominal
            // angle, the measured angle is compared against exactly parallel.
            m_NominalangleBetween = 0;
            m_ActualangleBetween = 0;
            m_commandType = CommandType.PCD_Dimension_Parallelism;
        }

        /// <summary>
        /// 是否为尺寸命令
        /// </summary>
        /// <returns></returns>
        public override bool IsDiemension()
        {
            return true;
        }

        public override void CopyTo(ref Command featCmd)
        {
            // Features are copied by display name, so the target resolves them again. Nominal and
            // actual angle, parallelism and length are copied as values before the report and the
            // base state.
            if (featCmd != null && featCmd as CommandParallelism != null)
            {
                CommandParallelism cmdParal = featCmd as CommandParallelism;
                cmdParal.ClearFeatures();
                cmdParal.AddFeature(this.FirstCommand.DisplayName);
                cmdParal.AddFeature(this.SecondCommand.DisplayName);

                cmdParal.NominalAngleBetween = m_NominalangleBetween;
                cmdParal.ActualAngleBetween = m_ActualangleBetween;
                cmdParal.NominalParallelism = m_NominalParallelism;
                cmdParal.ActualParallelism = m_ActualParallelism;
                cmdParal.EvaluateLength = m_EvaluateLength;

                cmdParal.CloneReport(m_report);
                base.CopyTo(ref featCmd);
            }
        }

        public override void UpdateNominals(ReportParameters report)
        {
            // A null report leaves the nominals and report axes unchanged.
            if (report != null)
            {
                // The report is cloned first. The nominal angle and nominal parallelism are then
                // read from the passed report's evaluation entries, and the report axis defaults
                // for this command type are updated from its axis list.
                m_report.Clone(report);
                // 更新名义值
                EvaluationStruct eval = report.getAngle();
                m_NominalangleBetween = eval.m_nominal;
                eval = report.getParallelism();
                m_NominalParallelism = eval.m_nominal;

                ReportAxisObject reportObj;
                Core.ReportAxesManager.getAxisObjectByType(m_commandType, out reportObj);
                ReportAxisListClass axesDefault = report.ReportAxis;
                reportObj.UpdateAxesDefault(ref axesDefault);
            }
        }
        public override Command Clone()
        {
            CommandParallelism commandParallelism;
            // Builds a fresh command and relies on CopyTo for features, values and report; only
            // the comment is set here.
            commandParallelism = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandParallelism;
            commandParallelism.Comment = this.Comment;

            Command temp = commandParallelism;
            this.CopyTo(ref temp);
            return commandParallelism;
        }
        public override void ClearConstructionResults()
        {
            m_ActualangleBetween = 0;
            m_ActualParallelism = 0;
        }
        public override bool Construct(bool overrideNominal)
        {
            bool res = false;

            // Results are zeroed and completion cleared first, so every early return leaves the
            // actual angle and parallelism at 0.
            ClearConstructionResults();
            m_isCreationCompleted = false;

            // Exactly two features are accepted; more and fewer each set a different message.
            if (m_Features.Count > 2)
            {
                m_cmdMsg = StringRes.MSG_OVER_FEATURE_COUNT;
                return res;
            }
            else if (m_Features.Count < 2)
            {
                m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return res;
            }

            Command firstCmd = m_Features[0];
            Command secondCmd = m_Features[1];

            if (firstCmd == null || secondCmd == null)
            {
                m_cmdMsg = StringRes.MSG_BAD_COMMAND;
                return res;
            }

            // 第一个和第二个都支持角度计算
            if (firstCmd.IsSupportConstructAngle() && secondCmd.IsSupportConstructAngle())
            {
                // Construction counts as complete once both features support angles, even if they
                // have not run. The actual values are computed only when both have executed.
                res = true;
                m_isCreationCompleted = true;
                if (firstCmd.IsExecuted && secondCmd.IsExecuted) // 执行完毕。构建实现值。
                {
                    // 两特征之间角度
                    m_ActualangleBetween = Math.Abs(NCMath.AngleBetween3D(firstCmd.ActualDirection, secondCmd.ActualDirection));
                    // Example: an actual reading of 179.99995 differs from 180 by less than 0.0001
                    // and becomes 0, so with a nominal of 0 both the difference and the
                    // parallelism are 0. A reading of 179.9 is kept and compared against the
                    // nominal as it is.
                    if (Math.Abs(m_ActualangleBetween - 180) < 0.0001)
                    {  // 修正180度与0度，是平行是还是反向平行。
                        m_ActualangleBetween = 0;
                    }

                    // The outer Math.Abs keeps the result non-negative even when the tangent term
                    // is negative. A difference of 0 gives 0 for any length.
                    m_ActualParallelism = Math.Abs(NCMath.DTan(Math.Abs(m_ActualangleBetween - m_NominalangleBetween)) * m_EvaluateLength);
                    m_status = Utilities.CommandStatus.Done;
                }
            }
            // Only the unsupported-feature case reaches here with res false, since the count and
            // null checks return earlier. It sets the failure message and refreshes the UI.
            if (!res)
            {
                m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
                this.TriggerUI();
            }
            // Report parameters are rebuilt on every path that gets this far, including the
            // failure path.
            BuildReportParameters();
            return res;
        }

        public override void Abort()
        {
            // Clears the nominals and length as well as the results, unlike
            // ClearConstructionResults. It also empties the feature list, so Execute fails its
            // count check.
            m_NominalangleBetween = 0;
            m_ActualangleBetween = 0;
            m_NominalParallelism = 0;
            m_ActualParallelism = 0;
            m_EvaluateLength = 0;

            m_Features.Clear();

            m_status = Utilities.CommandStatus.WaitingDone;
            m_isCreationCompleted = false;
        }

        public override bool Execute(bool suspendAfter)
        {
            if (m_Features.Count != 2)
            {
                m_status = CommandStatus.Failure;
                return false;
            }
            Command fcmd = m_Features[0];
            Command scmd = m_Features[1];

            if (fcmd == null || scmd == null)
            {
                m_status = CommandStatus.Failure;
                return false;
            }

            // Uses the features' Status rather than IsExecuted. If both are Satisfied but lack
            // angle support, m_status is left unchanged and true is still returned. False is
            // returned only for a wrong count or a null feature.
            if ((fcmd.Status == CommandStatus.Done) && (scmd.Status == CommandStatus.Done))
            {
                if (fcmd.IsSupportConstructAngle() && scmd.IsSupportConstructAngle())
                {
                    m_ActualangleBetween = Math.Abs(NCMath.AngleBetween3D(fcmd.ActualDirection, scmd.ActualDirection));
                    if (Math.Abs(m_ActualangleBetween - 180) < 0.0001)
                    {  // 修正180度与0度，是平行是还是反向平行。
                        m_ActualangleBetween = 0;
                    }
                    // Same formula as in Construct; the two must be changed together.
                    m_ActualParallelism = Math.Abs(NCMath.DTan(Math.Abs(m_ActualangleBetween - m_NominalangleBetween)) * m_EvaluateLength);

                    m_status = Utilities.CommandStatus.Done;
                    return true;
                }
            }
            else
                m_status = CommandStatus.CANCELLED;

            return true;
        }
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        public override string ReportCommandName
        {
            get
            {
                // The name combines this command's display name with both feature names, so the
                // first two slots must be filled when it is read.
                return string.Format(StringRes.PCD_REPORT_NAME_FORMAT, DisplayName, FirstCommand.DisplayName, SecondCommand.DisplayName);
            }
        }

        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();

            EvaluationStruct parameter = m_report.getAngle();
            // The angle and parallelism entries are evaluated from the current nominal and actual
            // fields, so the nominals must be set before this runs.
            EvaluateParameter(ref parameter, m_NominalangleBetween, m_ActualangleBetween, true);

            parameter = m_report.getParallelism();
            EvaluateParameter(ref parameter, m_NominalParallelism, m_ActualParallelism, true);
        }

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement childNodes = null;
            SaveCommons(xmlDoc, xmlParent);
            childNodes = xmlDoc.CreateElement("FirstFeature");
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Name", this.FirstCommand.DisplayName, true);

            childNodes = xmlDoc.CreateElement("SecondFeature");
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Name", this.SecondCommand.DisplayName, true);

            childNodes = xmlDoc.CreateElement("AngleBetween");
            xmlParent.AppendChild(childNodes);
            // Only the nominal angle and length are stored here. Actual values are not saved and
            // come from a new Construct or Execute.
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Angle", this.m_NominalangleBetween, true);

            childNodes = xmlDoc.CreateElement("EvaluateLength");
            xmlParent.AppendChild(childNodes);
            XMLUtilities.AddAttribute(xmlDoc, childNodes, "Length", m_EvaluateLength, true);

            #region 报告
            //保存分析信息
            if (ProgramsManager.FileVersion > 0)
            {
                // The Report section, with enabled flags and tolerances for angle and parallelism,
                // is written only when the program's FileVersion is above 0.
                childNodes = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(childNodes);
                XmlElement report = xmlDoc.CreateElement("Angle");
                childNodes.AppendChild(report);
                XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportANGLE, true);
                XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getAngle().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getAngle().m_minusTol, true);
                report = xmlDoc.CreateElement("Parallelism");
                childNodes.AppendChild(report);
                XMLUtilities.AddAttribute(xmlDoc, report, "Enabled", m_report.ReportAxis.ReportPARALLELISM, true);
                XMLUtilities.AddAttribute(xmlDoc, report, "plusTol", m_report.getParallelism().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, report, "minTol", m_report.getParallelism().m_minusTol, true);
            } 
            #endregion
        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);
            string fName = "";
            // Features are added in file order, so a missing FirstFeature element moves the second
            // name into the first slot.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out fName))
            {
                AddFeature(fName);
            }

            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out fName))
            {
                AddFeature(fName);
            }

            // Reads directly into the fields; LoadReportParameters then restores the report
            // settings.
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AngleBetween", "Angle", out m_NominalangleBetween);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "EvaluateLength", "Length", out this.m_EvaluateLength);
            LoadReportParameters(xmlDoc, xmlParent);
        }

        /// <summary>
        /// 写NC报告。Xml方式
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlNode"></param>
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            base.XmlOutput(xmlDoc, xmlNode);

            // Nominal and actual parallelism go through GlobalUtility.ToInchUnit. The tolerances
            // and the two feature names are taken from the report and the slots as they are.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.Parallelism, "Parallelism", this.DisplayName, 
                GlobalUtility.ToInchUnit(m_NominalParallelism), GlobalUtility.ToInchUnit(m_ActualParallelism), 
                m_report.getParallelism().m_plusTol, m_report.getParallelism().m_minusTol, 
                FirstCommand.DisplayName, SecondCommand.DisplayName);
        }
    }
}
