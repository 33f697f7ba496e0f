/*
 * Measures a cone feature with a touch probe, as an inside cone (a bore) or an outside cone (a
 * boss), from teaching through execution. Teaching first records two or three positions through
 * StartLearn and LearnMeasure. Learn then queues one probing step at a time, and Compute starts
 * each next step until the last one, when ComputeGeometry fits the cone and stores it as nominal.
 * Execution builds a level-by-level probing queue in the feature frame around the nominal apex,
 * angle and level heights, guarded by the clearance-height check. The levels, sweeps and point
 * buffer are state shared by these stages, and Save, Load, Clone and the report methods carry the
 * same values out.
 */
namespace NCLiteCore.Commands
{
	using System;
	using System.Xml;
	using NCLiteCore.Features;
	using NCLiteCore.MathRoutines;
	using NCLiteCore.ExecuteManager;
	using Utilities;


	/// <summary>Summary description for CommandCone.
	///
	///
	///
	///     The learning sequence is bottom to top.
	///
	///
	///
	///
	///
	///                            step #  outside meas    inside meas
	///
	///                                                    (l=7)
	///
	///                              ..4..                 2..1
	///                             3    5                 /    \
	///                            2      6 ------14      4      \
	///       .2.      .7.          1 ------13           3        3
	///      4   5    6   8         (l=13)====12         2 ======5=(l=10)
	///     3     6  5     9       /          \          5        4
	///      3   7   4   10       =11==========(l=16)    6        1
	///       .1.      .11.       /              \        7        .2.
	///
	///       bottom    top
	///
	/// </summary>
	public class CommandCone : CommandFeature
	{
		// The default CTOR
		public CommandCone(
			ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager,
			int commandID,
			Utilities.CommandType ctype,
			TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			// The category and created type are always Cone, while ctype picks the inside or
			// outside learning set-up below; nominal and actual start as empty cone features.
			m_categoryType = Utilities.CommandType.PCD_Cone;
			m_createdType = Utilities.CommandType.PCD_Cone;
			m_nominal = new FeatureCone();
			m_actual = new FeatureCone();
			m_commandType = ctype;
			m_formErrorName = GlobalResource.StringRes.FORM_ConeForm;

			// members specific to the cone command:
			m_numPointsToMeasure = 8;
			// Eight points make two levels of four. TestParameters needs at least three points per
			// level and two levels, and BuildExecutionQueue rejects fewer than six points to
			// measure.
			m_pointsPerLevel = 4;
			m_numLevels = 2;

			//learning
			m_currentLearnPoint = -1;
			// A learn point of -1 means no taught position is pending; Compute returns early while
			// it is 0 or more.
			m_totalLearnPoints = 0;


			// Inside cones teach two positions, bottom center then top center. Outside cones teach
			// three: a bottom-level point, a top-level point and a point on the top center, used
			// as the boss point.
			if (m_commandType == Utilities.CommandType.PCD_Cone_Inside) {
				//cone inside
				m_learningMessages = new string[2];
				m_learnPointType = new Utilities.LearnPointType[2];
				m_learningMessages[0] = GlobalResource.StringRes.MSG_CONE_INSIDE_POSITION_BOTTOM;
				m_learningMessages[1] = GlobalResource.StringRes.MSG_CONE_INSIDE_POSITION_TOP;
				m_learnPointType[0] = Utilities.LearnPointType.Read;
				m_learnPointType[1] = Utilities.LearnPointType.Read;
				// Only inside cones use a search distance; it starts at the global default and
				// Load overwrites it for newer files.
				m_searchDistance = Core.GlobalManager.SearchDistance;
			}
			else
			{
				//cone outside
				m_learningMessages = new string[3];
				m_learnPointType = new Utilities.LearnPointType[3];
				// With manual points the two level points are nominal learns and only the
				// top-center point is a position learn; otherwise all three are position learns.
				if (Core.ManualPoints()) {
					m_learningMessages[0] = GlobalResource.StringRes.MSG_CONE_OUTSIDE_MEASURE_BOTTOM_LEVEL;
					m_learningMessages[1] = GlobalResource.StringRes.MSG_CONE_OUTSIDE_MEASURE_TOP_LEVEL;
					m_learningMessages[2] = GlobalResource.StringRes.MSG_CONE_OUTSIDE_MEASURE_TOP_CENTER;
					m_learnPointType[0] = Utilities.LearnPointType.NominalLearn;
					m_learnPointType[1] = Utilities.LearnPointType.NominalLearn;
					m_learnPointType[2] = Utilities.LearnPointType.Read;
				} else {
					m_learningMessages[0] = GlobalResource.StringRes.MSG_CONE_OUTSIDE_POSITION_BOTTOM_LEVEL;
					m_learningMessages[1] = GlobalResource.StringRes.MSG_CONE_OUTSIDE_POSITION_TOP_LEVEL;
					m_learningMessages[2] = GlobalResource.StringRes.MSG_CONE_OUTSIDE_MEASURE_TOP_CENTER;
					m_learnPointType[0] = Utilities.LearnPointType.Read;
					m_learnPointType[1] = Utilities.LearnPointType.Read;
					m_learnPointType[2] = Utilities.LearnPointType.Read;
				}
			}
		}

		/// <summary>
		/// Radius of the inside-cone learn circles, set to the search distance in LearnMeasure.
		/// </summary>
		private double m_learnRadius;
		/// <summary>
		/// Outside-cone learn radii: the horizontal distance from the boss point to each level
		/// point plus the tip radius, plus twice the prehit when points are manual.
		/// </summary>
		private double m_learnRadiusTop;
		private double m_learnRadiusBottom;

		/// <summary>
		/// Taught bottom and top centers; for an outside cone LearnMeasure overwrites their XY with
		/// the boss point so both learn circles share one vertical axis.
		/// </summary>
		private double[] m_learnCenterTop = new double[3];
		private double[] m_learnCenterBottom = new double[3];
		/// <summary>
		/// Point taught on the top of an outside cone; its height is the retract height between
		/// outside learn probes and the height the learning clearance check uses.
		/// </summary>
		private double[] m_bossTop = new double[3];

		/// <summary>
		/// Starts teaching. The feature transform is built with a zero origin, the learn counters
		/// are set for two (inside) or three (outside) taught points, and a manual outside cone
		/// runs one manual measure request at once. TriggerUI then refreshes the prompts; the
		/// method always returns true.
		/// </summary>
		public override bool StartLearn()
		{
			double[] destPosition = new double[3];
			GetLearnOffset();
			CommonStartLearn();
			BuildFeatureTransform(destPosition);

			if (m_commandType == Utilities.CommandType.PCD_Cone_Inside) {
				m_currentLearnPoint = 0;
				m_totalLearnPoints = 2;
			} else {
				m_currentLearnPoint = 0;
				m_totalLearnPoints = 3;

				//manually measure
				if (m_manualPoints == true) {
					//move to 2d point in the inner center of the cone bottom,measure 1 point
					int measID = CreateManualMeasureRequest(false);
					m_executeManager.Execute(measID, measID);
				}
			}

			TriggerUI();

			return true;
		}

		/// <summary>
		/// Reads the taught positions from the point buffer and starts the automatic learn
		/// sequence, Learn(1) for inside and Learn(11) for outside. The counters are reset first so
		/// Compute stops treating later points as taught positions. It returns false without
		/// queuing moves if the clearance-height check fails, and that check also marks the command
		/// as an error.
		/// </summary>
		public override bool LearnMeasure()
		{
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;

			//get the geometric cone center position.
			m_pointBuffer.GetUncompedPoint(0, ref m_learnCenterBottom);
			m_pointBuffer.GetUncompedPoint(1, ref m_learnCenterTop);

			//the cone's bottom position and the top position,the cone center is on the top.
			m_levels[0] = m_learnCenterBottom[2];
			// These are the raw heights of the taught bottom and top; ComputeGeometry replaces
			// them with axial distances from the apex once the learn sequence ends.
			m_levels[1] = m_learnCenterTop[2];

			if (m_commandType == Utilities.CommandType.PCD_Cone_Inside) {
				// Inside learn probes start at each taught center and move outward by this
				// distance, so the search distance must reach the wall.
				m_learnRadius = m_searchDistance;
				//Real Time Clearance Plane Check.
				if (ClearanceHeightOkay(true) == false) {
					return false;
				}
				//set the cone bottom level as the RCP position.
				SetLearnClearancePlane();

				//learn the make sequence.
				Learn(1);
			} else {
				// Index 2 holds the boss point, taught third.
				m_pointBuffer.GetUncompedPoint(2, ref m_bossTop);

				//Real Time Clearance Plane Check.
				if (ClearanceHeightOkay(true) == false) {
					return false;
				}

				// This is the horizontal reach from the boss point's vertical line to each level
				// point. For example, a boss at (0,0) and a bottom point at (12,5) give 13 before
				// the tip radius is added.
				m_learnRadiusBottom = NCMath.PointPointDistance2D(2, m_bossTop, m_learnCenterBottom);
				m_learnRadiusTop = NCMath.PointPointDistance2D(2, m_bossTop, m_learnCenterTop);
				//get the circle's geometric center on the top.
				m_learnCenterBottom[0] = m_bossTop[0];
				m_learnCenterBottom[1] = m_bossTop[1];
				m_learnCenterTop[0] = m_bossTop[0];
				m_learnCenterTop[1] = m_bossTop[1];
				//get the circle's radius by the boss point.
				if (Core.ManualPoints()) {
					// Manual points add twice the prehit, so the learn probes start that much
					// farther out from the wall.
					double prehit = m_motion.m_prehit * 2.0;
					m_learnRadiusBottom += m_tip.Radius_Measured + prehit;
					m_learnRadiusTop += m_tip.Radius_Measured + prehit;
				} else {
					m_learnRadiusBottom += m_tip.Radius_Measured;
					m_learnRadiusTop += m_tip.Radius_Measured;
				}

				//set the cone bottom level as the RCP position.
				SetLearnClearancePlane();

				//learn the make sequence for the outside cone.
				Learn(11);
			}

			TriggerUI();

			return true;
		}

		/// <summary>
		/// Checks the set-up in a fixed order and returns the first failure found; the prehit and
		/// clearance-plane tests run last and their result is returned as is. In learn mode this
		/// method also rewrites m_levels from the taught points.
		/// </summary>
		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
			if (m_pointsPerLevel < 3 || m_numLevels < 2) {
				return CommandTestFailure.NotEnoughPoints;
			}
			if (m_commandType == Utilities.CommandType.PCD_Cone_Inside && m_searchDistance <= 0.0) {
				return CommandTestFailure.BadSearchDistance;
			}
			if (SweepAnglesOkay() == false) {
				return CommandTestFailure.BadSweepAngles;
			}
			if (stage == CommandTestStage.InLearnMode) {
				//the measure point by the cone cannot be too close.
				double[] p1 = new double[3];
				double[] p2 = new double[3];
				double[] p3 = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref p1);
				m_pointBuffer.GetUncompedPoint(1, ref p2);
				// The taught points are mapped back out of the current feature frame and into a
				// temporary frame built from machine coordinates, so the two level heights are
				// compared along that frame's Z.
				m_transform.aaback(true, p1, ref p1);
				m_transform.aaback(true, p2, ref p2);
				Transform tempTransform = new Transform();
				double[] tempDest = new double[3];
				BuildTmpFeatureTransformBasedMachineCoords(tempDest, ref tempTransform);
				tempTransform.aaforw(true, p1, ref p1);
				tempTransform.aaforw(true, p2, ref p2);
				m_levels[0] = p1[2];
				m_levels[1] = p2[2];
				// The top must lie at least 0.5 above the bottom in that frame; a top below the
				// bottom also fails here.
				if (m_levels[1] - m_levels[0] < 0.5) {
					return CommandTestFailure.MeasureTooClose;
				}
				if (m_commandType == Utilities.CommandType.PCD_Cone_Inside) {
					// For an inside cone the horizontal offset between the two taught centers is
					// compared with a quarter of the search distance; for example, a search
					// distance of 4 gives a limit of 1.0.
					if (NCMath.PointPointDistance2D(2, p1, p2) > m_searchDistance * 0.25) {
						return CommandTestFailure.ConeTooClose;
					}
				} else {
					m_pointBuffer.GetUncompedPoint(2, ref p3);
					// For an outside cone the boss point must be at least 0.1 horizontally from
					// each level point, otherwise the learn radius computed in LearnMeasure would
					// be close to the bare tip radius.
					if (NCMath.PointPointDistance2D(2, p1, p3) < 0.1) {
						return CommandTestFailure.CircleTooClose;
					}
					if (NCMath.PointPointDistance2D(2, p2, p3) < 0.1) {
						return CommandTestFailure.CircleTooClose;
					}
				}
			} else {
				// Outside learn mode, the stored levels must still be at least 0.5 apart in either
				// order.
				if (System.Math.Abs(m_levels[1] - m_levels[0]) < 0.5) {
					return CommandTestFailure.MeasureLevelsTogether;
				}
			}
			if (stage == CommandTestStage.InFeatureEditDlg || stage == CommandTestStage.InExecuteMode) {
				// The nominal angle must lie strictly between 0 and 90 degrees, because the
				// execution paths take its tangent and cosine to place every probe.
				if (m_nominal.Angle <= 0.0 || m_nominal.Angle >= 90.0) {
					return CommandTestFailure.BadHalfAngle;
				}
			}

			CommandTestFailure ret = TestPrehit();
			if (ret != CommandTestFailure.OK) {
				return ret;
			}

			ret = TestClearancePlane(stage);
			return ret;
		}

		//Return the safe height which will clear the part by the cone command.
		public override double GetSafeHeight()
		{
			double[] direction = m_tip.NormalVector;
			MachineToPart(false, direction, ref direction);

			double ret = 0.0;
			if (m_IDOD == Utilities.DiameterType.ID) {
				ret = NCMath.dot(3, direction, NominalMeasurePoint);
				ret += (m_levels[1] - m_levels[0]);
			} else {
				double[] measPoint = new double[3];
				NCMath.delta(NominalMeasurePoint, m_levels[1], NominalNormal, ref measPoint);
				ret = NCMath.dot(3, direction, measPoint);
			}
			return ret + m_tip.Diameter_Measured + m_motion.m_prehit;
		}

		/// <summary>
		/// Uses the same height rule as GetSafeHeight, but while learning it takes taught data (the
		/// bottom-center height for inside, the boss-point height for outside) instead of nominal
		/// values. If the result is above the program clearance plane, the command is set to Error
		/// with a severe ClearanceHeightViolation and false is returned; a height equal to the
		/// plane passes.
		/// </summary>
		public override Boolean ClearanceHeightOkay(Boolean learning)
		{
			double[] tipV = m_tip.NormalVector;
			MachineToPart(false, tipV, ref tipV);
			double m_checkHeight = 0.0;
			if (m_IDOD == Utilities.DiameterType.ID) {
				if (learning) {
					m_checkHeight = m_learnCenterBottom[2];
				} else {
					m_checkHeight = NCMath.dot(3, tipV, NominalMeasurePoint);
				}
				m_checkHeight += (m_levels[1] - m_levels[0]);
			} else {
				if (learning) {
					m_checkHeight = m_bossTop[2];
				} else {
					double[] measPoint = new double[3];
					NCMath.delta(NominalMeasurePoint, m_levels[1], NominalNormal, ref measPoint);
					m_checkHeight = NCMath.dot(3, tipV, measPoint);
				}
			}
			// The margin of one tip diameter plus one prehit is the same one GetSafeHeight adds.
			m_checkHeight += m_tip.Diameter_Measured + m_motion.m_prehit;
			FeaturePlane plane = new FeaturePlane();
			Core.ProgramsManager.ClearancePlaneForCommand(this, ref plane);
			if (m_checkHeight > plane.Height) {
				//Failure
				m_status = CommandStatus.Failure;
				AddError(ErrorLevel.Fatal, FailureReason.BadClearanceHeight);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Takes the program clearance plane for this command. When that plane is not in use, it
		/// sets a local height along the tip normal vector from taught data: the top center plus
		/// three prehits for inside, or the boss point plus one prehit for outside. The command's
		/// clearance plane is always switched on afterwards.
		/// </summary>
		public override void SetLearnClearancePlane()
		{
			Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
			if (m_clearancePlane.ClearancePlaneUse == false) {
				double[] tipV = m_tip.NormalVector;
				if (m_IDOD == Utilities.DiameterType.ID) {
					m_clearancePlane.Height = NCMath.dot(3, tipV, m_learnCenterTop) +
						3.0f * m_motion.m_prehit;
				} else {
					m_clearancePlane.Height = NCMath.dot(3, tipV, m_bossTop) +
						m_motion.m_prehit;
				}
			}
			m_useClearancePlane = true;
		}

		/// <summary>
		/// Queues one teaching probe for the given step and hands it to the execute manager;
		/// Compute starts the next step when that probe's point arrives. Steps 1 to 8 teach an
		/// inside cone, probing outward from the taught centers, and steps 11 to 18 teach an
		/// outside cone, probing inward from outside. Each level gets four points, and the top
		/// level runs in reverse angle order. The method returns false only for an inside cone with
		/// a local clearance plane and a partial sweep.
		/// </summary>
		public override bool Learn(int step)
		{
			m_learningStep = step;
			m_status = Utilities.CommandStatus.Learning;

			double[] arrTarget = new double[3];
			double[] xyTip = new double[3];
			double[] partnorm = new double[3];
			double radius = m_tip.Radius_Measured;
			int execID = 0;
			int suspendID = 0;
			int meastag = 0;

			double start = m_sweeps[0];
			double end = m_sweeps[1];
			double iripple = 0.0; // angle between learn points on one level.
			int learnPointsPerLevel = 4;
			// A zero or 360-degree sweep spaces the four learn points 90 degrees apart, so a start
			// of 0 gives 0, 90, 180 and 270. A partial sweep is split into three gaps, so 0 to 90
			// gives 0, 30, 60 and 90.
			if (System.Math.Abs(end - start) < 0.001 || System.Math.Abs(System.Math.Abs(end - start) - 360.0) < 0.001) {
				iripple = 360.0 / learnPointsPerLevel;
				end = start + (learnPointsPerLevel - 1) * iripple;
			} else {
				iripple = (end - start) / (learnPointsPerLevel - 1);
				// An inside cone with a local clearance plane can only be taught over a full
				// circle.
				if (m_commandType == Utilities.CommandType.PCD_Cone_Inside && m_localClearancePlane) {
					m_status = Utilities.CommandStatus.Failure;
					AddError(ErrorLevel.Fatal, FailureReason.LocalClearancePlanePartialSweep);
					return false;
				}
			}

			switch (step) {
				case 1: // center bottom
					// The first step empties the buffer of the taught positions, so the fit later
					// sees only the learn probes.
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();

					// Each inside probe runs from the level center out toward a point at the learn
					// radius on that angle, at the center's height.
					arrTarget[0] = m_learnCenterBottom[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterBottom[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterBottom, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 2:
					start += iripple;
					arrTarget[0] = m_learnCenterBottom[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterBottom[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterBottom, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 3:
					start += 2.0 * iripple;
					arrTarget[0] = m_learnCenterBottom[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterBottom[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterBottom, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 4:
					start += 3.0 * iripple;
					arrTarget[0] = m_learnCenterBottom[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterBottom[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterBottom, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 5:
					start += 3.0 * iripple; // top level runs back in reverse order
					arrTarget[0] = m_learnCenterTop[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterTop[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterTop[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterTop, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 6:
					start += 2.0 * iripple;
					arrTarget[0] = m_learnCenterTop[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterTop[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterTop[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterTop, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 7:
					start += iripple;
					arrTarget[0] = m_learnCenterTop[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterTop[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterTop[2];
					meastag = CreatePrehitMeasureRequest(m_learnCenterTop, arrTarget, false, "", "");
					m_executeManager.Execute(meastag, meastag);
					break;

				case 8:
					// Step 8 reuses the start angle on the top level. In Learn mode a suspend
					// request ends the queue so teaching pauses; otherwise the probe itself is the
					// last request.
					arrTarget[0] = m_learnCenterTop[0] + m_learnRadius * NCMath.DCos(start);
					arrTarget[1] = m_learnCenterTop[1] + m_learnRadius * NCMath.DSin(start);
					arrTarget[2] = m_learnCenterTop[2];
					execID = CreatePrehitMeasureRequest(m_learnCenterTop, arrTarget, false, "", "");
					if (m_measMode == Utilities.MeasurementMode.LearnOnly) {
						suspendID = CreateSuspendRequest();
					} else {
						suspendID = execID;
					}
					m_executeManager.Execute(execID, suspendID);
					break;
				//End Of Learn Cone Inside.

				case 11:	// center bottom
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();

					// Each outside step first lifts the tip straight up to the boss-point height
					// at its current XY, then moves out from the boss point by the level's learn
					// radius along the step's angle.
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					NCMath.vcopy(3, m_bossTop, ref xyTip);
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(xyTip, m_learnRadiusBottom, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to measure prehit start

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterBottom[2];
					// The probe runs from that outside point, at the level height, in toward the
					// bottom center.
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterBottom, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				case 12:
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					start += iripple;
					ConvertAngleTo2DVector(start, ref partnorm);
					// From this step on, the offset is taken directly from the boss point, which
					// equals the copied value used in step 11.
					NCMath.delta(m_bossTop, m_learnRadiusBottom, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to measure prehit start

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterBottom, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				case 13:
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					start += 2.0 * iripple;
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(m_bossTop, m_learnRadiusBottom, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to measure prehit start

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterBottom, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				case 14:
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					start += 3.0 * iripple;
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(m_bossTop, m_learnRadiusBottom, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to measure prehit start

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterBottom[2];
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterBottom, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				// Steps 15 to 18 use the top learn radius and walk the angles back. For example,
				// with a start of 0 and 90-degree spacing they probe at 270, 180, 90 and 0.
				case 15:// center of the top measurement point
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point

					NCMath.vcopy(3, m_bossTop, ref xyTip);
					start += 3.0 * iripple;
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(xyTip, m_learnRadiusTop, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to prehit point

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterTop[2];
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterTop, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				case 16:
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					start += 2.0 * iripple;
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(m_bossTop, m_learnRadiusTop, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to prehit point

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterTop[2];
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterTop, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				case 17:
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					start += iripple;
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(m_bossTop, m_learnRadiusTop, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to prehit point

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterTop[2];
					meastag = CreatePrehitMeasureRequest(arrTarget, m_learnCenterTop, false, "", "");
					//We don't care about this call, we only care about it BEFORE the later confirmation command.
					m_executeManager.Execute(execID, meastag);
					break;

				case 18:
					GetCurrentTipCenterPosition(ref xyTip);
					xyTip[2] = m_bossTop[2];
					execID = CreateMoveRequest(xyTip, "", "");//move to boss point
					ConvertAngleTo2DVector(start, ref partnorm);
					NCMath.delta(m_bossTop, m_learnRadiusTop, partnorm, ref xyTip);
					CreateMoveRequest(xyTip, "", "");//move to prehit point

					arrTarget[0] = xyTip[0];
					arrTarget[1] = xyTip[1];
					arrTarget[2] = m_learnCenterTop[2];
					CreatePrehitMeasureRequest(arrTarget, m_learnCenterTop, false, "", "");

					// After the last probe, the tip returns to the prehit start and then rises to
					// the boss height, so teaching ends above the cone. That rise ends the queue
					// unless a suspend replaces it in Learn mode.
					CreateMoveRequest(arrTarget, "", "");//move back

					//generate a move request command,back to the boss point.
					arrTarget[2] = m_bossTop[2];
					suspendID = CreateMoveRequest(arrTarget, "", "");
					if (m_measMode == Utilities.MeasurementMode.LearnOnly) {
						suspendID = CreateSuspendRequest();
					}
					m_executeManager.Execute(execID, suspendID);
					break;
				//End of learn cone outside.

			}
			return true;
		}//end of learn()

		// for actual points the direction vector is computed in compute and compensation is applied
		// Note that in cone cmd this is needed so that measured points are properly compensated to compute
		// a cone.
		public override void CopyLearnedToNominal()
		{
			// The nominal apex, angle and normal become the snapped fitted actuals, so
			// ComputeGeometry must have filled m_actual before this runs.
			m_nominal.Position = getSnapValue(m_actual.Position);
			m_nominal.Angle = getSnapAngleValue(m_actual.Angle);
			m_nominal.Normal = getSnapVectorValue(m_actual.Normal);
		}

		/// <summary>
		/// Fits the cone in three passes. Circles through points at the start and end of the buffer
		/// give a first apex, axis sign and angle; a cone fit on the raw points refines them; and a
		/// second cone fit after probe compensation gives the result. The apex and axis are then
		/// converted into the part frame and stored as actual, together with the form error. It
		/// returns false if any fit fails, or if the two circles have nearly equal radii or
		/// heights.
		/// </summary>
		public override bool ComputeGeometry(bool learning)
		{
			double theta;
			double[] p = { 0, 0, 0 };
			double[] n = { 0, 0, 0 };
			n[0] = n[1] = 0.0; n[2] = 1.0;

			double[] l1c = new double[3], l2c = new double[3];
			double r;

			// first part, centers
			m_pointBuffer.GetUncompedPoint(0, ref l1c);
			// The Z of the first and last buffered points is taken as the height of each circle,
			// since FitCircle fills only X and Y.
			m_pointBuffer.GetUncompedPoint(m_numPointsInBuffer - 1, ref l2c);
			if (m_pointBuffer.PartialTransferBuffer2D(false, 0, 1, 2, 0, 2) == false)
				return false;

			double r2, datar;
			if (NCMath.FitCircle(out l1c[0], out l1c[1], out r, out datar) != 0) {
				AddError(ErrorLevel.Fatal, FailureReason.MathError);
				return false;
			}
			if (m_pointBuffer.PartialTransferBuffer2D(false, 0, 1, 2, m_numPointsInBuffer - 3, m_numPointsInBuffer - 1) == false)
				return false;

			if (NCMath.FitCircle(out l2c[0], out l2c[1], out r2, out datar) != 0) {
				AddError(ErrorLevel.Fatal, FailureReason.MathError);
				return false;
			}

			// Equal radii would divide by zero in the apex formula below, and equal heights leave
			// no slope to derive an angle from.
			if (System.Math.Abs(r - r2) < 0.0001)
				return false;
			if (System.Math.Abs(l1c[2] - l2c[2]) < 0.01)
				return false;

			p[0] = l1c[0];
			p[1] = l1c[1];
			// This is the apex height, where the line through the two circles reaches radius zero.
			// For example, r = 10 at z = 0 and r2 = 5 at z = 10 give (5·0 − 10·10)/(5 − 10) = 20.
			p[2] = (r2 * l1c[2] - r * l2c[2]) / (r2 - r);
			// compute
			double ntemp = (r2 - r) / (l2c[2] - l1c[2]);
			if (ntemp < 0.0) {
				ntemp = -ntemp;
				n[2] = -n[2];
			}
			theta = NCMath.DAtan(ntemp);

			// now dump the raw points and re pull them in for cone compensattion
			m_pointBuffer.TransferBuffer3D(false);
			if (NCMath.FitCone(ref p, ref n, ref theta, out datar) != 0) {
				AddError(ErrorLevel.Fatal, FailureReason.MathError);
				return false;
			}
			NCMath.normalize(3, ref n);
			// The normal line through a surface point meets the axis at that point's slant
			// distance from the apex divided by cos(theta); for example, slant 10 at theta 30
			// degrees gives 11.547 along the axis. Values near zero are rejected so that division
			// cannot blow up.
			double sintheta = NCMath.DCos(theta);
			if (System.Math.Abs(sintheta) < 0.0001)
				return false;

			// now compensate all the points
			int i;
			double[] vector = { 0, 0, 0 };
			double[] pdm = { 0, 0, 0 };
			double[] pcenter = { 0, 0, 0 };
			for (i = 0; i < m_numPointsInBuffer; i++) {
				m_pointBuffer.GetUncompedPoint(i, ref pdm);
				double dist = NCMath.PointPointDistance(p, pdm) / sintheta;
				NCMath.delta(p, dist, n, ref pcenter);
				// The compensation direction points from the axis to the point for an outside cone
				// and from the point to the axis for an inside cone, matching the side the tip
				// touched.
				if (m_IDOD == Utilities.DiameterType.ID) {
					vector[0] = pcenter[0] - pdm[0];
					vector[1] = pcenter[1] - pdm[1];
					vector[2] = pcenter[2] - pdm[2];
				} else {
					vector[0] = pdm[0] - pcenter[0];
					vector[1] = pdm[1] - pcenter[1];
					vector[2] = pdm[2] - pcenter[2];
				}
				NCMath.normalize(3, ref vector);
				m_pointBuffer.CompensatePoint(i, vector);
			}

			// NOW, dump transfer buffer and it will refit to compensated points
			m_pointBuffer.TransferBuffer3D(true);
			if (NCMath.FitCone(ref p, ref n, ref theta, out datar) != 0) {
				AddError(ErrorLevel.Fatal, FailureReason.MathError);
				return false;
			}
			// The axis is turned to point toward positive Z in the feature frame before anything
			// reads it.
			if (n[2] < 0.0)
				NCMath.dscale(3, -1.0, ref n);

			if (learning) {
				// When learning, the levels become the distances of the taught centers projected
				// onto the fitted axis from the apex, which is the form the execution paths lay
				// their levels out from.
				m_levels[0] = NCMath.ProjectedDistance(p, n, m_learnCenterBottom, ref vector);
				m_levels[1] = NCMath.ProjectedDistance(p, n, m_learnCenterTop, ref vector);
			}

			// convert back to actual frame
			FeatureToPart(true, p, ref p);
			FeatureToPart(false, n, ref n);
			m_actual.Normal = n;
			m_actual.Position = p;
			m_actual.Angle = theta;
			m_formError = datar;
			m_numPointsMeasured = m_numPointsInBuffer;

			// Only an execution run marks the command as measured; a learn fit leaves that flag as
			// it was.
			if (learning == false)
				m_isMeasured = true; //set only if done for execution
			return true;
		}//end of computegeometry()

		/// <summary>
		/// Runs as points arrive. It ignores an empty buffer and any point taken while taught
		/// positions are still expected, advances the learn sequence one step at a time, and after
		/// the last step fits the cone and updates the status. The buffer is always emptied after a
		/// fit, so each fit uses only the points of one run.
		/// </summary>
		public override Boolean Compute(Boolean learning)
		{
			if (m_numPointsInBuffer < 1) {
				return false;
			}

			double radius = m_tip.Radius_Measured;

			if (m_currentLearnPoint >= 0) {
				return (true);
			}


			// safety checks
			if (m_numPointsInBuffer < 1) {
				return false;
			}

			// Learn steps 1 to 7 and 11 to 17 only queue the next step; steps 8 and 18 fall
			// through to the fit.
			if (learning == true) {
				// cone learn sequence of 8 points.
				if ((m_learningStep > 0 && m_learningStep < 8) ||
					(m_learningStep > 10 && m_learningStep < 18)) {
					Learn(m_learningStep + 1);
					return true;
				}
			}

			// complete
			bool bret = ComputeGeometry(learning);
			// A Learning status means this fit ended a learn run. The fit becomes nominal, and in
			// LearnAndExecute mode the nominal probing path is queued at once and the command
			// waits as ReadyToExecute.
			if (m_status == Utilities.CommandStatus.Learning) {
				if (bret == false) {
					m_status = Utilities.CommandStatus.Failure;
				} else {
					CopyLearnedToNominal();
					if (m_measMode == Utilities.MeasurementMode.LearnThenMeasure) {
						// we measured it while learning, execute the nominal points
						BuildExecutionQueue(true, false);
						m_status = Utilities.CommandStatus.Pending;
					} else
						m_status = Utilities.CommandStatus.Done;
				}
			} else {
				if (bret == false) {
					m_status = Utilities.CommandStatus.Failure;
				} else {
					// An execution run in LearnAndExecute mode overwrites the nominal with the new
					// fit every time.
					if (m_measMode == Utilities.MeasurementMode.LearnThenMeasure)	// we previously learned,now executing, copy new values into nominal
						CopyLearnedToNominal();

					m_status = Utilities.CommandStatus.Done;
				}
			}

			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
			return bret;
		}

		/// <summary>
		/// Queues the probes of one inside level in the feature frame. The wall radius at height z
		/// is taken as z·tan(angle), which places the apex at the frame origin. Each probe starts
		/// inside the wall and runs along the wall normal to a point one prehit beyond it, and odd
		/// levels reverse the angle order. The method returns the last measure ID and copies the
		/// last start point into lastMove.
		/// </summary>
		protected int MeasureOneLevelConeInside(
			double[] center,
			double startAngle,
			double endAngle,
			int numPointsToMeasure,
			double probeRadius,
			int level,
			ref double[] lastMove,
			ref int tagStart)
		{
			int measureID = 0;
			double[] target = new double[3], xyTip = new double[3];
			target[0] = target[1] = target[2] = 0.0;
			double dTheta;
			int inc = 0;
			// A zero or 360-degree sweep spreads the points over the full circle without repeating
			// the start, for example four points at 90-degree steps; a partial sweep includes both
			// of its ends.
			if (endAngle == startAngle || System.Math.Abs(System.Math.Abs(endAngle - startAngle) - 360.0) < 0.001) {
				dTheta = 360.0 / (double)numPointsToMeasure;
				endAngle = startAngle + 360 - dTheta;
			} else {
				dTheta = ((endAngle - startAngle) / (float)(numPointsToMeasure - 1));
			}
			if (level % 2 == 1) {
				double temp = startAngle;
				startAngle = endAngle;
				endAngle = temp;
				dTheta = -dTheta;
			}
			// Take an angle of 30 degrees, z = 10, prehit 1 and probe radius 0.5. Then drad =
			// 5.774, the probe starts at radius 4.475 and height 10.75, and it ends at radius
			// 6.640 and height 9.5. That is a step of (2.165, −1.25), which lies along the wall
			// normal.
			double drad = center[2] * NCMath.DTan(m_nominal.Angle);
			double toff = (m_motion.m_prehit + probeRadius) * NCMath.DCos(m_nominal.Angle);
			// The inward offset is capped at the wall radius, so the start point never crosses the
			// axis near the apex.
			if (toff > drad) {
				toff = drad;
			}
			double looseoff = toff * NCMath.DTan(m_nominal.Angle);
			double loosePrehitRadius = drad - toff;
			double zMeas = center[2] + looseoff;

			toff = m_motion.m_prehit * NCMath.DCos(m_nominal.Angle);
			looseoff = toff * NCMath.DTan(m_nominal.Angle);
			double tightPrehitRadius = drad + toff;
			double zPrehit = center[2] - looseoff;

			inc = 0;

			for (int i = 0; i < numPointsToMeasure; i++) {
				double[] xy = { 0, 0, 0 };
				ConvertAngleTo2DVector(startAngle, ref xy);
				startAngle = startAngle + dTheta;
				target[0] = center[0] + xy[0] * loosePrehitRadius;
				target[1] = center[1] + xy[1] * loosePrehitRadius;
				target[2] = zMeas;

				xyTip[0] = center[0] + xy[0] * tightPrehitRadius;
				xyTip[1] = center[1] + xy[1] * tightPrehitRadius;
				xyTip[2] = zPrehit;
				// The command's very first probe is preceded by StartMove, whose ID becomes the
				// start of the execution range.
				if ((i == 0) && (level == 0)) {
					StartMove(target, ref tagStart);
					measureID = CreatePrehitMeasureRequest(target, xyTip, false, "", "");
				} else {
					MoveToPrehitAndMeasure(target, xyTip, ref inc, ref measureID, false);
				}
			}
			target.CopyTo(lastMove, 0);
			return (measureID);
		}

		/// <summary>
		/// Lays out m_numLevels levels evenly between the two stored heights, all centered on the
		/// feature axis; for example, 2 and 10 with three levels give 2, 6 and 10. After the last
		/// level, EndMove runs from the final start point, an optional suspend is appended, and the
		/// whole range from the first StartMove is executed. The status then becomes
		/// ReadyToExecute.
		/// </summary>
		protected bool BuildExecutionQueueConeInside(bool suspendAfter)
		{
			double[] lastMove = { 0, 0, 0 };
			double[] center = { 0, 0, 0 };
			double radius = m_tip.Radius_Measured;
			int startID = -1;

			double startAngle = m_sweeps[0];
			double endAngle = m_sweeps[1];

			double deltaHeight = (m_levels[1] - m_levels[0]) / (float)(m_numLevels - 1);
			int measureID = 0;
			for (int level = 0; level < m_numLevels; level++) {
				int tagStart = 0;	// only used in tagStart

				center[2] = m_levels[0] + deltaHeight * level;

				measureID = MeasureOneLevelConeInside(center, startAngle, endAngle, m_pointsPerLevel,
						radius, level, ref lastMove, ref tagStart);

				if (level == 0)
					startID = tagStart;
			}

			EndMove(lastMove, ref measureID);

			if (suspendAfter) {
				measureID = CreateSuspendRequest();
			}
			m_executeManager.Execute(startID, measureID);
			m_status = Utilities.CommandStatus.Pending;
			return true;
		}

		/// <summary>
		/// Queues the probes of one outside level. Each probe starts outside the wall at radius
		/// radLoose and moves in to radTight, with start and stop heights set by the sign of
		/// m_thirdAxis Z. Even levels run from the start sweep angle and odd levels from the end
		/// angle, so consecutive levels zig-zag.
		/// </summary>
		protected void MeasureOneLevelConeOutside(double[] center, int numPointsToMeasure, int level, ref double[] lastMove)
		{
			double[] xyTip = { 0, 0, 0 }, xyTo = { 0, 0, 0 };
			double dTheta;
			double radius = m_tip.Radius_Measured;

			double startAngle = m_sweeps[level % 2];
			double endAngle = m_sweeps[(level + 1) % 2];

			// For a full circle, odd levels are recomputed to run backward. With four points, even
			// levels probe at 0, 90, 180 and 270, and odd levels at 270, 180, 90 and 0.
			if (System.Math.Abs(endAngle - startAngle) < 0.001 || System.Math.Abs(System.Math.Abs(endAngle - startAngle) - 360.0) < 0.001) {
				dTheta = (360.0 / numPointsToMeasure);
				if (level % 2 == 0) {
					endAngle = startAngle + (numPointsToMeasure - 1) * dTheta;
				} else {
					startAngle = endAngle + (numPointsToMeasure - 1) * dTheta;
					dTheta = -dTheta;
				}
			} else {
				dTheta = (endAngle - startAngle) / (float)(numPointsToMeasure - 1);
			}

			double drad0 = System.Math.Abs(center[2]) * NCMath.DTan(m_nominal.Angle);
			// radLoose and radTight lie one prehit times cos(angle) outside and inside the contact
			// radius drad0 + radius·cos(angle).
			double radLoose = drad0 + (m_motion.m_prehit + radius) * NCMath.DCos(m_nominal.Angle);
			double radTight = drad0 + (-m_motion.m_prehit + radius) * NCMath.DCos(m_nominal.Angle);
			double dradLoose = radLoose - drad0;

			double zStart = center[2] + m_thirdAxis[2] * dradLoose * NCMath.DTan(m_nominal.Angle);
			double zStop = center[2] - m_thirdAxis[2] * (drad0 - radTight) * NCMath.DTan(m_nominal.Angle);

			//  Fast Points
			int nFastPoints = 0;
			// A straight move between two points on the loose circle stays outside radius
			// fastOverride only while the angle between them is at most 2·acos(fastOverride/rad),
			// so wider gaps get intermediate moves.
			double fastOverride = drad0 + (radius + 0.5 * m_motion.m_prehit);
			double rad = radLoose;
			double overrideCos = fastOverride / rad;
			double dFastMoveAngle = overrideCos < 1.0 ? 2.0 * NCMath.DAcos(overrideCos) : 30.0;
			// Take drad0 = 5, probe radius 0.5, prehit 1 and angle 30 degrees. Then rad = 6.299,
			// fastOverride = 6.0 and the limit is about 35.4 degrees, so a 90-degree gap gets 3
			// extra moves at 22.5-degree steps. The step keeps the sign of dTheta.
			if (dFastMoveAngle < System.Math.Abs(dTheta)) {
				nFastPoints = (int)(System.Math.Abs(dTheta) / dFastMoveAngle) + 1;
				dFastMoveAngle = dTheta / ((float)nFastPoints + 1.0f);
			}

			int iDmy = 0;
			int tagDmy = 0;
			for (int i = 0; i < numPointsToMeasure; i++) {
				double[] xyNorm = { 0, 0, 0 };
				ConvertAngleTo2DVector(startAngle, ref xyNorm);
				xyTip[0] = center[0] + xyNorm[0] * rad;
				xyTip[1] = center[1] + xyNorm[1] * rad;
				xyTip[2] = zStart;

				xyTo[0] = center[0] + xyNorm[0] * radTight;
				xyTo[1] = center[1] + xyNorm[1] * radTight;
				xyTo[2] = zStop;

				if ((i == 0) && (level == 0)) {
					CreatePrehitMeasureRequest(xyTip, xyTo, false, "", "");
				} else {
					MoveToPrehitAndMeasure(xyTip, xyTo, ref iDmy, ref tagDmy, false);
				}
				// No intermediate moves follow a level's last point, and none are queued when a
				// local clearance plane is used.
				if (i < numPointsToMeasure - 1 && !m_localClearancePlane) {
					for (int ifast = 0; ifast < nFastPoints; ifast++) {
						double next = startAngle + (ifast + 1) * dFastMoveAngle;
						ConvertAngleTo2DVector(next, ref xyNorm);

						xyTip[0] = center[0] + xyNorm[0] * rad;
						xyTip[1] = center[1] + xyNorm[1] * rad;
						xyTip[2] = zStart;

						CreateMoveRequest(xyTip, "", "");
					}
				}
				startAngle = startAngle + dTheta;
			}
			xyTip.CopyTo(lastMove, 0);
		}

		/// <summary>
		/// Queues a first move at the top level height, placed at the bottom level's loose radius
		/// on the start sweep angle. It then queues each level from the bottom up, followed by
		/// EndMove from the last probe start. Level heights are spaced evenly as in the inside
		/// case, and the range from the StartMove to the last request is executed.
		/// </summary>
		protected bool BuildExecutionQueueConeOutside(bool suspendAfter)
		{
			double[] lastMove = { 0, 0, 0 };
			double[] center = { 0, 0, 0 };
			double radius = m_tip.Radius_Measured;
			int measureID = 0;
			int startID = 0;

			// This is the firstMove to the proper position/radius offset
			double dtmp = System.Math.Abs(m_levels[0]) * NCMath.DTan(m_nominal.Angle) + (m_motion.m_prehit + radius) * NCMath.DCos(m_nominal.Angle);
			double angleStart = m_sweeps[0];
			double[] xy = { 0, 0, 0 };
			ConvertAngleTo2DVector(angleStart, ref xy);
			NCMath.delta(center, dtmp, xy, ref lastMove);
			lastMove[2] = m_levels[1];
			StartMove(lastMove, ref startID);

			double deltaZ = (m_levels[1] - m_levels[0]) / (float)(m_numLevels - 1);
			for (int level = 0; level < m_numLevels; level++) {
				center[2] = m_levels[0] + deltaZ * level;
				MeasureOneLevelConeOutside(center, m_pointsPerLevel, level, ref lastMove);
			}
			EndMove(lastMove, ref measureID);

			m_status = Utilities.CommandStatus.Pending;

			if (suspendAfter) {
				measureID = CreateSuspendRequest();
			}
			m_executeManager.Execute(startID, measureID);

			return true;
		} // end of buildexecit()

		/// <summary>
		/// Shared entry point for execution. It resets the buffer and the measured flag, rejects
		/// fewer than six points and rebuilds the part and feature transforms around the nominal
		/// apex. Unless finding, it checks the clearance height, then builds the inside or outside
		/// path according to m_IDOD. Errors are recorded through AddError and reported as false.
		/// </summary>
		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
		{
			if (suspendAfter) {
				// for clearance plane check & move to start position
				InitializeLastPosition();
			}

			m_isMeasured = false;

			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
			double radius = m_tip.Radius_Measured;

			// The default of eight points passes; counts under six are rejected before any move is
			// queued.
			if (m_numPointsToMeasure < 6)
			{
				AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
				return false;
			}

			SetPartTransform();
			BuildFeatureTransform(m_nominal.Position);

			// safety first
			if (finding == false && ClearanceHeightOkay(false) == false) {
				//error is added
				return false;
			}

			// Clearing the learn point stops Compute from ignoring the execution points.
			m_currentLearnPoint = -1;

			if (m_IDOD == Utilities.DiameterType.ID) {
				return BuildExecutionQueueConeInside(suspendAfter);
			}

			return BuildExecutionQueueConeOutside(suspendAfter);
		}                
		
		// re-measure an existing command using its nominal values.
		public override bool Execute(Boolean suspend)
		{
			if (suspend)
				GetLearnOffset();
			m_measMode = Utilities.MeasurementMode.MeasureOnly;
			return BuildExecutionQueue(suspend, false);
		}                

		public override Boolean IsFeature()
		{
			return true;
		}

		/// <summary>
		/// A cone gives no usable X, Y or Z on its own, which is why XmlOutput skips its location
		/// entries.
		/// </summary>
		public override Boolean MeasuredUsableX()
		{
			return false;
		}

		public override Boolean MeasuredUsableY()
		{
			return false;
		}

		public override Boolean MeasuredUsableZ()
		{
			return false;
		}

		/// <summary>
		/// The cone never supplies a point or a line to a measurement face.
		/// </summary>
		public override Boolean DefinesPointInFace(Utilities.MeasurementFace face)
		{
			return false;
		}

		public override Boolean DefinesLineInFace(Utilities.MeasurementFace face)
		{
			return false;
		}

		/// <summary>
		/// Fills the report. X, Y and Z compare the nominal and actual report points, and alignment
		/// is compared against zero. The actual angle is passed through ConvertReportAngleClose
		/// with the nominal, and the result is stored back into ActualAngle before it is evaluated.
		/// Form is evaluated last.
		/// </summary>
		protected override void BuildReportParameters()
		{
			double[] nominal = NominalReportPoint;
			double[] actual = ActualReportPoint;
			base.BuildReportParameters();
			// need to call the below for base class to perform a base class report so variables get set.
			// for example, some sequences look at m_numReportTheo, m_numReportMeas. etc.

			EvaluationStruct e;
			e = m_report.getX();
			EvaluateParameter(ref e, nominal[0], actual[0], true);

			e = m_report.getY();
			EvaluateParameter(ref e, nominal[1], actual[1], true);

			e = m_report.getZ();
			EvaluateParameter(ref e, nominal[2], actual[2], true);

			e = m_report.getAlign();
			EvaluateParameter(ref e, 0.0, ActualAlign, true);

			e = m_report.getAngle();
			ActualAngle = Utilities.NCConvert.ConvertReportAngleClose(NominalAngle, ActualAngle);
			EvaluateParameter(ref e, NominalAngle, ActualAngle, true);

			EvaluateFormParameter();
		}

		/// <summary>
		/// Creates a command of the same type through the programs manager and copies the set-up,
		/// nominal geometry and levels. Actual geometry is copied only when the command has been
		/// executed, so an unexecuted clone keeps its new defaults.
		/// </summary>
		public override Command Clone()
		{
			CommandFeature newa = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;
			CloneCommand(newa);

			newa.IDOD = IDOD;
			newa.PointsToMeasure = PointsToMeasure;
			newa.NominalAngle = NominalAngle;
			newa.NominalMeasurePoint = NominalMeasurePoint;
			newa.NominalNormal = NominalNormal;
			newa.Levels[0] = Levels[0];
			newa.Levels[1] = Levels[1];
			newa.NumberLevels = NumberLevels;
			if (IsExecuted) {
				newa.ActualAngle = ActualAngle;
				newa.ActualMeasurePoint = ActualMeasurePoint;
				newa.ActualNormal = ActualNormal;
			}
			newa.CloneReport(m_report);
			CloneCommonProperties(newa);
			return newa;
		}

		/// <summary>
		/// Writes the nominal apex, angle, level layout, level heights and sweep angles under the
		/// parent node. The report block is written only when the file version is above 0, and the
		/// search distance only for inside cones when the version is above 8; Load reads the same
		/// names.
		/// </summary>
		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			SaveCommons(xmlDoc, xmlParent);

			XmlElement element = null;

			element = xmlDoc.CreateElement("Center");
			xmlParent.AppendChild(element);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", m_nominal.Position, true, 3);

			element = xmlDoc.CreateElement("Angle");
			xmlParent.AppendChild(element);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "Nominal", NominalAngle, true);

			element = xmlDoc.CreateElement("PointsToMeasure");
			xmlParent.AppendChild(element);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "NumberLevels", NumberLevels, true);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "PointsPerLevel", PointsPerLevel, true);

			element = xmlDoc.CreateElement("LevelHeight");
			xmlParent.AppendChild(element);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "BottomLevel", Levels[0], true);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, element, "TopLevel", Levels[1], true);

			element = xmlDoc.CreateElement("Angles");
			xmlParent.AppendChild(element);
			Save2DAngle(xmlDoc, element, "StartAngle", Sweeps[0]);
			Save2DAngle(xmlDoc, element, "EndAngle", Sweeps[1]);

			// save report.
			if (ProgramsManager.FileVersion > 0) {
				element = xmlDoc.CreateElement("Report");
				xmlParent.AppendChild(element);
				XmlElement e;
				e = xmlDoc.CreateElement("X");
				element.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Enabled", m_report.ReportAxis.ReportX, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "plusTol", m_report.getX().m_plusTol, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "minTol", m_report.getX().m_minusTol, true);
				e = xmlDoc.CreateElement("Y");
				element.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Enabled", m_report.ReportAxis.ReportY, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "plusTol", m_report.getY().m_plusTol, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "minTol", m_report.getY().m_minusTol, true);
				e = xmlDoc.CreateElement("Z");
				element.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Enabled", m_report.ReportAxis.ReportZ, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "plusTol", m_report.getZ().m_plusTol, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "minTol", m_report.getZ().m_minusTol, true);
				e = xmlDoc.CreateElement("Angle");
				element.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Enabled", m_report.ReportAxis.ReportANGLE, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "plusTol", m_report.getAngle().m_plusTol, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "minTol", m_report.getAngle().m_minusTol, true);
				e = xmlDoc.CreateElement("Align");
				element.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Enabled", m_report.ReportAxis.ReportALIGN, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "plusTol", m_report.getAlign().m_plusTol, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "minTol", m_report.getAlign().m_minusTol, true);
				e = xmlDoc.CreateElement("Form");
				element.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Enabled", m_report.ReportAxis.ReportFORM, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "plusTol", m_report.getForm().m_plusTol, true);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "minTol", m_report.getForm().m_minusTol, true);
			}

			if (Type == Utilities.CommandType.PCD_Cone_Inside && ProgramsManager.FileVersion > 8)
			{
				element = xmlDoc.CreateElement("Search");
				xmlParent.AppendChild(element);
				XMLUtilities.AddAttribute(xmlDoc, element, "Distance", m_searchDistance, true);
			}
		}

		/// <summary>
		/// Reads the elements that Save writes; a value missing from the file leaves the current
		/// one in place. The shared fields must be loaded first through LoadCommons.
		/// </summary>
		public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			double dvalue = 0.0;
			XmlElement element = null;

			LoadCommons(xmlDoc, xmlParent); //Executemanager mustn't be null

			double[] value = new double[3];
			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref value)) {
				m_nominal.Position = value;
			}

			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Angle", "Nominal", out dvalue)) {
				NominalAngle = dvalue;
			}

			int ivalue = 0;
			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "NumberLevels", out ivalue)) {
				NumberLevels = ivalue;
			}
			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "PointsPerLevel", out ivalue)) {
				PointsPerLevel = ivalue;
			}

			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LevelHeight", "BottomLevel", out dvalue)) {
				Levels[0] = dvalue;
			}
			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LevelHeight", "TopLevel", out dvalue)) {
				Levels[1] = dvalue;
			}

			double[] dvalues = new double[2];
			element = Utilities.XMLUtilities.GetElement(xmlDoc, xmlParent, "Angles");
			Load2DAngle(xmlDoc, element, "StartAngle", ref dvalues[0]);
			Load2DAngle(xmlDoc, element, "EndAngle", ref dvalues[1]);

			// A start and end within 2.5 degrees of each other are treated as a full circle; for
			// example, 10 and 11 become 10 and 370, which the execution paths read as a 360-degree
			// sweep.
			if (System.Math.Abs(dvalues[1] - dvalues[0]) < 2.5) {
				dvalues[1] = dvalues[0] + 360.0;
			}
			Sweeps = dvalues;

			//report section before version 0 is empty.
			LoadReportParameters(xmlDoc, xmlParent);

			// Older files keep the search distance taken from the global default in the
			// constructor.
			if (Type == Utilities.CommandType.PCD_Cone_Inside && ProgramsManager.LoadedFileVersion > 8)
			{
				Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Search", "Distance", out m_searchDistance);
			}
		}

		/// <summary>
		/// Writes the cone to the output XML: the nominal and measured centroids converted to
		/// inches, the nominal vector, and then the location, angle and form entries. The X, Y and
		/// Z entries are never written, because MeasuredUsableX, MeasuredUsableY and
		/// MeasuredUsableZ return false. Angles are written without unit conversion, and form is
		/// reported against a nominal of 0.
		/// </summary>
		public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
		{
			XmlElement element;
			element = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", Utilities.PCDObjectTypes.FeatureCone);
			Utilities.XMLUtilities.AddProperty(xmlDoc, element, "ID", DisplayName);
			Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, element, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
			Utilities.XMLUtilities.CreateElementIJK(xmlDoc, element, "TheoVector", m_nominal.Normal);
			Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, element, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));

			double xPlusTol;
			double xMinusTol;
			double yPlusTol;
			double yMinusTol;
			double zPlusTol;
			double zMinusTol;
			double anglePlusTol;
			double angleMinusTol;
			double formPlusTol;
			double formMinusTol;

			if (MeasuredUsableX() == true) {
				xPlusTol = m_report.getX().m_plusTol;
				xMinusTol = m_report.getX().m_minusTol;
				Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.LocationX, "X", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]), xPlusTol, xMinusTol, DisplayName);
			}

			if (MeasuredUsableY() == true) {
				yPlusTol = m_report.getY().m_plusTol;
				yMinusTol = m_report.getY().m_minusTol;
				Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.LocationY, "Y", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]), yPlusTol, yMinusTol, DisplayName);
			}

			if (MeasuredUsableZ() == true) {
				zPlusTol = m_report.getZ().m_plusTol;
				zMinusTol = m_report.getZ().m_minusTol;
				Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.LocationZ, "Z", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]), zPlusTol, zMinusTol, DisplayName);
			}

			anglePlusTol = m_report.getAngle().m_plusTol;
			angleMinusTol = m_report.getAngle().m_minusTol;
			Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.FeatureAngle, "Angle", DisplayName, m_nominal.Angle, m_actual.Angle, anglePlusTol, angleMinusTol, DisplayName);

			formPlusTol = m_report.getForm().m_plusTol;
			formMinusTol = m_report.getForm().m_minusTol;
			Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.FormCone, "ConeForm", DisplayName, 0.0, GlobalUtility.ToInchUnit(FormError), formPlusTol, formMinusTol, DisplayName);

		}


		/// <summary>
		/// The cone's 2D vector is its axis normal, the same array as the feature's Normal.
		/// </summary>
		public override double[] Actual2DVector {
			get {
				return m_actual.Normal;
			}
		}

		public override double[] Nominal2DVector {
			get {
				return m_nominal.Normal;
			}
		}

		/// <summary>
		/// Getting or setting a direction goes straight to the feature normal.
		/// </summary>
		public override double[] NominalDirection {
			get { return m_nominal.Normal; }
			set { m_nominal.Normal = value; }
		}

		public override double[] ActualDirection {
			get { return m_actual.Normal; }
			set { m_actual.Normal = value; }
		}
		
		/// <summary>
		/// Cones are always included in the report.
		/// </summary>
		public override Boolean NeedReported()
		{
			return true;
		}
	}
}
