/*
 * Fits a circle through three or more point features and reports it against tolerances. Construct
 * loads the points into the shared point buffer, fits a plane to them, re-expresses them in that
 * plane's frame, fits a 2D circle, and maps the centre back to part coordinates. The first pass
 * uses nominal points and replaces the nominal circle when asked to. A second pass uses actual
 * points and runs only when every source feature is Executed; it sets the actual circle and its
 * form error. Save and Load keep feature names and the nominal centre and diameter, and XmlOutput
 * writes results in inch units.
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
	/// Construction command whose nominal and actual features are circles; m_Features holds the
	/// point commands it is built from, in selection order.
	/// </summary>
	public class CommandConstructCircle : ConstructCommand
	{
		/// <summary>
		/// Number of points to measure.
		/// </summary>
		public int PointsToMeasure
		{
			// Counts selected features, not stored points; Construct refuses fewer than three.
			get { return m_Features.Count; }
		}
		/// <summary>
		/// Get the name of the features to construct
		/// </summary>
		public List<string> FeatureNames
		{ 
			get
            {
                // A new list is built on each call, in feature order, so callers can change it
                // without touching m_Features.
                List<string> featNames = new List<string>();
                foreach (Command f in m_Features)
                {
                    featNames.Add(f.DisplayName);
                }
                return featNames;
            }
		}
		/// <summary>
		/// Point buffer used for the construction.
		/// </summary>
		public CommandPointBuffer PointBuffer
		{
			get { return m_pointBuffer; }
		}
		/// <summary>
		/// Nominal centre expressed in the construction plane.
		/// </summary>
		public double[] LocationForGraphicHelp
		{
			get
			{
				double[] location = new double[3];
				// Maps the nominal centre forward through the plane frame from the last Construct;
				// before any construction planeTransform is a fresh Transform.
				planeTransform.aaforw(true, m_nominal.Position, ref location);
				return location;
			}
		}
		/// <summary>
		/// Refilled on each Construct pass, first with nominal and then with actual points, and
		/// read by BuildPlaneTransform, so it must hold the current pass's points before that call.
		/// </summary>
		private CommandPointBuffer m_pointBuffer = new CommandPointBuffer();
        /// <summary>
        /// Frame of the fitted plane, with its origin on the plane; Construct rebuilds it on each
        /// pass, and its ZVector becomes the circle normal.
        /// </summary>
        private Transform planeTransform = new Transform();
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandID">The unique Command ID</param>
		/// <param name="tip">The probe tip used by the part</param>
		public CommandConstructCircle(int commandID, TipObject tip)
			: base(commandID, tip)
		{
			m_categoryType = CommandType.PCD_Constructed_Feature;
			m_commandType = CommandType.PCD_Construct_Circle;

			m_nominal = new FeatureCircle();
			m_actual = new FeatureCircle();

			// The form error filled by the actual fit is labeled with this roundness string.
			m_formErrorName = StringRes.FORM_Roundness;

			m_pointBuffer = new CommandPointBuffer();
		}
		/// <summary>
		/// Copy this object to a compatible object.
		/// </summary>
		/// <param name="featCmd">Compatible recipient of the copy operation.</param>
		public override void CopyTo(ref Command featCmd)
		{
			if (featCmd == null) 
				return;
			if (!(featCmd is CommandConstructCircle)) 
				return;
			CommandConstructCircle copyTo = featCmd as CommandConstructCircle;
			// The target's feature list is cleared and rebuilt from display names, so it refers to
			// the same features by name rather than sharing this list.
			copyTo.ClearFeatures();
			foreach(Command f in m_Features)
				copyTo.AddFeature(f.DisplayName);
            copyTo.NominalMeasurePoint = m_nominal.Position;
            copyTo.NominalDiameter = m_nominal.Diameter;
            copyTo.ActualMeasurePoint = m_actual.Position;
            copyTo.ActualDiameter = m_actual.Diameter;
			copyTo.CloneReport(this.m_report);
			base.CopyTo(ref featCmd);
		}
		/// <summary>
		/// Clone this object.
		/// </summary>
		/// <returns>Return a clone of this object.</returns>
		public override Command Clone()
		{
			// A new command of the same type and tip is created through the programs manager and
			// then filled by CopyTo; the comment is set here because CopyTo in this class doesn't
			// copy it.
			Command cloneObj = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
            cloneObj.Comment = Comment;
            Command featCmd = cloneObj;
			this.CopyTo(ref featCmd);
			return cloneObj;
		}
		/// <summary>
		/// Clear the construction results.
		/// </summary>
        public override void ClearConstructionResults()
        {
            // Only the actual circle and its form error are cleared, so a failed construction
            // leaves the last nominal in place.
            m_actual.Position = new double[3];
            m_formError = 0.0;
            m_actual.Radius = 0.0;
            m_actual.Normal = new double[3];
        }
		/// <summary>
		/// Construct the feature.
		/// </summary>
		/// <param name="overrideNominal">Determine if the measured feature replaces
		/// the nominal by construction.</param>
		public override bool Construct(bool overrideNominal)
		{
            // bIsOk reflects the nominal stage only; bReplaceFlag turns false when any source
            // feature isn't Executed, which skips the actual fit while Construct still returns
            // true.
            bool bIsOk = false;
            this.ClearConstructionResults();
            bool bReplaceFlag = true;
            m_isCreationCompleted = false;
            // Returning here skips the status update, TriggerUI and report building.
            if (!this.CheckFeaturesOK())
			{
                return bIsOk;
            }
			// ------------------------------------------------------------------
			// Construct from nominals
			// ------------------------------------------------------------------
            double[] m_ptNullX = new double[3];
            m_pointBuffer.Reset();
            planeTransform.Reset();
			foreach(Command f in m_Features)
			{
				m_pointBuffer.AddPoint(f.NominalConstructionPoint, m_ptNullX, m_ptNullX, base.Tip);
			}
            // Flatten out the points
			BuildPlaneTransform(ref planeTransform);
			// After this the points are in the plane's frame, so Z is their offset from the plane
			// and the circle fit can work in X and Y.
			m_pointBuffer.TransferPoints(planeTransform);
			double[] planePoint = new double[3];
            double[] actualCenter = new double[3];
            double radius;
            double formError;
			if (overrideNominal)
			{
				// The first point is read before the fit so its plane Z survives, because only X
				// and Y are overwritten by the centre. Example: first point (4, 1, 0.02) and
				// centre (2, 3) give (2, 3, 0.02), which aaback maps to part coordinates.
				m_pointBuffer.GetUncompedPoint(0, ref planePoint);
				m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);
                // FitCircle takes no points as arguments and works on what TransferBuffer2D just
                // handed over, so these two calls must stay in this order; a nonzero return means
                // the fit failed.
                if (NCMath.FitCircle(out actualCenter[0], out actualCenter[1], out radius, out formError) != 0)
                {
                    this.AddError(ErrorLevel.Fatal, FailureReason.InternalErrorType);
                }
				else
				{
					planePoint[0] = actualCenter[0];
					planePoint[1] = actualCenter[1];
					//
					// Change the construction coordinate partial
					// to the measure coordinate
					// ------------------------------------------
					planeTransform.aaback(true, planePoint, ref actualCenter);
					// And the new nominal circle is
					m_nominal.Position = actualCenter;
					m_nominal.Radius= radius;
					// The plane normal becomes the circle normal.
					m_nominal.Normal = planeTransform.ZVector;
                    bIsOk = true;
                    m_isCreationCompleted = true;
                }
			}
			else
			{
                // Without override the nominal stays as loaded or set, and the nominal stage
                // counts as succeeded.
                bIsOk = true;
                m_isCreationCompleted = true;
            }
			// -------------- that construction gave nominal --------------
            m_status = (bIsOk) ? CommandStatus.Done : CommandStatus.Failure;
            if (bIsOk)
			{
				// Now test the status of the features
				foreach(Command f in m_Features)
				{
					// Any source that isn't Executed marks this command Inhibited and leaves the
					// actual circle at the zeros set by ClearConstructionResults.
					if (f.Status != CommandStatus.Done)
					{
						bReplaceFlag = false;
                        m_status = CommandStatus.Inhibited;
						break;
					}
				}
				//
				// status all ok, we can build the constructed feature
				// ---------------------------------------------------
				if (bReplaceFlag)
				{
					m_pointBuffer.Reset();
					// At the same time we build the hit 
					// points from the actual measure points
					planeTransform.Reset();
                    // pBuf collects the same actual points in machine coordinates for m_hitPoints,
                    // while m_pointBuffer keeps part coordinates for the fit.
                    CommandPointBuffer pBuf = new CommandPointBuffer();
					foreach(Command f in m_Features)
					{
						m_pointBuffer.AddPoint(f.ActualConstructionPoint, m_ptNullX, m_ptNullX, base.Tip);
						double[] pt = new double[3];
						f.PartToMachine(true, f.ActualConstructionPoint, ref pt);
						pBuf.AddPoint(pt, m_ptNullX, m_ptNullX, base.Tip);
					}
                    // CheckFeaturesOK already guarantees at least three features, so this holds on
                    // this path.
                    if (pBuf.NumberPoints > 2)
    					pBuf.getPoints(true, out m_hitPoints);
					// Flatten out the points
					bool planeOk = BuildPlaneTransform(ref planeTransform);
					m_pointBuffer.TransferPoints(planeTransform);
					m_pointBuffer.GetUncompedPoint(0, ref planePoint);
					m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);
					if (!planeOk)
					{
						m_status = CommandStatus.Failure;
					}
					else if (NCMath.FitCircle(out actualCenter[0], out actualCenter[1], out radius, out formError) != 0)
					{
                        this.AddError(ErrorLevel.Fatal, FailureReason.InternalErrorType);
                        m_status = CommandStatus.Failure;
                    }
					else
					{
						planePoint[0] = actualCenter[0];
						planePoint[1] = actualCenter[1];
						//
						// Change the construction coordinate partial
						// to the measure coordinate
						// ------------------------------------------
						planeTransform.aaback(true, planePoint, ref actualCenter);
						// And the actual part is
                        m_actual.Position = actualCenter;
						m_actual.Radius= radius;
						m_actual.Normal = planeTransform.ZVector;
                        // Only the actual fit sets m_formError; the form error from the nominal
                        // fit is discarded.
                        m_formError = formError;
					}
				}
			}
			if (!bIsOk)
			{
				this.m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
			}
			// The UI refresh and report evaluation run after every pass that got past the feature
			// check, including failed and inhibited ones.
			base.TriggerUI();
            BuildReportParameters();
            return bIsOk;
		}
		/// <summary>
		/// Check if the features are valid.
		/// </summary>
		/// <returns>True if at least 3 features are used and if all features are point features.</returns>
		private bool CheckFeaturesOK()
		{
			// Fewer than three features sets a prompt message, and a non-point feature returns
			// false without setting any message.
			int nPoints = this.m_Features.Count;
            if (nPoints < 3)
			{
                this.m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
				return false;
			}
			foreach(Command c in m_Features)
			{
				if (c.BasicType != FeatureBasicType.Point_Type)
					return false;
			}
			return true;
		}
		// Find the transform that will take the points 
		// and array them in a plane
		private bool BuildPlaneTransform(ref Transform xForm)
		{
            double[] computedNormal = new double[3];
            double[] planePoint = new double[3];
            // The caller's transform object is replaced through ref rather than updated in place.
            xForm = new Transform();
			// Hands the current buffer points over for FitPlane, which takes no points itself.
			m_pointBuffer.TransferBuffer3D(false);
            double planarError;
            if (NCMath.FitPlane(ref planePoint, ref computedNormal, out planarError) != 0)
            {
                this.AddError(ErrorLevel.Fatal, FailureReason.InternalErrorType);
                return false;
            }
            
            double[] XAxis = new double[3];
            double[] YAxis = new double[3];
            double[] ZAxis = new double[3];
            XAxis[0] = 1.0;
            YAxis[1] = 1.0;
            computedNormal.CopyTo(ZAxis, 0);
			// Builds a frame around the normal by crossing it with whichever of X or Y is less
			// aligned with it, so the cross products don't shrink toward zero. Example: a normal
			// of (0, 0, 1) has a zero dot with both, so the else branch is taken and Y is the
			// reference axis.
			if (Math.Abs(NCMath.dot(3, XAxis, ZAxis)) < Math.Abs(NCMath.dot(3, YAxis, ZAxis)))
			{
                NCMath.cross(ZAxis, XAxis, ref YAxis);
                NCMath.cross(YAxis, ZAxis, ref XAxis);
			}
			else
			{
                NCMath.cross(YAxis, ZAxis, ref XAxis);
                NCMath.cross(ZAxis, XAxis, ref YAxis);
			}
            // Normalizing keeps all three axes at unit length even if the fitted normal isn't
            // exactly unit length.
            NCMath.normalize(3, ref XAxis);
            NCMath.normalize(3, ref YAxis);
            NCMath.normalize(3, ref ZAxis);
            xForm.Set(planePoint, XAxis, YAxis, ZAxis);
            return true;
		}

        #region abortable methods
		/// <summary>
		/// Abort the command and put it as it it is "suspended"
		/// </summary>
		public override void Abort()
		{
            // Nominal, actual and the feature list are all dropped, so the command must have its
            // features selected again before Construct or Execute.
            m_nominal = new FeatureCircle();
            m_actual = new FeatureCircle();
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
			// Returns true for three or more features whatever Construct returns, so the outcome
			// is read from m_status; passing true makes every execution refit the nominal as well.
			if (m_Features.Count < 3)
			{
				m_status = CommandStatus.Failure;
				return false;
			}
			this.Construct(true);
			return true;
		}
		/// <summary>
		/// Test parameters to validate if the definitions are valid or not at the construction step.
		/// </summary>
		/// <param name="stage">Indicate at which stage should test be performed on parameters.</param>
		/// <returns>NoError is definitions are valid.</returns>
		public override CommandTestFailure TestParameters (CommandTestStage stage)
		{
			// Every stage is accepted here; the feature checks happen in Construct.
			return CommandTestFailure.OK;
		}
		#endregion

        #region reportable properties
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
            // X, Y, Z and diameter are each evaluated against the tolerances held in m_report, and
            // the form error is evaluated last.
            double[] nominal = this.NominalReportPoint;
            double[] actual = this.ActualReportPoint;
            EvaluationStruct param = this.m_report.getX();
            EvaluateParameter(ref param, nominal[0], actual[0], true);
            param = this.m_report.getY();
            EvaluateParameter(ref param, nominal[1], actual[1], true);
            param = this.m_report.getZ();
            EvaluateParameter(ref param, nominal[2], actual[2], true);
            param = this.m_report.getD();
            EvaluateParameter(ref param, this.NominalDiameter, this.ActualDiameter, true);
            // Form
            EvaluateFormParameter();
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
			// Features to construct
			xmlElem = xmlDoc.CreateElement("PointsToMeasure");
			xmlParent.AppendChild(xmlElem);
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Value", this.m_Features.Count, true);
			int idx = 1;
			foreach(Command cmd in this.m_Features)
			{
				string feat = string.Format("Feature{0}",idx);
				xmlElem = xmlDoc.CreateElement(feat);
				xmlParent.AppendChild(xmlElem);
				XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Name", cmd.DisplayName, true);
				idx++;
			}
			// Nominal
			xmlElem = xmlDoc.CreateElement("Center");
			xmlParent.AppendChild(xmlElem);
			// Only the nominal centre and diameter are saved; actual results are not written.
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Nominal", this.m_nominal.Position, true,3);
			xmlElem = xmlDoc.CreateElement("Diameter");
			xmlParent.AppendChild(xmlElem);
			XMLUtilities.AddAttribute(xmlDoc, xmlElem, "Nominal", this.m_nominal.Diameter, true);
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
				xmlSub = xmlDoc.CreateElement("D");
				xmlElem.AppendChild(xmlSub);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "Enabled", this.m_report.ReportAxis.ReportD, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "plusTol", this.m_report.getD().m_plusTol, true);
				XMLUtilities.AddAttribute(xmlDoc, xmlSub, "minTol", this.m_report.getD().m_minusTol, true);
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
            double dTemp = 0.0;
            this.LoadCommons(xmlDoc, xmlParent);
			int nPoints = 0;
			double[] vals;	
			// # of points to construct
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "Value", out nPoints);
			// A missing FeatureN element is skipped, so the loaded list can be shorter than
			// PointsToMeasure.
			for(int idx = 0 ; idx < nPoints ; idx++)
			{
				string cmdName = "";
				string feat = string.Format("Feature{0}",idx+1);
				if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, feat, "Name", out cmdName))
				{
					this.AddFeature(cmdName);
				}
			}
			// Nominal
			vals = new double[3];
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref vals))
				this.m_nominal.Position = vals;
			// The diameter is stored, not the radius, matching Save.
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out dTemp))
                this.m_nominal.Diameter = dTemp;
            // Reports
            this.LoadReportParameters(xmlDoc, xmlParent);
		}
		#endregion

		#region Output Methods
		public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
		{
			// Positions and diameter go through the inch conversion, the normal is written as a
			// direction without conversion, and form is reported against a nominal of zero.
			XmlElement xmlElement = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", (PCDObjectTypes)ConstantData.CommandConstructCircle);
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
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.DiameterAxis, "D", DisplayName
                , GlobalUtility.ToInchUnit(m_nominal.Diameter), GlobalUtility.ToInchUnit(m_actual.Diameter)
				, this.m_report.getD().m_plusTol, this.m_report.getD().m_minusTol, DisplayName);
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.FormAxis, "Form", DisplayName
                , 0.0, GlobalUtility.ToInchUnit(this.FormError)
				, this.m_report.getForm().m_plusTol, this.m_report.getForm().m_minusTol, DisplayName);
		}
        public override bool NeedReported()
        {
            return true;
        }
		#endregion
		#endregion
	}
}
