/*
 * Learns and then measures a cylinder or cone, either as an inside feature or as an outside one,
 * and reports its position, diameter, axis angles and form error. The constructor chooses the
 * operator prompts and learn-point kinds. StartLearn and LearnMeasure turn the operator's buffered
 * points into levels, a learn center and a learn radius. Learn then queues one probing step at a
 * time, and Compute chains each step to the next until a final circle fit gives the preview.
 * Execution goes through BuildExecutionQueue, which queues several levels of hits. ComputeGeometry
 * then fits a circle, a cylinder, tip compensation and a refit. m_pointBuffer, m_levels and the
 * learn fields are shared by every stage, and Save and Load round-trip the settings as XML.
 */
using System;
using Utilities;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;
namespace NCLiteCore.Commands
{
	/// <summary>
	/// Create a cylinder 
	/// </summary>
	public class CommandCylinder : CommandFeature
	{
		/// <summary>
		/// Radius, in the feature plane, at which learn hits are placed. For a cone it is the
		/// search distance. For the other types it is the in-plane distance from the bottom-level
		/// point to the axis line through the top point, and in manual mode it is widened further.
		/// </summary>
		private double m_learnRadius;
		/// <summary>
		/// Height of the top point above the bottom level along the part-frame tip normal. Because
		/// m_learnCenter sits on the bottom level, this is also the feature-frame z of the approach
		/// moves in Learn. Example: top point at 50 and bottom level at 30 give 20.
		/// </summary>
		private double m_safeHeight;
		/// <summary>
		/// Part-frame origin of the feature transform during learning, also read by
		/// ClearanceHeightOkay and SetLearnClearancePlane. For a cone it is the second learn point.
		/// Otherwise it is the top point moved down by m_safeHeight onto the bottom level.
		/// </summary>
		private double[] m_learnCenter = new double[3];
		/// <summary>
		/// Third operator point for the cylinder types, in part coordinates. It sets m_safeHeight
		/// and the learn clearance height for outside features.
		/// </summary>
		private double[] m_bossTop = new double[3];
		/// <summary>
		/// Third cone learn point in feature coordinates with z forced to 0. The slot-width and
		/// side-point steps in Learn probe around it.
		/// </summary>
		private double[] m_boreSidePointInFeature = new double[3];

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="executeManager"></param>
		/// <param name="commandID"></param>
		/// <param name="ctype"></param>
		/// <param name="tip"></param>
		public CommandCylinder( ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip )
			: base( ref executeManager, commandID, tip )
		{
			// The category and created type are used by code that reads them elsewhere. The
			// nominal and actual features are separate FeatureCylinder objects, so learning and
			// measuring never overwrite the nominal by accident; only CopyLearnedToNominal and
			// Load write it.
			m_categoryType = Utilities.CommandType.PCD_Cylinder;
			m_createdType = Utilities.CommandType.PCD_Circle;
			m_nominal = new Features.FeatureCylinder();
			m_actual = new Features.FeatureCylinder();

			m_commandType = ctype;
			m_formErrorName = GlobalResource.StringRes.FORM_Cylindricity;
			// The eight points match the defaults below: four points per level times two levels.
			m_numPointsToMeasure = 8;
			m_numPointsInBuffer = 0;
			m_pointsPerLevel = 4;
			m_numLevels = 2;

			// A learn counter of -1 means no learn points are being collected. StartLearn sets it
			// to 0, and LearnMeasure sets it back to -1 so that Compute stops returning early.
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			// A cone always uses three array learn points. It also takes its search distance from
			// the global setting, which LearnMeasure later uses as the learn radius.
			if( m_commandType == CommandType.PCD_Cylinder_Bore )
			{
				m_learningMessages = new String[3];
				m_learnPointType = new LearnPointType[3];
				m_learningMessages[0] = StringRes.MSG_CONE_INSIDE_POSITION_TOP;
				m_learningMessages[1] = StringRes.MSG_CONE_INSIDE_POSITION_BOTTOM;
				m_learningMessages[2] = StringRes.MSG_CYLINDER_BORE_POSITION_BOTTOM_EDGE_OR_EXECUTE;
				m_learnPointType[0] = LearnPointType.LPT_Array;
				m_learnPointType[1] = LearnPointType.LPT_Array;
				m_learnPointType[2] = LearnPointType.LPT_Array;
				m_searchDistance = Core.GlobalManager.SearchDistance;
			}
			else // CC_CylinderBore || CC_ConeOrCylinderBoss 
			{
				m_learningMessages = new String[3];
				m_learnPointType = new LearnPointType[3];
				// In manual-point mode the two level points are single points and only the top is
				// an array. Otherwise all three are arrays. The prompt strings differ to match.
				if( Core.ManualPoints() )
				{
					m_learningMessages[0] = StringRes.MSG_CYLINDER_BOSS_MEASURE_BOTTOM_LEVEL;
					m_learningMessages[1] = StringRes.MSG_CYLINDER_BOSS_MEASURE_TOP_LEVEL;
					m_learningMessages[2] = StringRes.MSG_CIRCLE_BOSS_MEASURE_TOP;
					m_learnPointType[0] = LearnPointType.LPT_Point;
					m_learnPointType[1] = LearnPointType.LPT_Point;
					m_learnPointType[2] = LearnPointType.LPT_Array;
				}
				else
				{
					m_learningMessages[0] = StringRes.MSG_CYLINDER_BOSS_POSITION_BOTTOM_LEVEL;
					m_learningMessages[1] = StringRes.MSG_CYLINDER_BOSS_POSITION_TOP_LEVEL;
					m_learningMessages[2] = StringRes.MSG_CIRCLE_BOSS_MEASURE_TOP;
					m_learnPointType[0] = LearnPointType.LPT_Array;
					m_learnPointType[1] = LearnPointType.LPT_Array;
					m_learnPointType[2] = LearnPointType.LPT_Array;
				}
			}
		}
		/// <summary>
		/// start learn
		/// </summary>
		public override bool StartLearn()
		{
			// The learn offset and common start-up run before the counters are set, so both see
			// the state left by any earlier learn.
			GetLearnOffset();
			CommonStartLearn();

			if( m_commandType == Utilities.CommandType.PCD_Cylinder_Bore)
			{
				m_currentLearnPoint = 0;
				m_totalLearnPoints = 3;
			}
			else 
			{
				// Both branches expect three learn points. For a cone, LearnMeasure also accepts a
				// run that stops after the second point.
				m_currentLearnPoint = 0;
				m_totalLearnPoints = 3;
				// In manual mode a single manual-measure request is created and executed at once,
				// so the first operator point is captured without a separate prompt step.
				if( m_manualPoints )
				{
					int rid = CreateManualMeasureRequest( false );
					m_executeManager.Execute( rid, rid );
				}

			}

			// Refreshes the UI so the first learning message is shown.
			TriggerUI();
			return true;
		}

		public override bool ShowStartMeasureButton
		{
			get
			{
				if( CommandType.PCD_Cylinder_Bore == m_commandType )
				{
					// For a cone the start-measure button appears once the learn counter reaches
					// 2. The operator may therefore finish after the top and bottom points, and
					// LearnMeasure then skips the slot handling, which needs a counter of 3.
					return m_currentLearnPoint >= 2;
				}
				return base.ShowStartMeasureButton;
			}
		}

		/// <summary>
		/// after measuring an array of points, unpacked and fit to a circle or cone
		/// </summary>
		/// <returns></returns>
		public override bool LearnMeasure()
		{
			// The slot path is taken only for a cone whose counter reached 3, that is, when all
			// three learn points were taken.
			bool isCylinderSlot = false;
			if( m_currentLearnPoint == 3 )
			{
				if( m_commandType == Utilities.CommandType.PCD_Cylinder_Bore )
				{
					isCylinderSlot = true;
				}
			}
			// The counters are cleared before any probing is queued. Compute returns early while
			// the learn counter is non-negative, so later hits would otherwise never be processed.
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			double[] p1 = new double[3];
			double[] p2 = new double[3];
			// Level heights are dot products with the tip normal, so the normal is first converted
			// from machine to part coordinates to match the part-frame buffered points.
			double[] normal = m_tip.NormalVector;
			MachineToPart(false, normal, ref normal);
			if( m_commandType == Utilities.CommandType.PCD_Cylinder_Bore )
			{
				// For a cone the first point is the upper level and the second is the lower level
				// and the learn center. Example with normal (0,0,1): a first point at z 10 and a
				// second at z -5 give m_levels[1]=10 and m_levels[0]=-5.
				m_pointBuffer.GetUncompedPoint( 0, ref p1 );
				m_levels[1] = MathRoutines.NCMath.dot( 3, normal, p1 );
				m_pointBuffer.GetUncompedPoint( 1, ref m_learnCenter );
				m_levels[0] = MathRoutines.NCMath.dot( 3, normal, m_learnCenter );
				
				m_learnRadius = m_searchDistance;

				// The feature transform must exist before PartToFeature converts the third point
				// below and before Learn queues feature-frame targets.
				BuildFeatureTransform(m_learnCenter);

				// On a failed clearance check the command has already been marked failed with an
				// error. No probing is queued and the UI is not refreshed.
				if( !ClearanceHeightOkay( true ) )
				{
					return false;
				}
				SetLearnClearancePlane();
				if( isCylinderSlot )
				{
					double[] p3 = new double[3];
					m_pointBuffer.GetUncompedPoint( 2, ref  p3);
					// A third buffered point exactly equal to the learn center runs the four-point
					// circle sequence. Any other third point starts the slot sequence around that
					// point.
					if( MathRoutines.NCMath.arrayEquals( p3, m_learnCenter ) )
					{
						Learn( (int)CylinderLearnSteps.CLS_Circle1 );
					}
					else //cylinderSlotWidth
					{
						// The third point is placed in the feature frame and flattened to z 0, so
						// the slot targets lie in the same plane as the circle targets.
						PartToFeature( true, p3, ref m_boreSidePointInFeature );
						m_boreSidePointInFeature[2] = 0.0;
						Learn( (int)CylinderLearnSteps.CLS_ConeSlotWidth );
					}
				}
				else
				{
					Learn( (int)CylinderLearnSteps.CLS_Circle1 );
				}
			}
			else 
			{
				// For the cylinder types the three points are the bottom level, the top level and
				// a point on the top surface. The first two set m_levels directly, and the third
				// sets the top height.
				m_pointBuffer.GetUncompedPoint( 0, ref p1 );
				m_levels[0] = MathRoutines.NCMath.dot( 3, normal, p1 );
				m_pointBuffer.GetUncompedPoint( 1, ref  p2);
				m_levels[1] = MathRoutines.NCMath.dot( 3, normal, p2 );
				m_pointBuffer.GetUncompedPoint( 2, ref  m_bossTop);
				double topLevel = MathRoutines.NCMath.dot( 3, normal, m_bossTop );
				m_safeHeight = topLevel - m_levels[0];

				double[] center = new double[3];
				// The returned distance is measured from the bottom-level point to the line
				// through the top point along the normal. The foot of that line goes into center,
				// which is not used further.
				m_learnRadius = MathRoutines.NCMath.PointLineDistance( m_bossTop, normal, p1, ref center );
				if( Core.ManualPoints() )
				{
					// Manual points touch the surface, so the radius is pushed outward by the
					// measured tip radius plus a quarter of the distance. Example: a distance of
					// 20 with a tip radius of 1 gives 20 + 1 + 5 = 26.
					double sidePoint = 0.25 * m_learnRadius;
					m_learnRadius = m_learnRadius + m_tip.Radius_Measured + sidePoint;
				}
				// Moves the top point down by m_safeHeight along the normal, which puts the learn
				// center on the bottom level with the top point's in-plane position.
				MathRoutines.NCMath.delta( m_bossTop, -m_safeHeight, normal, ref m_learnCenter ); 

				BuildFeatureTransform(m_learnCenter);

				if( !ClearanceHeightOkay( true ) )
				{
					return false;
				}
				SetLearnClearancePlane();
				// Starts the level sequence for the cylinder types. Compute then chains it through
				// the boss-level steps to the end step.
				Learn( (int)CylinderLearnSteps.CLS_ConeLevels );
			}
			TriggerUI();
			return true;
		}

		/// <summary>
		/// test the cone parameters
		/// </summary>
		/// <param name="stage"></param>
		/// <returns></returns>
		public override CommandTestFailure TestParameters( Utilities.CommandTestStage stage )
		{
			// The checks run in order and the first failure is returned. Fewer than three points
			// per level or fewer than two levels always fails first.
			if( m_pointsPerLevel < 3 || m_numLevels < 2 )
			{
				return CommandTestFailure.NotEnoughPoints;
			}
			if( m_commandType == CommandType.PCD_Cylinder_Bore )
			{
				if( m_searchDistance <= 0.0 )
				{
					return CommandTestFailure.BadSearchDistance;
				}
			}
			if( !SweepAnglesOkay() )
			{
				return CommandTestFailure.BadSweepAngles;
			}
			// While learning, the stored levels come from the first two raw learn points
			// transformed into a temporary feature frame, so the test sees the operator's actual
			// positions.
			if( stage == CommandTestStage.CTS_Learning )
			{
				double[] machineDir = new double[3];
				double[] p1 = new double[3];
				double[] p2 = new double[3];
				double[] p3 = new double[3];
				m_pointBuffer.GetUncompedPoint( 0, ref p1 );
				m_pointBuffer.GetUncompedPoint( 1, ref p2 );
				Transform tmpTransform = new Transform();
				BuildTmpFeatureTransformBasedMachineCoords( machineDir, ref tmpTransform );
				tmpTransform.aaforw( true, p1, ref p1 );
				tmpTransform.aaforw( true, p2, ref p2 );
				// The cone stores its points in the opposite order, so m_levels[0] comes from the
				// second point for a cone and from the first point otherwise, matching
				// LearnMeasure.
				if( m_commandType == Utilities.CommandType.PCD_Cylinder_Bore )
				{
					m_levels[0] = p2[2];
					m_levels[1] = p1[2];
				}
				else 
				{
					m_levels[0] = p1[2];
					m_levels[1] = p2[2];
				}
				// The temporary frame's Z is the probe vector, so the levels are heights along the
				// tip normal for either tip direction: the level difference must be at least 0.5,
				// as in CommandCone, so 0 to 0.3 fails and -1 fails.
				if( m_levels[1] - m_levels[0] < 0.5 )
				{
					return CommandTestFailure.CTF_BadPositions;
				}

				if( m_commandType == CommandType.PCD_Cylinder_Bore )
				{
					// The top and bottom cone points must lie within a quarter of the search
					// distance of each other in the plane. Example: a search distance of 8 allows
					// 2.
					if( NCMath.PointPointDistance2D( 2, p1, p2 ) > 0.25 * m_searchDistance	)
					{
						return CommandTestFailure.CTF_ConeBadHole;
					}
				}
				else 
				{
					// The top-surface point must be at least 0.1 away in the plane from both level
					// points, or the learn radius derived from it would be near zero.
					double[] p4 = new double[3];
					m_pointBuffer.GetUncompedPoint( 2, ref  p3);
					tmpTransform.aaforw( true, p3, ref p4 );

					if( NCMath.PointPointDistance2D( 2, p1, p4 ) < 0.1 )
					{
						return CommandTestFailure.CTF_BadTopPosition; // top too close to bottom level
					}
					if( NCMath.PointPointDistance2D( 2, p2, p4 ) < 0.1 )
					{
						return CommandTestFailure.CTF_BadTopPosition; // top too close to top level
					}

				}
			}
			else
			{
				// Outside learning the stored levels are only required to be at least 0.5 apart,
				// in either order.
				if( Math.Abs( m_levels[1] - m_levels[0] ) < 0.5 )
				{
					return CommandTestFailure.BadLevels;
				}
			}
			if( stage == CommandTestStage.CTS_Learned || stage == CommandTestStage.CTS_Execution )
			{
				if( m_commandType == Utilities.CommandType.PCD_Cylinder_Bore )
				{
					// A cone's nominal diameter must exceed 1.2 times the measured tip diameter.
					// Example: a tip of 2 requires more than 2.4. The other types only need a
					// positive diameter.
					if( m_nominal.Diameter <= 1.2 * m_tip.Diameter_Measured )
					{
						return CommandTestFailure.BadDiameter;
					}
				}
				else
				{
					if( m_nominal.Diameter <= 0.0 )
					{
						return CommandTestFailure.BadDiameter;
					}
				}

			}
			// The prehit and clearance-plane tests run last, so their failures are reported only
			// when every shape check passes.
			CommandTestFailure fail = TestPrehit(); 
			if( fail != CommandTestFailure.OK )
			{
				return fail;
			}
			fail = TestClearancePlane( stage );
			return fail;
		}

		public override double GetSafeHeight()
		{
			// The safe height is the nominal position's height along the part-frame tip normal
			// plus the tip diameter and the prehit distance. Example: 10 + 2 + 1 = 13.
			double[] machineDir = m_tip.NormalVector;
			MachineToPart(false, machineDir, ref machineDir);
			return NCMath.dot( 3, machineDir, m_nominal.Position ) + m_tip.Diameter_Measured +
				m_motion.m_prehit;
		}

		/// <summary>
		/// test clearance height
		/// </summary>
		/// <param name="learning"></param>
		/// <returns></returns>
		public override bool ClearanceHeightOkay( bool learning )
		{
			// The height that must clear is taken from the learn center while learning and from
			// the nominal measure point otherwise. The tip diameter and the prehit distance are
			// then added to it.
			double[] machineDir = m_tip.NormalVector;
			MachineToPart(false, machineDir, ref machineDir);
			double val = 0.0;
			if( learning )
			{
				val = NCMath.dot( 3, machineDir, m_learnCenter );
			}
			else 
			{
				val = NCMath.dot( 3, machineDir, NominalMeasurePoint );
			}
			val += m_tip.Diameter_Measured + m_motion.m_prehit;
			FeaturePlane plane = new FeaturePlane();
			Core.ProgramsManager.ClearancePlaneForCommand( this, ref plane );
			// Any height above the clearance plane fails the command with a fatal error. Example:
			// 40 + 4 + 2 = 46 against a plane at 45 fails.
			if( val > plane.Height )
			{
				m_status = CommandStatus.Failure;
				AddError( ErrorLevel.Fatal, FailureReason.FR_CylinderClearance );
				return false;
			}
			return true;
		}

		/// <summary>
		/// set the clearance plane based on this command
		/// </summary>
		public override void SetLearnClearancePlane()
		{
			// The plane from the programs manager is kept when it is in use. Otherwise a height is
			// made here: the learn center plus three prehit distances for inside features, or the
			// top point plus one prehit distance for outside features.
			Core.ProgramsManager.ClearancePlaneForCommand( this, ref m_clearancePlane );
			if( !m_clearancePlane.ClearancePlaneUse )
			{
				double[] machineDir = m_tip.NormalVector;
				MachineToPart(false, machineDir, ref machineDir);
				if( m_IDOD == DiameterType.ID )
				{
					m_clearancePlane.Height = NCMath.dot( 3, machineDir, m_learnCenter ) + 
						3.0 * m_motion.m_prehit;
				}
				else 
				{
					m_clearancePlane.Height = NCMath.dot( 3, machineDir, m_bossTop ) + 
										m_motion.m_prehit;
				}
			}
			// The clearance plane is switched on in both cases, including when a computed height
			// replaces an unused plane.
			m_useClearancePlane = true;
		}

		/// <summary>
		/// learn
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		public override bool Learn( int step )
		{
			// The step is stored so that Compute knows which step to queue after this step's hit
			// arrives. The status is set to preview so that Compute later does the learn fit.
			m_learningStep = step;
			m_status = CommandStatus.Learning;
			double[] point = new double[3];
			double[] dir1 = new double[3];
			double[] dirTo1 = new double[3];
			int firstPoint = 0;
			int rid = 0;
			// Sweep angles are in degrees, as the DCos and DSin calls show. Every step places its
			// targets from the start angle a1 at the spacing da.
			double a1 = m_sweeps[0];
			double a2 = m_sweeps[1];
			double da = 0.0;
			int numPoints = 4;

			// A sweep of about 0 or 360 means a full circle, so four points are spaced 90 degrees
			// apart. Example: a1 30 gives 30, 120, 210 and 300. A partial sweep spreads them over
			// the arc, ends included: 0 to 90 gives 0, 30, 60 and 90.
			if( Math.Abs( a2 - a1 ) < 0.001 || Math.Abs( Math.Abs( a2 - a1 ) - 360.0 ) < 0.001 ) // internal feature does not have opening
			{
				da = 360.0/numPoints;
				a2 = a1 + (numPoints-1.0) * da;
			}
			else 
			{
				da = (a2 - a1)/(numPoints-1.0f);

				// A cone with a partial sweep and a local clearance plane fails before any move is
				// queued.
				if( m_commandType == Utilities.CommandType.PCD_Cylinder_Bore && m_localClearancePlane )
				{
					m_status = CommandStatus.Failure;
					AddError( ErrorLevel.Fatal, FailureReason.FR_ConeLocalClearanceHeight );
					return false;
				}
			}
			switch( step )
			{
				case (int)CylinderLearnSteps.CLS_Circle1:
					// The first circle step clears the point buffer, so the learn fit only uses
					// hits from this sequence. Each circle step probes one point at the learn
					// radius in the feature plane z 0.
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( dirTo1, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_Circle2:
					// The later circle steps add one, two or three spacings to a1. Each runs only
					// after Compute has seen the previous step's hit.
					a1 = a1 + da;
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( dirTo1, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_Circle3:
					a1 = a1 + 2.0 * da;
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( dirTo1, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_Circle4:
					a1 = a1 + 3.0 * da;
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( dirTo1, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeSlotWidth:
					// The slot step also clears the buffer. Its target lies at the learn radius
					// along the normalized direction that vminus gives from dirTo1 and the side
					// point, and the probe starts from the side point.
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();
					double[] dirCone = new double[3];
					NCMath.vminus( 3, dirTo1, m_boreSidePointInFeature, ref dirCone );
					NCMath.normalize( 3, ref dirCone );
					point[0] = m_boreSidePointInFeature[0] + m_learnRadius * dirCone[0];
					point[1] = m_boreSidePointInFeature[1] + m_learnRadius * dirCone[1];
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( m_boreSidePointInFeature, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeSlotSidePoint1:
					// Each side-point step recomputes that direction and turns it in the plane
					// with a cross product against feature z. The probe then goes the learn radius
					// to one side, and the next step goes to the other side.
					dirCone = new double[3];
					NCMath.vminus( 3, dirTo1, m_boreSidePointInFeature, ref dirCone );
					NCMath.normalize( 3, ref dirCone );
					double[] sideCone = new double[3];
					NCMath.cross( dirCone, new double[] { 0.0, 0.0, 1.0 }, ref sideCone );
					NCMath.normalize( 3, ref sideCone );
					point[0] = m_boreSidePointInFeature[0] + m_learnRadius * sideCone[0];
					point[1] = m_boreSidePointInFeature[1] + m_learnRadius * sideCone[1];
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( m_boreSidePointInFeature, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeSlotSidePoint2:
					dirCone = new double[3];
					NCMath.vminus( 3, dirTo1, m_boreSidePointInFeature, ref dirCone );
					NCMath.normalize( 3, ref dirCone );
					sideCone = new double[3];
					NCMath.cross( dirCone, new double[] { 0.0, 0.0, 1.0 },ref sideCone );
					NCMath.normalize( 3, ref sideCone );
					point[0] = m_boreSidePointInFeature[0] - m_learnRadius * sideCone[0];
					point[1] = m_boreSidePointInFeature[1] - m_learnRadius * sideCone[1];
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( m_boreSidePointInFeature, point,  false, "", "" ); 
					m_executeManager.Execute( rid, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeLevels:
					// The level sequence clears the buffer and, when the current position is below
					// m_safeHeight, first lifts straight up. firstPoint marks the earliest queued
					// request, so Execute runs the lift, the move above the target and the probe
					// in order.
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();
					double[] currentPosition = new double[3];
					double[] tipDirection = new double[3];
					GetCurrentPosition(ref currentPosition,ref tipDirection);
					firstPoint = -1;
					if( currentPosition[2] < m_safeHeight )
					{
						currentPosition[2] = m_safeHeight;
						firstPoint = CreateMoveRequest( currentPosition, "", "" );
					}
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = m_safeHeight;
					int moveToPoint = CreateMoveRequest( point, "", "" );
					if( firstPoint < 0 )
					{
						firstPoint = moveToPoint;
					}
					// The approach move stays at m_safeHeight and the probe target is at z 0, the
					// bottom level of the feature frame where the learn center sits.
					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( point, dir1,  false, "", "" ); 
					m_executeManager.Execute( firstPoint, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeBossLevels:
					// Each boss-level step rises above the previous target and moves across at
					// m_safeHeight to the next angle before probing down. The probe passes over
					// the feature at the top height instead of around it.
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = m_safeHeight;
					firstPoint = CreateMoveRequest( point, "", "" );

					a1 = a1 + da;
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = m_safeHeight;
					CreateMoveRequest( point, "", "" );

					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( point, dir1,  false, "", "" ); 
					m_executeManager.Execute( firstPoint, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeBossLevels1:
					point[0] = m_learnRadius * NCMath.DCos( a1 + da );
					point[1] = m_learnRadius * NCMath.DSin( a1 + da );
					point[2] = m_safeHeight;
					firstPoint = CreateMoveRequest( point, "", "" );

					a1 = a1 + 2.0 * da;
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = m_safeHeight;
					CreateMoveRequest( point, "", "" );

					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( point, dir1,  false, "", "" ); 
					m_executeManager.Execute( firstPoint, rid );
					break;
				case (int)CylinderLearnSteps.CLS_ConeBossLevels2:
					point[0] = m_learnRadius * NCMath.DCos( a1 + 2.0 * da );
					point[1] = m_learnRadius * NCMath.DSin( a1 + 2.0 * da );
					point[2] = m_safeHeight;
					firstPoint = CreateMoveRequest( point, "", "" );

					a1 = a1 + 3.0 * da;
					point[0] = m_learnRadius * NCMath.DCos( a1 );
					point[1] = m_learnRadius * NCMath.DSin( a1 );
					point[2] = m_safeHeight;
					CreateMoveRequest( point, "", "" );

					point[2] = 0.0;
					rid = CreatePrehitMeasureRequest( point, dir1,  false, "", "" ); 
					m_executeManager.Execute( firstPoint, rid );
					break;

				case (int)CylinderLearnSteps.CLS_ConeLevelsEnd:
					// The end step queues one final move. In learn-learn-learn mode a suspend
					// request follows and ends the range; otherwise the move alone is executed.
					firstPoint = CreateMoveRequest( dirTo1, "", "" );
					if( m_measMode == MeasurementMode.LearnOnly )
					{
						rid = CreateSuspendRequest();
					}
					else
					{
						rid = firstPoint;
					}
					m_executeManager.Execute( firstPoint, rid );
					break;

				case (int)CylinderLearnSteps.CLS_ConeBossLevelsEnd:
				// The boss end step lifts to m_safeHeight above the last target before the
				// optional suspend.
				point[0] = m_learnRadius * NCMath.DCos( a1 + 3.0 * da );
				point[1] = m_learnRadius * NCMath.DSin( a1 + 3.0 * da );
				point[2] = m_safeHeight;
				firstPoint = CreateMoveRequest( point, "", "" );
				if( m_measMode == MeasurementMode.LearnOnly )
				{
					rid = CreateSuspendRequest();
				}
				else
				{
					rid = firstPoint;
				}
				m_executeManager.Execute( firstPoint, rid );
				break;	
				default:
				break;
			}
			// Every step returns true, including unknown steps, which queue nothing.
			return true;

		}

		/// <summary>
		/// copy learn to nominal
		/// </summary>
		public override void CopyLearnedToNominal()
		{
			// The learned values are snapped before they become the nominal, so the nominal shows
			// rounded values rather than raw fits.
			m_nominal.Position = getSnapValue( m_actual.Position );
			m_nominal.Diameter = getSnapValue( m_actual.Diameter );
			m_nominal.Normal   = getSnapVectorValue( m_actual.Normal );
		}

		public override bool ComputeGeometry(bool learning)
		{
			double radius;
			double formError;
			// The fit starts from feature z as the axis. The seed center takes its z from the
			// first hit, and the circle fit then replaces its x and y.
			double[] center = new double[3];
			double[] normal = new double[3];
			normal[0] = normal[1] = 0.0;
			normal[2] = 1.0;
			m_pointBuffer.GetUncompedPoint( 0, ref  center);

			// The circle fit on a 2D subset of the uncomped points gives the center and radius
			// used as the seed for the 3D fit.
			m_pointBuffer.PartialTransferBuffer2D( false,0, 1, 2, 0, 2  );
			if( NCMath.FitCircle( out center[0], out center[1], out radius, out formError ) != 0 )
			{
				AddError( Utilities.ErrorLevel.Fatal, Utilities.FailureReason.MathError );
				return false;
			}



			// The first cylinder fit uses the uncomped points. Its axis gives each hit's
			// compensation direction.
			m_pointBuffer.TransferBuffer3D( false );
			if( NCMath.FitCylinder(ref center, ref normal, ref radius, out  formError ) != 0 )
			{
				AddError( Utilities.ErrorLevel.Fatal, Utilities.FailureReason.MathError );
				return false;
			}

			double[] p2 = new double[3];
			double[] d = new double[3];
			double[] dir = new double[3];
			// For each hit, the foot of the hit on the fitted axis is found. The unit direction
			// goes from the hit toward the axis for an inside feature and away from it for an
			// outside one, and CompensatePoint uses that direction.
			for( int i = 0; i < m_numPointsInBuffer; i++ )
			{
				m_pointBuffer.GetUncompedPoint( i, ref  d);
				NCMath.PointLineDistance( center, normal, d, ref p2 );
				if( m_IDOD == Utilities.DiameterType.ID )
				{
					dir[0] = p2[0] - d[0];
					dir[1] = p2[1] - d[1];
					dir[2] = p2[2] - d[2];
				}
				else
				{
					dir[0] = d[0] - p2[0];
					dir[1] = d[1] - p2[1];
					dir[2] = d[2] - p2[2];
				}
				NCMath.normalize( 3, ref dir );
				m_pointBuffer.CompensatePoint( i, dir );
			}
			// The seed radius is moved by the tip radius to match the compensated points. Example:
			// a fit of 10 with a tip radius of 1 gives 11 for a bore and 9 for a boss.
			if( m_IDOD == Utilities.DiameterType.ID )
			{
				radius += m_tip.Radius_Measured;
			}
			else 
			{
				radius -= m_tip.Radius_Measured;
			}
			// The second fit runs on the compensated points and gives the reported axis, radius
			// and form error.
			m_pointBuffer.TransferBuffer3D( true );
			if( NCMath.FitCylinder(ref center, ref normal, ref radius, out formError ) != 0 )
			{
				AddError( Utilities.ErrorLevel.Fatal, Utilities.FailureReason.MathError );
				return false;
			}
			
			// The reported center is the point on the fitted axis nearest the nominal position.
			// Its feature z is then set to 0 before the center goes to part coordinates; the
			// normal is converted as a direction.
			NCMath.PointLineDistance( center, normal, m_nominal.Position, ref center );
			center[2] = 0.0;
			FeatureToPart( true, center, ref center );
			FeatureToPart( false, normal, ref normal );
			m_actual.Position = center;
			m_actual.Normal = normal;
			m_actual.Radius = radius;
			m_formError = formError;
			// Only a real execution marks the command measured. A learn-time call leaves that flag
			// unchanged.
			if( !learning )
				m_isMeasured = true;

			return true;
		}

		/// <summary>
		/// compute the cylinder center and axis based on all the points measured
		/// </summary>
		/// <param name="learning">True or False</param>
		/// <returns></returns>
		public override bool Compute( bool learning )
		{
			bool goodFlag = true;
			// Nothing is computed without hits. While learn points are still being collected, any
			// hit is accepted without further work.
			if( m_numPointsInBuffer < 1 )
			{
				return false;
			}
			double prehit = m_tip.Radius_Measured;
			if( m_currentLearnPoint >= 0 )
			{
				return true;
			}
			if( m_numPointsInBuffer < 1 )
				return false;
			if( learning )
			{
				// Each learning hit queues the next step. The circle chain and the slot chain end
				// at the cone end step, and the level chain ends at the boss end step.
				switch( (CylinderLearnSteps)m_learningStep )
				{
					case CylinderLearnSteps.CLS_Circle1:
						Learn( (int)CylinderLearnSteps.CLS_Circle2 );
						break;
					case CylinderLearnSteps.CLS_Circle2:
						Learn( (int)CylinderLearnSteps.CLS_Circle3 );
						break;
					case CylinderLearnSteps.CLS_Circle3:
						Learn( (int)CylinderLearnSteps.CLS_Circle4 );
						break;
					case CylinderLearnSteps.CLS_Circle4:
						Learn( (int)CylinderLearnSteps.CLS_ConeLevelsEnd );
						break;
					case CylinderLearnSteps.CLS_ConeSlotWidth:
						Learn( (int)CylinderLearnSteps.CLS_ConeSlotSidePoint1 );
						break;
					case CylinderLearnSteps.CLS_ConeSlotSidePoint1:
						Learn( (int)CylinderLearnSteps.CLS_ConeSlotSidePoint2 );
						break;
					case CylinderLearnSteps.CLS_ConeSlotSidePoint2:
						Learn( (int)CylinderLearnSteps.CLS_ConeLevelsEnd );
						break;
					case CylinderLearnSteps.CLS_ConeLevels:
						Learn( (int)CylinderLearnSteps.CLS_ConeBossLevels );
						break;
					case CylinderLearnSteps.CLS_ConeBossLevels:
						Learn( (int)CylinderLearnSteps.CLS_ConeBossLevels1 );
						break;
					case CylinderLearnSteps.CLS_ConeBossLevels1:
						Learn( (int)CylinderLearnSteps.CLS_ConeBossLevels2 );
						break;
					case CylinderLearnSteps.CLS_ConeBossLevels2:
						Learn( (int)CylinderLearnSteps.CLS_ConeBossLevelsEnd );
						break;
					default:
						break;
				}
				// The end step is queued inside the same call that handled the last probing hit.
				// The fit below therefore runs in that call, and every earlier step returns here.
				if( m_learningStep != (int)CylinderLearnSteps.CLS_ConeLevelsEnd 
					&& m_learningStep != (int)CylinderLearnSteps.CLS_ConeBossLevelsEnd )
				{
					return true;
				}
			}
			
			if( m_status == CommandStatus.Learning )
			{
				// The preview fit is a 2D circle on all buffered points, with its center at the
				// feature origin plane. The probe vector becomes the normal, because this fit
				// gives no axis.
				m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);
				double a,b,c,d ;
				if( NCMath.FitCircle( out a, out b, out c, out d ) != 0 )
				{
					AddError( Utilities.ErrorLevel.Fatal, Utilities.FailureReason.MathError );
					m_status = CommandStatus.Failure;
					return false;
				}




				double[] center = new double[3];
				center[0] = a;
				center[1] = b;
				center[2] = 0.0;
				FeatureToPart( true, center, ref center );
				m_actual.Position = center;
				m_actual.Normal = GetProbeVectorInPartCoordinates();
				// The learn hits are uncomped, so the fitted radius is moved by the tip radius.
				// Example: a fit of 12.5 with a tip of radius 1 gives 13.5 for a bore and 11.5 for
				// a boss.
				if( m_IDOD == Utilities.DiameterType.ID )
				{
					m_actual.Radius = c + prehit;
				}
				else 
				{
					m_actual.Radius = c - prehit;
				}
				CopyLearnedToNominal();
				// In learn-execute mode the learned values feed the nominal, and the execution
				// queue is built straight away. Otherwise the learn result is final.
				if( m_measMode == MeasurementMode.LearnThenMeasure )
				{
					m_status = CommandStatus.Measuring;
					BuildExecutionQueue( true, false );
				}
				else
				{
					m_status = CommandStatus.Done;
				}
			}
			else if( m_status == CommandStatus.Measuring )
			{
				// After execution the full cylinder fit runs. The nominal is overwritten only in
				// learn-execute mode, and a failed fit marks the command failed.
				goodFlag = ComputeGeometry( learning );
				if( goodFlag )
				{
					if( m_measMode == MeasurementMode.LearnThenMeasure )
						CopyLearnedToNominal();
					m_status = CommandStatus.Done;
				}
				else
				{
					m_status = CommandStatus.Failure;
				}
			}
			// Whenever the command ends measured, including right after a preview, each hit's
			// comped point is converted to part coordinates and stored as its UncompedPoint. The
			// result is also logged.
			if( m_status == CommandStatus.Done )
			{
				LogFileOutput.Bugout.WriteFile( LogFileOutput.DebugLevels.Command,
					"----------Output Measured positions of the command {0} --------------", new object[] { DisplayName } );
				m_pointBuffer.getPoints( true, out m_hitPoints );
				int index = 0;
				foreach( MeasuredPoint hit in m_hitPoints )
				{
					double[] partPoint = new double[3];
					FeatureToPart( true, hit.CompedPoint, ref partPoint );
					hit.UncompedPoint = partPoint;
					string text = string.Format( "({0}, {1}, {2})", partPoint[0], partPoint[1], partPoint[2] );
					LogFileOutput.Bugout.WriteFile( LogFileOutput.DebugLevels.Command,
						"Comped {0} - {1}", new object[] { index, text } );
					index++;
				}
				LogFileOutput.Bugout.WriteFile( LogFileOutput.DebugLevels.Command,
					"----------End of Output for the command {0} --------------", new object[] { DisplayName } );
			}
			return goodFlag;
		}
		/// <summary>
		/// build the movement for the bore
		/// </summary>
		/// <param name="suspendAfter"></param>
		/// <param name="finding"></param>
		/// <returns></returns>
		protected bool BuildExecutionQueueBore( bool suspendAfter, bool finding )
		{
			double[] value = new double[3];
			int firstPoint = 0;
			int lastPoint = 0;
			double prehit1 = m_tip.Radius_Measured;
			// Levels are spread evenly from m_levels[0] to m_levels[1]. Example: 0 and 10 over
			// three levels give a spacing of 5. The start is made relative to the nominal
			// position's height, so a nominal at 20 with a first level at 12 gives a feature z of
			// -8.
			double deltaLevel = (m_levels[1]-m_levels[0])/(m_numLevels-1);
			double[] third = m_tip.NormalVector;
			MachineToPart(false, third, ref third);
			double level0 = m_levels[0] - NCMath.dot(3, third, m_nominal.Position);
			for( int level = 0; level < m_numLevels; level++ )
			{
				value[2] = level0 + level * deltaLevel;

				int firstP = 0;
				int lastP = 0;

				MeasureOneLevelBore( value, m_pointsPerLevel, prehit1, level, ref firstP, 
					ref lastP, false, finding, m_featureTransform );
				// Only the first request of level 0 and the last request of the final level are
				// kept. ExecuteQueue then runs the whole range. This needs at least two levels,
				// which BuildExecutionQueue enforces.
				if( level == 0 )
				{
					firstPoint = firstP;
				}
				else if( level == m_numLevels-1 )
				{
					lastPoint = lastP;
				}
			}
			// A requested suspend is queued after all levels and becomes the end of the executed
			// range.
			if( suspendAfter )
			{
				lastPoint = CreateSuspendRequest();
			}
			ExecuteQueue( firstPoint, lastPoint, CommandStatus.Measuring, true );
			return true;
		}

		/// <summary>
		/// build the movement for the boss
		/// </summary>
		/// <param name="suspendAfter"></param>
		/// <param name="finding"></param>
		/// <returns></returns>
		protected bool BuildExecutionQueueBoss( bool suspendAfter, bool finding )
		{
			double[] value = new double[3];
			double[] thirdAxis = new double[3];
			double prehit = m_tip.Radius_Measured;
			// The first boss hit starts out from the feature origin at the nominal radius plus the
			// prehit distance and the tip radius, along the start angle. Example: 10 + 2 + 1 = 13.
			// The value array is passed by ref and carries the position from one level to the
			// next.
			double dist = m_nominal.Radius + m_motion.m_prehit + prehit;
			int firstPoint = 0;
			int lastPoint = 0;
			double a1 = m_sweeps[0];
			double[] vec2D = new double[3];
			ConvertAngleTo2DVector( a1, ref vec2D );
			NCMath.delta( thirdAxis, dist, vec2D, ref value ); 


			double deltaLevel = (m_levels[1]-m_levels[0])/(m_numLevels-1);
			double prehit1 = 0.0;
			double[] third = m_tip.NormalVector;
			MachineToPart(false, third, ref third);
			double level0 = m_levels[0] - NCMath.dot(3, third, m_nominal.Position);
			for( int level = 0; level < m_numLevels; level++ )
			{
				int firstP = 0;
				int lastP = 0;
				thirdAxis[2] = level0 + deltaLevel * level;
				MeasureOneLevelBoss( thirdAxis, m_pointsPerLevel, prehit1,
					level, ref firstP, ref lastP, ref value, finding );
				if( level == 0 )
				{
					firstPoint = firstP;
				}
				else if( level == m_numLevels-1 )
				{
					lastPoint = lastP;
				}
			}
			if( suspendAfter )
			{
				lastPoint = CreateSuspendRequest();
			}
			ExecuteQueue( firstPoint, lastPoint, CommandStatus.Measuring, true );
			return true;
		}


		/// <summary>
		/// put the move and suspend in the executionQueue
		/// </summary>
		/// <param name="suspendAfter"></param>
		/// <param name="finding"></param>
		public override bool BuildExecutionQueue( bool suspendAfter, bool finding )
		{
			if( suspendAfter )
			{
				// Only a suspended run resets the last position. Every run resets the buffer and
				// the measured flag, so no stale hits enter the fit.
				InitializeLastPosition();
			}
			m_isMeasured = false;
			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
			double prehit = m_tip.Radius_Measured;

			// An inside feature whose nominal radius is below 1.2 tip radii is refused without an
			// error. Example: a tip radius of 1 refuses radii under 1.2.
			if( m_nominal.Radius < 1.2 * prehit && m_IDOD == Utilities.DiameterType.ID )
			{
				return false;
			}
			if( m_numLevels < 2 || m_pointsPerLevel < 3 )
			{
				AddError( Utilities.ErrorLevel.Fatal, Utilities.FailureReason.NotEnoughPoints );
				return false;
			}
			// The clearance check is skipped while finding and is otherwise checked against the
			// nominal measure point.
			if( !finding && !ClearanceHeightOkay( false ) )
				return false;

			// The part transform must be current before the feature transform is built at the
			// nominal position, because both queue builders place every target in that feature
			// frame.
			SetPartTransform(); // current location
			BuildFeatureTransform(m_nominal.Position); 
			m_currentLearnPoint = -1;
			if( m_IDOD == Utilities.DiameterType.ID )
			{
				return BuildExecutionQueueBore( suspendAfter, finding );
			}
			else 
			{
				return BuildExecutionQueueBoss( suspendAfter, finding );
			}
		}

		/// <summary>
		/// execute
		/// </summary>
		/// <param name="suspend"></param>
		/// <returns></returns>
		public override bool Execute( bool suspend )
		{
			// Only a suspended execution re-reads the learn offset. The mode is then forced to
			// plain execute, so Compute treats the result as measured and leaves the nominal
			// unchanged.
			if( suspend )
			{
				GetLearnOffset();
			}
			m_measMode = MeasurementMode.MeasureOnly;
			return BuildExecutionQueue( suspend, false );
		}
		/// <summary>
		/// Define by answering the readonly question: Is this a feature command
		/// </summary>
		/// <returns></returns>
		public override bool IsFeature()
		{
			return true;
		}

		/// <summary>
		/// Measured value is usable in X for alignment
		/// </summary>
		/// <returns></returns>
		public override bool MeasuredUsableX()
		{
			// All three axes are reported unusable for alignment. For the same reason XmlOutput
			// skips the X, Y and Z location entries.
			return false;
		}

		/// <summary>
		/// Measured value is usable in Y for alignment
		/// </summary>
		/// <returns></returns>
		public override bool MeasuredUsableY()
		{
			return false;
		}

		/// <summary>
		/// Measured value is usable in Z for alignment
		/// </summary>
		/// <returns></returns>
		public override bool MeasuredUsableZ()
		{
			return false;
		}

		/// <summary>
		/// this flag specifies whether this feature adds a point during 
		/// InputPointMode on a given face.
		/// </summary>
		/// <param name="face">The face being tested</param>
		/// <returns>True or False</returns>
		public override bool DefinesPointInFace( Utilities.MeasurementFace face )
		{
			return false;
		}

		/// <summary>
		/// this flag specifies whether this feature adds a line during 
		/// InputPointMode on a given face.
		/// </summary>
		/// <param name="face">The face being tested</param>
		/// <returns>True or False</returns>
		public override bool DefinesLineInFace( Utilities.MeasurementFace face )
		{
			return false;
		}
		/// <summary>
		/// build the reports
		/// </summary>
		protected override void BuildReportParameters()
		{
			// The report points are read before the base report parameters are built. The X, Y, Z
			// and diameter values are then evaluated against them.
			double[] nrptPoint = this.NominalReportPoint;
			double[] rptPoint = this.ActualReportPoint;
			base.BuildReportParameters ();

			EvaluationStruct estruct = m_report.getX();
			this.EvaluateParameter( ref estruct, nrptPoint[0], rptPoint[0], true );
			estruct = m_report.getY();
			this.EvaluateParameter( ref estruct, nrptPoint[1], rptPoint[1], true );
			estruct = m_report.getZ();
			this.EvaluateParameter( ref estruct, nrptPoint[2], rptPoint[2], true );
			estruct = m_report.getD();
			this.EvaluateParameter( ref estruct, NominalDiameter, ActualDiameter, true );
			int firstAxis = 0;
			int secondAxis = 0;
			int thirdAxis = 0;
			Utilities.AxesUtility.DetermineAxes( Face, out firstAxis, out secondAxis, out thirdAxis ); 

			// The two vector angles go onto the third and first axes found for the face. The
			// second axis stays 0, and the flag passed with each angle is false exactly for the
			// axis that equals the second axis.
			double[] nrptVector = new double[3];
			nrptVector[thirdAxis] = this.NominalVectorAngles[0];
			nrptVector[firstAxis] = this.NominalVectorAngles[1];

			double[] rptVector = new double[3];
			rptVector[thirdAxis] = this.ActualVectorAngles[0];
			rptVector[firstAxis] = this.ActualVectorAngles[1];

			estruct = m_report.getAngleToX();
			// Each actual angle is passed through ConvertReportAngleClose together with its
			// nominal before evaluation, so it is compared in the same angle range.
			rptVector[0] = Utilities.NCConvert.ConvertReportAngleClose(nrptVector[0],
				rptVector[0]);
			EvaluateParameter( ref estruct, nrptVector[0], rptVector[0], 
				secondAxis != 0 );
			estruct = m_report.getAngleToY();
			rptVector[1] = Utilities.NCConvert.ConvertReportAngleClose(nrptVector[1],
				rptVector[1]);
			EvaluateParameter( ref estruct, nrptVector[1], rptVector[1], 
				1 != secondAxis );
			estruct = m_report.getAngleToZ();
			rptVector[2] = Utilities.NCConvert.ConvertReportAngleClose(nrptVector[2],
				rptVector[2]);
			EvaluateParameter( ref estruct, nrptVector[2], rptVector[2], 
				2 != secondAxis );

			EvaluateFormParameter();	
		}
        /// <summary>
        /// make a clone of this command
        /// </summary>
        /// <returns>CommandFeature</returns>
        public override Command Clone()
        {
            // The clone comes from the programs manager with the same type and tip. Its inside or
            // outside setting is then fixed by type: a cone is inside and every other type is
            // outside.
            CommandFeature retVal =
                Core.ProgramsManager.CreateCommand( this.Type, false, false, m_tip ) as CommandFeature;
            // make sure the type is set
            CloneCommand( retVal );
            if( Type == Utilities.CommandType.PCD_Cylinder_Bore )
            {
                retVal.IDOD = Utilities.DiameterType.ID;
            }
            else
            {
                retVal.IDOD = Utilities.DiameterType.OD;
            }
            retVal.PointsToMeasure = PointsToMeasure;
			retVal.NominalDiameter = NominalDiameter;
			retVal.NominalMeasurePoint = NominalMeasurePoint;
			retVal.Levels[0] = Levels[0];
			retVal.Levels[1] = Levels[1];
			retVal.NumberLevels = NumberLevels;
			retVal.NominalNormal = NominalNormal;
            // Measured diameter and position are copied only from an executed command. A clone of
            // an unexecuted one keeps its defaults.
            if( this.IsExecuted )
            {
				retVal.ActualDiameter = ActualDiameter;
				retVal.ActualMeasurePoint = ActualMeasurePoint;
            }
            retVal.CloneReport( m_report );
            CloneCommonProperties( retVal );

            return retVal;
        }
        /// <summary>
        /// command specific information
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlParent"></param>
		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			System.Xml.XmlElement element = null;
			// The common fields are written first, then one element per group. Load reads them
			// back by element and attribute name.
			SaveCommons(xmlDoc, xmlParent);
            element = xmlDoc.CreateElement("Center");
            // add the box
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", this.m_nominal.Position, true, 3);

            element = xmlDoc.CreateElement("Diameter");
            // add the box
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", this.m_nominal.Diameter, true);

            element = xmlDoc.CreateElement("PointsToMeasure");
            // add the box
            xmlParent.AppendChild(element);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "NumberLevels", this.NumberLevels, true);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "PointsPerLevel", this.PointsPerLevel, true);

            element = xmlDoc.CreateElement("LevelHeight");
            // add the box
            xmlParent.AppendChild(element);
            // Levels[0] is written as TopLevel and Levels[1] as BottomLevel. Load reads them back
            // into the same indices, so a round trip keeps the order.
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "TopLevel", this.Levels[0], true);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "BottomLevel", this.Levels[1], true);
			// angles
            element = xmlDoc.CreateElement("Angles");
            // add the circles angles
            xmlParent.AppendChild(element);
            Save2DAngle(xmlDoc, element, "StartAngle", this.Sweeps[0]);
            Save2DAngle(xmlDoc, element, "EndAngle", this.Sweeps[1]);
       
            // output reporting information
			if( ProgramsManager.FileVersion > 0 )
			{
				element = xmlDoc.CreateElement( "Report" );
				// add the box
				xmlParent.AppendChild( element );
				// axis settings
				System.Xml.XmlElement axis = xmlDoc.CreateElement("X");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportX, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getX().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getX().m_minusTol, true );
				axis = xmlDoc.CreateElement("Y");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportY, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getY().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getY().m_minusTol, true );
				axis = xmlDoc.CreateElement("Z");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportZ, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getZ().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getZ().m_minusTol, true );
				axis = xmlDoc.CreateElement("D");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportD, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getD().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getD().m_minusTol, true );
				axis = xmlDoc.CreateElement("Form");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportFORM, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getForm().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getForm().m_minusTol, true );
				axis = xmlDoc.CreateElement("ISOSettings");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute(xmlDoc, axis, "useISO", m_report.useISOLimitsandFits , true );
				Utilities.XMLUtilities.AddAttribute(xmlDoc, axis, "ISOClass", m_report.isoClass.ToString() , true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, axis, "ISOGrade", m_report.isoGrade.ToString() , true);
				axis = xmlDoc.CreateElement("AngleToX");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportAngleToX, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getAngleToX().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getAngleToX().m_minusTol, true );
				axis = xmlDoc.CreateElement("AngleToY");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportAngleToY, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getAngleToY().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getAngleToY().m_minusTol, true );
				axis = xmlDoc.CreateElement("AngleToZ");
				// add the box
				element.AppendChild( axis );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "Enabled", m_report.ReportAxis.ReportAngleToZ, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "plusTol", m_report.getAngleToZ().m_plusTol, true );
				Utilities.XMLUtilities.AddAttribute( xmlDoc, axis, "minTol", m_report.getAngleToZ().m_minusTol, true );
			}

			if (Type == CommandType.PCD_Cylinder_Bore && ProgramsManager.FileVersion>8)// add the cone search distance
			{
				element = xmlDoc.CreateElement("Search");
				// add the box
				xmlParent.AppendChild(element);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Distance", m_searchDistance , true);
			}

		}
        /// <summary>
        /// command specific information
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlParent"></param>
		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
            double val = 0.0;
            System.Xml.XmlElement element = null;
			LoadCommons(xmlDoc, xmlParent);
            double[] pos = new double[3];
            // Each value is set only when its element is found. Anything missing keeps its current
            // value, such as the defaults from the constructor.
            if( Utilities.XMLUtilities.GetElementValue( xmlDoc, xmlParent, "Center", "Nominal", ref pos ) )
            {
                this.m_nominal.Position = pos;
            }
            if( Utilities.XMLUtilities.GetElementValue( xmlDoc, xmlParent, "Diameter", "Nominal", out val ) )
            {
                this.m_nominal.Diameter = val;
            }
            int ival = 0;
            if( Utilities.XMLUtilities.GetElementValue( xmlDoc, xmlParent, "PointsToMeasure", "NumberLevels", out ival ) )
            {
				NumberLevels = ival;
            }

            if( Utilities.XMLUtilities.GetElementValue( xmlDoc, xmlParent, "PointsToMeasure", "PointsPerLevel", out ival ) )
            {
				PointsPerLevel = ival;
            }
            if( Utilities.XMLUtilities.GetElementValue( xmlDoc, xmlParent, "LevelHeight", "TopLevel", out val ) )
            {
				Levels[0] = val;
            }

            if( Utilities.XMLUtilities.GetElementValue( xmlDoc, xmlParent, "LevelHeight", "BottomLevel", out val ) )
            {
                Levels[1] = val;
            }
			// angles
            double[] angles = new double[2];
            element = Utilities.XMLUtilities.GetElement( xmlDoc, xmlParent, "Angles" );
            // load the circle angles
            Load2DAngle(xmlDoc, element, "StartAngle", ref angles[0]);
            Load2DAngle(xmlDoc, element, "EndAngle", ref angles[1]);
			// A start and end angle less than 2.5 degrees apart are stored as a full circle.
			// Example: 10 and 11 become 10 and 370, which Learn then treats as four points 90
			// degrees apart.
			if( Math.Abs(angles[1] - angles[0]) < 2.5 )
			{
				angles[1] = angles[0] + 360.0;
			}
			Sweeps = angles;

            LoadReportParameters( xmlDoc, xmlParent );
			if (Type == CommandType.PCD_Cylinder_Bore && ProgramsManager.LoadedFileVersion>8)
			{
				element = Utilities.XMLUtilities.GetElement(xmlDoc, xmlParent, "Search");
				// The search distance is read only for a cone saved with a file version above 8.
				// Older files keep the global value set in the constructor.
				Utilities.XMLUtilities.GetAttribute(xmlDoc, element, "Distance", out m_searchDistance);
			}

		}
        /// <summary>
        /// feature info (prompt output)
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlNode"></param>
        public override void XmlOutput(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlNode)
        {
            // Positions and diameters are written in inch units, and the unitless normal is
            // written as is. Because all three alignment checks return false, the X, Y and Z
            // blocks are never written.
            System.Xml.XmlElement xmllEle = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", Utilities.PCDObjectTypes.OT_CYLINDER);
            Utilities.XMLUtilities.AddProperty(xmlDoc, xmllEle, "ID", this.DisplayName);
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmllEle, "TheoCentroid", GlobalUtility.ArrayToInchUnit(this.m_nominal.Position));
            Utilities.XMLUtilities.CreateElementIJK(xmlDoc, xmllEle, "TheoVector", this.m_nominal.Normal);
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmllEle, "MeasCentroid", GlobalUtility.ArrayToInchUnit(this.m_actual.Position));
            //yes have data X
            if( this.MeasuredUsableX())
            {
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.OT_LOCATION_X,
                    "X", this.DisplayName,
                    GlobalUtility.ToInchUnit(this.m_nominal.Position[0]),
                    GlobalUtility.ToInchUnit(this.m_actual.Position[0]),
                    this.m_report.getX().m_plusTol,
                    this.m_report.getX().m_minusTol,
                    this.DisplayName);
            }
            //yes have data Y
            if( this.MeasuredUsableY())
            {
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.OT_LOCATION_Y,
                    "Y", this.DisplayName,
                    GlobalUtility.ToInchUnit(this.m_nominal.Position[1]),
                    GlobalUtility.ToInchUnit(this.m_actual.Position[1]),
                    this.m_report.getY().m_plusTol,
                    this.m_report.getY().m_minusTol,
                    this.DisplayName);
            }
            //yes have data Z
            if( this.MeasuredUsableZ())
            {
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.OT_LOCATION_Z,
                    "Z", this.DisplayName,
                    GlobalUtility.ToInchUnit(this.m_nominal.Position[2]),
                    GlobalUtility.ToInchUnit(this.m_actual.Position[2]),
                    this.m_report.getZ().m_plusTol,
                    this.m_report.getZ().m_minusTol,
                    this.DisplayName);
            }
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.OT_LOCATION_D,
                "D", this.DisplayName,
                GlobalUtility.ToInchUnit(this.m_nominal.Diameter),
                GlobalUtility.ToInchUnit(this.m_actual.Diameter),
                this.m_report.getD().m_plusTol,
                this.m_report.getD().m_minusTol,
                this.DisplayName);

            // Cylindricity is written with a nominal of 0 and the form error of the last fit as
            // the actual.
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.OT_LOCATION_CYLINDERICITY,
                    "Cylindricity", this.DisplayName,
                    0.0,
                    GlobalUtility.ToInchUnit(this.FormError),
                    this.m_report.getForm().m_plusTol,
                    this.m_report.getForm().m_minusTol,
                    this.DisplayName);

        }

		/// <summary>
		/// 2-D angle of the nominal normal
		/// </summary>
		public override double Nominal2DDirectionAngle
		{
			get
			{
				return Convert2DVectorToAngle(this.m_nominal.Normal);
			}
		}
		/// <summary>
		/// 2-D angle of the actual normal
		/// </summary>
		public override double Actual2DDirectionAngle
		{
			get
			{
				double nominAng = Convert2DVectorToAngle(this.m_nominal.Normal);
				double actuAng = Convert2DVectorToAngle(this.m_actual.Normal);
				// The actual angle is shifted by 360 degrees to stay within 180 of the nominal.
				// Example: a nominal of 170 and an actual of -175 differ by -345, so the actual
				// becomes 185.
				if( actuAng - nominAng > 180.0)
				{
					actuAng -= 360.0;
				}
				else if( actuAng - nominAng < -180.0)
				{
					actuAng += 360.0;
				}
				return actuAng;
			}
		}
		/// <summary>
		/// 2-D Vector of the actual normal
		/// </summary>
		public override double[] Actual2DVector
		{
			get
			{
				return m_actual.Normal;
			}
		}
		/// <summary>
		/// 2-D Vector of the nominal normal
		/// </summary>
		public override double[] Nominal2DVector
		{
			get
			{
				return m_nominal.Normal;
			}
		}
		/// <summary>
		/// nominal direction
		/// </summary>
		public override double[] NominalDirection
		{
			get
			{
				return m_nominal.Normal;
			}
			set
			{
				m_nominal.Normal = value;
			}
		}
		/// <summary>
		/// the actual direction
		/// </summary>
		public override double[] ActualDirection
		{
			get
			{
				return m_actual.Normal;
			}
			set
			{
				m_actual.Normal = value;
			}
		}

        public override bool NeedReported()
        {
            // This command is always reported.
            return true;
        }
    }
}
