/*
 * Derives the angle between two measured features and, from it, a perpendicularity value over an
 * evaluation length, then compares both with their nominals in the report. The features are kept
 * by name in the inherited m_Features list. Construct and Execute both need exactly two entries
 * and read m_Features[0] as first and m_Features[1] as second. Both take the actual angle from the
 * features' ActualDirection vectors and the perpendicularity from that angle's deviation from
 * nominal, so the nominal angle and EvaluateLength must be set before either runs. Save and Load
 * keep the feature names, nominal angle and length, plus report tolerances in newer file versions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace NCLiteCore.Commands.ConstructedFeature
{
    using NCLiteCore.Features;


    /// <summary>
    /// Command Perpendicular has Two Features, each should be the type of the construct Angle
    /// The angle formed between two features will be calcualted
    /// Evaluation results: 
    ///     1. Actual Angle
    ///     2. Perpendicularity over the evaluate length.
    /// </summary>
    public class CommandPerpendicularity : CommandConstructAngle
    {
        /// <summary>
        /// Nominal perpendicularity for the report. UpdateNominals sets it from the report's
        /// perpendicularity entry, and Abort sets it back to 0.
        /// </summary>
        private double m_NominalPerpendicularity;
        /// <summary>
        /// The nominal constructed angle
        /// </summary>
        public double NominalPerpendicularity
        { 
            get { return m_NominalPerpendicularity; }
            set { m_NominalPerpendicularity = value; }
        }

        /// <summary>
        /// Computed as DTan of |actual angle − nominal angle| times m_EvaluateLength. It stays 0
        /// until both features have been executed.
        /// </summary>
        private double m_ActualPerpendicularity;
        /// <summary>
        /// The actual constructed angle.
        /// </summary>
        public double ActualPerpendicularity
        {
            get { return m_ActualPerpendicularity; }
            set { m_ActualPerpendicularity = value; }
        }

        /// <summary>
        /// Scales the DTan result linearly, so doubling the length doubles the perpendicularity.
        /// Load restores it from the EvaluateLength element.
        /// </summary>
        private double m_EvaluateLength;
        public double EvaluateLength
        {
            get { return m_EvaluateLength; }
            set { m_EvaluateLength = value; }    
        }


        #region Construct and Destruct
        /// <summary>
        /// Constructor. Simple set to default value.
        /// </summary>
        /// <param name="commandID"></param>
        public CommandPerpendicularity(Int32 commandID, TipObject tip)
            : base(commandID, tip)
        {
            // The nominal angle defaults to 90, so perpendicularity is the deviation from a right
            // angle. Abort restores the same default.
            m_NominalangleBetween = 90.0;
            m_ActualangleBetween = 0.0;
            m_commandType = Utilities.CommandType.PCD_Dimension_Perpendicularity;
        }

        /// <summary>
        /// Copy this object to featCmd
        /// </summary>
        /// <param name="featCmd"></param>
        public override void CopyTo(ref Command featCmd)
        {
            // Does nothing when the target is null or is another command type.
            if (featCmd != null && featCmd is CommandPerpendicularity)
            {
                CommandPerpendicularity tmp = featCmd as CommandPerpendicularity;

                // The target's features are rebuilt from display names in first/second order. Both
                // FirstCommand and SecondCommand must be present, since their DisplayName is read.
                tmp.ClearFeatures();
                tmp.AddFeature(this.FirstCommand.DisplayName);
                tmp.AddFeature(this.SecondCommand.DisplayName);

                tmp.NominalAngleBetween = m_NominalangleBetween;
                tmp.ActualAngleBetween = m_ActualangleBetween;
                tmp.NominalPerpendicularity = m_NominalPerpendicularity;
                tmp.ActualPerpendicularity = m_ActualPerpendicularity;
                tmp.EvaluateLength = m_EvaluateLength;

                // Report tolerances and axes are copied before the base copies the common command
                // state.
                tmp.CloneReport(m_report);

                base.CopyTo(ref featCmd);
            }
        }

        /// <summary>
        /// Update its nominals from report parameter passed in.
        /// Typically, report parameters will be passed from command 
        /// and the nominal of command will be updated accordingly.
        /// </summary>
        /// <param name="report"></param>
        public override void UpdateNominals(ReportParameters report)
        {
            // A null report leaves both the nominals and m_report untouched.
            if (report == null)
                return;
            
            // Cloned first, so m_report holds the same tolerances and axes that the nominals are
            // then read from.
            m_report.Clone(report);

            EvaluationStruct eval = report.getAngle();
            m_NominalangleBetween = eval.m_nominal;

            eval = report.getPerpendicularity();
            m_NominalPerpendicularity = eval.m_nominal;

            // Update report axes.
            NCLiteCore.ReportAxesManager.ReportAxisObject ax;
            // Report axes are reset to the defaults of the axis object looked up by m_commandType.
            NCLiteCore.Core.ReportAxesManager.getAxisObjectByType(m_commandType, out ax);
            Utilities.ReportAxisListClass axies = report.ReportAxis;
            ax.UpdateAxesDefault(ref axies);
        }

        /// <summary>
        /// Clone copy this command.
        /// </summary>
        /// <returns></returns>
        public override Command Clone()
        {
            // The cast expects CreateCommand to return a CommandPerpendicularity. Apart from the
            // comment copied next, CopyTo fills all of its state.
            CommandPerpendicularity clone = Core.ProgramsManager.CreateCommand(this.Type, false, false, this.m_tip) as CommandPerpendicularity;
            clone.Comment = this.Comment;

            Command featCmd = clone as Command;
            this.CopyTo(ref featCmd);
            return clone;
        }
        #endregion

        #region Construction
        /// <summary>
        /// Clear constructed results.
        /// </summary>
        public override void ClearConstructionResults()
        {
            // Only the actual values are reset. Nominals, evaluate length and features stay, so a
            // rerun compares against the same targets.
            m_ActualangleBetween = 0.0;
            m_ActualPerpendicularity = 0.0;
        }


        /// <summary>
        /// Temporarily construct perpendicularity. 
        /// Currently, this method is NOT different from EXECUTE.
        /// In this method, it will verify that both features support
        /// angle construction.
        /// If both features are executed, the actual angle and perpendicularity
        /// will be calculated and the report parameter is updated accordingly.
        /// </summary>
        /// <returns></returns>
        public override Boolean Construct(Boolean overrideNominal)
        {
            Boolean bResults = false;

            // Actuals are zeroed and completion is cleared first, so an early return below leaves
            // no stale result.
            ClearConstructionResults();
            m_isCreationCompleted = false;
            // Exactly two features are needed. Three or more, or fewer than two, fail with
            // different messages and return before the report is rebuilt.
            if (m_Features.Count > 2)
            {
                m_cmdMsg = GlobalResource.StringRes.MSG_OVER_FEATURE_COUNT;
                return bResults;
            }
            else if (m_Features.Count < 2)
            {
                m_cmdMsg = GlobalResource.StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return bResults;
            }

            Command first = m_Features[0];
            Command second = m_Features[1];

            if (first == null || second == null)
            {
                m_cmdMsg = GlobalResource.StringRes.MSG_BAD_COMMAND;
                return bResults;
            }

            // Only features that support angle construction.
            if (first.IsSupportConstructAngle() && second.IsSupportConstructAngle())
            {
                // Success and completion depend only on angle support. Features that are not yet
                // executed still give true, with the actual angle and perpendicularity left at 0.
                bResults = true;
                m_isCreationCompleted = true;
                // For perpendicularity, calculation of actual only based on 
                // both commands are executed.
                if (first.IsExecuted && second.IsExecuted)
                {
                    // Example: with nominal 90, an actual angle of 90.5 gives DTan(0.5) ×
                    // EvaluateLength. An actual angle of 89.5 gives the same value, because the
                    // deviation is taken as an absolute.
                    m_ActualangleBetween = Math.Abs(MathRoutines.NCMath.AngleBetween3D(first.ActualDirection, second.ActualDirection));
                    m_ActualPerpendicularity = MathRoutines.NCMath.DTan(Math.Abs(m_ActualangleBetween - m_NominalangleBetween)) * m_EvaluateLength;
                    m_status = Utilities.CommandStatus.Done;
                }
            }

            // The failure message and UI refresh happen only when a feature lacks angle support.
            if (!bResults) 
            { 
                m_cmdMsg = GlobalResource.StringRes.MSG_CONSTRUCTION_FAILED;
                this.TriggerUI();
            }
      
            BuildReportParameters();

            return bResults;
        }

        /// <summary>
        /// Clear all construction results. Especially used for remeasure the 
        /// first command.
        /// </summary>
        public override void Abort()
        {
            // A full reset that also clears the nominals, length and features, unlike
            // ClearConstructionResults. Status returns to unknown.
            m_NominalangleBetween = 90.0;
            m_ActualangleBetween = 0.0;
            m_NominalPerpendicularity = 0.0;
            m_ActualPerpendicularity = 0.0;
            m_EvaluateLength = 0.0;
            m_Features.Clear();

            m_status = Utilities.CommandStatus.Empty;
            m_isCreationCompleted = false;
        }

        /// <summary>
        /// Execute the command.
        /// Verify two commands must have been executed.
        /// Commands can be re-executed at any time. Because feature indexes in executed
        /// commands may be tested and changed after commands were executed. 
        /// </summary>
        /// <param name="suspendAfter"></param>
        /// <returns></returns>
        public override Boolean Execute(Boolean suspendAfter)
        {
            // Returns false only for a wrong feature count or a null feature. Every other path
            // returns true, and the outcome is carried by status.
            if (this.m_Features.Count != 2)
            {
                m_status = Utilities.CommandStatus.Failure;
                return false;
            }
            Command first = m_Features[0];
            Command second = m_Features[1];

            if (first == null || second == null)
            {
                m_status = Utilities.CommandStatus.Failure;
                return false;
            }

            // Checks Status rather than IsExecuted as Construct does. If either feature has not
            // succeeded, status becomes CANCELLED and the earlier actuals are kept.
            if (first.Status == Utilities.CommandStatus.Done &&
                second.Status == Utilities.CommandStatus.Done)
            {
                // When a feature lacks angle support, status and actuals are left unchanged here.
                if (first.IsSupportConstructAngle() && second.IsSupportConstructAngle())
                {
                    // Update the actual angle.
                    m_ActualangleBetween = Math.Abs(MathRoutines.NCMath.AngleBetween3D(first.ActualDirection, second.ActualDirection));
                    m_ActualPerpendicularity = MathRoutines.NCMath.DTan(Math.Abs(m_ActualangleBetween - m_NominalangleBetween)) * m_EvaluateLength;
                    m_status = Utilities.CommandStatus.Done;
                }
            }
            else
            {
                m_status = Utilities.CommandStatus.CANCELLED;
            }

            return true;
        }

        /// <summary>
        /// Fill report parameters. By calling base.BuildReportParameters,
        /// default Axis are inserted.
        /// X for angle and Y for Perpendicularity
        /// </summary>
        protected override void BuildReportParameters()
        {
            // The base call comes first. The angle and perpendicularity entries are then each
            // evaluated as nominal against actual.
            base.BuildReportParameters();

            EvaluationStruct eval = m_report.getAngle();
                        
            EvaluateParameter(ref eval, this.m_NominalangleBetween, this.m_ActualangleBetween, true);

            eval = m_report.getPerpendicularity();

            EvaluateParameter(ref eval, this.m_NominalPerpendicularity, this.m_ActualPerpendicularity, true);
        }

        /// <summary>
        /// Save perpendicularity.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlParent"></param>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement element = null;
            // Common data is written before the elements specific to this command. Load reads them
            // back in the same sequence.
            SaveCommons(xmlDoc, xmlParent);          

            // Output First Feature...
            element = xmlDoc.CreateElement("FirstFeature");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Name", this.FirstCommand.DisplayName, true);


            // Output second Feature...
            element = xmlDoc.CreateElement("SecondFeature");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Name", this.SecondCommand.DisplayName, true);

            // Angle between...
            element = xmlDoc.CreateElement("AngleBetween");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Angle", m_NominalangleBetween, true);

            // Evaluate length...
            element = xmlDoc.CreateElement("EvaluateLength");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Length", m_EvaluateLength, true);

            // Report enable flags and tolerances are written only when the program file version is
            // above 0.
            if (ProgramsManager.FileVersion > 0)
            {
                element = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(element);

                // Angle...
                XmlElement ele = xmlDoc.CreateElement("Angle");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportANGLE, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getAngle().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getAngle().m_minusTol, true);

                // Perpendicularity...
                ele = xmlDoc.CreateElement("Perpendicularity");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportPERPENDICULARITY, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getPerpendicularity().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getPerpendicularity().m_minusTol, true);
            }
        }

        /// <summary>
        /// Load perpendicularity.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlParent"></param>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);

            // Receives each feature name in turn. Names are added in file order, first then
            // second, which fixes their indexes in m_Features. A missing element leaves fewer than
            // two features.
            string temp = "";

            // Load the features...
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out temp))
                AddFeature(temp);

            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out temp))
                AddFeature(temp);

            // Angle between...
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AngleBetween", "Angle", out this.m_NominalangleBetween);

            // Evaluate length...
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "EvaluateLength", "Length", out this.m_EvaluateLength);
            
            // The report section is read last, after the features, nominal angle and length.
            LoadReportParameters(xmlDoc, xmlParent);
        }
        #endregion

        #region Data Output for external usage.
        /// <summary>
        /// Data Output.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlNode"></param>
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            // Base output comes first. The perpendicularity line follows, with nominal and actual
            // passed through GlobalUtility.ToInchUnit and both feature names attached.
            base.XmlOutput(xmlDoc, xmlNode);
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.ePERPENDICULARITY,
                "Perpendicularity",
                this.DisplayName,
                GlobalUtility.ToInchUnit(this.m_NominalPerpendicularity),
                GlobalUtility.ToInchUnit(this.m_ActualPerpendicularity),
                this.m_report.getPerpendicularity().m_plusTol,
                this.m_report.getPerpendicularity().m_minusTol,
                this.FirstCommand.DisplayName,
                this.SecondCommand.DisplayName);

       }
        #endregion
    }
}
