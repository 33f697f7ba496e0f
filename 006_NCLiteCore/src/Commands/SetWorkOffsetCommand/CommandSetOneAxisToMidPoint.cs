/*
 * Guides the operator through learning two touch points on a web, pocket or step along one chosen
 * axis, then has the machine probe those faces and writes their midpoint into that axis of a work
 * offset. ResetLearning sizes the learn prompts for the chosen shape and StartLearn begins
 * learning. LearnMeasure turns the buffered learn points into targets and face normals, then
 * builds a probing queue. BuildExecutionQueue emits shape-specific moves and prehit measurements
 * followed by a suspend. Compute then averages the two compensated hits. UpdateWorkOffset passes
 * only the chosen axis on to the offset update.
 */
using System;
using GlobalResource;
using Utilities;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;


namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
	/// <summary>
	/// Targets and normals are shared state between the learn phase (ComputeGeometry with learning
	/// true), the queue builders and the final midpoint computation, so they must be filled in that
	/// order.
	/// </summary>
	public class CommandSetOneAxisToMidPoint : CommandBaseFeatureForNotInProgram
	{
		/// <summary>
		/// Feature-frame Z of the learned clearance point; set by BuildWeb and reused for every
		/// lift in the web sequence.
		/// </summary>
		private double m_safeHeight;
		/// <summary>
		/// Starts as none; the AxisToSet setter coerces any value outside 0..2 to Z, so only X, Y
		/// or Z is stored through it.
		/// </summary>
		private MachineAxesEnum m_axisToSet = MachineAxesEnum.NONE;
		private eSetMidPointShape m_midPointShape = eSetMidPointShape.eStep;
		private double[] m_target1 = new double[3];
		private double[] m_target2 = new double[3];
		/// <summary>
		/// Third learned point for a web, used as the clearance position for lifts between the two
		/// faces.
		/// </summary>
		private double[] m_target3 = new double[3];
		private double[] m_normal1 = new double[3];
		private double[] m_normal2 = new double[3];
		/// <summary>
		/// Distance each learned target is pulled back off its face; replaced by the motion prehit
		/// during learning, and capped for pockets.
		/// </summary>
		private double m_retractForPrehit = 7.0;

		/// <summary>
		/// Starts with a single-point prompt set; ResetLearning later resizes the prompts and point
		/// counts to match the chosen shape.
		/// </summary>
		public CommandSetOneAxisToMidPoint(ref ExecuteManagerClass executeManager,int commandID, CommandType ctype, TipObject tip) 
			: base(ref executeManager,commandID, tip)
		{
			m_nominal = new NCLiteCore.Features.FeaturePoint();
			m_actual = new NCLiteCore.Features.FeaturePoint();
			m_commandType = ctype;
			m_numPointsToMeasure = 1;
			m_numPointsInBuffer = 0;
			m_pointsPerLevel = 1;
			m_numLevels = 1;
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_learningMessages = new String[1];
			m_learnPointType = new LearnPointType[1];
            MachineManager mm = Core.MachineManager;
            // Manual mode asks the operator to measure the point, automatic mode asks them to
            // position the probe; mill-turn machines prefix a prompt to rotate the probe along a
            // machine axis.
            if (Core.ManualPoints() == true)
            {
                m_learningMessages[0] = StringRes.MSG_POINT_MEASURE;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_POINT_MEASURE;
                }
                m_learnPointType[0] = LearnPointType.Probe;
            }
            else
            {
                m_learningMessages[0] = StringRes.MSG_POINT_POSITION;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_POINT_POSITION;
                }
                m_learnPointType[0] = LearnPointType.Read;
            }
		}

		/// <summary>
		/// Must be called after MidPointShape is set, because the number of learn points and
		/// prompts depends on the shape; the buffer is emptied first so stale points never mix with
		/// the new prompts.
		/// </summary>
		public void ResetLearning()
		{
			Clear();
			m_pointBuffer.Reset();
			m_numPointsInBuffer = 0;
			if(m_midPointShape == eSetMidPointShape.eWeb)
			{
				ResetWeb();
			}
			else if(m_midPointShape == eSetMidPointShape.ePocket)
			{
				ResetPocket();
			}
			else
			{
				ResetStep();
			}
			TriggerUI();
		}

		/// <summary>
		/// A web needs three points: the two faces plus a safe point that LearnWeb reads as the
		/// clearance position and TestParameters checks for height.
		/// </summary>
		private void ResetWeb()
		{
			m_numPointsToMeasure = 3;
			m_learningMessages = new String[3];
			m_learnPointType = new LearnPointType[3];
            MachineManager mm = Core.MachineManager;
			if(Core.ManualPoints())
			{
				m_learningMessages[0] = StringRes.MSG_LINE_MEASURE_FIRST;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_LINE_MEASURE_FIRST;
                }
				m_learningMessages[1] = StringRes.MSG_LINE_MEASURE_SECOND;
				m_learningMessages[2] = StringRes.MSG_LEARN_SAFE_POINT;
				m_learnPointType[0] = LearnPointType.Probe;
				m_learnPointType[1] = LearnPointType.Probe;
				m_learnPointType[2] = LearnPointType.Read;
			}
			else
			{
				m_learningMessages[0] = StringRes.MSG_LINE_POSITION_FIRST;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_LINE_POSITION_FIRST;
                }
				m_learningMessages[1] = StringRes.MSG_LINE_POSITION_SECOND;
				m_learningMessages[2] = StringRes.MSG_LEARN_SAFE_POINT;
				m_learnPointType[0] = LearnPointType.Read;
				m_learnPointType[1] = LearnPointType.Read;
				m_learnPointType[2] = LearnPointType.Read;
			}
		}
				
		/// <summary>
		/// A pocket needs only the two opposing faces; its clearance height comes from the first
		/// target instead of a learned safe point.
		/// </summary>
		private void ResetPocket()
		{
			m_numPointsToMeasure = 2;
			m_learningMessages = new String[2];
			m_learnPointType = new LearnPointType[2];
            MachineManager mm = Core.MachineManager;
			if(Core.ManualPoints())
			{
				m_learningMessages[0] = StringRes.MSG_LINE_MEASURE_FIRST;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_LINE_MEASURE_FIRST;
                }
				m_learningMessages[1] = StringRes.MSG_LINE_MEASURE_SECOND;
				m_learnPointType[0] = LearnPointType.Probe;
				m_learnPointType[1] = LearnPointType.Probe;
			}
			else
			{
				m_learningMessages[0] = StringRes.MSG_LINE_POSITION_FIRST;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_LINE_POSITION_FIRST;
                }
				m_learningMessages[1] = StringRes.MSG_LINE_POSITION_SECOND;
				m_learnPointType[0] = LearnPointType.Read;
				m_learnPointType[1] = LearnPointType.Read;
			}
		}
				
		/// <summary>
		/// In manual mode two measured points suffice, because the measured vector gives the
		/// approach direction. In automatic mode a third positioned point supplies that direction
		/// to LearnStep and TestParameters.
		/// </summary>
		private void ResetStep()
		{
            MachineManager mm = Core.MachineManager;
			if(Core.ManualPoints())
			{
				m_numPointsToMeasure = 2;
				m_learningMessages = new String[2];
				m_learnPointType = new LearnPointType[2];
				m_learningMessages[0] = StringRes.MSG_LINE_MEASURE_FIRST;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_LINE_MEASURE_FIRST;
                }
				m_learningMessages[1] = StringRes.MSG_LINE_MEASURE_SECOND;
				m_learnPointType[0] = LearnPointType.Probe;
				m_learnPointType[1] = LearnPointType.Probe;
			}
			else
			{
				m_numPointsToMeasure = 3;
				m_learningMessages = new String[3];
				m_learnPointType = new LearnPointType[3];
				m_learningMessages[0] = StringRes.MSG_LINE_POSITION_FIRST;
                if (mm.isMillTurn())
                {
                    m_learningMessages[0] = StringRes.PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS + StringRes.MSG_LINE_POSITION_FIRST;
                }
				m_learningMessages[1] = StringRes.MSG_LINE_POSITION_SECOND;
				m_learningMessages[2] = StringRes.MSG_LINE_POSITION_DIRECTION;
				m_learnPointType[0] = LearnPointType.Read;
				m_learnPointType[1] = LearnPointType.Read;
				m_learnPointType[2] = LearnPointType.Read;
			}
		}

		/// <summary>
		/// The total learn point count is taken from m_numPointsToMeasure, so ResetLearning must
		/// have run for the current shape before this is called.
		/// </summary>
		public override bool StartLearn()
		{
			base.StartLearn (); // must be done first so that the flag is set in the manual vs. automatic case
			// Manual learn needs to put the machine into the measure position so the operator can get the probe to the first point.
			m_totalLearnPoints = m_numPointsToMeasure;
			if(m_manualPoints)
			{
				// In manual mode a single measure request is queued and executed on its own, so
				// the machine is in the measure state before the operator jogs to the first point.
				int index = CreateManualMeasureRequest(false); // note prompt check is false
				m_executeManager.Execute(index,index);
			}
			TriggerUI();
			return(true);
		}
		
		/// <summary>
		/// The learn counters are cleared first so that Compute and the queue builders treat moves
		/// as operator-recovery moves rather than learn moves.
		/// </summary>
		public override bool LearnMeasure()
		{
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;

			// On failure the buffer is left untouched and no queue is built.
			bool success = ComputeGeometry(true);
			if(!success)
			{
				return(false);
			}			
			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
			
			m_learningStep = 1;
			
			// The feature frame is built at the first target after ComputeGeometry, and the
			// normals are converted into it before BuildExecutionQueue maps targets with
			// PartToFeature.
			BuildFeatureTransform( m_target1);
			PartToFeature(false,m_normal1,ref m_normal1);
			PartToFeature(false,m_normal2,ref m_normal2);
			
			SetLearnClearancePlane(); // causes the clearance plane to be adjusted when building the queue
			BuildExecutionQueue(true,true);//since this is finding, the parameter does not matter
			TriggerUI();
			return(true);
		}
		
		/// <summary>
		/// Any face other than the four X and Y faces, including the Z faces, maps to Z.
		/// </summary>
		private MachineAxesEnum FaceToAxis(MeasurementFace face)
		{
			if(MeasurementFace.XMinus == face || face == MeasurementFace.XPlus)
			{
				return(MachineAxesEnum.X);
			}
			if(MeasurementFace.YMinus == face || MeasurementFace.YPlus == face)
			{
				return(MachineAxesEnum.Y);
			}
			return(MachineAxesEnum.Z);
		}
		
		/// <summary>
		/// For web and pocket the probe must not point along the axis being set, because the probe
		/// has to approach both faces along that axis. A step is never rejected here.
		/// </summary>
		public CommandTestFailure TestAxisAndShapeCombination(CommandTestStage stage)
		{
			CommandTestFailure tst = CommandTestFailure.OK;
			
			// check axis against tip direction
			if(eSetMidPointShape.eStep == m_midPointShape)
			{
				return(tst);
			}
			
			MachineManager mm = Core.MachineManager;

			MeasurementFace face = mm.ProbeDirection;
			MachineAxesEnum axis = FaceToAxis(face);
            if (mm.isMillTurn())
            {
                Utilities.Kinematics.MachineAxes maxes = new Utilities.Kinematics.MachineAxes();
                mm.GetCounters(ref maxes);
                int wristIndex  = mm.GetWristAxisIndex();
                double lean = 0.0;
                maxes.GetAxis((MachineAxesEnum)((int)MachineAxesEnum.A + (int)wristIndex), ref lean);
                // A wrist lean within 0.0001 of plus or minus 90 degrees means the probe direction
                // no longer matches the reported face.
                if (Math.Abs(Math.Abs(lean) - 90) < .0001)
                {//if we're leaning 90 degrees, we need to determine whether the position is actually rotated 90
                    MachineAxesEnum rotaryIndex = MachineAxesEnum.X + wristIndex;
                    if (rotaryIndex != axis)
                    {
                        // With the axes as indices 0, 1 and 2, subtracting two different axes from
                        // 3 gives the remaining one. For example, rotary index X (0) and probe
                        // axis Y (1) give 3-0-1 = 2, which is Z.
                        axis = (MachineAxesEnum)(3 - (int)rotaryIndex - (int)axis);
                    }
                }
            }
			
			if(axis == m_axisToSet)
			{
				return(CommandTestFailure.axisProbeDirectionMatch);
			}
			
			return(tst);
		}
		
		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
            MachineManager mm = Core.MachineManager;
			// first take care of the base class tip and wrist tests
			CommandTestFailure tst = base.TestParameters(stage);
            if (mm.isMillTurn())
            {
                // On mill-turn machines the wrist position is checked only before the first learn
                // point, and only if the base tests passed.
                if (tst == CommandTestFailure.OK && stage == CommandTestStage.preLearn && m_currentLearnPoint == 0)
                {
                    tst = TestWristPosition();
                }
                if (tst != CommandTestFailure.OK)
                    return tst;
            }
			tst = TestAxisAndShapeCombination(stage);
			if(tst != CommandTestFailure.OK)
			{
				return(tst);
			}
	
			// The spacing checks use the raw, uncompensated learn points, so they run only at the
			// pre-compute stage once the buffer is full.
			if(stage == CommandTestStage.preCompute)
			{
				double[] p1 = new double[3];
				double[] p2 = new double[3];
				double[] p3 = new double[3];
				if(eSetMidPointShape.eWeb == m_midPointShape)
				{
					m_pointBuffer.GetUncompedPoint(0,ref p1);
					m_pointBuffer.GetUncompedPoint(1,ref p2);
					m_pointBuffer.GetUncompedPoint(2,ref p3);
					
					double delta = 0.0;
					if(m_axisToSet == MachineAxesEnum.X)
					{
						delta = Math.Abs(p1[0]-p2[0]);
					}
					else if(m_axisToSet == MachineAxesEnum.Y)
					{
						delta = Math.Abs(p1[1]-p2[1]);
					}
					else
					{
						delta = Math.Abs(p1[2]-p2[2]);
					}
					// The two web faces must be more than 0.5 apart along the axis being set. For
					// example, faces at X=10.0 and X=10.4 fail with measurmentsTooClose.
					if(delta <= 0.5)
					{
						return(CommandTestFailure.measurmentsTooClose);
					}
					// check that the web height is 1.5 order the tip width higher then the measure point
					double[] temp = new double[3];
					NCLiteCore.MathRoutines.Transform t = new Transform();
					// Both points are mapped into a temporary feature frame so that index 2 is
					// height. The safe point must then sit at least 1.5 tip diameters above the
					// first face; with a 4.0 tip, it must be 6.0 or more higher.
					BuildTmpFeatureTransformBasedMachineCoords(temp,ref t);
					t.aaforw(true,p1,ref p1);
					t.aaforw(true,p3,ref p3);
					if(p3[2]-p1[2] < 1.5*m_tip.Diameter_Measured)
					{
						return(CommandTestFailure.webTooThin);
					}
				}
				else if(eSetMidPointShape.ePocket == m_midPointShape)
				{
					m_pointBuffer.GetUncompedPoint(0,ref p1);
					m_pointBuffer.GetUncompedPoint(1,ref p2);
					
					double delta = 0.0;
					if(m_axisToSet == MachineAxesEnum.X)
					{
						delta = Math.Abs(p1[0]-p2[0]);
					}
					else if(m_axisToSet == MachineAxesEnum.Y)
					{
						delta = Math.Abs(p1[1]-p2[1]);
					}
					else
					{
						delta = Math.Abs(p1[2]-p2[2]);
					}
					if(delta <= 0.5)
					{
						return(CommandTestFailure.measurmentsTooClose);
					}
				}
				else
				{
					m_pointBuffer.GetUncompedPoint(0,ref p1);
					m_pointBuffer.GetUncompedPoint(1,ref p2);
					
					double delta = 0.0;
					if(m_axisToSet == MachineAxesEnum.X)
					{
						delta = Math.Abs(p1[0]-p2[0]);
					}
					else if(m_axisToSet == MachineAxesEnum.Y)
					{
						delta = Math.Abs(p1[1]-p2[1]);
					}
					else
					{
						delta = Math.Abs(p1[2]-p2[2]);
					}
					// A step uses a looser 0.1 limit than web and pocket, which use 0.5.
					if(delta <= 0.1)
					{
						return(CommandTestFailure.measurmentsTooClose);
					}
					// check that point 3 is in the right quadrant
					
					if(m_axisToSet != MachineAxesEnum.Z && !Core.ManualPoints())
					{
						m_pointBuffer.GetUncompedPoint(2,ref p3);
						if(m_axisToSet == MachineAxesEnum.X)
						{
							delta = Math.Abs(p2[0]-p3[0]);
						}
						else 
						{
							delta = Math.Abs(p2[1]-p3[1]);
						}
						if(delta <= .5)
						{
							return(CommandTestFailure.wrongLearnSide);
						}
						
					}
				}
			}
			
			return(CommandTestFailure.OK);
		}
		
		public override void SetLearnClearancePlane() 
		{
			// this feature is in the machine frame all of the time so do not have to test
			// for execution because the clearance plane is already good
		}

		public override Command Clone() { return (null);}

		public override bool Learn(int step) { return (true); }
		
		/// <summary>
		/// In learning mode it derives targets and normals from the raw points. Otherwise it
		/// compensates the two hits by their normals and stores the midpoint, in machine
		/// coordinates, as ActualMeasurePoint.
		/// </summary>
		public override bool ComputeGeometry(bool learning)
		{
			bool success = true;
			if(learning)
			{
				m_pointBuffer.GetUncompedPoint(0,ref m_target1);
				m_pointBuffer.GetUncompedPoint(1,ref m_target2);

                System.Console.WriteLine("Learned Target1: ({0}, {1}, {2})", m_target1[0], m_target1[1], m_target1[2]);
                System.Console.WriteLine("Learned Target2: ({0}, {1}, {2})", m_target2[0], m_target2[1], m_target2[2]);

                // The prehit distance is copied before the shape-specific learn, because
                // LearnPocket may shrink it and AdjustLearnPoints then uses it.
                m_retractForPrehit = m_motion.m_prehit;
                if (m_midPointShape == eSetMidPointShape.eWeb)
				{
					success = LearnWeb();
				}
				else if(eSetMidPointShape.ePocket == m_midPointShape)
				{
					success = LearnPocket();
				}
				else
				{
					success = LearnStep();
				}
				// Runs after the shape-specific learn because it needs the normals that step has
				// just produced.
				AdjustLearnPoints();
			}
			else
			{
				m_pointBuffer.CompensatePoint(0,m_normal1);
				m_pointBuffer.CompensatePoint(1,m_normal2);
				// The hits are kept apart from the learned targets, which the next run probes again.
				double [] hit1 = new double[3];
				double [] hit2 = new double[3];
				m_pointBuffer.GetCompedPoint(0,ref hit1);
				m_pointBuffer.GetCompedPoint(1,ref hit2);

				double [] final = new double[3];
				// The midpoint is a plain average of the two compensated hits. For example, hits
				// at X=10 and X=30 give X=20, and the other coordinates average the same way.
				final[0] = 0.5*(hit1[0]+hit2[0]);
				final[1] = 0.5*(hit1[1]+hit2[1]);
				final[2] = 0.5*(hit1[2]+hit2[2]);
				FeatureToMachine(true,final,ref final);
				ActualMeasurePoint = final;
			}
			return(success);
		}

		/// <summary>
		/// The normals come out of the learn step in machine coordinates. They are converted to
		/// part coordinates before each target is moved m_retractForPrehit along its own normal, so
		/// the queued hits start off the surface.
		/// </summary>
		private void AdjustLearnPoints()
		{
            System.Console.WriteLine("Machine Normal1: ({0}, {1}, {2})", m_normal1[0], m_normal1[1], m_normal1[2]);
			MachineToPart(false,m_normal1,ref m_normal1);
            System.Console.WriteLine("Part Normal1: ({0}, {1}, {2})", m_normal1[0], m_normal1[1], m_normal1[2]);
            System.Console.WriteLine("Machine Normal2: ({0}, {1}, {2})", m_normal2[0], m_normal2[1], m_normal2[2]);
            MachineToPart(false,m_normal2,ref m_normal2);
            System.Console.WriteLine("Part Normal2: ({0}, {1}, {2})", m_normal2[0], m_normal2[1], m_normal2[2]);
            NCMath.delta(m_target1,m_retractForPrehit,m_normal1,ref m_target1);
			NCMath.delta(m_target2,m_retractForPrehit,m_normal2,ref m_target2);
		}

		/// <summary>
		/// Turns the chosen axis into the coordinate index used by the learn routines: X gives 0, Y
		/// gives 1, and any other value gives 2.
		/// </summary>
		private void SetThirdFromAxis()
		{
			if(m_axisToSet == MachineAxesEnum.X)
			{
				m_third = 0;
			}
			else if(m_axisToSet == MachineAxesEnum.Y)
			{
				m_third = 1;
			}
			else
			{
				m_third = 2;
			}
		}

		/// <summary>
		/// normal1 is a unit vector on the chosen axis, flipped so that it opposes the
		/// machine-frame difference of target1 and target2. For example, if that difference is +20
		/// along X, normal1 becomes (-1,0,0) and normal2 becomes (1,0,0).
		/// </summary>
		private bool LearnWeb()
		{
			m_pointBuffer.GetUncompedPoint(2,ref m_target3); // clearance position
			double[] temp = new double[3];
			NCMath.vminus(3,m_target1,m_target2,ref temp);
			m_normal1 = new double[3];
			SetThirdFromAxis();
			m_normal1[m_third] = 1.0;
			PartToMachine(false,temp,ref temp);
			NCMath.normalize(3,ref temp);
			// adjust normal1 so that it is pointing the way the user wants 
			if(NCMath.dot(3,m_normal1,temp)>0.0)
			{
				NCMath.dscale(3,-1.0,ref m_normal1);
			}
			// normal 2 is inverse of normal 1
			m_normal1.CopyTo(m_normal2,0);
			NCMath.dscale(3,-1.0,ref m_normal2);
            return (true);
		}
		/// <summary>
		/// Uses the opposite sign rule from LearnWeb: normal1 is flipped to agree with the target
		/// difference, so pocket normals point the other way from web normals for the same points.
		/// </summary>
		private bool LearnPocket()
		{
			double[] temp = new double[3];
			NCMath.vminus(3,m_target1,m_target2,ref temp);
			m_normal1 = new double[3];
			SetThirdFromAxis();
			m_normal1[m_third] = 1.0;
			PartToMachine(false,temp,ref temp);
			if(NCMath.dot(3,m_normal1,temp)<0.0)
			{
				NCMath.dscale(3,-1.0,ref m_normal1);
			}
			m_normal1.CopyTo(m_normal2,0);
			NCMath.dscale(3,-1.0,ref m_normal2);

			// the measurement order is important because the 3rd axis could get messed up.
			double[] temp2 = new double[3];
			// target2 is rebuilt as a copy of target1 holding only the second point's coordinate
			// on the chosen axis, so both hits share one line.
			m_target2.CopyTo(temp2,0);
			m_target1.CopyTo(m_target2,0);
			m_target2[m_third] = temp2[m_third];
            // The retract is capped at half the face separation, so the two retracted targets
            // cannot pass each other. For example, faces 6.0 apart with a prehit of 7.0 give a
            // retract of 3.0.
            double delta = Math.Abs(m_target1[m_third] - m_target2[m_third]) / 2.0;
            if (m_retractForPrehit > delta)
            {
                m_retractForPrehit = delta;
            }
            return true;
		}
		/// <summary>
		/// Both step faces face the same way, so normal2 is a copy of normal1 rather than its
		/// inverse. normal1 is flipped so that its dot product with the learned direction is not
		/// negative.
		/// </summary>
		private bool LearnStep()
		{
			double[] normal = new double[3];
			if(Core.ManualPoints())
			{
				// In manual mode the direction comes from the buffered probing vector. In
				// automatic mode it is the difference of target2 and the third positioned point.
				m_pointBuffer.GetVector(0,ref normal); // this is the second learn point
			}
			else
			{
				m_pointBuffer.GetUncompedPoint(2,ref normal);
                System.Console.WriteLine("Learned Target3: ({0}, {1}, {2})", normal[0], normal[1], normal[2]);
                NCMath.vminus(3, m_target2, normal, ref normal);
			}
			m_normal1 = new double[3];
			SetThirdFromAxis();
			m_normal1[m_third] = 1.0;
			PartToMachine(false,normal,ref normal);
			NCMath.normalize(3,ref normal);
			if(NCMath.dot(3,normal,m_normal1) < 0.0)
			{
				NCMath.dscale(3,-1.0,ref m_normal1);
			}
			m_normal1.CopyTo(m_normal2,0);
            return (true);
		}
		
		/// <summary>
		/// Picks the first component whose magnitude is at least 0.8 as m_third and records its
		/// sign. m_major and m_minor are then the next two indices in cyclic order; for example, a
		/// third of 2 gives a major of 0 and a minor of 1. If no component reaches 0.8, m_third
		/// keeps its previous value.
		/// </summary>
		private void TransformAxis(double[] normal)
		{
			NCMath.normalize(3,ref normal);
			for(int i=0;i<3;i++)
			{
				if(Math.Abs(normal[i]) >= .8)
				{
					m_third = i; 
					m_thirdSign = (normal[i]<0.0)?-1:1;
					break;
				}
			}
			m_major = (m_third+1)%3;
			m_minor = (m_third+2)%3;
		}
		
		/// <summary>
		/// Returns true even when the geometry fails; the outcome is carried in m_status (Done or
		/// Failure), which UpdateWorkOffset checks. The buffer is always emptied afterwards.
		/// </summary>
		public override bool Compute(bool learning)
		{
			if(m_currentLearnPoint >= 0)
			{
				return(true); // cannot send a non operator recovery point off for computation at this time
			}
			if(m_numPointsInBuffer < 1) 
			{
				return(false); // point buffer is empty so cannot compute move to operator recovery
			}
			bool success = ComputeGeometry(learning);
			if(!success)
			{
				m_status = CommandStatus.Failure;
			}
			else
			{
				m_status = CommandStatus.Done;
			}
			
			// clean up buffer
			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
			
			return(true);
		}

		public override bool UpdateWorkOffset(
			string gName,
			double [] wof)
		{
			// Only the chosen axis keeps its value; the other two get the myNull marker. Nothing
			// is written unless the last Compute succeeded.
			if(m_status == CommandStatus.Done)
			{
				double myNull = -1.0e20; 
				double [] wofOut = new double[3];
				wofOut[0] = (m_axisToSet == MachineAxesEnum.X)?wof[0]:myNull;
				wofOut[1] = (m_axisToSet == MachineAxesEnum.Y)?wof[1]:myNull;
				wofOut[2] = (m_axisToSet == MachineAxesEnum.Z)?wof[2]:myNull;
				return UpdateWorkOffsetAction( gName, wofOut);
			}
			return false;
		}

		/// <summary>
		/// The base's geometry and what the run's queue is built from: the shape, the axis to set,
		/// the learned targets and their normals, in the frame LearnMeasure builds at the first
		/// target, which Load builds again.
		/// </summary>
		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			base.Save(xmlDoc, xmlParent);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "MidPointShape", "Value", m_midPointShape);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "AxisToSet", "Value", m_axisToSet);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "FirstTarget", "Point", m_target1);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "SecondTarget", "Point", m_target2);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "ThirdTarget", "Point", m_target3);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "FirstNormal", "Vector", m_normal1);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "SecondNormal", "Vector", m_normal2);
		}

		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			base.Load(xmlDoc, xmlParent);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "MidPointShape", "Value", out m_midPointShape);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AxisToSet", "Value", out m_axisToSet);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstTarget", "Point", ref m_target1);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondTarget", "Point", ref m_target2);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "ThirdTarget", "Point", ref m_target3);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "FirstNormal", "Vector", ref m_normal1);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SecondNormal", "Vector", ref m_normal2);
			BuildFeatureTransform(m_target1);
		}
		
		public override void CopyLearnedToNominal()
		{
			// no nominal point is kept, so there is nothing to do.
		}
		
		// builds the queue and launches the queue.
		// this command ends by suspending the operation.
		public override bool BuildExecutionQueue(
			bool suspendAfter,
			bool finding)
		{
			InitializeLastPosition();
			// Resetting the learn index here also makes Compute accept the resulting hits instead
			// of returning early.
			m_currentLearnPoint = -1; // make public and private learn point move to operator recovery points
			
			int endIndex = -1;
			// An unmatched shape leaves endIndex at -1, and only the suspend request is queued.
			if(m_midPointShape == eSetMidPointShape.eWeb)
			{
				endIndex = BuildWeb();
			}
			else if(m_midPointShape == eSetMidPointShape.ePocket)
			{
				endIndex = BuildPocket();
			}
			else if(m_midPointShape == eSetMidPointShape.eStep)
			{
				endIndex = BuildStep();
			}
			// suspend to return to paused state
			int suspend = CreateSuspendRequest();
			ExecuteQueue(endIndex,suspend,CommandStatus.Measuring,true); 
			return(true);
		}

		private int BuildWeb()
		{
			int startIndex = 0;
			// clearance plane should be adjusted to ensure that it is above the highest point on the part as measured in the machine
			double[] safePosSI = new double[3];
			PartToFeature(true,m_target3,ref safePosSI);
			m_useClearancePlane = true;
			m_clearancePlane.Height = m_safeHeight = safePosSI[2];
            // In manual mode the search distance is twice the prehit. For example, a prehit of 2.0
            // gives a search of 4.0 past each target along minus its normal.
            double atSearchDist = m_searchDistance;
            if (Core.ManualPoints())
            {
                atSearchDist = 2.0 * m_motion.m_prehit;
            }
			double[] start = new double[3];
			double[] safePos = new double[3];
			double[] normal1 = new double[3];
			double[] normal2 = new double[3];
			double[] posSI1 = new double[3];
			double[] posSI2 = new double[3];
			
			m_normal1.CopyTo(normal1,0);
			m_normal2.CopyTo(normal2,0);
			PartToFeature(true,m_target1,ref posSI1);
			PartToFeature(true,m_target2,ref posSI2);
			
			// initialize the start
			posSI1.CopyTo(start,0);
			NCMath.delta(start,-atSearchDist,normal1,ref safePos);
			StartMove(start,ref startIndex);
			CreatePrehitMeasureRequest(start,safePos,false," "," ");
			// move the stylus up to creep height (created  by prehit move)
			start[2] = m_safeHeight;
			CreateMoveRequest(start," "," ");

			// get out of the way for the second learn point
			posSI2.CopyTo(start,0);
			start[2] = m_safeHeight;
			CreateMoveRequest(start," "," ");
			
			// prehit move to second learn point
			posSI2.CopyTo(start,0);
			NCMath.delta(start,-atSearchDist,normal2,ref safePos);
			CreatePrehitMeasureRequest(start,safePos,false," "," ");
			start[2] = m_safeHeight;
			CreateMoveRequest(start," "," ");
			return(startIndex);		
		}
		
		/// <summary>
		/// The two faces of a pocket are probed back to back with no lift between them. The
		/// clearance plane is the first target's feature height.
		/// </summary>
		private int BuildPocket()
		{
			int startIndex = 0;
            double atSearchDist = m_searchDistance;
            if (Core.ManualPoints())
            {
                atSearchDist = 2.0 * m_motion.m_prehit;
            }
			double[] start = new double[3];
			double[] end = new double[3];
			double[] normal1 = m_normal1;
			double[] normal2 = m_normal2;
			double[] posSI1 = new double[3];
			double[] posSI2 = new double[3];
   
			PartToFeature(true,m_target1,ref posSI1);
			PartToFeature(true,m_target2,ref posSI2);
			// clearance plane should be adjusted to ensure that it is safe.
			m_useClearancePlane = true;
			m_clearancePlane.Height = posSI1[2];
			
			// move to first target start position
			posSI1.CopyTo(start,0);
			NCMath.delta(start,-atSearchDist,normal1,ref end);
			StartMove(start,ref startIndex);
			CreatePrehitMeasureRequest(start,end,false," "," ");
			
			// prehit move to second learn point
			posSI2.CopyTo(start,0);
			NCMath.delta(start,-atSearchDist,normal2,ref end);
			CreatePrehitMeasureRequest(start,end,false," "," ");
	
			return(startIndex);		
		}
		
		private int BuildStep()
		{
			int startIndex = 0;
			double[] normal1 = new double[3];
			double[] normal2 = new double[3];
			double[] posSI1 = new double[3];
			double[] posSI2 = new double[3];
			// Must run before the moves are built, because m_third, m_thirdSign, m_major and
			// m_minor steer the approach and transit moves below.
			TransformAxis(m_normal1);	// change which axis is leveraged 
			m_normal1.CopyTo(normal1,0);
			m_normal2.CopyTo(normal2,0);
			PartToFeature(true,m_target1,ref posSI1);
			PartToFeature(true,m_target2,ref posSI2);
            System.Console.WriteLine("Transformed to Feature Target1: ({0}, {1}, {2})", posSI1[0], posSI1[1], posSI1[2]);
            System.Console.WriteLine("Transformed to Feature Target2: ({0}, {1}, {2})", posSI2[0], posSI2[1], posSI2[2]);
            double atSearchDist = m_searchDistance;
            if (Core.ManualPoints())
            {
                atSearchDist = 2.0 * m_motion.m_prehit;
            }
			double[] start = new double[3];
			double[] target = new double[3];
			double[] safePos = new double[3];
			double[] machinePos = new double[3];
			double[] machineRotaryPos = new double[3];
			posSI1.CopyTo(start,0);
			NCMath.delta(start,-atSearchDist,normal1,ref safePos);

            // Get the machine's current position.
            MachineManager mm = Core.MachineManager;
            // When the machine is not connected, machinePos stays at zero.
            if (mm.IsConnected())
            {
                GetCurrentPosition(ref machinePos, ref machineRotaryPos);
                System.Console.WriteLine("Get position: ({0}, {1}, {2})", machinePos[0], machinePos[1], machinePos[2]);
            }

			// ready to initiate the move
            double setAboveValue = 0.0;
            // setAboveValue is the coordinate furthest along m_thirdSign, taken from the first
            // target and the current position. For example, with sign +1, a target at 5 and a
            // position at 12, it is 12.
            if (m_thirdSign < 0)
            {
                setAboveValue = posSI1[m_third] < machinePos[m_third] ? posSI1[m_third] : machinePos[m_third];
            }
            else
            {
                setAboveValue = posSI1[m_third] > machinePos[m_third] ? posSI1[m_third] : machinePos[m_third];
            }
            // If the current position lies short of the first target along the sign, the probe
            // moves only along the third axis up to the target level. Otherwise it moves over the
            // target at setAboveValue. Either way it approaches the first face from the clear
            // side.
            if ((m_thirdSign < 0 && machinePos[m_third] > posSI1[m_third]) || (m_thirdSign > 0 && machinePos[m_third] < posSI1[m_third]))
            {
                machinePos.CopyTo(target, 0);  // get to same height as the measure point to ensure clear path	
                target[m_third] = setAboveValue;
                startIndex = CreateMoveRequest(target, " ", " ");
                System.Console.WriteLine("StartMove position: ({0}, {1}, {2}), Tag: {3}", target[0], target[1], target[2], startIndex);
            }
            else
            {
                posSI1.CopyTo(target, 0);
                target[m_third] = setAboveValue;
                startIndex = CreateMoveRequest(target, " ", " ");
                System.Console.WriteLine("StartMove position: ({0}, {1}, {2}), Tag: {3}", target[0], target[1], target[2], startIndex);
            }
			CreatePrehitMeasureRequest(posSI1,safePos,false," "," ");
            System.Console.WriteLine("PrehitMove position: ({0}, {1}, {2})", posSI1[0], posSI1[1], posSI1[2]);
            System.Console.WriteLine("Target position: ({0}, {1}, {2})", safePos[0], safePos[1], safePos[2]);
			
            // If the second target lies behind the first along the sign, the probe moves sideways
            // at the first target's level. Otherwise it first moves along the third axis to the
            // second target's level. Either way it avoids cutting across the step.
            if ((m_thirdSign < 0 && posSI2[m_third] > posSI1[m_third]) || (m_thirdSign > 0 && posSI2[m_third] < posSI1[m_third]))
            {
                posSI1.CopyTo(target, 0);  // get to same height as the measure point to ensure clear path	
                target[(int)m_minor] = posSI2[(int)m_minor];
                target[(int)m_major] = posSI2[(int)m_major];
                CreateMoveRequest(target, " ", " ");
                System.Console.WriteLine("Move position: ({0}, {1}, {2})", target[0], target[1], target[2]);
            }
            else
            {
                posSI1.CopyTo(target, 0);
                target[(int)m_third] = posSI2[(int)m_third];
                CreateMoveRequest(target, " ", " ");
                System.Console.WriteLine("Move position: ({0}, {1}, {2})", target[0], target[1], target[2]);
            }
			posSI2.CopyTo(start,0);
			NCMath.delta(start,-atSearchDist,normal2,ref safePos);
			CreatePrehitMeasureRequest(start,safePos,false," "," ");
            System.Console.WriteLine("PrehitMove position: ({0}, {1}, {2})", start[0], start[1], start[2]);
            System.Console.WriteLine("Target position: ({0}, {1}, {2})", safePos[0], safePos[1], safePos[2]);
			return(startIndex);		
		}

		/// <summary>
		/// Passes finding as false; BuildExecutionQueue builds the same queue either way, and the
		/// run ends suspended awaiting user input.
		/// </summary>
		public override bool Execute(bool suspend) 
		{ 
			return BuildExecutionQueue(suspend,false); // this function returns after the execution of the queue.
		}
		
		#region Public Access Interface

		public MachineAxesEnum AxisToSet
		{
			get {return(m_axisToSet);}
			set 
			{
				// Values outside 0..2, including none, become Z.
				if((int)value >= 0 && (int)value <= 2)
				{
					m_axisToSet = value;
				}
				else
				{
					m_axisToSet = MachineAxesEnum.Z;
				}
			}
		}
		
		public eSetMidPointShape MidPointShape
		{
			get{return(m_midPointShape);}
			set{m_midPointShape = value;}
		}

		#endregion
		#region Calibration Support
		// localization support for markoff and calibration
		protected override double GetClearanceHeightInFeatureCoord()
		{
			// Returns whatever BuildWeb or BuildPocket last set; a step leaves the plane as it
			// was.
			return(m_clearancePlane.Height);
		}
		#endregion
		#region GUI Support Functions
		public override string FinalGuideMessage
			{get{return(StringRes.MSG_GO_MEASURE_EXECUTE);}}
		#endregion
	}
}
