/*
 * Constructs an angle dimension between exactly two features from their direction vectors. The
 * nominal angle comes from the nominal directions. The actual angle is filled in only once both
 * features are executed. With the supplement option set, each angle is reported as 180 minus the
 * computed value. The features are stored and restored by display name, and the nominal is
 * evaluated against the actual angle in the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


using Utilities;
using Utilities.LogFileOutput;
using NCLiteCore.MathRoutines;
using GlobalResource;

namespace NCLiteCore.Commands.ConstructedFeature
{
    public class CommandAngleBetween : CommandConstructAngle
    {
        /// <summary>
        /// When true, both the nominal and the actual angle are replaced by 180 minus the computed
        /// angle.
        /// </summary>
        bool m_Supplement;
        /// <summary>
        /// Set in Construct from the first feature's nominal measure point.
        /// </summary>
        double[] m_insertPoint;
        bool m_hasInsertPoint;

        
        public bool IsSupplement
        {
            get { return m_Supplement; }
            set { m_Supplement = value; }
        }
        
        public CommandAngleBetween(int commandID, TipObject tip)
            : base(commandID, tip)
        {

            m_commandType = CommandType.PCD_Dimension_Angle;
            m_insertPoint = new double[ConstantDef.CARTESIAN_DIMENSION];
        }

        public override bool IsDiemension()
        {
            return true;
        }


        public bool HasInsertPoint
        {
            get
            {
                return m_hasInsertPoint;
            }
        }

        /// <summary>
        /// Returns a copy so callers cannot change the stored point.
        /// </summary>
        public double[] InsertPoint
        {
            get
            {
                double[] pt = new double[ConstantDef.CARTESIAN_DIMENSION];
                m_insertPoint.CopyTo(pt, 0);
                return pt;
            }
        }

        /// <summary>
        /// Acts only on another CommandAngleBetween. It replaces the target's features with this
        /// command's two, referenced by display name, before copying the angles, report and base
        /// fields.
        /// </summary>
        public override void CopyTo(ref Command featCmd)
        {
            if ((featCmd != null) && (featCmd is CommandAngleBetween))
            {
                //copy angle literal stuff
                CommandAngleBetween cmd = featCmd as CommandAngleBetween;
                cmd.ClearFeatures();
                cmd.AddFeature(FirstCommand.DisplayName);
                cmd.AddFeature(SecondCommand.DisplayName);
                cmd.IsSupplement = m_Supplement;
                cmd.NominalAngleBetween = m_NominalangleBetween;
                cmd.ActualAngleBetween = m_ActualangleBetween;
                cmd.CloneReport(this.m_report);
                base.CopyTo(ref featCmd);

            }
        }


        /// <summary>
        /// A null report is ignored. Otherwise the nominal angle is taken from the report's angle
        /// entry and the axis defaults for this command type are applied.
        /// </summary>
        public override void UpdateNominals(ReportParameters report)
        {
            if (report == null) {   return; }            
            m_report.Clone(report);

            EvaluationStruct m_structAngle = report.getAngle();
            m_NominalangleBetween = m_structAngle.m_nominal;

            ReportAxesManager.ReportAxisObject m_axisObject;
            Core.ReportAxesManager.getAxisObjectByType(m_commandType, out m_axisObject);
            ReportAxisListClass m_reportaxis = report.ReportAxis;

            m_axisObject.UpdateAxesDefault(ref m_reportaxis);
        }

        /// <summary>
        /// Creates a new command of the same type through the programs manager, then copies
        /// comment, features, angles and report into it.
        /// </summary>
        public override Command Clone()
        {
            CommandAngleBetween newConstAngle = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandAngleBetween;
            newConstAngle.Comment = this.Comment;
            Command command = newConstAngle as Command;    //copy constructed angle stuff stored in base	
            this.CopyTo(ref command);  //copy angle literal stuff
            return newConstAngle;
        }

        public override void ClearConstructionResults()
        {
            m_ActualangleBetween = 0.0;
        }

        /// <summary>
        /// Needs exactly two features, with more or fewer rejected by separate messages. The actual
        /// angle is reset to 0 first, so it stays 0 unless both features are executed. Report
        /// parameters are rebuilt even when construction fails.
        /// </summary>
        public override bool Construct(bool overrideNominal)
        {
            bool isOK = false;

            ClearConstructionResults();
            m_isCreationCompleted = false;
            if (m_Features.Count > 2)
            {
                m_cmdMsg = StringRes.MSG_OVER_FEATURE_COUNT;
                return isOK  ;
            }
            else if (m_Features.Count < 2)
            {
                m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return isOK ;
            }
          
            Command feature1 = m_Features[0];
            Command feature2 = m_Features[1];
            if (feature1 == null || feature2 == null)
            {
                m_cmdMsg = StringRes.MSG_BAD_COMMAND;
                return isOK ;
            }

            // Both features must support angle construction; otherwise construction fails, the
            // message is set and the UI is triggered.
            if( feature1.IsSupportConstructAngle() && feature2.IsSupportConstructAngle())
            {
                m_NominalangleBetween = NCMath.AngleBetween3D(feature1.NominalDirection, feature2.NominalDirection);
                // Example: directions 30° apart give a nominal of 30, or 150 with the supplement
                // option.
                m_NominalangleBetween = m_Supplement ? 180 - m_NominalangleBetween : m_NominalangleBetween;
                feature1.NominalMeasurePoint.CopyTo(m_insertPoint, 0);
                m_hasInsertPoint = true;

                isOK = true;
                m_isCreationCompleted = true;

                // compute "actual" angle between  if features are learned
                if (feature1.IsExecuted && feature2.IsExecuted)
                {
                    m_ActualangleBetween = NCMath.AngleBetween3D(feature1.ActualDirection, feature2.ActualDirection);
                    m_ActualangleBetween = m_Supplement ? 180 - m_ActualangleBetween : m_ActualangleBetween;

                    m_status = CommandStatus.Done;
                }
            }

            if (!isOK)
            {
                m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
                this.TriggerUI();
            }

            BuildReportParameters();

            return isOK;
        }


        /// <summary>
        /// Clears both angles and the feature list, so construction must start again with new
        /// features.
        /// </summary>
        public override void Abort()
        {
            m_NominalangleBetween = 0.0;
            m_ActualangleBetween = 0.0;
            m_Features.Clear();
            m_status = CommandStatus.Empty;
            m_isCreationCompleted = false;
        }

        /// <summary>
        /// Returns false only for a wrong feature count or a missing feature. If either feature is
        /// not yet executed, it returns true with status PENDING. If both are executed but do not
        /// support angles, it returns true and the status is left unchanged.
        /// </summary>
        public override bool Execute(bool suspendAfter)
        {
            if (m_Features.Count != 2)
            {
                m_status = CommandStatus.Failure;
                return false;
            }

            Command feature1 = m_Features[0] ;
            Command feature2 = m_Features[1];
            if (feature1 == null || feature2 == null )
            {
                m_status = CommandStatus.Failure;
                return false;
            }

            if (feature1.Status == CommandStatus.Done && feature2.Status == CommandStatus.Done) 
            {
                if (feature1.IsSupportConstructAngle() && feature2.IsSupportConstructAngle())
                {
                    m_ActualangleBetween = NCMath.AngleBetween3D(feature1.ActualDirection, feature2.ActualDirection);
                    m_ActualangleBetween = m_Supplement ? 180 - m_ActualangleBetween : m_ActualangleBetween;
                    
                    m_status = CommandStatus.Done;
                
                }
            }
            else { m_status = CommandStatus.Pending; }

            return true;
        }
               
        /// <summary>
        /// Combines this command's name with both feature names using the report name format.
        /// </summary>
        public override string ReportCommandName
        {
            get
            {
                return string.Format(StringRes.PCD_REPORT_NAME_FORMAT, DisplayName,
                                                         FirstCommand.DisplayName,
                                                         SecondCommand.DisplayName);
            }
        }

        /// <summary>
        /// Evaluates the nominal against the actual angle on the report's angle entry after the
        /// base parameters are built.
        /// </summary>
        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();

            EvaluationStruct m_structAngle = m_report.getAngle();
            EvaluateParameter(ref m_structAngle, m_NominalangleBetween, m_ActualangleBetween, true);
        }

        #region XML methods

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement xmlMid = null;

            SaveCommons(xmlDoc, xmlParent);

            xmlMid = xmlDoc.CreateElement("FirstFeature");
            xmlParent.AppendChild(xmlMid);
            XMLUtilities.AddAttribute(xmlDoc, xmlMid, "Name", FirstCommand.DisplayName, true);

            xmlMid = xmlDoc.CreateElement("SecondFeature");
            xmlParent.AppendChild(xmlMid);
            XMLUtilities.AddAttribute(xmlDoc, xmlMid, "Name", SecondCommand.DisplayName, true);

            xmlMid = xmlDoc.CreateElement("Option");
            xmlParent.AppendChild(xmlMid);
            XMLUtilities.AddAttribute(xmlDoc, xmlMid, "Supplement", m_Supplement, true);

            xmlMid = xmlDoc.CreateElement("AngleBetween");
            xmlParent.AppendChild(xmlMid);
            XMLUtilities.AddAttribute(xmlDoc, xmlMid, "Angle", m_NominalangleBetween, true);

            // Report tolerances and the enabled flag are written only for file versions above 0.
            if (ProgramsManager.FileVersion > 0)
            {
                xmlMid = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(xmlMid);

                XmlElement xmlAngle = xmlDoc.CreateElement("Angle");
                xmlMid.AppendChild(xmlAngle);
                XMLUtilities.AddAttribute(xmlDoc, xmlAngle, "Enabled", m_report.ReportAxis.ReportANGLE, true);
                XMLUtilities.AddAttribute(xmlDoc, xmlAngle, "plusTol", m_report.getAngle().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, xmlAngle, "minTol", m_report.getAngle().m_minusTol, true);
            }
        }

        /// <summary>
        /// Features are re-added by name, first then second. A missing entry is skipped, which
        /// leaves fewer than two features and makes Construct fail.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent); //Load the commands and the feature params.

            String featureName = "";
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out featureName))
            {
                AddFeature(featureName);
            }

            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out featureName))
            {
                AddFeature(featureName);
            }

            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Option", "Supplement", out m_Supplement);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AngleBetween", "Angle", out m_NominalangleBetween);

            LoadReportParameters(xmlDoc, xmlParent);
        }
        #endregion
    }
}
