/*
 * Builds a cylinder from two or more point, line, plane or circle features whose nominal normals
 * match within 0.001 and whose nominal diameters differ from the first by under 1.0. Construct
 * passes the features' measure points through the shared m_pointBuffer to FitLine3D. Nominal
 * points give the nominal axis point, direction angles and averaged diameter, and actual points
 * then give the actual axis. Once every feature has executed, all hit points are measured radially
 * against that axis to give the actual diameter and the form error. The report compares nominal
 * with actual for X, Y, Z, diameter, two axis angles and cylindricity.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NCLiteCore.Features;
using System.Windows.Forms;
using NCLiteCore.MathRoutines;
using Utilities;

namespace NCLiteCore.Commands.ConstructedFeature
{
    public class CommandConstructCylinder : ConstructCommand
    {
        # region Properties.
        /// <summary>
        /// Counts features, not hit points. Construct divides the summed nominal diameter by it.
        /// </summary>
        public int PointsToMeasure { get { return m_Features.Count; } }
        /// <summary>
        /// Builds a new list of display names, in feature order, on every read.
        /// </summary>
        public List<String> FeatureNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (Command cmd in m_Features)
                    names.Add(cmd.DisplayName);
                return names;
            }
        }

        /// <summary>
        /// Index 0 is reported as the angle to Z and index 1 as the angle to X.
        /// Convert3DVectorToAngles sets both from the nominal fit direction.
        /// </summary>
        private double[] m_nominalVectorAngles = new double[2];
        public double[] NominalVectorAngles
        {
            get { return m_nominalVectorAngles; }
            set { m_nominalVectorAngles = value; }
        }

        /// <summary>
        /// Same layout as the nominal angles. It is filled from the actual fit only when the hit
        /// points are evaluated.
        /// </summary>
        private double[] m_actualVectorAngles = new double[2];
        public double[] ActualVectorAngles
        {
            get { return m_actualVectorAngles; }
            set { m_actualVectorAngles = value; }
        }

        private double nominalForm = 0;

        public CommandPointBuffer PointBuffer { get { return m_pointBuffer; } }
        #endregion

        #region Private Members

        /// <summary>
        /// Shared scratch buffer. Construct resets and refills it in turn for the nominal fit, the
        /// actual fit and the hit-point pass.
        /// </summary>
        private CommandPointBuffer m_pointBuffer = new CommandPointBuffer();
        NCLiteCore.MathRoutines.Transform planeTransform = new NCLiteCore.MathRoutines.Transform();
        #endregion

        #region Constructor and destructor

        public CommandConstructCylinder(Int32 commandID, TipObject tip)
            : base(commandID, tip)
        {
            // Nominal and actual are FeatureCircle objects holding position, diameter and normal.
            // The form error is named as cylindricity.
            m_categoryType = CommandType.PCD_Constructed_Feature;
            m_commandType = CommandType.PCD_Construct_Cylinder;
            m_nominal = new FeatureCircle();
            m_actual = new FeatureCircle();
            m_formErrorName = GlobalResource.StringRes.FORM_Cylindricity;
            m_pointBuffer = new CommandPointBuffer();
        }

        public override void CopyTo(ref Command featCmd)
        {
            // Null or mismatched targets are ignored.
            if (featCmd != null && featCmd is CommandConstructCylinder)
            {
                CommandConstructCylinder tmp = (CommandConstructCylinder)featCmd;
                tmp.ClearFeatures();
                // Features are re-added by display name in the same order, so the target's fits
                // see the same sequence.
                foreach (Command cmd in this.m_Features)
                    tmp.AddFeature(cmd.DisplayName);
                tmp.NominalMeasurePoint = this.m_nominal.Position;
                tmp.NominalDiameter = this.m_nominal.Diameter;
                tmp.ActualMeasurePoint = this.m_actual.Position;
                tmp.ActualDiameter = this.m_actual.Diameter;
                tmp.NominalVectorAngles = this.m_nominalVectorAngles;
                tmp.ActualVectorAngles = this.m_actualVectorAngles;
                tmp.CloneReport(m_report);
                base.CopyTo(ref featCmd);
            }
        }

        /// <summary>
        /// Clone cylinder construction.
        /// </summary>
        /// <returns></returns>
        public override Command Clone()
        {
            // The comment is copied here; all other state comes through CopyTo.
            Command clone = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
            clone.Comment = this.Comment;

            Command featCmd = clone as Command;
            this.CopyTo(ref featCmd);
            return clone;
        }

        #endregion

        #region Construction
        /// <summary>
        /// Clear contructions results.
        /// </summary>
        public override void ClearConstructionResults()
        {
            // Only the actual values are reset, using new arrays. Nominals and features stay for
            // the next fit.
            m_actual.Position = new double[] { 0, 0, 0 };
            m_actual.Diameter = 0;
            m_actual.Normal = new double[] { 0, 0, 0 };
            m_actualVectorAngles = new double[2] { 0, 0 };
        }

        /// <summary>
        /// Construct cylinder.
        /// Fit a line through the nominal centers to set the nominal,
        /// then through the actual centers.
        /// Form error and actual diameter come from the hit points.
        /// Check error.
        /// return results.
        /// </summary>
        /// <returns></returns>
        public override bool Construct(bool overrideNominal)
        {
            bool bResults = false;

            // make sure all actual data is cleared.
            ClearConstructionResults();

            // Cleared when any feature has not executed successfully, in which case the hit-point
            // pass is skipped.
            Boolean bNoError = true;

            // When first construct, will not mark the creation
            // as completed because construct report parameters need
            // to be override or driven. For value driven dimension like
            // True Position, the parameters of the driven dimension need to
            // recalculated based on driving dimension.
            m_isCreationCompleted = false;

            // These three steps should be used in every construct method.

            // 1) Check count and types of features, if bad, exit, set the msg.
	        if (!CheckFeaturesOK()){  //These points must be a least a 3 dim format
	            // Returns before status is touched. Only the message set by CheckFeaturesOK
	            // changes.
	            return false;
            }

            // 2) If same angle, proceed. If not, exit with msg, erase everything. 
            if (!IsSameAngle()) { return false; }

            // Diameters are checked after angles. Either check returns false with a message and
            // leaves status as it was.
            if (!IsSimilarDiameter()) { return false; }

	        double[] temp = new double[3]{0,0,0};     //this point will never be used...(deflection vector)
	        Double D;
            double diameter = 0;
	        // Emptied so that only this construct's nominal measure points feed the first fit.
	        m_pointBuffer.Reset();

            // Sum diameters from nominals for the average.
            foreach (Command cmd in m_Features)
            {
                m_pointBuffer.AddPoint(cmd.NominalMeasurePoint, temp, temp, Tip);
                // Summed for the average. For example, nominal diameters 10, 10.2 and 10.4 sum to
                // 30.6, which becomes 10.2 after dividing by the 3 features.
                diameter += cmd.NominalDiameter;
            }
	        double[] p1 = new double[3];
            double[] p2 = new double[3];

            // 3) For executed and constructed, set results into nominal.
            if (overrideNominal)
            {
                m_pointBuffer.TransferBuffer3D(false);

                // FitLine3D is given no points. It is called right after TransferBuffer3D, the
                // same sequence the actual fit uses. Its p1 becomes the axis point, p2 the
                // direction and D the form value.
                Int32 val = MathRoutines.NCMath.FitLine3D(ref p1, ref p2, out D);
                if (val != (Int32)MathRoutines.fit.SUCCESS)
                {
                    // A failed nominal fit is fatal. bResults stays false, so status becomes
                    // failed and no actual fit runs.
                    this.AddError(ErrorLevel.Fatal, FailureReason.MathError);
                }
                else
                {
                    m_nominal.Position = p1;
                    m_nominal.Diameter = diameter/PointsToMeasure;
                    Convert3DVectorToAngles(p2, ref m_nominalVectorAngles);
                    bResults = true;
                    m_isCreationCompleted = true;
                    nominalForm = D;
                }
            }
            else
            {
                // Without overrideNominal, the stored nominals stay as loaded or copied, and
                // construction counts as complete without a nominal fit.
                bResults = true;
                m_isCreationCompleted = true;
            }

            // Set to success before feature execution is checked. The loop below may lower it to
            // CANCELLED.
            m_status = bResults ? CommandStatus.Done : CommandStatus.Failure;

            if (bResults)
            {
                // Refilled with the actual measure points for the actual axis.
                m_pointBuffer.Reset();
            
                foreach (Command cmd in m_Features)
                    m_pointBuffer.AddPoint(cmd.ActualMeasurePoint, temp, temp, Tip);
                
                m_pointBuffer.TransferBuffer3D(false);

                // A failed actual fit records a fatal error but does not stop the steps below.
                if (MathRoutines.NCMath.FitLine3D(ref p1, ref p2, out D) != (Int32)MathRoutines.fit.SUCCESS)
                {
                    this.AddError(ErrorLevel.Fatal, FailureReason.MathError);
                }
                // The first feature that has not executed successfully sets CANCELLED and skips
                // the hit-point pass, so the actual results stay cleared.
                foreach (Command cmd in m_Features)
                {
                    if (cmd.Status != CommandStatus.Done)
                    {
                        bNoError = false;
                        this.m_status = CommandStatus.CANCELLED;
                        break;
                    }
                    
                }
                if (bNoError)
                {
                    m_pointBuffer.Reset();

                    // 4) add all points into this point buffer.
                    foreach (Command cmd in m_Features)
                    {
                        // Features without hit points add nothing.
                        if (cmd.HitPoints != null)
                            m_pointBuffer.AddPoint(cmd.HitPoints);
                    }

                    // With fewer than six hit points in total, returns true at once. Actual
                    // position, angles and diameter stay cleared, and the UI refresh and report
                    // build below are not reached.
                    if (m_pointBuffer.NumberPoints < 6)
                        return true;

                    List<MeasuredPoint> mpoints;
                    m_pointBuffer.getPoints(false, out mpoints);
                    // Example: radii of 4.9, 5.0 and 5.1 give a form error of 5.1 − 4.9 = 0.2 and
                    // an actual diameter of 15.0 × 2 / 3 = 10.0.
                    double max = 0, min = 0;
                    double sum = 0;
                    for (int i = 0; i < mpoints.Count; i++)
                    {
                        MeasuredPoint P = mpoints[i];
                        double[] pp = new double[3];
                        // Each hit's UncompedPoint is projected by PointProjectPlane using p1 and
                        // p2, and its distance from p1 is taken as a radius.
                        MathRoutines.NCMath.PointProjectPlane(p1, p2, P.UncompedPoint, ref pp);
                        double d = MathRoutines.NCMath.PointPointDistance(p1, pp);
                        sum += d;
                        // The first distance seeds both max and min; later ones widen the range.
                        if (i == 0)
                        {
                            max = min = d;
                        }
                        else
                        {
                            if (d > max)
                                max = d;
                            else if (d < min)
                                min = d;
                        }
                    }
                    // (max-min)
                    this.m_formError = D = max - min;
                    m_actual.Position = p1;
                    Convert3DVectorToAngles(p2, ref m_actualVectorAngles);
                    // Twice the mean radius over all hit points, independent of the nominal
                    // average.
                    m_actual.Diameter = sum * 2 / (mpoints.Count);
                }
            }

            // The failure message is set only when bResults is false. When reached, the UI refresh
            // and base report build run for both outcomes.
            if (!bResults)
                m_cmdMsg = GlobalResource.StringRes.MSG_CONSTRUCTION_FAILED;

            this.TriggerUI();

            BuildReportParameters();

            return bResults;
        }

        private bool CheckFeaturesOK()
        {
            // At least two features are needed; fewer sets a selection message.
            if (this.PointsToMeasure < 2)
            {
                m_cmdMsg = GlobalResource.StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return false;
            }

            foreach (Command cmd in m_Features)
            {
                // Any other feature type fails without setting a message.
                if (cmd.Type != CommandType.PCD_Point &&
                    cmd.Type != CommandType.PCD_Line &&
                    cmd.Type != CommandType.PCD_Plane &&
                    cmd.CategoryType != CommandType.PCD_Circle)
                    return false;
            }
            return true;
        }

        private bool IsSameAngle()
        {
            // Each feature's nominal normal, converted by Convert2DVectorToAngle, must lie within
            // 0.001 of the first feature's.
            double angle = Convert2DVectorToAngle(m_Features[0].NominalNormal);

            for (int i = 1; i < PointsToMeasure; i++)
            {
                if (Math.Abs(Convert2DVectorToAngle(m_Features[i].NominalNormal) - angle) >= 0.001)
                {
                    m_cmdMsg = GlobalResource.StringRes.PCD_CIRCLES_WITH_DIFFERENT_ANGLE;
                    return false;
                }
            }
            return true;
        }

        private bool IsSimilarDiameter()
        {
            Command first = m_Features[0];
            for (int i = 1; i < PointsToMeasure; i++)
            {
                // Each nominal diameter must differ from the first by less than 1.0. For example,
                // 10.0 with 10.9 passes, but 10.0 with 11.0 fails.
                if (Math.Abs(m_Features[i].NominalDiameter - first.NominalDiameter) >= 1.0)
                {
                    m_cmdMsg = GlobalResource.StringRes.PCD_CIRCLES_WITH_DIFFERENT_DIAMETER;
                    return false;
                }
            }
            return true;
        }

        public override void Abort()
        {
            // Nominal and actual become new FeatureCircle objects, features are cleared, and
            // status and completion are reset. The nominal vector angles are not reset.
            m_nominal = new FeatureCircle();
            m_actual = new FeatureCircle();
            m_Features.Clear();

            m_status = CommandStatus.Empty;
            m_isCreationCompleted = false;
            m_actualVectorAngles = new double[2];
        }

        /// <summary>
        /// Execute Construct command. Based on count and types of feature
        /// 1). Verify the count of features and types of features.
        /// 2). verify the feature items are all complete/executed.
        /// 3). Confirm the same angle among all features.
        /// 4). Do construction.
        /// </summary>
        /// <param name="suspendAfter">Flag to left suspended in DMIS SUSPEND</param>
        /// <returns></returns>
        public override Boolean Execute(Boolean suspendAfter)
        {
            // Fewer than two features fail here. Otherwise Construct always refits the nominals,
            // its result is not returned, and the outcome is carried by status.
            if (this.PointsToMeasure < 2)
            {
                m_status = CommandStatus.Failure;
                return false;
            }
            Construct(true);

            return true;
        }
        /// <summary>
        /// Do testing.
        /// </summary>
        /// <param name="stage"></param>
        /// <returns></returns>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // No parameter test is made; every stage passes.
            return CommandTestFailure.OK;
        }

        public override string ReportCommandName
        {
            get
            {
                // The report name is the display name.
                return this.DisplayName;
            }
        }
        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();

            // Report points are indexed 0 to 2 for X, Y and Z.
            double[] nominalValues = this.NominalReportPoint;
            double[] actualValues = this.ActualReportPoint;

            EvaluationStruct eval = m_report.getX();
            EvaluateParameter(ref eval, nominalValues[0], actualValues[0], true); //can be tested for FaceOri

            eval = m_report.getY();
            EvaluateParameter(ref eval, nominalValues[1], actualValues[1], true);

            eval = m_report.getZ();
            EvaluateParameter(ref eval, nominalValues[2], actualValues[2], true);

            eval = m_report.getD();
            EvaluateParameter(ref eval, this.NominalDiameter, this.ActualDiameter, true);

            int i = 0, j = 1, k = 2;
            // Only j is read. The last argument is false for the angle to Z when j is 2, and for
            // the angle to X when j is 0.
            Utilities.AxesUtility.DetermineAxes(Face, out i, out j, out k);
            //report Z axis related before X axis.

            eval = m_report.getAngleToZ();
            EvaluateParameter(ref eval, m_nominalVectorAngles[0], m_actualVectorAngles[0], j != 2);

            eval = m_report.getAngleToX();
            EvaluateParameter(ref eval, m_nominalVectorAngles[1], m_actualVectorAngles[1], j != 0);

            // This is form error. 
            eval = m_report.getCylindricity();
            // Cylindricity is evaluated against a nominal of 0.
            EvaluateParameter(ref eval, 0, m_formError, true);
        }
        #endregion

        #region Load and Save
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement element = null;

            SaveCommons(xmlDoc, xmlParent);

            // The feature count is written first so Load knows how many FeatureN elements to read.
            element = xmlDoc.CreateElement("PointsToMeasure");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Value", this.PointsToMeasure, true);

            // Elements are named Feature1, Feature2 and so on, in feature order.
            int count = 1;
            foreach (Command cmd in m_Features)
            {
                string name = string.Format("Feature{0}", count);
                element = xmlDoc.CreateElement(name);
                xmlParent.AppendChild(element);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Name", cmd.DisplayName, true);
                count++;
            }

            // Only the nominal center and diameter are written. Actual results and vector angles
            // are not saved.
            element = xmlDoc.CreateElement("Center");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", this.m_nominal.Position, true, 3);

            element = xmlDoc.CreateElement("Diameter");
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", this.m_nominal.Diameter, true);

            // The report section is written only for file versions above 0, with one element per
            // reported quantity holding its enable flag and tolerances.
            if (ProgramsManager.FileVersion > 0)
            {
                element = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(element);

                // X
                XmlElement ele = xmlDoc.CreateElement("X");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportX, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getX().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getX().m_minusTol, true);

                // Y...
                ele = xmlDoc.CreateElement("Y");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportY, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getY().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getY().m_minusTol, true);

                //Z
                ele = xmlDoc.CreateElement("Z");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportZ, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getZ().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getZ().m_minusTol, true);

                //D
                ele = xmlDoc.CreateElement("D");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportD, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getD().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getD().m_minusTol, true);

                //RX
                ele = xmlDoc.CreateElement("AngleToZ");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportAngleToZ, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getAngleToZ().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getAngleToZ().m_minusTol, true);

                //RY
                ele = xmlDoc.CreateElement("AngleToX");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportAngleToX, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getAngleToX().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getAngleToX().m_minusTol, true);

                //Form
                ele = xmlDoc.CreateElement("Cylindricity");
                element.AppendChild(ele);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Enabled", m_report.ReportAxis.ReportCylindricity, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "plusTol", m_report.getCylindricity().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "minTol", m_report.getCylindricity().m_minusTol, true);
            }
        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double dVal = 0;
            LoadCommons(xmlDoc, xmlParent);

            int featureCount = 0;
            // Reads FeatureN names for N from 1 up to the saved count. A missing name is skipped,
            // so later features move down one index.
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "Value", out featureCount);

            for (int i = 0; i < featureCount; i++)
            {
                string name = "";
                string key = string.Format("Feature{0}", (i + 1));
                if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, key, "Name", out name))
                    AddFeature(name);
            }

            // Defaults to the origin. The nominal position is replaced only when the Center
            // element reads successfully, and the diameter likewise.
            double[] nominalValue = new double[3] { 0, 0, 0 };

            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref nominalValue))
            {
                m_nominal.Position = nominalValue;
            }
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out dVal))
            {
                m_nominal.Diameter = dVal;
            }

            LoadReportParameters(xmlDoc, xmlParent);
        }
        #endregion

        #region Data Output for external usage.
        /// <summary>
        /// Do data output.
        /// </summary>
        /// <param name="xmlDoc">native xml document</param>
        /// <param name="xmlNode">native xml node </param>
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            // The header element holds the ID, theoretical centroid and vector, and measured
            // centroid. The per-quantity outputs that follow are added to xmlNode, beside the
            // header.
            XmlElement xmlele;		// Header Information 

            // Feature Identification (Header)...
            xmlele = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", PCDObjectTypes.eCYLINDER);

            XMLUtilities.AddProperty(xmlDoc, xmlele, "ID", DisplayName);

            XMLUtilities.CreateElementXYZ(xmlDoc, xmlele, "TheoCentroid", this.m_nominal.Position);
            XMLUtilities.CreateElementIJK(xmlDoc, xmlele, "TheoVector", this.m_nominal.Normal);

            XMLUtilities.CreateElementXYZ(xmlDoc, xmlele, "MeasCentroid", this.m_actual.Position);
            
            // Output geometric ... 
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.eX, "X", DisplayName,
                m_nominal.Position[0],
                m_actual.Position[0],
                m_report.getX().m_plusTol,
                m_report.getX().m_minusTol,
                DisplayName);

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.eY, "Y", DisplayName,
                m_nominal.Position[1],
                m_actual.Position[1],
                m_report.getY().m_plusTol,
                m_report.getY().m_minusTol,
                DisplayName);

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.eZ, "Z", DisplayName,
                m_nominal.Position[2],
                m_actual.Position[2],
                m_report.getZ().m_plusTol,
                m_report.getZ().m_minusTol,
                DisplayName);

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.eD, "D", DisplayName,
                m_nominal.Diameter,
                m_actual.Diameter,
                m_report.getD().m_plusTol,
                m_report.getD().m_minusTol,
                DisplayName);

            // The form output uses a nominal of 0 and FormError as actual.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.eCYLINDER_FORM, "Cylindricity", DisplayName,
                0,
                this.FormError,
                m_report.getCylindricity().m_plusTol,
                m_report.getCylindricity().m_minusTol,
                DisplayName);
        }

        /// <summary>
        /// Always reported.
        /// </summary>
        public override bool NeedReported()
        {
            return true;
        }
        #endregion
    }
}
