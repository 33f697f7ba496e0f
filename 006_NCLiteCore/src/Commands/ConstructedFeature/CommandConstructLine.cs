/*
 * Builds a line from exactly two point features: its position is the first feature's construction
 * point, and its direction is the normalized difference of the two construction points. Construct
 * sets the nominal when override is requested, then sets the actual line when both sources
 * qualify. Execute rebuilds only the actual line. Lengths come from the measure points and are
 * kept in fields of this class. Reports cover X, Y, Z and two direction angles, and Save and Load
 * keep the two feature names and the nominal position, direction and length.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Utilities;
using GlobalResource;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;

namespace NCLiteCore.Commands.ConstructedFeature
{
	/// <summary>
	/// Construction command whose nominal and actual features are lines, built from the first two
	/// entries of m_Features.
	/// </summary>
	public class CommandConstructLine : ConstructCommand
	{
        /// <summary>
        /// Lengths live here rather than in the line features; the nominal one is saved under Grid,
        /// and the actual one is only computed.
        /// </summary>
        private double m_nominalLength = 0.0;
        private double m_actualLength = 0.0;
		#region Public
        /// <summary>
        /// Nominal length between the 2 points.
        /// </summary>
        public double NominalLength
        {
            get { return m_nominalLength; }
            set { m_nominalLength = value; }
        }
        /// <summary>
        /// Actual length between the 2 points.
        /// </summary>
        public double ActualLength
        {
            get { return m_actualLength; }
            set { m_actualLength = value; }
        }
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandID">The unique Command ID</param>
		/// <param name="tip">The probe tip used by the part</param>
		public CommandConstructLine(int commandID, TipObject tip)
			: base(commandID, tip)
		{
			m_categoryType = CommandType.PCD_Constructed_Feature;
			m_commandType = CommandType.PCD_Construct_Line;
			m_nominal = new FeatureLine();
			m_actual = new FeatureLine();
		}
		#endregion
		#region Methods
		/// <summary>
		/// Clear the construction results.
		/// </summary>
		public override void ClearConstructionResults()
		{
            m_actual.Position = new double[3];
            m_actual.Axis = new double[3];
			// Only actual results are cleared; the nominal line and nominal length survive a
			// failed construction.
			m_actualLength = 0.0;
		}
		/// <summary>
		/// Construct the feature.
		/// </summary>
		/// <param name="overrideNominal">Determine if the measured feature replaces
		/// the nominal by construction.</param>
		public override bool Construct(bool overrideNominal)
		{
			bool construction = false;
			// ------------------------------------------------------------------
			// Construct from nominals
			// ------------------------------------------------------------------
			this.ClearConstructionResults();
            m_isCreationCompleted = false;
            // More than two features and fewer than two each set their own message and return
            // false before the UI refresh and report building.
            if (this.m_Features.Count > 2)
            {
                this.m_cmdMsg = StringRes.MSG_OVER_FEATURE_COUNT;
                return construction;
            }
            if (this.m_Features.Count < 2)
			{
                this.m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return construction;
			}
            Command f0 = m_Features[0];
            Command f1 = m_Features[1];
            // A null feature returns false without a message, status change or UI refresh.
            if (f0 == null || f1 == null)
            {
                return construction;
            }
            // Verify feature types
            if (f0.BasicType == FeatureBasicType.Point_Type && f1.BasicType == FeatureBasicType.Point_Type)
            {
                // construct from nominal
                double[] vector = new double[3];
                // Position uses the construction points, while length uses the measure points.
                // Example: measure points (0, 0, 0) and (3, 4, 0) give a length of 5.
                NCMath.vminus(3, f0.NominalConstructionPoint, f1.NominalConstructionPoint, ref vector);
                NCMath.normalize(3, ref vector);
                // Without override the nominal line and length stay as loaded or set.
                if (overrideNominal)
                {
                    m_nominal.Position = f0.NominalConstructionPoint;
                    m_nominal.Axis = vector;
                    m_nominal.Angle = Nominal2DDirectionAngle;
                    m_nominalLength = NCMath.PointPointDistance(f0.NominalMeasurePoint, f1.NominalMeasurePoint);
                }
                // The nominal stage succeeds whether or not override is set.
                construction = true;
                m_isCreationCompleted = true;

                // A feature that isn't a CommandFeature passes regardless of its status; otherwise
                // it must be Executed. If either check fails, the actual line stays cleared and
                // m_status is left as it was.
                if (!(f0 is CommandFeature) || (f0 != null && f0.Status == CommandStatus.Done))
                {
                    if (!(f1 is CommandFeature) || (f0 != null && f1.Status == CommandStatus.Done))
                    {
                        NCMath.vminus(3, f0.ActualConstructionPoint, f1.ActualConstructionPoint, ref vector);
                        NCMath.normalize(3, ref vector);
                        //
                        m_actual.Position = f0.ActualConstructionPoint;
                        m_actual.Axis = vector;
                        m_actual.Angle = Actual2DDirectionAngle;

                        // The actual length is computed the same way as the nominal length, from
                        // measure points.
                        m_actualLength = NCMath.PointPointDistance(f0.ActualMeasurePoint, f1.ActualMeasurePoint);
                        //
                        m_status = CommandStatus.Done;
                    }
                }
            }
			//
			if (!construction)
			{
				this.m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
			}
			//
			base.TriggerUI();
            BuildReportParameters();
			return construction;
		}
		#endregion

        #region abortable methods
		/// <summary>
		/// Abort the command and put it as it it is "suspended"
		/// </summary>
		public override void Abort()
		{
            // Both lengths, both lines and the feature list are reset, so new features must be
            // selected before the next construction.
            m_nominalLength = 0.0;
            m_actualLength = 0.0;
            m_nominal = new FeatureLine();
            m_actual = new FeatureLine();
			m_Features.Clear();
            m_status = CommandStatus.Suspended;
			m_isCreationCompleted = false;
		}
		#endregion

        #region executable methods
		/// <summary>
		/// The command is validated.
		/// </summary>
		public override bool Execute(bool suspendAfter)
		{
			// Exactly two features are required here, while Construct gives separate messages for
			// too many and too few.
			if (m_Features.Count != 2)
			{
				m_status = CommandStatus.Failure;
				return false;
			}
			Command f0 = m_Features[0];
			Command f1 = m_Features[1];
			if (f0 == null || f1 == null)
			{
				m_status = CommandStatus.Failure;
				return false;
			}
			// Unlike Construct, both features must be Executed whether or not they are
			// CommandFeature, and only the actual line is rebuilt; the nominal stays as loaded.
			if (f0.Status == CommandStatus.Done && f1.Status == CommandStatus.Done)
			{
				// Executed features that aren't points leave m_status unchanged, but the method
				// still returns true.
				if (f0.BasicType == FeatureBasicType.Point_Type 
					&& f1.BasicType == FeatureBasicType.Point_Type)
				{
                    // construct from actual measures
                    double[] vector = new double[3];
					NCMath.vminus(3, f0.ActualConstructionPoint, f1.ActualConstructionPoint, ref vector);
					NCMath.normalize(3, ref vector);
					//
					m_actual.Position = f0.ActualConstructionPoint;
					m_actual.Axis = vector ;
					m_actual.Angle = Actual2DDirectionAngle;
                    m_actualLength = NCMath.PointPointDistance(f0.ActualMeasurePoint, f1.ActualMeasurePoint);
					//
					m_status = CommandStatus.Done;
				}
			}
			else
			{
				// Returns true even when inhibited, so callers read the outcome from m_status.
				m_status = CommandStatus.Inhibited;
			}
			return true;
		}
		/// <summary>
		/// Test parameters to validate if the definitions are valid or not at the construction step.
		/// </summary>
		/// <param name="stage">Indicate at which stage should test be performed on parameters.</param>
		/// <returns>NoError is definitions are valid.</returns>
		public override CommandTestFailure TestParameters (CommandTestStage stage)
		{
			return CommandTestFailure.OK;
		}
		#endregion

		#region Copy & Clone
		public override void CopyTo(ref Command featCmd)
		{
            if (featCmd == null)
                return;
            if (!(featCmd is CommandConstructLine))
                return;
            CommandConstructLine copyLine = featCmd as CommandConstructLine;
            copyLine.ClearFeatures();
            // Features are added by display name, first then second, so their order, and with it
            // the sign of the direction, is kept.
            copyLine.AddFeature(this.FirstCommand.DisplayName);
            copyLine.AddFeature(this.SecondCommand.DisplayName);
            copyLine.NominalMeasurePoint = m_nominal.Position;
            // Directions and lengths are copied through properties and fields, alongside the
            // positions.
            copyLine.NominalDirection = this.NominalDirection;
            copyLine.NominalLength = this.m_nominalLength;
            copyLine.ActualMeasurePoint = m_actual.Position;
            copyLine.ActualDirection = this.ActualDirection;
            copyLine.ActualLength = this.m_actualLength;
            copyLine.CloneReport(this.m_report);
            base.CopyTo(ref featCmd);
		}
		public override Command Clone()
		{
			// A new command of the same type and tip is created through the programs manager, the
			// comment is set, and the rest is filled by CopyTo.
			CommandConstructLine clonePoint = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandConstructLine;
            clonePoint.Comment = Comment;
            Command featCmd = clonePoint;
			this.CopyTo(ref featCmd);
			return clonePoint;
		}
        #endregion

        #region Reportable properties
        /// <summary>
        /// Return the command name to be displayed into a report.
        /// It could be different than the attribute name.
        /// </summary>
        public override string ReportCommandName
        {
            get { return this.DisplayName; }
        }
        /// <summary>
        /// Build report parameters.
        /// </summary>
        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();
            double[] nominal = this.NominalReportPoint;
            double[] actual = this.ActualReportPoint;
            // X, Y and Z are evaluated against m_report tolerances, and no length is reported.
            EvaluationStruct param = this.m_report.getX();
            EvaluateParameter(ref param, nominal[0], actual[0], true);
            param = this.m_report.getY();
            EvaluateParameter(ref param, nominal[1], actual[1], true);
            param = this.m_report.getZ();
            EvaluateParameter(ref param, nominal[2], actual[2], true);
            // Angles.
            param = this.m_report.getAngleToZ();
            // Index 0 of the direction angles is reported as the angle to Z, and index 1 as the
            // angle to X.
            EvaluateParameter(ref param, this.Nominal3DDirectionAngles[0], this.Actual3DDirectionAngles[0], true);
            param = this.m_report.getAngleToX();
            EvaluateParameter(ref param, this.Nominal3DDirectionAngles[1], this.Actual3DDirectionAngles[1], true);
            // The angle in the work plane, as the XML output writes it.
            param = this.m_report.getAngle();
            EvaluateParameter(ref param, this.m_nominal.Angle, this.m_actual.Angle, true);
        }
        #endregion

        #region Serialization

        #region Saving methods
		/// <summary>
		/// Save command parameters.
		/// </summary>
		public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
		{
			XmlElement xmlElem = null;
			this.SaveCommons(xmlDoc, xmlParent);
			// The two feature names are written as FirstFeature and SecondFeature so that Load
			// restores their order.
			xmlElem = xmlDoc.CreateElement("FirstFeature");
			xmlParent.AppendChild(xmlElem);
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Name", this.FirstCommand.DisplayName, true);
			xmlElem = xmlDoc.CreateElement("SecondFeature");
			xmlParent.AppendChild(xmlElem);
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Name", this.SecondCommand.DisplayName, true);
			xmlElem = xmlDoc.CreateElement("Position");
			xmlParent.AppendChild(xmlElem);
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Nominal", this.m_nominal.Position, true,3);
			xmlElem = xmlDoc.CreateElement("Direction");
			xmlParent.AppendChild(xmlElem);
            XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Nominal", this.NominalDirection, true, 3);
			// The nominal length is stored as the Length attribute of a Grid element.
			xmlElem = xmlDoc.CreateElement("Grid");
			xmlParent.AppendChild(xmlElem);
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Length", this.m_nominalLength, true);
			// Report
			if (ProgramsManager.FileVersion > 0)
			{
				xmlElem = xmlDoc.CreateElement("Report");
				xmlParent.AppendChild(xmlElem);
				XmlElement xmlSub = xmlDoc.CreateElement("X");
				xmlElem.AppendChild(xmlSub);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "Enabled", this.m_report.ReportAxis.ReportX, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "plusTol", this.m_report.getX().m_plusTol, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "minTol", this.m_report.getX().m_minusTol, true);
				xmlSub = xmlDoc.CreateElement("Y");
				xmlElem.AppendChild(xmlSub);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "Enabled", this.m_report.ReportAxis.ReportY, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "plusTol", this.m_report.getY().m_plusTol, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "minTol", this.m_report.getY().m_minusTol, true);
				xmlSub = xmlDoc.CreateElement("Z");
				xmlElem.AppendChild(xmlSub);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "Enabled", this.m_report.ReportAxis.ReportZ, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "plusTol", this.m_report.getZ().m_plusTol, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "minTol", this.m_report.getZ().m_minusTol, true);
				xmlSub = xmlDoc.CreateElement("AngleToZ");
				xmlElem.AppendChild(xmlSub);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "Enabled", this.m_report.ReportAxis.ReportAngleToZ, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "plusTol", this.m_report.getAngleToZ().m_plusTol, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "minTol", this.m_report.getAngleToZ().m_minusTol, true);
				xmlSub = xmlDoc.CreateElement("AngleToX");
				xmlElem.AppendChild(xmlSub);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "Enabled", this.m_report.ReportAxis.ReportAngleToX, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "plusTol", this.m_report.getAngleToX().m_plusTol, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "minTol", this.m_report.getAngleToX().m_minusTol, true);
			}
		}
		#endregion

		#region Loading methods
		/// <summary>
		/// Load parameters from the file.
		/// </summary>
		/// <param name="xmlDoc">The support file</param>
		/// <param name="xmlParent">The Xml node for this command.</param>
		public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			this.LoadCommons(xmlDoc, xmlParent);
			string cmd = "";
			// A missing element just skips its AddFeature, which leaves fewer than two features;
			// Construct and Execute then reject the command.
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out cmd))
			{
				this.AddFeature(cmd);
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out cmd))
			{
				this.AddFeature(cmd);
			}
			double[] vals = new double[3];
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Position", "Nominal", ref vals))
			{
				this.m_nominal.Position = vals;
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Direction", "Nominal", ref vals))
			{
                NominalDirection = vals;
                m_nominal.Angle = Nominal2DDirectionAngle;
			}
			// The nominal length is read straight into its field.
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "Length", out m_nominalLength);
			this.LoadReportParameters(xmlDoc, xmlParent);
		}
		#endregion

		#region Output Methods
		public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
		{
			// Positions pass through the inch conversion, and the angle is reported from the line
			// features' Angle values against the report's angle tolerances.
			XmlElement xmlElement = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", (PCDObjectTypes)ConstantData.CommandConstructLine);
			XMLUtilities.AddProperty(xmlDoc, xmlElement, "ID", this.DisplayName);
			// Coordinates at nominal.
			XMLUtilities.CreateElementXYZ(xmlDoc, xmlElement, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
			XMLUtilities.CreateElementIJK(xmlDoc, xmlElement, "TheoVector", m_nominal.Normal);
			// Coordinates at actual.
			XMLUtilities.CreateElementXYZ(xmlDoc, xmlElement, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));
			// Results
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.XLocAxis, "X", DisplayName
			, GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0])
				, this.m_report.getX().m_plusTol, this.m_report.getX().m_minusTol, DisplayName);
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.YLocAxis, "Y", DisplayName
				, GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1])
				, this.m_report.getY().m_plusTol, this.m_report.getY().m_minusTol, DisplayName);
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ZLocAxis, "Z", DisplayName
				, GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2])
				, this.m_report.getZ().m_plusTol, this.m_report.getZ().m_minusTol, DisplayName);
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.AngleAxis, "Angle", DisplayName
				, this.m_nominal.Angle, this.m_actual.Angle
				, this.m_report.getAngle().m_plusTol, this.m_report.getAngle().m_minusTol, DisplayName);
		}
        public override bool NeedReported()
        {
            return true;
        }
		#endregion
        #endregion

        #region Specific properties
        /// <summary>
        /// Get or set angles when computing the line vector.
        /// </summary>
        public double[] Nominal3DDirectionAngles
        {
            get 
            {
                // The axis is copied into a new array before conversion, so the conversion never
                // works on m_nominal.Axis itself.
                double[] results = new double[2];
                double[] vector = new double[3];
                m_nominal.Axis.CopyTo(vector, 0);
                Convert3DVectorToAngles(vector, ref results);
                return results;
            }
            set
            {
                double[] vector = new double[3];
                // Setting the angles rebuilds the whole nominal axis from them.
                this.ConvertAnglesTo3DVector(value, ref vector);
                m_nominal.Axis = vector;
            }
        }
        /// <summary>
        /// Read-only counterpart for the actual axis, giving the same two angles in the same order
        /// as the nominal property.
        /// </summary>
        public double[] Actual3DDirectionAngles
        {
            get
            {
                double[] results = new double[2];
                double[] vector = new double[3];
                m_actual.Axis.CopyTo(vector, 0);
                Convert3DVectorToAngles(vector, ref results);
                return results;
            }
        }
        #endregion // Specific properties
    }
}
