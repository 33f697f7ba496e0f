/*
 * Measures how far two features' centres are offset across a shared work-plane normal and reports
 * twice that offset as the concentricity. Construct accepts only exactly two features whose
 * nominal normals are near-parallel. Construct and Execute fill the actual value only when both
 * features have run. The nominal is set only through the property, UpdateNominals or CopyTo.
 * Results feed the report parameters, are copied by feature display name in CopyTo and Clone, and
 * are written out by Save and XmlOutput.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Utilities;
using NCLiteCore.MathRoutines;
using GlobalResource;
using NCLiteCore.ReportAxesManager;

namespace NCLiteCore.Commands.ConstructedFeature
{
    public class CommandConcentricity : ConstructCommand
    {
        /// <summary>
        /// Nominal value, set through the property, UpdateNominals or CopyTo;
        /// ClearConstructionResults leaves it untouched, so rebuilding the command does not lose
        /// it.
        /// </summary>
        private double m_nomConcentricity;
        /// <summary>
        /// Actual value: twice the in-plane offset between the two features' measured points; reset
        /// to 0 by ClearConstructionResults and Abort.
        /// </summary>
        private double m_actConcentricity;
        #region Constructor
        public CommandConcentricity(int commandID,TipObject tip) : base(commandID,tip)
        {
            m_commandType = CommandType.PCD_Location_Concentricity; 
        }
        #endregion

        #region Properties
 

        /// <summary>
        /// Gets and sets nominal concentricity between two features
        /// </summary>
        public double NominalConcentricity
        {
            get { return m_nomConcentricity; }
            set { m_nomConcentricity = value; } 
        }

        /// <summary>
        /// Gets and sets construction result
        /// </summary>
        public double ActualConcentricity
        {
            get { return m_actConcentricity; }
            set { m_actConcentricity = value; }
        }
        #endregion
        #region Private
        /// <summary>
        /// Projects secondPnt onto the plane through firstPnt with the given normal and returns the
        /// distance from firstPnt to that projection, which is the offset perpendicular to the
        /// normal. Example: firstPnt (0,0,0), normal (0,0,1) and secondPnt (0.03,0.04,5) project to
        /// (0.03,0.04,0), giving 0.05.
        /// </summary>
        private double CalcTwoPointsDistancePerpendicurNormal(double[] firstPnt, double[] secondPnt,double[] normal)
        {
            NCMath.normalize(3, ref normal);
            // A normal whose components are all below 0.0001 after normalizing defines no plane,
            // so it is rejected with ArgumentException.
            if (Math.Abs(normal[0]) < 0.0001 && Math.Abs(normal[1]) < 0.0001 && Math.Abs(normal[2]) < 0.0001)
            {
                throw new ArgumentException("Input normal should not be zero normal."); 
            }
            double[] proPoint = new double[3]; 
            NCMath.PointProjectPlane(firstPnt, normal, secondPnt, ref proPoint); 
            return NCMath.PointPointDistance(firstPnt,proPoint);
        }

        /// <summary>
        /// Treats the features as coplanar when their nominal normals are parallel or opposite: for
        /// unit normals, |cos| must lie within 0.01 of 1, about 8.1 degrees. A null feature counts
        /// as not coplanar, and Construct relies on this null check before it dereferences the
        /// features.
        /// </summary>
        private bool AreFeaturesInSameWorkPlane(Command cmd1, Command cmd2)
        {
            if (cmd1 == null || cmd2 == null)  return false;
            double cosAngle = NCMath.dot(3, cmd1.NominalNormal, cmd2.NominalNormal);
            if (Math.Abs(Math.Abs(cosAngle) - 1) < 0.01) return true; 
            return false;
        } 
        #endregion
        #region Methods
		public override void ClearConstructionResults()
		{
			// Only the actual value is reset; the nominal survives reconstruction.
			m_actConcentricity = 0;
		}
		
        /// <summary>
        /// Construct the commands of the top command. Nominal, Actual, and/or both.
        /// </summary>
        /// <param name="overrideNominal"></param>
        /// <returns>Return true if construction successfull, else returns false</returns>
        public override bool Construct(bool overrideNominal)
        {
            bool retVal = false;
            ClearConstructionResults();
            m_isCreationCompleted = false;
                 
            //Test the numbers of feature to ensure the 
            //amount of feature selected. e.g 2 under distance between
            if (m_Features.Count > 2)
            {
                // Exactly two features are required; with more or fewer, a message is left for the
                // user and false is returned without changing the status.
                m_cmdMsg = StringRes.MSG_OVER_FEATURE_COUNT;
                return false;
            }
            if (m_Features.Count < 2)
            {
                m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return false;
            }

            // Entries that are not a Command become null here and are then rejected by the
            // work-plane check.
            Command firstCmd = m_Features[0] as Command;
            Command secondCmd = m_Features[1] as Command;

            if (!AreFeaturesInSameWorkPlane(firstCmd, secondCmd))
            {
                m_cmdMsg = StringRes.MSG_NOT_SAME_WORK_PLANE;
                return false;
            }
            // From here construction counts as successful even if the features are unmeasured; in
            // that case the actual value stays 0 and the status is not changed.
            retVal = true;
            m_isCreationCompleted = true;

            if (firstCmd.IsExecuted && secondCmd.IsExecuted)
            {
                // The first feature's actual normal defines the plane, so swapping the two
                // features can change the result. The offset is then doubled, for example 0.05
                // becomes 0.1.
                m_actConcentricity = CalcTwoPointsDistancePerpendicurNormal(firstCmd.ActualMeasurePoint, secondCmd.ActualMeasurePoint, firstCmd.ActualNormal);
                m_actConcentricity = m_actConcentricity * 2;
                m_status = CommandStatus.Done; 
            }
            if (!retVal)
            {
                m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
                TriggerUI();
            }

            // Refreshes the report parameters after the values above are set.
            BuildReportParameters();
            return retVal;
        }

        /// <summary>
        /// Abort a command
        /// </summary>
        public override void Abort()
        {
            m_nomConcentricity = 0; 
            m_actConcentricity = 0;
            m_Features.Clear();
            m_status = CommandStatus.Empty; ;
            m_isCreationCompleted = false;
        }

        /// <summary>
        /// Execute a Concentricity command and calculate its Actual value
        /// The reference features must exit and be executed
        /// </summary>
        /// <param name="suspendAfter"></param>
        /// <returns></returns>
        public override bool Execute(bool suspendAfter)
        {
            bool retVal = false;
            // Unlike Construct, this path does not check the work plane; it fails only on a wrong
            // feature count or on an entry that is not a Command.
            if (m_Features.Count != 2)
            {
                m_status = CommandStatus.Failure;
                return false;
            }
            Command firstCmd = m_Features[0] as Command;
            Command secondCmd = m_Features[1] as Command;
            
            if (firstCmd == null || secondCmd == null)
            {
                m_status = CommandStatus.Failure;
                return false;
            }

            // Tests Status rather than IsExecuted. If either feature is unmeasured, the command
            // becomes NOT_MEASURED but the method still returns true, so callers must read the
            // status to know whether a value exists.
            if (firstCmd.Status == CommandStatus.Done && secondCmd.Status == CommandStatus.Done)
            {
                m_actConcentricity = CalcTwoPointsDistancePerpendicurNormal(firstCmd.ActualMeasurePoint, secondCmd.ActualMeasurePoint, firstCmd.ActualNormal);
                m_actConcentricity = m_actConcentricity * 2;
                m_status = CommandStatus.Done; 
            }
            else
            {
                m_status = CommandStatus.NOT_MEASURED; 
            }
            return true;
        }

      
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // No parameter checks apply; every stage passes.
            return CommandTestFailure.OK;
        }
      

        public override void  CopyTo(ref Command featCmd)
        {
            // Does nothing when the target is null or of another command type. Features are
            // re-added by display name, so FirstCommand and SecondCommand must be set on this
            // command.
            if (featCmd != null && featCmd is CommandConcentricity)
            {
                CommandConcentricity feat = featCmd as CommandConcentricity;
                feat.ClearFeatures();
                feat.AddFeature(this.FirstCommand.DisplayName);
                feat.AddFeature(this.SecondCommand.DisplayName);
                feat.NominalConcentricity = m_nomConcentricity; 
                feat.ActualConcentricity = m_actConcentricity;
                feat.CloneReport(m_report);
                base.CopyTo(ref featCmd);
            }
        }

        public override Command Clone()
        {
            // Creates an empty command of the same type through ProgramsManager and then fills it
            // through CopyTo, so the copying logic lives in one place.
            CommandConcentricity retVal = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandConcentricity;
            retVal.Comment = Comment;
            Command command = retVal as Command;
            this.CopyTo(ref command);
            return retVal;
        }

        /// <summary>
        /// Update nominal value based on given report
        /// </summary>
        /// <param name="report"></param>
        public override void UpdateNominals(ReportParameters report)
		{
			if (report != null)
			{
				// Copies the given report in, takes the nominal from its concentricity evaluation,
				// and applies this command type's axis defaults to the report's axis list.
				m_report.Clone(report);
				EvaluationStruct eval = report.getConcentricity();
                m_nomConcentricity = eval.m_nominal;
				ReportAxisObject obj;
				Core.ReportAxesManager.getAxisObjectByType(m_commandType, out obj);
				ReportAxisListClass axes = report.ReportAxis;
				obj.UpdateAxesDefault(ref axes);
			}
		}
        #endregion

        #region Report related
        public override string ReportCommandName
        {
            get
            {
                // Built from this command's name and both feature names.
                return string.Format(StringRes.PCD_REPORT_NAME_FORMAT, DisplayName, FirstCommand.DisplayName, SecondCommand.DisplayName);
            }
        }
        #endregion

        #region Report Methods
        protected override bool ReportDefaultAxisAvailable(MachineAxesEnum axis)
        {
            // No default machine axes are reported for this relation.
            return false;
        }
        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();
            // Evaluates the report's concentricity entry against the stored nominal and actual
            // values.
            EvaluationStruct eval = m_report.getConcentricity();
            EvaluateParameter(ref eval, this.m_nomConcentricity, this.m_actConcentricity, true);
        }
        #endregion

        #region Xml
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement xmlNode = null;
            // Common command data is written first; Load reads it back in the same order through
            // LoadCommons.
            this.SaveCommons(xmlDoc, xmlParent);

            //feature on which project is based
            xmlNode = xmlDoc.CreateElement("FirstFeature");
            // Features are stored by display name only and are re-linked by name on Load.
            xmlParent.AppendChild(xmlNode);
            XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Name", this.FirstCommand.DisplayName);

            xmlNode = xmlDoc.CreateElement("SecondFeature");
            xmlParent.AppendChild(xmlNode);
            XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Name", this.SecondCommand.DisplayName);

            xmlNode = xmlDoc.CreateElement("Concentricity");
            xmlParent.AppendChild(xmlNode);
            // Only the nominal is saved; the actual value is recomputed on construction or
            // execution.
            XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Value", m_nomConcentricity);

            //report parameters
            if (ProgramsManager.FileVersion > 0)
            {
                // The report block, holding the enabled flag and the plus and minus tolerances, is
                // written only when ProgramsManager.FileVersion is above 0.
                xmlNode = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(xmlNode);
                XmlElement dummyNode = xmlDoc.CreateElement("Concentricity");
                xmlNode.AppendChild(dummyNode);
                XMLUtilities.AddAttribute(xmlDoc, dummyNode, "Enabled", m_report.ReportAxis.ReportCONCENTRICITY);
                XMLUtilities.AddAttribute(xmlDoc, dummyNode, "plusTol", m_report.getConcentricity().m_plusTol);
                XMLUtilities.AddAttribute(xmlDoc, dummyNode, "minTol", m_report.getConcentricity().m_minusTol);
            }
        }
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            this.LoadCommons(xmlDoc, xmlParent);

            string strName ="" ;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out strName))
            {
                // Each feature is added only when its element exists, so a file missing one yields
                // fewer than two features, which Construct then refuses.
                AddFeature(strName);
            }
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out strName))
            {
                AddFeature(strName);
            }
            // Tolerances and enabled flags come back through the shared report loader.
            LoadReportParameters(xmlDoc, xmlParent);
        }
         #endregion

        #region Reporting
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            // Nominal and actual are converted with ToInchUnit and written as a CMM_DISTANCE entry
            // labelled Concentricity, together with the report tolerances and both feature names.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.CMM_DISTANCE, "Concentricity", DisplayName, GlobalUtility.ToInchUnit(m_nomConcentricity), GlobalUtility.ToInchUnit(m_actConcentricity),
                                        m_report.getConcentricity().m_plusTol, m_report.getConcentricity().m_minusTol, FirstCommand.DisplayName, SecondCommand.DisplayName);
        }

        public override bool NeedReported()
        {
            // Always included in report output.
            return true;
        }
        #endregion
    }
}
