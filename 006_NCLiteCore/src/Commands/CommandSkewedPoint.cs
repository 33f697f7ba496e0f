/*
 * Learns and measures one point on an inclined surface. During learning, two taught positions give
 * an approach direction. Three probes around the first position are fitted to a plane, and that
 * plane's normal is turned to agree with the taught direction. Later runs probe the nominal point
 * along its stored normal, and compensate the single hit along that normal. UpdateLearningMessages
 * must rebuild the same two prompts as the constructor. Save and Load add one IsVector element to
 * the base XML.
 */
using System;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;
using Utilities;
using System.Xml;

namespace NCLiteCore.Commands
{
	public class CommandSkewedPoint  : CommandPoint
	{
		/// <summary>
		/// Only saved, loaded and exposed through IsVector in this class; the geometry code never
		/// reads it.
		/// </summary>
		public bool m_isVector;// retains knowledge of whether this is a vector or surface 
		/// <summary>
		/// Unit direction from the second taught position to the first, set in LearnMeasure and
		/// used in ComputeGeometry to orient both plane fits.
		/// </summary>
		private double[] m_learnedVector = new double[3];
		public CommandSkewedPoint(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager,
			int commandID, CommandType ctype,TipObject  tip) : base(ref executeManager,commandID,ctype,tip)
		{
			m_categoryType = CommandType.PCD_Category_Point;
			m_createdType = CommandType.PCD_Point;
			m_nominal = new FeaturePoint();
			m_actual = new FeaturePoint();

			m_commandType = ctype;
			m_useAxisMeasurement = false;
			
			m_numPointsToMeasure = 1;
			m_numPointsInBuffer = 0;
			m_pointsPerLevel = 1;
			m_numLevels = 1;
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_learningMessages = new string[2];
			m_learnPointType = new LearnPointType[2];
			// Two learn prompts in either mode. Manual mode takes any point first and then a hit,
			// while automatic mode takes two hits.
			if (Core.ManualPoints())
			{
				m_learningMessages[0] = GlobalResource.StringRes.MSG_POINT_MEASURE;
				m_learnPointType[0] = LearnPointType.ANY_POINT;

				m_learningMessages[1] = GlobalResource.StringRes.MSG_SKEWED_POINT_MEASURE2;
				m_learnPointType[1] = LearnPointType.Probe;
			}
			else
			{
				m_learningMessages[0] = GlobalResource.StringRes.MSG_SKEWED_POINT_POS1;
				m_learnPointType[0] = LearnPointType.Probe;
				
				m_learningMessages[1] = GlobalResource.StringRes.MSG_SKEWED_POINT_POS2;
				m_learnPointType[1] = LearnPointType.Probe;
			}
		
		}
		#region virtual function overrides
		public override void UpdateLearningMessages()
		{
			// Reallocates both arrays so the prompts follow the current manual/automatic setting,
			// with the same choices as the constructor.
			m_learningMessages = new string[2];
			m_learnPointType = new LearnPointType[2];
			if (Core.ManualPoints())
			{
				m_learningMessages[0] = GlobalResource.StringRes.MSG_POINT_MEASURE;
				m_learnPointType[0] = LearnPointType.ANY_POINT;

				m_learningMessages[1] = GlobalResource.StringRes.MSG_SKEWED_POINT_MEASURE2;
				m_learnPointType[1] = LearnPointType.Probe;
			}
			else
			{
				m_learningMessages[0] = GlobalResource.StringRes.MSG_SKEWED_POINT_POS1;
				m_learnPointType[0] = LearnPointType.Probe;
				
				m_learningMessages[1] = GlobalResource.StringRes.MSG_SKEWED_POINT_POS2;
				m_learnPointType[1] = LearnPointType.Probe;
			}
		}
	
		public override bool StartLearn()
		{
			GetLearnOffset();
			CommonStartLearn();
			m_totalLearnPoints = 2;
			double[] d =  new double[3];
			// Builds the feature transform around a zero origin, before any nominal point exists.
			BuildFeatureTransform(d);		
			if (m_manualPoints)
			{
				int rID = CreateManualMeasureRequest(false);
				m_executeManager.Execute( rID,rID);
			}
			m_setStatusDone = false;
			m_status = CommandStatus.Measuring;
			TriggerUI();
			return true;
		}

		public override void CopyLearnedToNominal() 
		{
			// The nominal takes the snapped learned position, while LearnMeasure copies it
			// unsnapped.
			m_nominal.Position = getSnapValue(m_actual.Position);
			return;
		}
		public override bool LearnMeasure()
		{
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_setStatusDone = true;
			m_nominal.Position = m_actual.Position;
			SetLearnClearancePlane();
			if (Core.ManualPoints())
			{
				m_numPointsInBuffer = 0;
				m_pointBuffer.Reset();
				m_learningStep = 1;
				if  (BuildExecutionQueue(true,false))
				{
					m_status = CommandStatus.Measuring;
				}
				else return false;
			}
			else
			
			{
			// Automatic learning: the two taught points set the probe axis, then three prehit
			// probes sample the surface so a plane can be fitted.
			int moveID = 0;
			double[] pointLocation = new double[3]; 
			double[] position = new double[3]; 
			double[] position2 = new double[3];
			double[] learnStart = new double[3];

			m_pointBuffer.GetUncompedPoint(0,ref learnStart);
			m_pointBuffer.GetUncompedPoint(1,ref position2);
			double[] learnedVector = new double[3];
			// learnStart minus position2. For example, (0,0,10) and (0,0,0) give (0,0,1), so the
			// probes below travel toward the second taught point along -z.
			NCMath.vminus(3,position2,learnStart,ref learnedVector);
			NCMath.normalize(3,ref learnedVector);
			this.m_learnedVector = learnedVector;
				
				this.m_thirdAxis = learnedVector;

				double[] dirToSearch = new double[]{1.0,0.0,0.0};
				double[] dirToSearch1 = new double[]{0.0,0.0,1.0};

				// Fills both search directions with vectors perpendicular to the learned axis, so
				// the extra probes sit off the axis, on the surface around the first point.
				NCMath.GetPerpendicularVectors(learnedVector, ref dirToSearch, ref dirToSearch1);
				// Each extra probe starts 3.0 units from learnStart along one perpendicular
				// direction.
				double depth = 3.0;


				// Every probe starts at its approach point and runs SearchDistance against
				// m_thirdAxis, returning to learnStart between probes.
				NCMath.delta(learnStart,-1.0*SearchDistance,m_thirdAxis,ref position);
				moveID = CreateMoveRequest(learnStart,"","");
				CreatePrehitMeasureRequest(learnStart,position,false,"","");

				NCMath.delta(learnStart,depth,dirToSearch,ref pointLocation);
				CreateMoveRequest(pointLocation,"","");

				NCMath.delta(pointLocation,-1.0*SearchDistance,m_thirdAxis,ref position);
				CreatePrehitMeasureRequest(pointLocation,position,false,"","");
				CreateMoveRequest(learnStart,"","");
				NCMath.delta(learnStart,depth,dirToSearch1,ref pointLocation);
				CreateMoveRequest(pointLocation,"","");


				NCMath.delta(pointLocation,-1.0*SearchDistance,m_thirdAxis,ref position);
				CreatePrehitMeasureRequest(pointLocation,position,false,"","");
				int rID = CreateMoveRequest(learnStart,"","");	
				m_useClearancePlane = false;	
				m_numPointsInBuffer = 0;
				// Clears the buffer after queueing so the three new hits land in slots 0 to 2,
				// with the start hit first as ComputeGeometry expects.
				m_pointBuffer.Reset();	
				// Scanning mode runs straight through; other modes end the queue with a suspend.
				if (m_measMode != MeasurementMode.SCANNING)
				{rID = CreateSuspendRequest();}
				ExecuteQueue(moveID,rID,CommandStatus.Measuring,true);
				m_learningStep = 1;
				m_status = CommandStatus.Learning;
			}
			TriggerUI();
			return true;
		}
		
		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{	
			if (stage == CommandTestStage.LEAN)
			{
				double[] startPoint = new double[3];
				double[] measPoint = new double[3];
				m_pointBuffer.GetUncompedPoint(0,ref startPoint);
				m_pointBuffer.GetUncompedPoint(1,ref measPoint);
				// Two taught points that match within 1e-6 on every axis would give a zero learned
				// vector, so they are rejected before prehit checks.
				if ( Math.Abs(startPoint[0]-measPoint[0]) < 0.000001  
					&& Math.Abs(startPoint[1]-measPoint[1]) < 0.000001  
					&& Math.Abs(startPoint[2]-measPoint[2]) < 0.000001 )
				{return CommandTestFailure.PLUG_SAME_MEAS_POINTS_ERROR;}
			}
			
			CommandTestFailure result = TestPrehit();
			return result;
		}

		public override bool BuildExecutionQueue(bool suspendAfter,bool finding)
		{
			if (suspendAfter) InitializeLastPosition();
			m_isMeasured = false;
			m_setStatusDone = true;
			// Fails fatally when no points are requested, before any request is queued.
			if (m_numPointsToMeasure < 1)
			{
				AddError(ErrorLevel.Fatal,FailureReason.ILLEGAL_PARAMETERS);
				return false;
			}	
			if (finding) m_learningStep = 1;
			if (!ClearanceHeightOkay(false))return false;
			SetPartTransform();
			// The transform is built around the nominal point, so converting that point into
			// feature coordinates below gives the probe target.
			BuildFeatureTransform(NominalMeasurePoint);
			double[] position = new double[3];;
			int rID = 0;
			int moveID = 0;
			PartToFeature(true,NominalMeasurePoint,ref position);	
			double[] measVector = NominalNormal;
			NCMath.normalize(3,ref measVector);
			// The normalized nominal normal, in feature coordinates, becomes the probe axis that
			// ComputeGeometry compensates along.
			PartToFeature(false,measVector,ref m_thirdAxis);
			double[] pos = new double[3];
            double step = this.m_tip.Radius_Measured;
			NCMath.vcopy(3,position,ref pos);
			// Prehit and retract distances are both offset by the measured tip radius. For
			// example, radius 1 and prehit 2 pass 3 and -1.
			rID = CreateMoveMeasureRequest(pos,m_motion.m_prehit+step,step-m_motion.m_prehit,m_thirdAxis,true,ref moveID,true);
			m_currentLearnPoint = -1;
			if (suspendAfter)
			{rID = CreateSuspendRequest();}
			ExecuteQueue(moveID,rID,CommandStatus.Measuring,true);
			return true;					
		}

		public override bool ComputeGeometry(bool learning)
		{
			double[] tipBallCenter = new double[3];							//position in part coordinates
			double[] normal = new double[3];		
			if (learning)
			{
				m_formError = 0.0;
				// First fit uses uncompensated hits (false), since no normal is known yet to
				// compensate them along.
				m_pointBuffer.TransferBuffer3D(false);
				double[] planeCenter = new double[3];
				double[] learnedNormal = new double[3];
                double error;
				int finished = NCMath.FitPlane(ref planeCenter,ref learnedNormal,out error);
				if (finished != 0)
				{
					AddError(ErrorLevel.Fatal,FailureReason.NotEnoughPoints);
					return false;
				}
				// A plane fit leaves the normal's sign open. Flipping it toward m_learnedVector
				// keeps it on the approach side, so compensation goes the right way.
				if (NCMath.dot(3,m_learnedVector, learnedNormal) < 0)
				{
					NCMath.dscale(3,-1.0,ref learnedNormal);
				}
				// Compensates each hit along the rough normal. Hit 0, the probe at learnStart,
				// becomes the learned position.
				for (int i=0;i < m_numPointsInBuffer; i++)
				{
					m_pointBuffer.CompensatePoint(i,learnedNormal);
				}
				m_pointBuffer.GetCompedPoint(0,ref tipBallCenter);
				// Refits on the compensated points for the final normal, which is reoriented and
				// normalized the same way.
				m_pointBuffer.TransferBuffer3D(true);
				finished = NCMath.FitPlane(ref planeCenter,ref learnedNormal,out error);
				if (finished != 0)
				{
					AddError(ErrorLevel.Fatal,FailureReason.NotEnoughPoints);
					return false;
				}
				if (NCMath.dot(3,m_learnedVector, learnedNormal) < 0)
				{
					NCMath.dscale(3,-1.0,ref learnedNormal);
				}
				NCMath.normalize(3,ref learnedNormal);
				this.FeatureToPart(true,tipBallCenter,ref tipBallCenter);
				this.FeatureToPart(false,learnedNormal,ref learnedNormal);
				m_actual.Position = tipBallCenter;
				m_actual.Normal = learnedNormal;
				// Nominal and actual share the learned normal, so later runs probe and compensate
				// along it.
				m_nominal.Normal = learnedNormal;

			}
			else
			{
				// A run measures one hit, compensated along the nominal normal in feature
				// coordinates. The actual normal is copied, not measured.
				PartToFeature(false,m_nominal.Normal,ref normal);
				m_pointBuffer.CompensatePoint(0,normal);
				m_pointBuffer.GetCompedPoint(0,ref tipBallCenter);
				FeatureToPart(true,tipBallCenter,ref tipBallCenter);
				m_actual.Position = tipBallCenter;
				m_actual.Normal = m_nominal.Normal;
				m_isMeasured = true;
			}
			// The clearance height is checked only after learning is finished, when
			// m_currentLearnPoint has been reset below zero.
			if (learning && m_currentLearnPoint <0 && !ClearanceHeightOkay(true))
			{
				return false;
			}
			return true;
		}
		#endregion

		#region  base class Save/Load
		public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
		{
			base.Save(xmlDoc,xmlParent);

			XmlElement xmlAux = null;
			
			// bool.ToString writes "True" or "False", which Load compares against.
			xmlAux = xmlDoc.CreateElement("IsVector");
            xmlParent.AppendChild(xmlAux);
            XMLUtilities.AddAttribute(xmlDoc, xmlAux, "Value",
                m_isVector.ToString(), true);



		}
		public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			base.Load(xmlDoc,xmlParent);
			String str = "";

            // A missing element leaves m_isVector unchanged. Any value other than exactly "True"
            // loads as false.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "IsVector", "Value", out str))
            {
                m_isVector = (str == "True") ? true : false;
            }
        }
		#endregion

        #region properties

        public override MeasurementFace Face
        {
            get
            {
                // Always reports PLANE; the value stored by the setter is not returned here.
                return MeasurementFace.PLANE;
            }
            set
            {
                m_face = value;
            }
        }

        public bool IsVector
        {
            get { return m_isVector; }
            set { m_isVector = value; }
        }

        #endregion

    }
}
