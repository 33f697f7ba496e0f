/*
 * Builds one constructed point from exactly two input features held in the inherited feature list,
 * using the rule chosen by PointType: the intersection of two lines or axes, the midpoint of two
 * points, or the perpendicular from a point to a line. Construct works from the inputs'
 * construction points and directions; it can overwrite the nominal position, and it fills the
 * actual position once the inputs are ready. Execute recomputes only the actual position, from the
 * inputs' measured points at run time. BuildReportParameters turns nominal and actual into X, Y
 * and Z evaluations, which Save, Load and XmlOutput store and export. CopyTo and Clone rebuild the
 * inputs by display name.
 */
using System;
using System.Xml;
using Utilities;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;

using GlobalResource;
namespace NCLiteCore.Commands.ConstructedFeature
{
    public class CommandConstructPoint : ConstructCommand
    {
        /// <summary>
        /// Selects the rule that Construct and Execute apply. It defaults to intersection and is
        /// saved by enum name, so Load can parse it back.
        /// </summary>
        private TypeOfPointConstruction m_pointType = TypeOfPointConstruction.Intersection;
        public TypeOfPointConstruction PointType
        {
            get { return m_pointType; }
            set { m_pointType = value; }
        }
        /// <summary>
        /// Nominal and actual are both replaced with point features, so their Position arrays exist
        /// before Construct, reporting or saving read them.
        /// </summary>
        public CommandConstructPoint(int commandID, TipObject tip)
            : base(commandID, tip)
        {
            m_categoryType = CommandType.PCD_Constructed_Feature;
            m_commandType = CommandType.PCD_Construct_Point;
            m_nominal = new FeaturePoint();
            m_actual = new FeaturePoint();
        }

        public override void ClearConstructionResults()
        {
            // Resets only the actual result to a fresh zero array, so a failed construction leaves
            // no stale measured position. The nominal is kept.
            m_actual.Position = new double[3];
        }
        /// <summary>
        /// Returns true when the nominal geometry was built. The actual position and EXECUTED
        /// status are set only when each input is either not a CommandFeature or is one that has
        /// already executed. With overrideNominal false, the stored nominal position is left
        /// unchanged even on success.
        /// </summary>
        public override bool Construct(bool overrideNominal)
        {
            bool result = false;
            ClearConstructionResults();
            MachineManager mc = Core.MachineManager;
            Program prog = ProgramsManager.GetCurrentProgram();
            CommandMoveRotaryAxes rotaryCmd1 = null;
            CommandMoveRotaryAxes rotaryCmd2 = null;
            //Assume both features in the same reference frame
            bool bSameRefFrame = true;
            m_isCreationCompleted = false;
            // Exactly two inputs are required. Either error returns before the generic failure
            // message at the end, so this specific message stays visible to the UI.
            if (m_Features.Count > 2)
            {
                m_cmdMsg = StringRes.MSG_OVER_FEATURE_COUNT;
                return result;
            }
            else if (m_Features.Count < 2)
            {
                m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
                return result;
            }
            Command firstCmd = m_Features[0];
            Command secondCmd = m_Features[1];
            if (firstCmd == null || secondCmd == null)
                return result;

            switch (m_pointType)
            {
                case TypeOfPointConstruction.Intersection:
                    // Each input must be an axis-type feature or a constructed line. Any other
                    // pair skips the block, and result stays false.
                    if ((firstCmd.BasicType == FeatureBasicType.Line_Type
                        || firstCmd.Type == CommandType.PCD_Construct_Line)
                        && (secondCmd.BasicType == FeatureBasicType.Line_Type
                        || secondCmd.Type == CommandType.PCD_Construct_Line)
                        )
                    {
                        double[] intPoint = new double[3], ptr = new double[3];
                        double[] intPlaneVect = new double[3], result2 = new double[3];
                        double[] firstPnt = new double[3], vector1 = new double[3];
                        double[] secondPnt = new double[3], vector2 = new double[3];

                        // The values are copied into local arrays because the PartToMachine calls
                        // below write their output back into the same arrays through ref.
                        firstCmd.NominalConstructionPoint.CopyTo(firstPnt, 0);
                        firstCmd.NominalDirection.CopyTo(vector1, 0);
                        secondCmd.NominalConstructionPoint.CopyTo(secondPnt, 0);
                        secondCmd.NominalDirection.CopyTo(vector2, 0);

						// With rotary axes, the two inputs may be defined under different rotary
						// settings, and these are compared by the display name of each one's
						// rotary-axes command. Only when the names differ are both points (flag
						// true) and both directions (flag false) moved into machine coordinates,
						// so the two lines are compared in one frame.
						if(mc.IsAxesMoreThan3Machine)
						{
                            rotaryCmd1 = prog.getRotaryAxesDefByCommand(firstCmd);
                            rotaryCmd2 = prog.getRotaryAxesDefByCommand(secondCmd);
                            bSameRefFrame = rotaryCmd1.DisplayName == rotaryCmd2.DisplayName;
                            if (!bSameRefFrame) //they are not the same reference frame 
                            {
                                rotaryCmd1.PartToMachine(true, firstPnt, ref firstPnt);
                                rotaryCmd1.PartToMachine(false, vector1, ref vector1);
                                
                                rotaryCmd2.PartToMachine(true, secondPnt, ref secondPnt);
                                rotaryCmd2.PartToMachine(false,vector2, ref vector2);
                            }
                        }
	

                        // The cross product of the two directions is normal to both lines. It is
                        // normalized before being used as a plane normal, e.g. directions (1,0,0)
                        // and (0,1,0) give (0,0,1).
                        NCMath.cross(vector1, vector2, ref intPlaneVect);
                        NCMath.normalize(3, ref intPlaneVect);

                        // If LineLineIntersect3D reports no intersection, nothing is assigned and
                        // result stays false. On success, the intersection output is passed to
                        // PointProjectPlane with the first line's point and the unit normal, and
                        // its output becomes the position.
                        if (NCMath.LineLineIntersect3D(firstPnt, vector1, secondPnt, vector2, ref intPoint, ref ptr))
                        {
                            NCMath.PointProjectPlane(firstPnt, intPlaneVect, intPoint, ref result2);
                            if (overrideNominal)
                            {
                                m_nominal.Position = result2;
                            }
                            result = true;
                            m_isCreationCompleted = true;
                            TriggerUI();
                        }

                        // When an input is a CommandFeature that has not executed, Construct still
                        // returns true with only the nominal built and the status unchanged.
                        if (!(firstCmd is CommandFeature)
                            || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
                        {
                            if (!(secondCmd is CommandFeature)
                                || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
                            {

                                // The actual geometry repeats the nominal steps using measured
                                // construction points and directions. It reuses the frame decision
                                // made above; the rotary commands stay null on three-axis
                                // machines, hence the null checks.
                                firstCmd.ActualConstructionPoint.CopyTo(firstPnt, 0);
                                firstCmd.ActualDirection.CopyTo(vector1, 0);
                                secondCmd.ActualConstructionPoint.CopyTo(secondPnt, 0);
                                secondCmd.ActualDirection.CopyTo(vector2, 0);
								
								if(mc.IsAxesMoreThan3Machine && !bSameRefFrame && rotaryCmd1 != null && rotaryCmd2 !=null ) //they are not the same reference frame 
								{
									rotaryCmd1.PartToMachine(true, firstPnt, ref firstPnt);
                                    rotaryCmd1.PartToMachine(false, vector1, ref vector1);
                                    
                                    rotaryCmd2.PartToMachine(true, secondPnt, ref secondPnt);
                                    rotaryCmd2.PartToMachine(false,vector2, ref vector2);
                                }


                                NCMath.cross(vector1, vector2, ref intPlaneVect);
                                NCMath.normalize(3, ref intPlaneVect);

                                if (NCMath.LineLineIntersect3D(firstPnt, vector1, secondPnt, vector2, ref intPoint, ref ptr))
                                {
                                    NCMath.PointProjectPlane(firstPnt, intPlaneVect, intPoint, ref result2);
                                    m_actual.Position = result2;
                                    m_status = CommandStatus.Done;
                                }
                            }
                        }
                    }
                    break;

                case TypeOfPointConstruction.Midpoint:
                    // Midpoint needs two point features with the same ValidAxis. Once the types
                    // match it cannot fail, and no rotary frame transform is applied.
                    if ((firstCmd.BasicType == FeatureBasicType.Point_Type
                                        && secondCmd.BasicType == FeatureBasicType.Point_Type)
                                        && (firstCmd.ValidAxis == secondCmd.ValidAxis))
                    {
                        // Coordinates are averaged one by one, e.g. (0,0,0) and (10,4,-2) give
                        // (5,2,-1).
                        double[] result1 = MathMidPoint(firstCmd.NominalConstructionPoint,
                            secondCmd.NominalConstructionPoint);

                        if (overrideNominal)
                        {
                            m_nominal.Position = result1;
                        }

                        result = true;
                        m_isCreationCompleted = true;
                        TriggerUI();

                        if (!(firstCmd is CommandFeature)
                                    || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
                        {
                            if (!(secondCmd is CommandFeature)
                                    || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
                            {
                                result1 = MathMidPoint(firstCmd.ActualConstructionPoint,
                                    secondCmd.ActualConstructionPoint);
                                m_actual.Position = result1;
                                m_status = CommandStatus.Done;
                            }
                        }
                    }
                    break;

                case TypeOfPointConstruction.PERPENDICULAR_POINT:
                    // Order matters here: the first input must be the point, and the second
                    // supplies the line's point and direction.
                    if ((firstCmd.BasicType == FeatureBasicType.Point_Type)
                        && ((secondCmd.BasicType == FeatureBasicType.Line_Type)
                        || secondCmd.Type == CommandType.PCD_Construct_Line))
                    {
                        if (firstCmd.ValidAxis == secondCmd.ValidAxis)
                        {
                            // Both the nominal and the actual ProjectedDistance calls write into
                            // this array, and the array becomes the position.
                            double[] result1 = new double[3];
                            NCMath.ProjectedDistance(secondCmd.NominalConstructionPoint,
                                secondCmd.NominalDirection,
                                firstCmd.NominalConstructionPoint, ref result1);
                            if (overrideNominal)
                            {
                                m_nominal.Position = result1;
                            }
                            result = true;
                            m_isCreationCompleted = true;
                            TriggerUI();

                            if (!(firstCmd is CommandFeature)
                                        || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
                            {
                                if (!(secondCmd is CommandFeature)
                                        || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
                                {
                                    NCMath.ProjectedDistance(secondCmd.ActualConstructionPoint,
                                        secondCmd.ActualDirection,
                                        firstCmd.ActualConstructionPoint, ref result1);
                                    m_actual.Position = result1;
                                    m_status = CommandStatus.Done;
                                }
                            }
                        }
                    }
                    break;
            }           
            // Every path that did not build the nominal ends here, including an unmatched point
            // type such as TRUE_POSITION, which no case handles.
            if(!result)
            {
                m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
                TriggerUI();
            }

            // This class's BuildReportParameters also runs the per-axis X, Y and Z evaluation
            // below.
            BuildReportParameters();
            return result;
        }
        /// <summary>
        /// Returns the command to a fresh, not-executed state with no inputs and empty positions.
        /// The chosen point type is kept.
        /// </summary>
        public override void Abort()
        {
            m_nominal = new FeaturePoint();
            m_actual = new FeaturePoint();
            m_Features.Clear();
            m_status = CommandStatus.NOT_EXECUTED;
            m_isCreationCompleted = false;
        }
        /// <summary>
        /// Only indices 0 to 2 are read, so both arrays need at least three elements.
        /// </summary>
        private double[] MathMidPoint(double[] point1, double[] point2)
        {
            double[] point = new double[]{(point1[0] + point2[0]) / 2,
                                (point1[1] + point2[1]) / 2,
                                (point1[2] + point2[2]) / 2};
            return point;
        }
        /// <summary>
        /// Changes only the actual position; the nominal is never touched. A wrong input count or a
        /// null input sets EXECUTION_EXCEPTION and returns false. An input that has not executed
        /// sets COMMAND_EXCEPTION. Every other path returns true, including a failed intersection,
        /// so callers must read Status for the outcome. No rotary frame transform is applied here.
        /// </summary>
        public override bool Execute(bool suspendAfter)
        {
            if (m_Features.Count != 2)
            {
                m_status = CommandStatus.Failure;
                return false;                
            }

            Command firstCmd = m_Features[0];
            Command secondCmd = m_Features[1];
            if (firstCmd == null || secondCmd == null)
            {
                m_status = CommandStatus.Failure;
                return false;
            }

            // Unlike Construct, both inputs must have executed, whatever their command type.
            if (firstCmd.Status == CommandStatus.Done
                && secondCmd.Status == CommandStatus.Done)
            {
                switch (m_pointType)
                {
                    case TypeOfPointConstruction.Intersection:
                        if ((firstCmd.BasicType == FeatureBasicType.Line_Type || firstCmd.Type == CommandType.PCD_Construct_Line)
                            && (secondCmd.BasicType == FeatureBasicType.Line_Type || secondCmd.Type == CommandType.PCD_Construct_Line))
                        {
                            double[] intPoint = new double[3], ptr = new double[3];
                            double[] intPlaneVect = new double[3], result2 = new double[3];

                            // The plane normal here comes from the nominal directions. The
                            // intersection uses the actual measure points and directions, and the
                            // projection plane passes through the first input's nominal measure
                            // point.
                            NCMath.cross(firstCmd.NominalDirection,
                                secondCmd.NominalDirection, ref intPlaneVect);
                            NCMath.normalize(3, ref intPlaneVect);
                            if(NCMath.LineLineIntersect3D(firstCmd.ActualMeasurePoint,
                                firstCmd.ActualDirection,
                                secondCmd.ActualMeasurePoint,
                                secondCmd.ActualDirection,
                                ref intPoint, ref ptr))
                            {
                                NCMath.PointProjectPlane(firstCmd.NominalMeasurePoint,
                                    intPlaneVect,
                                    intPoint,
                                    ref result2);

                                m_actual.Position = result2;

                                m_status = CommandStatus.Done;
                            }
                            else
                            {
                                // A failed intersection records a warning and sets exception
                                // status, yet the method still returns true.
                                AddError(Utilities.ErrorLevel.Warning,
                                    Utilities.FailureReason.PROC_FEAT_CAL_GEOM_CONSTRUCT_FAILED);
                                m_status = CommandStatus.Failure;
                            }
                        }
                        break;

                    case TypeOfPointConstruction.Midpoint:
                        // There is no ValidAxis check here. In every case, a type mismatch leaves
                        // the status at its previous value.
                        if ((firstCmd.BasicType == FeatureBasicType.Point_Type
                            && secondCmd.BasicType == FeatureBasicType.Point_Type))
                        {
                            double[] result1 = MathMidPoint(firstCmd.ActualMeasurePoint,
                                    secondCmd.ActualMeasurePoint);
                            m_actual.Position = result1;

                            m_status = CommandStatus.Done;
                        }

                        break;

                    case TypeOfPointConstruction.PERPENDICULAR_POINT:
                        if ((firstCmd.BasicType == FeatureBasicType.Point_Type)
                            && (secondCmd.BasicType == FeatureBasicType.Line_Type
                            || secondCmd.Type == CommandType.PCD_Construct_Line))
                        {
                            double[] result1 = new double[3];
                            NCMath.ProjectedDistance(secondCmd.ActualMeasurePoint,
                                    secondCmd.ActualDirection,
                                    firstCmd.ActualMeasurePoint,
                                    ref result1);
                            m_actual.Position = result1;
                            m_status = CommandStatus.Done;
                        }
                        break;
                }                
            }
            else
            {
                m_status = CommandStatus.Failure;                
            }

            return true;
        }

        /// <summary>
        /// Always reports no failure, so parameter tests never block this command at any stage.
        /// </summary>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        /// <summary>
        /// Acts only when the target is a CommandConstructPoint. Both inputs must be present, since
        /// FirstCommand and SecondCommand are dereferenced. Inputs are re-added by display name
        /// through AddFeature, which looks them up in the current program and skips names it cannot
        /// find.
        /// </summary>
        public override void CopyTo(ref Command featCmd)
        {
            if (featCmd != null && featCmd is CommandConstructPoint)
            {
                CommandConstructPoint point = featCmd as CommandConstructPoint;

                point.ClearFeatures();

                point.AddFeature(FirstCommand.DisplayName);
                point.AddFeature(SecondCommand.DisplayName);
                point.PointType = m_pointType;
                point.NominalMeasurePoint = m_nominal.Position;
                point.ActualMeasurePoint = m_actual.Position;
                point.CloneReport(m_report);

                base.CopyTo(ref featCmd);
            }
        }
        public override Command Clone()
        {
            // The factory creates a fresh command of the same type. CopyTo then fills it, so the
            // clone gets its inputs, point type, positions and report.
            CommandConstructPoint newCmd =
                    Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandConstructPoint;
            newCmd.Comment = Comment;
            Command tmppnt = newCmd;
            CopyTo(ref tmppnt);
            return newCmd;
        }
        public override string ReportCommandName
        {
            get { return DisplayName; }
        }
        /// <summary>
        /// Compares the nominal and actual report points coordinate by coordinate. Each axis entry
        /// is fetched into a local and passed by ref to EvaluateParameter.
        /// </summary>
        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();
            double[] nominal = NominalReportPoint;
            double[] actual = ActualReportPoint;

            EvaluationStruct l_x = m_report.getX();
            EvaluateParameter(ref l_x, nominal[0], actual[0], true);

            l_x = m_report.getY();
            EvaluateParameter(ref l_x, nominal[1], actual[1], true);

            l_x = m_report.getZ();
            EvaluateParameter(ref l_x, nominal[2], actual[2], true);
        }

        /// <summary>
        /// Writes the common fields, the two input names, the point type and the nominal position.
        /// The actual position is not stored and comes back only from Construct or Execute. The
        /// element and attribute names must match those read in Load exactly.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement element = null;
            SaveCommons(xmlDoc, xmlParent);

            // Both inputs must be present, since FirstCommand and SecondCommand are dereferenced.
            element = xmlDoc.CreateElement("FirstFeature");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Name", FirstCommand.DisplayName, true);

            element = xmlDoc.CreateElement("SecondFeature");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Name", SecondCommand.DisplayName, true);

            element = xmlDoc.CreateElement("PointType");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "ConstrutType", m_pointType.ToString(), true);

            element = xmlDoc.CreateElement("Position");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", m_nominal.Position, true, 3);

            // Per-axis enable flags and tolerances are written only for file versions above zero.
            // Load reads them back through LoadReportParameters.
            if (ProgramsManager.FileVersion > 0)
            {
                element = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(element);

                XmlElement subElement = xmlDoc.CreateElement("X");
                element.AppendChild(subElement);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "Enabled", m_report.ReportAxis.ReportX, true);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "plusTol", m_report.getX().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "minTol", m_report.getX().m_minusTol, true);

                subElement = xmlDoc.CreateElement("Y");
                element.AppendChild(subElement);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "Enabled", m_report.ReportAxis.ReportY, true);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "plusTol", m_report.getY().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "minTol", m_report.getY().m_minusTol, true);

                subElement = xmlDoc.CreateElement("Z");
                element.AppendChild(subElement);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "Enabled", m_report.ReportAxis.ReportZ, true);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "plusTol", m_report.getZ().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, subElement, "minTol", m_report.getZ().m_minusTol, true);
            }
        }
        /// <summary>
        /// LoadCommons runs first because it replaces the report object, which LoadReportParameters
        /// then fills. Inputs are appended in file order, so loading into a command that already
        /// has inputs gives more than two, and Construct rejects it.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);

            string tmp = "";
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out tmp))
            {
                AddFeature(tmp);
            }
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out tmp))
            {
                AddFeature(tmp);
            }

            string pntStr = "";
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointType", "ConstrutType", out pntStr))
            {
                // Enum.Parse throws ArgumentException when the stored name is not a member of the
                // enum.
                m_pointType = (TypeOfPointConstruction)Enum.Parse(typeof(TypeOfPointConstruction), pntStr);
            }

            double[] pnt = new double[3];
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Position", "Nominal", out pnt))
            {
                m_nominal.Position = pnt;
            }
            LoadReportParameters(xmlDoc, xmlParent);
        }
		
		/// <summary>
		/// Maps the point type to an export object type; an unmatched type keeps the enum's zero
		/// value. Centroids are converted with ArrayToInchUnit, but the vector and tolerances are
		/// written without conversion. The three location entries go to xmlNode, as siblings of the
		/// FeatureCmd element rather than children of it.
		/// </summary>
		public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            PCDObjectTypes objType = new PCDObjectTypes();

            if(m_pointType == TypeOfPointConstruction.Intersection)
                objType = PCDObjectTypes.PCDCMD_PT_INTERSECTION;
            else if(m_pointType == TypeOfPointConstruction.Midpoint)
                objType = PCDObjectTypes.PCDCMD_PT_MIDPOINT;
            else if(m_pointType == TypeOfPointConstruction.PERPENDICULAR_POINT)
                objType = PCDObjectTypes.PCDCMD_PT_PERPENDICULAR;
            else if(m_pointType == TypeOfPointConstruction.TRUE_POSITION)
                objType = PCDObjectTypes.PCDCMD_PT_TRUE_POSITION;
               
			XmlElement parentNode = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", objType);
			XMLUtilities.AddProperty(xmlDoc, parentNode, "ID", DisplayName);
            XMLUtilities.CreateElementXYZ(xmlDoc, parentNode, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
            XMLUtilities.CreateElementIJK(xmlDoc, parentNode, "TheoVector", m_nominal.Normal);
			XMLUtilities.CreateElementXYZ(xmlDoc, parentNode, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));
			
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.PCDCMD_CHAR_X_LOC, "X", 
			                              this.DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]), 
			                              m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.PCDCMD_CHAR_Y_LOC, "Y", 
			                              this.DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]), 
			                              m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);

            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.PCDCMD_CHAR_Z_LOC, "Z", 
			                              this.DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]), 
			                              m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
        }

        /// <summary>
        /// Constructed points are always included in reports.
        /// </summary>
        public override bool NeedReported()
        {
            return true;
        }
    }
}
