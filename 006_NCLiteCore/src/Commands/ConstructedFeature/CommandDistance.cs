/*
 * Measures the distance between two features in the mode chosen by DistanceOption: along one
 * coordinate, in a 2D plane selected by m_third, m_major or m_minor, or in 3D. Construct and
 * Execute both go through ConstructDistance; Construct also overwrites the nominal from the
 * features' nominal construction points, while Execute keeps it. When the second feature is a
 * plane, the first feature's point is projected onto it, so the result becomes the separation
 * along the plane's normal. Each mode also stores an end point for the distance line, exposed as
 * DistanceLineEndPoint. Results feed the report, Save, Load and XmlOutput.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Utilities;
using NCLiteCore.MathRoutines;
using GlobalResource;
namespace NCLiteCore.Commands.ConstructedFeature
{
	public class CommandDistance : ConstructCommand
	{
		/// <summary>
		/// Nominal distance: Construct overwrites it from the nominal geometry, Execute leaves it
		/// unchanged, and Load restores it.
		/// </summary>
		protected double m_nomdistance;
		/// <summary>
		/// Actual distance, filled only when each feature is either measured or not a
		/// CommandFeature.
		/// </summary>
		protected double m_actualdistance;
		/// <summary>
		/// Selects the construction mode used by ConstructDistance; it is saved as its enum name.
		/// </summary>
		private TypeOfDistance m_distanceType;
		/// <summary>
		/// End point of the distance line from the last construction; its contents are overwritten,
		/// but the array itself is never replaced.
		/// </summary>
		private double[] m_distanceLineEndPoint;
		#region Constructor
		public CommandDistance(int commandID,TipObject tip)
            : base(commandID,tip)
		{
			m_commandType = Utilities.CommandType.PCD_Dimension_Distance;
			// Allocated once here so that every construction mode can copy into it.
			m_distanceLineEndPoint = new double[3];
		}
		#endregion
		
		#region Properties
		
		public override bool IsDiemension() { return true;}

		/// <summary>
		/// Gets/Sets the type of distance
		/// </summary>
		public TypeOfDistance DistanceOption
		{
			get{return m_distanceType;}
			set{m_distanceType = value;}
		}
		
		/// <summary>
		/// Gets and sets nominal distance between two features
		/// </summary>
		public double NominalDistanceBetween
		{
			get { return m_nomdistance; }
			set { m_nomdistance = value; } 
		}
		
		/// <summary>
		/// Gets and sets actual distance between two features
		/// </summary>
		public double ActualDistanceBetween
		{
			get { return m_actualdistance; }
			set { m_actualdistance = value; }
		}

		
		/// <summary>
		/// Gets the construction point
		/// </summary>
		public double[] DistanceLineEndPoint
		{
			get
			{
				// Returns a copy, so callers cannot alter the stored end point.
				double[] retVal = new double[3];
				m_distanceLineEndPoint.CopyTo(retVal, 0);
				return retVal;
			}
		}
		
		#endregion
		
		#region Methods

		public override void ClearConstructionResults()
		{
			// Only the actual value is cleared; the nominal and the line end point are kept.
			m_actualdistance = 0.0;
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
				// Exactly two features are required; otherwise a message is set and false is
				// returned with creation left incomplete.
				m_cmdMsg = StringRes.MSG_OVER_FEATURE_COUNT;
				return false;

			}
			else if (m_Features.Count < 2)
			{
				m_cmdMsg = StringRes.PCD_SELECT_FEATURES_TO_CONSTRUCT;
				return false;
			}

			// Entries that are not a Command become null; then no distance is built, retVal stays
			// false, and the failure message is set.
			Command cmd0 = m_Features[0] as Command;
			Command cmd1 = m_Features[1] as Command;

			if (cmd0 != null && cmd1 != null)
			{
				retVal = ConstructDistance(cmd0, cmd1, true);
				// Creation counts as completed once both entries are Commands, even if
				// ConstructDistance returned false.
				m_isCreationCompleted = true;
			}
			if (!retVal)
			{
				m_cmdMsg = StringRes.MSG_CONSTRUCTION_FAILED;
			}
				// The UI is triggered on every path that reaches this point, whether construction
				// succeeded or failed.
				TriggerUI();
			
            // Report parameters are refreshed after the distance values are set.
            BuildReportParameters();
			return retVal;
		}

        /// <summary>
        /// Construct a 1D distance between two features
        /// </summary>
        /// <param name="firstCmd">first feature</param>
        /// <param name="secondCmd">second feature</param>
        /// <param name="direction"></param>
        /// <param name="overrideNominal"></param>
        /// <returns></returns>
        private bool Construct1DDistance(Command firstCmd, Command secondCmd, DirectionType direction,bool overrideNominal)
        {
            double[] firstPoint = new double[3];
            double[] secondPoint = new double[3]; 
			// The integer value of the DirectionType is used directly as an index into the
			// 3-element points, so it must be 0, 1 or 2.
			int axis = (int)direction; 
			// When the second feature is a plane, it is replaced by the projection of the first
			// feature's point onto that plane.
			bool needProject = (secondCmd.Type == Utilities.CommandType.PCD_Plane);
			firstCmd.NominalConstructionPoint.CopyTo(firstPoint, 0); 
			if (needProject)
			{
				GetProjectPoint(firstPoint, secondCmd.NominalConstructionPoint, secondCmd.NominalNormal, ref secondPoint);
			}
			else
			{
				secondCmd.NominalConstructionPoint.CopyTo(secondPoint, 0);
			}
            // Only the chosen coordinate counts. Example: with axis 0, first point (10,4,2) and
            // second point (25,1,2), the distance is |10 - 25| = 15.
            double nomDistance = Math.Abs(firstPoint[axis] - secondPoint[axis]);
			if (overrideNominal) m_nomdistance = nomDistance;

            double[] lineEndPosPoint = new double[3];
            double[] lineEndPosVector = new double[3];
			int index = axis;
			// Unit vector along the chosen axis; together with the signed difference (15 in the
			// example), NCMath.delta derives the line end from the first feature's nominal point.
			lineEndPosVector[index] = 1;
			double deltaValue = secondPoint[axis] - firstPoint[axis] ; 
			NCMath.delta(firstCmd.NominalConstructionPoint, deltaValue, lineEndPosVector, ref lineEndPosPoint);
			lineEndPosPoint.CopyTo(m_distanceLineEndPoint, 0);
			
            //If the actual value need to be calculated
            if ((!(firstCmd is CommandFeature)) || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
            {
                if ((!(secondCmd is CommandFeature)) || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
                {
                    // The actual value is computed only when each feature is either not a
                    // CommandFeature or already EXECUTED; otherwise the actual stays 0 and the
                    // status is unchanged, yet the method still returns true.
                    firstCmd.ActualConstructionPoint.CopyTo(firstPoint, 0); 
					if (needProject)
					{
						GetProjectPoint(firstPoint, secondCmd.ActualConstructionPoint, secondCmd.ActualNormal, ref secondPoint); 
					}
					else
					{
						secondCmd.ActualConstructionPoint.CopyTo(secondPoint, 0);
					}
                    // Same single-coordinate difference, now taken from actual points;
                    // m_distanceLineEndPoint still reflects the nominal geometry.
                    m_actualdistance = Math.Abs(firstPoint[axis] - secondPoint[axis]);
                    m_status = CommandStatus.Done;
                }
            }
            return true;
        }

        /// <summary>
        /// Construct a 3D distance between two features
        /// </summary>
        /// <param name="overrideNominal"></param>
        /// <param name="firstCmd"></param>
        /// <param name="secondCmd"></param>
        /// <returns></returns>
        private bool Construct3DDistance(Command firstCmd, Command secondCmd, bool overrideNominal)
        {
            double[] firstPoint = new double[3];
            double[] secondPoint = new double[3]; 
			bool needProject = (secondCmd.Type == Utilities.CommandType.PCD_Plane);
			// The second feature's basic type chooses between point-to-point and point-to-line
			// distance; any other basic type fails the command. A plane (a line-type feature) is
			// taken in the point branch, where the point is projected onto it.
			if (needProject || secondCmd.BasicType == Utilities.FeatureBasicType.Point_Type)
			{
				firstCmd.NominalConstructionPoint.CopyTo(firstPoint, 0); 
				if (needProject)
				{
					GetProjectPoint(firstPoint, secondCmd.NominalConstructionPoint, secondCmd.NominalNormal, ref secondPoint); 
				}
				else
				{
					secondCmd.NominalConstructionPoint.CopyTo(secondPoint, 0);
				}
				// Example: a first point (1,2,7) and a plane through the origin with normal
				// (0,0,1) give the projection (1,2,0) and a distance of 7.
				double nomDistance = NCMath.PointPointDistance(firstPoint, secondPoint);
				// The line end is the second point, or the projected point when the second feature
				// is a plane.
				secondPoint.CopyTo(m_distanceLineEndPoint, 0); 
				if (overrideNominal) m_nomdistance = nomDistance;
				//If the actual value need to be calculated
				if ((!(firstCmd is CommandFeature)) || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
				{
					if ((!(secondCmd is CommandFeature)) || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
					{
						firstCmd.ActualConstructionPoint.CopyTo(firstPoint, 0); 
						if (needProject)
						{
							GetProjectPoint(firstPoint, secondCmd.ActualConstructionPoint, secondCmd.ActualNormal, ref secondPoint); 
						}
						else
						{
							secondCmd.ActualConstructionPoint.CopyTo(secondPoint, 0);
						}
                        m_actualdistance = NCMath.PointPointDistance(firstPoint, secondPoint);
						m_status = CommandStatus.Done;
					}
				}
			}
			else if (secondCmd.BasicType == Utilities.FeatureBasicType.Line_Type)
			{
                needProject = true;
				double[] intersectPoint = new double[3]; 
				//If distance is between one feature point and another linear type feature, 
				//such as circle or cylinder.
				double nomDistance = NCMath.PointLineDistance(secondCmd.NominalConstructionPoint,secondCmd.NominalDirection, firstCmd.NominalConstructionPoint, ref intersectPoint);
				intersectPoint.CopyTo(m_distanceLineEndPoint, 0); 
				if (overrideNominal) m_nomdistance = nomDistance;
                //If the actual value need to be calculated
                if ((!(firstCmd is CommandFeature)) || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
                {
                    if ((!(secondCmd is CommandFeature)) || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
                    {
                        double[] linePoint = new double[3]; 
                        // The actual value uses the actual point and direction; the line point
                        // returned here is not stored.
                        m_actualdistance = NCMath.PointLineDistance(secondCmd.ActualConstructionPoint,secondCmd.ActualDirection, firstCmd.ActualConstructionPoint, ref linePoint);
                        m_status = CommandStatus.Done;
                    }
                   
                }
			}
			else
			{
				// Any other basic type marks the command FAILED and returns false.
				this.m_status = CommandStatus.Failure;
				return false;

			}

            return true;
            
        }

        /// <summary>
        /// Construct 2D distance between two features project to a 2D plane
        /// </summary>
        /// <param name="axNumber"></param>
        /// <param name="firstCmd"></param>
        /// <param name="secondCmd"></param>
        /// <param name="overrideNominal"></param>
        /// <returns></returns>
        private bool Construct2DDistance(int axNumber,Command firstCmd,Command secondCmd,bool overrideNominal)
        {
            // Follows the same branches as Construct3DDistance, but measures with the 2D routines
            // using axNumber, which ConstructDistance supplies from m_third, m_major or m_minor.
            double[] firstPoint = new double[3];
            double[] secondPoint = new double[3];
			bool needProject = (secondCmd.Type == Utilities.CommandType.PCD_Plane);
			if (needProject || secondCmd.BasicType == Utilities.FeatureBasicType.Point_Type)
			{
				firstCmd.NominalConstructionPoint.CopyTo(firstPoint, 0); 
				if (needProject)
				{
					GetProjectPoint(firstPoint, secondCmd.NominalConstructionPoint, secondCmd.NominalNormal, ref secondPoint); 
				}
				else
				{
					secondCmd.NominalConstructionPoint.CopyTo(secondPoint, 0);
				}
				double nomDistance = NCMath.PointPointDistance2D(axNumber,firstPoint, secondPoint);
				secondPoint.CopyTo(m_distanceLineEndPoint, 0); 
				
				if (overrideNominal) m_nomdistance = nomDistance;
				//If the actual value need to be calculated
				if ((!(firstCmd is CommandFeature)) || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
				{
					if ((!(secondCmd is CommandFeature)) || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
					{
						
						firstCmd.ActualConstructionPoint.CopyTo(firstPoint, 0); 
						if (needProject)
						{
							GetProjectPoint(firstPoint, secondCmd.ActualConstructionPoint, secondCmd.ActualNormal, ref secondPoint); 
						}
						else
						{
							secondCmd.ActualConstructionPoint.CopyTo(secondPoint, 0);
						}
                        m_actualdistance = NCMath.PointPointDistance2D(axNumber,firstPoint, secondPoint);
						m_status = CommandStatus.Done;
					}
				}
			}
			else if (secondCmd.BasicType == Utilities.FeatureBasicType.Line_Type)
			{
				double[] linePoint = new double[3]; 
				//If distance is between one feature point and another linear type feature, 
				//such as circle or cylinder.
				double nomDistance = NCMath.PointLineDistance2D(axNumber,secondCmd.NominalConstructionPoint, secondCmd.NominalDirection, firstCmd.NominalConstructionPoint, ref linePoint); 
				// The nominal line point becomes the line end; the actual call below reuses the
				// same array, but its result is not copied again.
				linePoint.CopyTo(m_distanceLineEndPoint, 0);
				
				if (overrideNominal) m_nomdistance = nomDistance;
				//If the actual value need to be calculated
				if ((!(firstCmd is CommandFeature)) || (firstCmd is CommandFeature && firstCmd.Status == CommandStatus.Done))
				{
					if ((!(secondCmd is CommandFeature)) || (secondCmd is CommandFeature && secondCmd.Status == CommandStatus.Done))
					{
                        m_actualdistance = NCMath.PointLineDistance2D(axNumber, secondCmd.ActualConstructionPoint, secondCmd.ActualDirection, firstCmd.ActualConstructionPoint, ref linePoint);
						m_status = CommandStatus.Done;
					}
				}
			}
			else
			{
				// Any other basic type marks the command FAILED and returns false.
				this.m_status = CommandStatus.Failure;
				return false;

			}
            return true;
        }

		private void GetProjectPoint(double[] targetPoint, double[] vectorPoint,double[] vector,ref double[] projectPoint)
		{
			// The plane is given by vectorPoint and vector, and targetPoint is projected onto it
			// into projectPoint.
			NCMath.PointProjectPlane(vectorPoint, vector, targetPoint, ref projectPoint);
		}
		
        /// <summary>
        /// Abort a command
        /// </summary>
        public override void Abort()
        {
            m_nomdistance = 0.0; 
            m_actualdistance = 0.0; 
            // Unlike ClearConstructionResults, this also clears the features; the distance type
            // and line end point are kept.
            m_Features.Clear();
            m_status = CommandStatus.Empty;
            m_isCreationCompleted = false;
        }
        
        /// <summary>
        /// Execute a distance command and calculate its Actual value
        /// The reference features must exit and be executed
        /// </summary>
        /// <param name="suspendAfter"></param>
        /// <returns></returns>
        public override bool Execute(bool suspendAfter)
        {
            bool retVal = false;
            // Exactly two Command entries are required; anything else marks the command FAILED.
            if (m_Features.Count != 2)
            {
                m_status = CommandStatus.Failure;
                return false;
            }
            Command cmd0 = m_Features[0] as Command;
            Command cmd1 = m_Features[1] as Command;
            if (cmd0 == null || cmd1 == null)
            {
                m_status = CommandStatus.Failure;
                return false;
            }
            if (cmd0.Status == CommandStatus.Done && cmd1.Status == CommandStatus.Done)
            {
                // overrideNominal is false, so execution refreshes only the actual distance and
                // keeps the stored nominal.
                retVal = ConstructDistance(cmd0, cmd1, false);
            }
            else
            {
                // With an unmeasured feature the command becomes NOT_MEASURED and still reports
                // success.
                m_status = Utilities.CommandStatus.NOT_MEASURED;
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Constructs the distance according to the selected type of distance
        /// </summary>
        /// <param name="firstCmd"></param>
        /// <param name="secondCmd"></param>
        /// <param name="overrideNominal"></param>    
        /// <returns>Returns true if successful, false is else</returns>
		private bool ConstructDistance(Command firstCmd,Command secondCmd, bool overrideNominal)
		{
			bool retVal = false;
            // An option value not listed below matches no case and returns false without setting a
            // status.
            switch (DistanceOption)
            {
                case TypeOfDistance.LIMITED_TO_WORK_PLANE:
                    // The three plane modes pass the index held in m_third, m_major or m_minor as
                    // axNumber; the OTHER modes below measure along a single coordinate picked by
                    // DirectionType.
                    retVal = Construct2DDistance(m_third,firstCmd, secondCmd, overrideNominal);
                    break;
                case TypeOfDistance.MAJOR_AXIS_ONLY:
                    retVal = Construct2DDistance(m_major,firstCmd, secondCmd, overrideNominal);
                    break;
                case TypeOfDistance.MINOR_AXIS_ONLY:
                    retVal = Construct2DDistance(m_minor, firstCmd, secondCmd, overrideNominal);
                    break;
                case TypeOfDistance.OTHER_AXIS_ONLY:
                    retVal = Construct1DDistance(firstCmd, secondCmd, DirectionType.Linear, overrideNominal);
                    break;
                case TypeOfDistance.OTHER_ROTARY_ONLY:
                    retVal = Construct1DDistance(firstCmd, secondCmd, DirectionType.Rotary, overrideNominal);
                    break;
                case TypeOfDistance.OTHER_UNIQUE_ONLY:
                    retVal = Construct1DDistance(firstCmd, secondCmd, DirectionType.Unique, overrideNominal);
                    break;
				case TypeOfDistance.THREE_DIMENSIONAL:
					// Measures spatial distance to a point, or to a line for linear features.
					retVal= Construct3DDistance(firstCmd, secondCmd, overrideNominal);
					break;
            }
			return retVal;
		}
		
		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
			return CommandTestFailure.OK;
		}
		
		public override void  CopyTo(ref Command featCmd)
		{
			// Ignored unless the target is a CommandDistance. Features are copied by display name,
			// along with the mode, nominal, actual and report.
			if (featCmd != null && featCmd is CommandDistance)
			{
				CommandDistance feat = featCmd as CommandDistance;
				feat.ClearFeatures();
				feat.AddFeature(this.FirstCommand.DisplayName);
				feat.AddFeature(this.SecondCommand.DisplayName);
				feat.DistanceOption = this.DistanceOption;
				feat.NominalDistanceBetween = m_nomdistance;
				feat.ActualDistanceBetween = m_actualdistance;
				feat.CloneReport(m_report);
				base.CopyTo(ref featCmd);
			}
		}
		
		public override Command Clone()
		{
			// Creates an empty command of the same type through ProgramsManager and then fills it
			// through CopyTo.
			CommandDistance retVal = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandDistance;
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
				// Copies the given report in, takes the nominal from its distance-between
				// evaluation, and applies the axis defaults for this command type to the report's
				// axes.
				m_report.Clone(report);
				EvaluationStruct eval = report.getDistanceBetween();
				m_nomdistance = eval.m_nominal;
				NCLiteCore.ReportAxesManager.ReportAxisObject obj; 
				Core.ReportAxesManager.getAxisObjectByType(m_commandType,out obj);
				Utilities.ReportAxisListClass axes = report.ReportAxis;
				obj.UpdateAxesDefault(ref axes);
			}
		}
		#endregion
		
		#region Report related
		public override string ReportCommandName
		{
			get
			{
				return string.Format(StringRes.PCD_REPORT_NAME_FORMAT, this.DisplayName, FirstCommand.DisplayName, SecondCommand.DisplayName);
			}
		}
		#endregion
		
		#region Report Methods
        protected override bool ReportDefaultAxisAvailable(MachineAxesEnum axis)
        {
            return false;
        }
		protected override void BuildReportParameters()
		{
            base.BuildReportParameters();
            EvaluationStruct eval = m_report.getDistanceBetween();
            // A DistanceEvaluationStruct is tagged with the current distance mode before
            // evaluation, so the report records how the value was measured.
            if (eval is DistanceEvaluationStruct)
            {
                (eval as DistanceEvaluationStruct).DistanceType = DistanceOption;
            }
            EvaluateParameter(ref eval, this.m_nomdistance, this.m_actualdistance, true);
		}
		#endregion

		#region Xml
		public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
		{
			XmlElement xmlNode = null;
			// Common data is written first; Load reads it back through LoadCommons in the same
			// order.
			this.SaveCommons(xmlDoc, xmlParent);
			
			//feature on which project is based
			xmlNode = xmlDoc.CreateElement("FirstFeature");
			xmlParent.AppendChild(xmlNode);
			XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Name", this.FirstCommand.DisplayName);

			xmlNode = xmlDoc.CreateElement("SecondFeature");
			xmlParent.AppendChild(xmlNode);
			XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Name", this.SecondCommand.DisplayName);
			
			xmlNode = xmlDoc.CreateElement("DistanceType");
			xmlParent.AppendChild(xmlNode);
			// The enum name is stored under the attribute ConstrutType and read back with
			// Enum.Parse, so renaming enum members breaks existing files.
			XMLUtilities.AddAttribute(xmlDoc, xmlNode, "ConstrutType", m_distanceType.ToString());
			
			xmlNode = xmlDoc.CreateElement("Distance");
			xmlParent.AppendChild(xmlNode);
			// Only the nominal is saved; the actual is recomputed.
			XMLUtilities.AddAttribute(xmlDoc, xmlNode, "Value", m_nomdistance);

			//report parameters
			xmlNode = xmlDoc.CreateElement("Report");
			// Unlike CommandConcentricity, the report block is written regardless of file version.
			xmlParent.AppendChild(xmlNode);
			XmlElement dummyNode = xmlDoc.CreateElement("DistanceBetween");
			xmlNode.AppendChild(dummyNode);
			XMLUtilities.AddAttribute(xmlDoc, dummyNode, "Enabled", m_report.ReportAxis.ReportDISTBETWEEN);
			XMLUtilities.AddAttribute(xmlDoc, dummyNode, "plusTol", m_report.getDistanceBetween().m_plusTol);
			XMLUtilities.AddAttribute(xmlDoc, dummyNode, "minTol", m_report.getDistanceBetween().m_minusTol);
	}
		public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			this.LoadCommons(xmlDoc, xmlParent);
			
			string strName ="" ;
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstFeature", "Name", out strName))
			{
				AddFeature(strName);
			}
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondFeature", "Name", out strName))
                {
                    AddFeature(strName);
                }
            
            // The distance type is read only for files whose LoadedFileVersion exceeds 215; older
            // files keep the type this command already has. Enum.Parse throws on a name that is
            // not a TypeOfDistance member.
            if (ProgramsManager.LoadedFileVersion > 215)
			{
				string strVal = "";
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "DistanceType", "ConstrutType", out strVal))
                {
                    m_distanceType = (TypeOfDistance) Enum.Parse(typeof(TypeOfDistance), strVal);
                }
            }
			// The saved nominal is read straight into the field.
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Distance", "Value", out m_nomdistance);
			LoadReportParameters(xmlDoc, xmlParent);
		}
		#endregion

        #region Reporting
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            // The mode's text from TypeOfDistanceToString is wrapped in vertical bars to form the
            // output label.
            string strType = String.Format("|{0}|", GlobalEnumToString.TypeOfDistanceToString[this.DistanceOption]);
			
			// Nominal and actual are converted with ToInchUnit and written with the report
			// tolerances and both feature names.
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.CMM_DISTANCE, strType, DisplayName, GlobalUtility.ToInchUnit(m_nomdistance), GlobalUtility.ToInchUnit(m_actualdistance),
			                               m_report.getDistanceBetween().m_plusTol, m_report.getDistanceBetween().m_minusTol, FirstCommand.DisplayName, SecondCommand.DisplayName);
        }
        
        public override bool NeedReported()
        {
            // Always included in report output.
            return true;
        }
		#endregion
	}
}
