/*
 * Guides and evaluates the probing of a workpiece corner from four touches, two on each side. The
 * constructor picks the prompts and the kind of each learn point. StartLearn opens a learn.
 * LearnMeasure turns the learned points into a nominal corner, checks clearance and queues
 * execution. Compute runs after points arrive and ends either a learn or a measurement by setting
 * m_status. The steps share m_currentLearnPoint, m_numPointsInBuffer, m_pointBuffer,
 * m_setStatusDone and m_learnExecuting, so the order of these calls matters. Save and Load write
 * and read the nominal geometry, the side lengths and the report tolerances as XML.
 */
using System;
using GlobalResource;
using NCLiteCore.ExecuteManager;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using Utilities;

namespace NCLiteCore.Commands
{
/// <summary>
/// Corner feature command whose nominal and actual values are both FeatureCorner objects. It takes
/// exactly four points: indexes 0 and 1 lie on the first side, and 2 and 3 on the second.
/// </summary>
public class CommandCorner:CommandFeature
{
    public CommandCorner(
        ref ExecuteManagerClass executeManager,
        int commandID,
        CommandType ctype,
        TipObject tip):
          base(ref executeManager, commandID, tip)
        {
            m_categoryType = CommandType.PCD_Corner;
            m_createdType = CommandType.ECOMMANDTYPE_CORNER_MESSIREG;
            m_nominal = new FeatureCorner();
            m_actual = new FeatureCorner();

            // The given ctype becomes the concrete command type, while the category and created
            // type stay fixed to the corner values set above.
            m_commandType = ctype;

            m_numPointsToMeasure = 4;
            
            m_numPointsInBuffer = 0;
            
            // A value of -1 means no learn point is pending. Compute returns early while this is 0
            // or above.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            
            // Both arrays have one slot per point, in the same order as the point buffer: first
            // side first, then second side.
            m_learningMessages = new string[4];
            m_learnPointType = new LearnPointType[4];
            
            // In manual mode the operator measures each point. Otherwise the operator positions
            // the probe at each point, and matching prompts and point types are chosen for that.
            if(Core.ManualPoints())
            {
              m_learningMessages[0] = GlobalResource.StringRes.MSG_CORNER_MEASURE_FIRST_SIDE_FIRST_POINT;
              m_learningMessages[1] = GlobalResource.StringRes.MSG_CORNER_MEASURE_FIRST_SIDE_SECOND_POINT;
              m_learningMessages[2] = GlobalResource.StringRes.MSG_CORNER_MEASURE_SECOND_SIDE_FIRST_POINT;
              m_learningMessages[3] = GlobalResource.StringRes.MSG_CORNER_MEASURE_SECOND_SIDE_SECOND_POINT;

              m_learnPointType[0] = LearnPointType.Probe;
              m_learnPointType[1] = LearnPointType.Probe;
              m_learnPointType[2] = LearnPointType.Probe;
              m_learnPointType[3] = LearnPointType.Probe;
            }
            else
            {
              m_learningMessages[0] = GlobalResource.StringRes.MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT;
              m_learningMessages[1] = GlobalResource.StringRes.MSG_CORNER_POSITION_FIRST_SIDE_SECOND_POINT;
              m_learningMessages[2] = GlobalResource.StringRes.MSG_CORNER_POSITION_SECOND_SIDE_FIRST_POINT;
              m_learningMessages[3] = GlobalResource.StringRes.MSG_CORNER_POSITION_SECOND_SIDE_SECOND_POINT;
              
              m_learnPointType[0] = LearnPointType.Read;
              m_learnPointType[1] = LearnPointType.Read;
              m_learnPointType[2] = LearnPointType.Read;
              m_learnPointType[3] = LearnPointType.Read;
            }
        }
         /// <summary>
         /// While this is true and no learn is running, Compute ends with status DONE whatever
         /// branch it took. Non-manual StartLearn and the MEASURE_ONLY learn path clear it to hold
         /// off that final DONE.
         /// </summary>
         private bool m_setStatusDone = true;
        /// <summary>
        /// Set by LearnMeasure and cleared by Compute when a learn or a measurement finishes. While
        /// it is true, Compute does not force DONE.
        /// </summary>
        private bool m_learnExecuting = false;

        /// <summary>
        /// These setters copy element by element into the arrays this object already holds, so
        /// Clone gives the copy its own vectors. A source longer than the destination makes CopyTo
        /// throw.
        /// </summary>
        private double[] FirstLineDir
        {
            set {value.CopyTo(m_firstLineDir, 0);}
            }
        private double[] SecondLineDir
        {
            set {value.CopyTo(m_secondLineDir, 0);}
            }
        private double[] FirstLineNormal
        {
            set {value.CopyTo(m_firstLineNormal, 0);}
            }
        private double[] SecondLineNormal
        {
            set {value.CopyTo(m_secondLineNormal, 0);}
        }
        /// <summary>
        /// Allocates a fresh 2x2 array and copies the four entries, so a clone never shares the
        /// source's offset array. The value must be at least 2x2.
        /// </summary>
        private double[,] Offset
            {
            set
                {
                m_offset = new double[2, 2];
                m_offset[0, 0] = value[0, 0];
                m_offset[0, 1] = value[0, 1];
                m_offset[1, 0] = value[1, 0];
                m_offset[1, 1] = value[1, 1];
                }
            }
 
/// <summary> Start corner learn.
/// Returns:           
/// true	=	good
/// false  =	failure
/// </summary>
        override public bool StartLearn()
        {
			GetLearnOffset();
			
			CommonStartLearn();
            
			// Marks the first of four learn points as pending. Compute then skips evaluation until
			// LearnMeasure resets these counters.
			m_currentLearnPoint = 0;
			m_totalLearnPoints = 4;

			double[] p = new double[3];
			
			// Builds the feature transform about the origin, because no corner position is known
			// yet.
			BuildFeatureTransform(p);
			
			if (m_manualPoints)
            {
				// In manual mode a measure request is created and run at once, using its id as
				// both the start and the end of the range.
				int id = CreateManualMeasureRequest(false);
				m_executeManager.Execute(id, id);
			}
            else
            {
			    // Position-mode learns defer the automatic DONE in Compute.
			    m_setStatusDone = false;
			}
			
			TriggerUI();
			
			return true;
		}

/// <summary> In-between step in learn operation.//
/// </summary>
        override public bool LearnMeasure()
		{
			// Clears the pending learn state, so Compute no longer returns early.
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			
			m_setStatusDone = true;
			
			m_learnExecuting = true;
			if (ComputeGeometry(true) == false)
            {
				return false;
			}
			
			// Rebuilds the feature transform about the measured corner before the learned values
			// become nominal.
			BuildFeatureTransform(m_actual.Position);
			
			// Copies the values before queueing, because BuildExecutionQueue builds its transform
			// from m_nominal.Position.
			CopyLearnedToNominal();
			
			// Runs before SetLearnClearancePlane turns on m_useClearancePlane. If the plane is not
			// yet in use, this check passes at once.
			if (ClearanceHeightOkay(true) == false)
            {
				return false;
			}
			
			SetLearnClearancePlane();
			
			// Only MEASURE_ONLY runs without suspending after the queue.
			bool suspendAfter = true;
            if (m_measMode == MeasurementMode.MeasureOnly)
            {
				suspendAfter = false;
			}

            	m_learningStep = 1;
			
            	// Empties the buffer so the measurement starts without the learned points.
            	m_numPointsInBuffer = 0;
            	m_pointBuffer.Reset();
            
            // Passing finding = true makes BuildExecutionQueue skip its own clearance check and
            // set m_learningStep to 1.
            BuildExecutionQueue(suspendAfter, true);
            
            m_status = CommandStatus.Measuring;
            
			TriggerUI();
			return true;
		}

//	
/// <summary> Test is valid to build execution queue.
/// Parameters:            
/// stage	=	Test stage
/// Returns:           
/// pass fail code
/// </summary>
        override public CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Only the setup stage checks the corner shape. It uses the raw (uncompensated)
            // points: 0 and 1 for the first side, 2 and 3 for the second.
            if (stage == CommandTestStage.TEST_SETUP)
            {
                double[] p11 = new double[3];
                double[] p12 = new double[3];
                double[] p21 = new double[3];
                double[] p22 = new double[3];

                double[] a1 = new double[3];
                double[] a2 = new double[3];

                m_pointBuffer.GetUncompedPoint(0, ref p11);
                m_pointBuffer.GetUncompedPoint(1, ref p12);

                m_pointBuffer.GetUncompedPoint(2, ref p21);
                m_pointBuffer.GetUncompedPoint(3, ref p22);

                NCMath.vminus(3, p11, p12, ref a1);
                NCMath.vminus(3, p21, p22, ref a2);

                // Zeroing Z compares the sides only in the XY plane.
                a1[2] = a2[2] = 0;

                // The values normalize returns are kept and tested below: 0.5 or less fails the
                // check.
                double t1 = NCMath.normalize(3, ref a1);
                double t2 = NCMath.normalize(3, ref a2);

                //too close
                double f = NCMath.dot(3, a1, a2);

                // With a1 and a2 normalized, f is the cosine of the angle between the sides. |f| >
                // 0.99 means they are within about 8.1 degrees of parallel. For example, sides 90
                // degrees apart give f = 0 and pass, while sides 5 degrees apart give about 0.996
                // and fail.
                if (t1 <= 0.5 || t2 <= 0.5 || f > 0.99 || f < -0.99)
                {
                    return CommandTestFailure.PASSFAIL_CORNER_BETWEEN_LINES;
                }
            }

            // The prehit test runs next, then the clearance plane test. The first failure found is
            // returned.
            CommandTestFailure save = TestPrehit();

            if (save != CommandTestFailure.OK)
            {
                return save;
            }

            save = TestClearancePlane(stage);

            return save;
        }



/// <summary> Get safe clearance height based on command.	
/// Returns:           
/// safe clearance height
/// </summary>
        override public double GetSafeHeight()
        {
            // The probe normal is converted from machine to part coordinates in place.
            double[] normalTipVector = m_tip.NormalVector; //in part

            //For machine to part.
            MachineToPart(false, normalTipVector, ref normalTipVector);

            // The height is the nominal corner projected on the normal, plus the tip diameter and
            // the prehit. For example, normal (0,0,1), corner (10,20,5), diameter 4 and prehit 2
            // give 11.
            return NCMath.dot(3, normalTipVector, m_nominal.Position) +
                   m_tip.Diameter_Measured +
                   m_motion.m_prehit;


        }
/// <summary> Check that clearance plane is in spec.	
/// Parameters:            
/// learning	=	learn or actual	
/// Returns:           
/// true if ok
/// </summary>

        override public bool ClearanceHeightOkay(bool learning)
        {
			// With no clearance plane in use there is nothing to check, so the result is true.
			if (m_useClearancePlane == false)
            {
				return true;
			}
			
			double[] normalTipVector = m_tip.NormalVector; //in part

            //For machine to part.
            MachineToPart(false, normalTipVector, ref normalTipVector);

			double clearanceHeightAllowed = 0;
			
			// A learn checks against the measured corner; an execution checks against the nominal
			// one.
			if (learning)
            {
				clearanceHeightAllowed =
				    NCMath.dot(3, normalTipVector, m_actual.Position);
			}
            else
            {
			clearanceHeightAllowed = NCMath.dot(3, normalTipVector, m_nominal.Position);
			}

			clearanceHeightAllowed += m_tip.Diameter_Measured + m_motion.m_prehit;

            FeaturePlane clearancePlane = new FeaturePlane();

			Core.ProgramsManager.ClearancePlaneForCommand(this, ref clearancePlane);

			// Only a strictly greater height fails; an equal height passes. For example, a
			// required height of 11 against a plane at 10 sets ERROR, adds
			// FAILURE_LEARN_HEIGHT_TOO_LOW and returns false.
			if (clearanceHeightAllowed > clearancePlane.Height)
            {
				m_status = CommandStatus.Failure;
				AddError(ErrorLevel.Error, FailureReason.FAILURE_LEARN_HEIGHT_TOO_LOW);
				return false;
			}

			return true;
		}

/// <summary> Determine clearance height to use in learn.
/// Based on nominal part location, prehit distance, tip 
/// diameter, and learn clearance settings.
/// </summary>		
        override public void SetLearnClearancePlane()
        {
            // Loads the plane configured for this command into m_clearancePlane first.
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);

			// When no configured plane is in use, one is derived: the measured corner projected on
			// the tip normal, plus three prehits. For example, normal (0,0,1), corner Z 5 and
			// prehit 2 give 11. As in ClearanceHeightOkay, the normal is converted from machine to
			// part.
			if (m_clearancePlane.ClearancePlaneUse == false)
            {
				double[] normalTipVector = m_tip.NormalVector; //in part
				MachineToPart(false, normalTipVector, ref normalTipVector);
                m_clearancePlane.Height = NCMath.dot(3, normalTipVector, m_actual.Position) 
                                        + 3*m_motion.m_prehit;
			}
			
			// From here on, ClearanceHeightOkay really compares heights instead of passing at
			// once.
			m_useClearancePlane = true;
		}

/// <summary> Learn step.	
/// Parameters:            
/// step	=	Step	
/// Returns:           
/// true =	good
/// false  =	failure
/// </summary>
        override public bool Learn(int step)
        {
			
			return true;
		}

/// <summary> Copy learned to nominal.
/// Move learned data from actual to nominal.
/// </summary>
        override public  void CopyLearnedToNominal()
        {
            // The nominal position is the measured one after getSnapValue.
            m_nominal.Position = getSnapValue(m_actual.Position);
			m_nominal.Angle = getSnapAngleValue(m_actual.Angle);
			
			m_nominal.Axis = m_actual.Axis;
			m_nominal.Normal = m_actual.Normal;

			// Reading StartCornerAngle rebuilds the feature transform about the origin, so the
			// transform is left in that state after this call.
			m_nominalStartAngle = StartCornerAngle;

		}

    /// <summary> Compute geometry from measured data.	
    /// Parameters:            
    /// learning	=	Learning or not	
    /// Returns:           
    /// true = good
    /// false  = failure
    /// </summary>
    override public bool ComputeGeometry(bool learning)
    {
        // Resets the form error before each geometry computation.
        m_formError = 0;
			
        bool results = ComputeCornerGeometry(learning, true);
			
        // m_isMeasured is set only after a successful measurement, never during a learn.
        if (results && !learning)
        {
        	m_isMeasured = true;
		}
			
		return results;
	}

/// <summary> Compute geometry from data.	
/// Parameters:            
/// learning	=	Learning or actual	
/// Returns:           
/// false	=	failure
/// true	= success            
/// </summary>

    override public bool Compute(bool learning)
    {
        // Points for a pending learn keep collecting in the buffer and are not evaluated yet.
        if (m_currentLearnPoint >= 0)
        {
          return true;
        }
        
        // An empty buffer fails without changing the status.
        if (m_numPointsInBuffer < 1)
        {
          return false;
        }
        
        bool results = ComputeGeometry(learning);
            
        if (learning)
        {
            if (results == false)
            {
                m_status = CommandStatus.Failure;
            }
							
            else
            {
            // After a successful learn, the measured corner becomes nominal before any follow-up
            // measurement is queued.
            CopyLearnedToNominal();
            
            if (m_measMode == MeasurementMode.MeasureOnly)
            { //Measure after learn and do not execute.
                // BuildExecutionQueue sets m_setStatusDone to true. Clearing it afterwards keeps
                // the final DONE override from replacing WAITING_TO_EXECUTE. If the queue's
                // clearance check fails, it sets ERROR itself; its return value is not checked
                // here.
                m_status = CommandStatus.Pending;
                BuildExecutionQueue(true, false);
                m_setStatusDone = false;
            } 
            else
            {
                m_learnExecuting = false;
                m_status = CommandStatus.Done;
            }
          }
        }
        else
        {
        m_learnExecuting = false;
            
            if (results == false)
            {
                m_status = CommandStatus.Failure;
            } 
            else
            {
                if (m_measMode == MeasurementMode.MeasureOnly)
                {
                    // In MEASURE_ONLY the measured values also become the nominal values.
                    CopyLearnedToNominal();
                    
                }
                
                m_status = CommandStatus.Done;
            }
        }
        
        // The buffer is emptied on every path that gets this far, so the next cycle starts clean.
        m_numPointsInBuffer = 0;
        m_pointBuffer.Reset();
            
        // Overrides any status set above whenever status handling is not deferred and no learn is
        // running.
        if (m_setStatusDone && !m_learnExecuting)
        {
            m_status = CommandStatus.Done;
        }
        
        return results;
    }

/// <summary> Build execution for execution.
/// Parameters:            
/// suspendAfter	=	suspend after	
/// finding	=	finding location	
/// Returns:           
/// true	=	good
/// false  =	failure
/// </summary>
        override public bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            // The last position is initialized only for runs that suspend afterwards.
            if (suspendAfter)
            {
                InitializeLastPosition();
            }

			// Clears the measured flag and the buffer, and re-enables the automatic DONE, before
			// the new queue is built.
			m_isMeasured = false;
			m_setStatusDone = true;
            
			m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
			
			// Only non-finding runs check clearance here, against the nominal corner. LearnMeasure
			// has already done its own check.
			if (finding == false && ClearanceHeightOkay(false) == false)
            {
				return false;
			}
			
			if (finding)
            {
				m_learningStep = 1;
			}
			
            // Sets the part transform first, then the feature transform about the nominal corner,
            // so the ID and OD builders work in feature coordinates.
            SetPartTransform();
			BuildFeatureTransform(m_nominal.Position);
			
			// Inner corners use the ID builder. Every other value goes to the OD builder with
			// false as its third argument.
			if (m_IDOD == DiameterType.ID)
            {
				return BuildExecutionQueueCornerID(suspendAfter, finding);
			} 
            else
            {
				return BuildExecutionQueueCornerOD(suspendAfter, finding, false);
			}
		}

    /// <summary> Execute command without learn (start measurement).	
    /// Parameters:            
    /// suspend	=	is suspend after execution//	
    /// Returns:           
    /// false	=	failure
    /// true	=	success
    /// </summary>

    override public bool Execute(bool suspend)
    {
        if (suspend)
        {
            GetLearnOffset();
        }

        // Switches to EXECUTE mode and builds a non-finding queue, so the clearance check applies.
        m_measMode = MeasurementMode.MeasureOnly;

        return BuildExecutionQueue(suspend, false);
    }


/// <summary> Return true for feature commands.
/// </summary>
        public override bool IsFeature()
        {
			return true;
		}

    /// <summary> Check to see if X measurement is usable.	
    /// </summary>
    public override bool MeasuredUsableX()
    {
        return true;
    }

    /// <summary> Check if measured Y is usable.	
    /// Returns:           
    /// true if usable
    /// </summary>

    public override bool MeasuredUsableY()
    {
        return true;
    }

    /// <summary> Check if measured Z position is usable.	
    /// Returns:           
    /// true if usable
    /// </summary>

    public override bool MeasuredUsableZ()
    {
        return true;
    }

    /// <summary> Check if command defines point in measurement face.	
    /// Parameters:            
    /// face	=	face to test measurement against	
    /// Returns:           
    /// true = if point 
    /// false  = no point
    /// </summary>

    public override bool DefinesPointInFace(MeasurementFace face)
    {
        // Answers true for every face.
        return true;
    }

    /// <summary> Check if command defines line in measurement face.	
    /// Parameters:            
    /// face	=	face to test measurement against	
    /// Returns:           
    /// true = if line 
    /// false  = no line
    /// </summary>

    public override bool DefinesLineInFace(MeasurementFace face)
    {
        // Answers false for every face.
        return false;
    }

/// <summary> Build up report parameters.
/// </summary>

        protected override void  BuildReportParameters()
		{
			// The nominal and actual report points are read first, then the base report parameters
			// are built, before X, Y and Z are evaluated from them.
			double[] center = NominalReportPoint;
			double[] centerActual = ActualReportPoint;

			base.BuildReportParameters();
			
			EvaluationStruct s = m_report.getX();
			EvaluateParameter(ref s, center[0], centerActual[0], true);
			
			s = m_report.getY();
			EvaluateParameter(ref s, center[1], centerActual[1], true);
			
			s = m_report.getZ();
			EvaluateParameter(ref s, center[2], centerActual[2], true);
			
			// The corner angle and the start angle are evaluated the same way as the axes.
			s = m_report.getAngle();
			EvaluateParameter(ref s, NominalAngle, ActualAngle, true);
			
			s = m_report.getStartAngle();
			EvaluateParameter(ref s, NominalAngleStart, ActualAngleStart, true);
		}

/// <summary> Clone command.
/// Returns:           
/// clone
/// </summary>

        override public Command Clone()
        {
            // The copy comes from the programs manager with the same Type and tip; the as-cast
            // yields a CommandCorner.
            CommandCorner clone = Core.ProgramsManager.CreateCommand(
                Type,
                false, 
                false,
                m_tip) as CommandCorner;
			CloneCommand(clone);//copy tip, point type
		
			CloneCommonProperties(clone);

			clone.IDOD = IDOD;
			clone.NominalNormal = NominalNormal;
			clone.PointsToMeasure = PointsToMeasure;
			clone.NominalMeasurePoint = NominalMeasurePoint;
			clone.NominalAngleStart = NominalAngleStart;
			clone.NominalAngle = NominalAngle;
			clone.PatternLength = PatternLength;
			clone.PatternWidth = PatternWidth;

			// Goes through the private setters, which copy elements into the clone's own arrays.
			clone.FirstLineDir = m_firstLineDir;
			clone.SecondLineDir = m_secondLineDir;
			clone.FirstLineNormal = m_firstLineNormal;
			clone.SecondLineNormal = m_secondLineNormal;
			
			// The Offset setter gives the clone a new 2x2 array.
			clone.Offset = m_offset; 

			clone.CloneReport(m_report);
			
			return clone;
		}

        /// <summary>
        /// These four properties map onto the 2x2 offset array in row order. Save writes them as
        /// Length1 to Length4 in the same order.
        /// </summary>
        public override double Offset1 { get { return(m_offset[0, 0]); } set { m_offset[0,0] = value;}}
        public override double Offset2 { get { return(m_offset[0, 1]); } set { m_offset[0,1] = value;}}
        public override double Offset3 { get { return(m_offset[1, 0]); } set { m_offset[1,0] = value;}}
        public override double Offset4 { get { return(m_offset[1, 1]); } set { m_offset[1,1] = value;}}

        public override bool IsClockwise
        {
            get
            {
                double[] w = new double[3];
                double[] d0 = new double[3];
                double[] d1 = new double[3];
                
                // Both side directions go into the current feature frame. The result depends on
                // whatever transform was built last.
                PartToFeature(false, m_firstLineDir, ref d0);
                PartToFeature(false, m_secondLineDir, ref d1);

                // A positive Z in the cross product gives true. For example, d0 = (1,0,0) and d1 =
                // (0,1,0) give Z = 1, so the result is true. The result is also stored in
                // m_isClockwise.
                NCMath.cross(d0, d1, ref w);
                m_isClockwise = (w[2] > 0)? true:false;
                                
                return m_isClockwise;
            }
            set
            {
                
            }
        }



        /// <summary> Save command to xml/
        /// Shall save command parameters.
        /// Parameters:            
        /// xmlDoc	=	document to save to	
        /// xmlParent	=	document node to save parameters to
        /// </summary>
        override public void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
        {
            // Common fields are written first. Then come the center, the start angle, the two side
            // directions, the two side normals, and Lengths holding the four offsets and Depth
            // from m_levels[0].
            SaveCommons(xmlDoc, xmlParent);
            System.Xml.XmlElement center = null;
            center = xmlDoc.CreateElement("Center");
            xmlParent.AppendChild(center);
            XMLUtilities.AddAttribute(xmlDoc, center, "Nominal", m_nominal.Position, true, 3);
                      
            System.Xml.XmlElement startAngle = null;
            startAngle = xmlDoc.CreateElement("StartAngle");
            xmlParent.AppendChild(startAngle);
            XMLUtilities.AddAttribute(xmlDoc, startAngle, "Nominal", m_nominalStartAngle, true);
            
            System.Xml.XmlElement firstSide = null;
            firstSide = xmlDoc.CreateElement("FirstSideDir");
            xmlParent.AppendChild(firstSide);
            XMLUtilities.AddAttribute(xmlDoc, firstSide, "Vector", m_firstLineDir, true, 3);
                
            System.Xml.XmlElement secondSide = null;
            secondSide = xmlDoc.CreateElement("SecondSideDir");
            xmlParent.AppendChild(secondSide);
            XMLUtilities.AddAttribute(xmlDoc, secondSide, "Vector", m_secondLineDir, true, 3);
                
            System.Xml.XmlElement firstNormal = null;
            firstNormal = xmlDoc.CreateElement("FirstSideNormal");
            xmlParent.AppendChild(firstNormal);
            XMLUtilities.AddAttribute(xmlDoc, firstNormal, "Vector", m_firstLineNormal, true, 3);

            System.Xml.XmlElement secondNormal = null;
            secondNormal = xmlDoc.CreateElement("SecondSideNormal");
            xmlParent.AppendChild(secondNormal);
            XMLUtilities.AddAttribute(xmlDoc, secondNormal, "Vector", m_secondLineNormal, true, 3);

            System.Xml.XmlElement lengths = null;
            lengths = xmlDoc.CreateElement("Lengths");
            xmlParent.AppendChild(lengths);
            XMLUtilities.AddAttribute(xmlDoc, lengths, "Length1", m_offset[0, 0], true);
            XMLUtilities.AddAttribute(xmlDoc, lengths, "Length2", m_offset[0, 1], true);
            XMLUtilities.AddAttribute(xmlDoc, lengths, "Length3", m_offset[1, 0], true);
            XMLUtilities.AddAttribute(xmlDoc, lengths, "Length4", m_offset[1, 1], true);
            XMLUtilities.AddAttribute(xmlDoc, lengths, "Depth", m_levels[0], true);
           
            // Report Parameters
            if (ProgramsManager.FileVersion > 0)
            {
                System.Xml.XmlElement Report = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(Report);

                System.Xml.XmlElement XAxis = xmlDoc.CreateElement("X");
                Report.AppendChild(XAxis);
                XMLUtilities.AddAttribute(xmlDoc, XAxis, "Enabled", m_report.ReportAxis.ReportX, true);
                XMLUtilities.AddAttribute(xmlDoc, XAxis, "plusTol", m_report.getX().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, XAxis, "minTol", m_report.getX().m_minusTol, true);

                System.Xml.XmlElement YAxis = xmlDoc.CreateElement("Y");
                Report.AppendChild(YAxis);
                XMLUtilities.AddAttribute(xmlDoc, YAxis, "Enabled", m_report.ReportAxis.ReportY, true);
                XMLUtilities.AddAttribute(xmlDoc, YAxis, "plusTol", m_report.getY().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, YAxis, "minTol", m_report.getY().m_minusTol, true);

                System.Xml.XmlElement ZAxis = xmlDoc.CreateElement("Z");
                Report.AppendChild(ZAxis);
                XMLUtilities.AddAttribute(xmlDoc, ZAxis, "Enabled", m_report.ReportAxis.ReportZ, true);
                XMLUtilities.AddAttribute(xmlDoc, ZAxis, "plusTol", m_report.getZ().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, ZAxis, "minTol", m_report.getZ().m_minusTol, true);

                System.Xml.XmlElement Angle = xmlDoc.CreateElement("Angle");
                Report.AppendChild(Angle);
                XMLUtilities.AddAttribute(xmlDoc, Angle, "Enabled", m_report.ReportAxis.ReportANGLE, true);
                XMLUtilities.AddAttribute(xmlDoc, Angle, "plusTol", m_report.getAngle().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, Angle, "minTol", m_report.getAngle().m_minusTol, true);

                System.Xml.XmlElement StartAngle = xmlDoc.CreateElement("StartAngle");
                Report.AppendChild(StartAngle);
                XMLUtilities.AddAttribute(xmlDoc, StartAngle, "Enabled", m_report.ReportAxis.ReportSTARTANGLE, true);
                XMLUtilities.AddAttribute(xmlDoc, StartAngle, "plusTol", m_report.getStartAngle().m_plusTol, true);
                XMLUtilities.AddAttribute(xmlDoc, StartAngle, "minTol", m_report.getStartAngle().m_minusTol, true);
            }

          
        }



    /// <summary> Load command from xml/
    /// Shall load command parameters.
    /// Parameters:            
    /// xmlDoc	=	document to read from	
    /// xmlParent	=	document node to load parameters from	
    /// </summary>
    override public void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			// Each value is assigned only when its element is found; otherwise the current value
			// stays.
			double Value = 0;
			LoadCommons(xmlDoc, xmlParent);
			
			// One buffer is reused for every vector read. The side vectors are copied element by
			// element into the existing arrays.
			double[] elementValue = new double[3];
			
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref elementValue))
			{
				m_nominal.Position = elementValue;
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "StartAngle", "Nominal", out Value))
			{
				m_nominalStartAngle = Value;
			}
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstSideDir", "Vector", ref elementValue))
			{
				elementValue.CopyTo(m_firstLineDir, 0);
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondSideDir", "Vector", ref elementValue))
			{
				elementValue.CopyTo(m_secondLineDir, 0);
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstSideNormal", "Vector", ref elementValue))
			{
				elementValue.CopyTo(m_firstLineNormal, 0);
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondSideNormal", "Vector", ref elementValue))
			{
				elementValue.CopyTo(m_secondLineNormal, 0);
			}

            // The nominal angle is not stored in the file; it is recomputed from the loaded side
            // directions. A negative result is shifted up by 360, so -90 becomes 270.
            m_nominal.Angle = NCMath.AngleBetween3D(m_firstLineDir, m_secondLineDir);

            if (m_nominal.Angle < 0)
            {
                m_nominal.Angle += 360;
            }

			// Offsets are written into the existing m_offset array, which must already be 2x2.
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length1", out Value))
			{
				m_offset[0, 0]= Value;
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length2", out Value))
			{
				m_offset[0, 1] = Value;
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length3", out Value))
			{
				m_offset[1, 0] = Value;
			}
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Length4", out Value))
			{
				m_offset[1, 1] = Value;
            }
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Lengths", "Depth", out Value))
            {
                m_levels[0] = Value;
            }

            LoadReportParameters(xmlDoc,xmlParent);
        }

        /// <summary>
        /// Only for XML-SQL usage
        /// </summary>
        public override void XmlOutput(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlNode)
        {
            // Positions are converted to inch units; direction vectors and angles are written
            // unchanged. The centroids go under the FeatureCmd element.
            System.Xml.XmlElement xmlParent = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlNode, 
                "FeatureCmd", "Type", PCDObjectTypes.E_OBJ_CORNER);

            Utilities.XMLUtilities.AddProperty(xmlDoc, xmlParent, "ID", this.DisplayName);

            XMLUtilities.CreateElementXYZ(xmlDoc, xmlParent, "TheoCentroid",
                GlobalUtility.ArrayToInchUnit(m_nominal.Position));

            XMLUtilities.CreateElementIJK(xmlDoc, xmlParent, "TheoVector", m_nominal.Normal);

            XMLUtilities.CreateElementXYZ(xmlDoc, xmlParent, "MeasCentroid",
                GlobalUtility.ArrayToInchUnit(m_actual.Position));

            if (MeasuredUsableX())
            {
                // Location outputs are added to xmlNode, beside FeatureCmd rather than inside it.
                // All three axes are always written, because the usable checks here return true.
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.E_OBJ_ERROR_CORNER_X, "X", this.DisplayName,
                    GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]), m_report.getX().m_plusTol, m_report.getX().m_minusTol,this.DisplayName);
            }
            if (MeasuredUsableY())
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.E_OBJ_ERROR_CORNER_Y, "Y", this.DisplayName,
                    GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]), m_report.getY().m_plusTol, m_report.getY().m_minusTol, this.DisplayName);
            }

            if (MeasuredUsableZ())
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.E_OBJ_ERROR_CORNER_Z, "Z", this.DisplayName,
                    GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]), m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, this.DisplayName);
            }

            // The angle output carries the nominal and actual corner angles with the angle
            // tolerances, without unit conversion.
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.E_OBJ_CORNER_ANGLE, "Angle", this.DisplayName,
                m_nominal.Angle, m_actual.Angle, m_report.getAngle().m_plusTol, m_report.getAngle().m_minusTol, this.DisplayName);
        }

        public override bool NeedReported()
        {
            return true;
        }
        /// <summary>
        /// Computes each side's in-plane normal in feature coordinates and stores both back in part
        /// coordinates as m_firstLineNormal and m_secondLineNormal.
        /// </summary>
        public void ComputeHitDirection()
        {
            double[] h0 = new double[3];
            double[] h1 = new double[3];
            double[] d0 = new double[3];
            double[] d1 = new double[3];
            double[] hitTemp = new double[3];

            PartToFeature(false, m_firstLineDir, ref d0);
            PartToFeature(false, m_secondLineDir, ref d1);

            // Each side's normal is steered by the other side's direction: h0 starts as the second
            // side and h1 as the first.
            d1.CopyTo(h0, 0);
            d0.CopyTo(h1, 0);

            if (m_IDOD == DiameterType.OD)
            {
                // For outer corners both guides are reversed, so the normals point the other way.
                NCMath.dscale(3, -1.0, ref h0);
                NCMath.dscale(3, -1.0, ref h1);
            }

            // (d0.y, -d0.x, 0) is d0 turned 90 degrees clockwise in XY. It is flipped if it points
            // against h0. For example, d0 = (1,0,0) and d1 = (0,1,0) give (0,-1,0). An inner
            // corner flips it to (0,1,0); an outer corner keeps it. Parallel sides give a zero dot
            // product and no flip.
            hitTemp[0] = d0[1];
            hitTemp[1] = -d0[0];
            hitTemp[2] = 0;

            if (NCMath.dot(3, hitTemp, h0) < 0)
            {
                NCMath.dscale(3, -1.0, ref hitTemp);
            }

            hitTemp.CopyTo(h0, 0);

            // The second side's normal is built the same way, guided by h1.
            hitTemp[0] = d1[1];
            hitTemp[1] = -d1[0];
            hitTemp[2] = 0;

            if (NCMath.dot(3, hitTemp, h1) < 0)
            {
                NCMath.dscale(3, -1.0, ref hitTemp);
            }

            hitTemp.CopyTo(h1, 0);

            FeatureToPart(false, h0, ref m_firstLineNormal);
            FeatureToPart(false, h1, ref m_secondLineNormal);
        }
/// <summary> Gets or Sets to corner start angle.
/// Returns:           
/// angle in degrees
/// </summary>
        override public double StartCornerAngle
		{
			get
			{
				// Building the transform about the origin means only its rotation affects the
				// conversion. The transform is left in that state afterwards.
				double[] center = new double[3];
				BuildFeatureTransform(center);
				
				double[] dir0 = new double[3];
				PartToFeature(false,m_firstLineDir, ref dir0);
                return(Convert2DVectorToAngle(dir0));

			}
			set
			{
				double[] center = new double[3];
				BuildFeatureTransform(center);

				double[] v = new double[3];

				// The angle becomes a 2D vector in the feature frame, which is converted into part
				// coordinates as the first side direction.
				ConvertAngleTo2DVector(value, ref v);
				
				FeatureToPart(false, v, ref m_firstLineDir);
			}
		}
/// <summary> Gets or Sets to corner end angle.
/// Returns:           
/// angle in degrees
/// </summary>
        override public double EndCornerAngle
		{
			get
			{
				// The same as the start angle, but for the second side, and with the same
				// origin-based transform left in place.
				double[] center = new double[3];
				BuildFeatureTransform(center);
				
				double[] dir1 = new double[3];
				PartToFeature(false, m_secondLineDir, ref dir1);
                return(Convert2DVectorToAngle(dir1));
			}
			set
			{
				double[] center = new double[3];
				BuildFeatureTransform(center);

				double[] v = new double[3];

                // The end angle sets the second side direction in part coordinates.
                ConvertAngleTo2DVector(value, ref v);

				FeatureToPart(false, v, ref m_secondLineDir);
			}
		}

    }
}
