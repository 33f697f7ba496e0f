/*
 * Probes a round boss to set a two-axis work offset. Teaching takes two points, one at the boss
 * edge and one above its top. LearnMeasure turns them into a safe height, a learn center and a
 * learn radius, then Learn starts a touch sequence around the circle. Compute moves Learn forward
 * one step per hit, and after the last hit fits a circle through ComputeGeometry. In single mode
 * it then copies the result to the nominal and rebuilds the execution queue. m_learnCenter,
 * m_learnRadius and m_safeHeight are set only by LearnMeasure and read by Learn, StartMove and
 * EndMove, so LearnMeasure must run before any motion is built.
 */
using System;
using Utilities;
using NCLiteCore.ExecuteManager;

using GlobalResource;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
	/// <summary>
	/// Summary description for CommandSetTwoAxesBossWorkOffset.
	/// </summary>
	public class CommandSetTwoAxesBossWorkOffset : CommandBaseFeatureForNotInProgram
	{
		/// <summary>
		/// Radius of the circle that Learn puts its touch start points on, measured from the
		/// feature axis; in manual-point mode it is widened by the tip radius and a prehit margin.
		/// </summary>
		private double m_learnRadius;
		/// <summary>
		/// Center found by LearnMeasure from the top point, the safe height and the tip normal; it
		/// becomes the feature transform origin and the nominal position.
		/// </summary>
		private double[] m_learnCenter = new double[3];
		private readonly double[] m_centerInFeatureCoord = new double[3];
		/// <summary>
		/// Uncomped learn point 1, taught above the boss top.
		/// </summary>
		private double[] m_bossTop = new double[3];
		/// <summary>
		/// Uncomped learn point 0, taught at the boss edge.
		/// </summary>
		private double[] m_bossLevel = new double[3];
		/// <summary>
		/// Top point minus edge point, both measured along the tip normal; for example top 30 and
		/// edge 10 give 20. Learn, StartMove and EndMove use it as the Z value for clearance moves.
		/// </summary>
		private double m_safeHeight;

		public CommandSetTwoAxesBossWorkOffset(
			ref ExecuteManagerClass executeManager, int commandID,
			CommandType ctype, TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			m_nominal = new Features.FeatureCircle();
			m_actual = new Features.FeatureCircle();
			m_commandType = ctype;
			m_numPointsToMeasure = 4;
			m_numPointsInBuffer = 0;
			m_pointsPerLevel = 4;
			m_numLevels = 1;
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_learningMessages = new string[2];
			m_learnPointType = new LearnPointType[2];
			m_measMode = MeasurementMode.SINGLE;

			// The edge point is read by hand only in manual-point mode; the top point is always
			// taught as a position.
			if (Core.ManualPoints())
			{
				m_learningMessages[0] = StringRes.MSG_CIRCLE_BOSS_MEASURE_EDGE;
				m_learnPointType[0] = LearnPointType.Probe;
			}
			else
			{
				m_learningMessages[0] = StringRes.MSG_CIRCLE_BOSS_POSITION_EDGE;
				m_learnPointType[0] = LearnPointType.Read;
			}
			m_learningMessages[1] = StringRes.MSG_CIRCLE_BOSS_MEASURE_TOP;
			m_learnPointType[1] = LearnPointType.Read;
		}

		#region Learning Sequence

		/// <summary>
		/// Moves teaching to point 0 of 2; in manual-point mode it also queues a manual measure
		/// request so the operator's touch is recorded.
		/// </summary>
		public override bool StartLearn()
		{
			base.StartLearn();

			m_currentLearnPoint = 0;
			m_totalLearnPoints = 2;
			if (m_manualPoints)
			{
				int tag_exec = this.CreateManualMeasureRequest(false);
				m_executeManager.Execute(tag_exec, tag_exec);
			}

			TriggerUI();
			return true;
		}

		public override bool LearnMeasure()
		{
			double[] normal;
			double dp_top, dp_learn;

			// Setting -1 ends teaching, so Compute no longer returns early once the touch hits
			// start arriving.
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;

			m_pointBuffer.GetUncompedPoint(0, ref m_bossLevel);
			m_pointBuffer.GetUncompedPoint(1, ref m_bossTop);

			normal = m_tip.NormalVector;

			this.MachineToPart(false, normal, ref normal);

			dp_top = MathRoutines.NCMath.dot(3, normal, m_bossTop);
			dp_learn = MathRoutines.NCMath.dot(3, normal, m_bossLevel);
			m_safeHeight = dp_top - dp_learn;

			MathRoutines.NCMath.delta(m_bossTop, -m_safeHeight, normal, ref m_learnCenter);
			this.BuildFeatureTransform(m_learnCenter);

			double[] bossLevelInFeature = new double[3];
			// The learn radius is the edge point's distance from the axis through the learn center
			// along the normal.
			m_learnRadius = MathRoutines.NCMath.PointLineDistance(m_learnCenter, normal, m_bossLevel, ref bossLevelInFeature);

			// The margin is a quarter of the radius, capped at twice the prehit. With radius 12
			// and prehit 1, the quarter is 3, the cap makes it 2, and a tip radius of 1 gives a
			// learn radius of 15.
			if (Core.ManualPoints())
			{
				double prehit = 0.25 * m_learnRadius;
				if (prehit > 2.0 * m_motion.m_prehit)
					prehit = 2.0 * m_motion.m_prehit;

				m_learnRadius += (m_tip.Radius_Measured + prehit);
			}

			m_nominal.Position = m_learnCenter;

			// Returns false without starting any motion if the clearance height check fails.
			if (!this.ClearanceHeightOkay(true)) return false;

			this.SetLearnClearancePlane();

			// Step 1 begins the automatic touch sequence; Compute drives the later steps.
			this.Learn(1);
			TriggerUI();
			return true;
		}

		/// <summary>
		/// The base checks run first, then the prehit must be positive.
		/// </summary>
		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
			CommandTestFailure res;
			res = base.TestParameters(stage);
			if (res != 0) return res;

			if (m_motion.m_prehit <= 0) return CommandTestFailure.BadPrehit;

			if (stage == CommandTestStage.WORKOFFSET)
			{
				double[] firstPoint = new double[3], thirdPoint = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref firstPoint);
				m_pointBuffer.GetUncompedPoint(1, ref thirdPoint);

				double distanceBetweenPoints = MathRoutines.NCMath.PointPointDistance2D(2, firstPoint, thirdPoint);

				// At the work offset stage, two taught points less than 0.1 apart in the plane are
				// rejected as the same point.
				if (distanceBetweenPoints < (0.1)) return CommandTestFailure.LEARN_POINTS_SAME;
			}

			return CommandTestFailure.OK;
		}

		#endregion

		#region Execution Sequence

		public override bool Learn(int step)
		{
			m_learningStep = step;
			m_status = CommandStatus.Learning;

			double[] pos = new double[3], prevPos = new double[3];
			double[] meas_pos = new double[3], meas_data = new double[3];
			double[] temp = new double[3];
			double[] valid = new double[3];

			int tag_move =0, tag_msr = 0;
			double r = this.m_tip.Radius_Measured;

			// The sweep fields give the start and end angles; a partial arc spreads the touches
			// evenly from the start angle to the end angle.
			double curr_angle = m_sweeps[0];
			double end_angle = m_sweeps[1];
			double step_angle = 0.0;
			int span_points = 4;

			// For a full circle the turn is split into four steps; sweeps of 0 and 360 give
			// 90-degree steps, so the touches fall at 0, 90, 180 and 270.
			if ((Math.Abs(end_angle - curr_angle) < 0.001) ||
				(Math.Abs(Math.Abs(end_angle - curr_angle) - 360) < 0.001))
			{
				step_angle = 360.0 / span_points;
				end_angle = curr_angle + (span_points - 1) * step_angle;
			}
			else
				step_angle = (end_angle - curr_angle) / (span_points - 1);

			switch (step)
			{
				// The first step clears the point buffer, so it holds only the touches from this
				// run.
				case 1:
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();

					GetCurrentPosition(ref pos, ref prevPos);
					// tag_move stays -1 when no lift is needed, and the first queued move then
					// becomes the start tag.
					tag_move = -1;
					if (pos[2] < m_safeHeight)
					{
						pos[2] = m_safeHeight;
						tag_move = this.CreateMoveRequest(pos, "", "");
					}

					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle);
					pos[2] = m_safeHeight;
					int tag_move_buffer = this.CreateMoveRequest(pos, "", "");
					if (tag_move < 0) tag_move = tag_move_buffer;

					// Each touch keeps the start point's XY and uses feature Z 0 as the prehit
					// measure target, so the probe comes down the side of the boss at the learn
					// radius.
					pos[2] = 0;
					tag_msr = this.CreatePrehitMeasureRequest(pos, meas_data, false, "", "");
					m_executeManager.Execute(tag_move, tag_msr);

					break;
				// Steps 2 to 4 first lift to safe height above the last touch's start point, then
				// travel at that height to the next angle before measuring; with 90-degree steps,
				// step 3 lifts at 90 and touches at 180.
				case 2:
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle);
					pos[2] = m_safeHeight;
					tag_move = this.CreateMoveRequest(pos, "", "");

					curr_angle += step_angle;
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle);
					pos[2] = m_safeHeight;
					this.CreateMoveRequest(pos, "", "");

					pos[2] = 0;
					tag_msr = this.CreatePrehitMeasureRequest(pos, meas_data, false, "", "");
					m_executeManager.Execute(tag_move, tag_msr);
					break;
				case 3:
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle + step_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle + step_angle);
					pos[2] = m_safeHeight;
					tag_move = this.CreateMoveRequest(pos, "", "");

					curr_angle += 2 * step_angle;
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle);
					pos[2] = m_safeHeight;
					this.CreateMoveRequest(pos, "", "");

					pos[2] = 0;
					tag_msr = this.CreatePrehitMeasureRequest(pos, meas_data, false, "", "");
					m_executeManager.Execute(tag_move, tag_msr);
					break;
				case 4:
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle + 2 * step_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle + 2 * step_angle);
					pos[2] = m_safeHeight;
					tag_move = this.CreateMoveRequest(pos, "", "");

					curr_angle += 3 * step_angle;
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle);
					pos[2] = m_safeHeight;
					this.CreateMoveRequest(pos, "", "");

					pos[2] = 0;
					tag_msr = this.CreatePrehitMeasureRequest(pos, meas_data, false, "", "");
					m_executeManager.Execute(tag_move, tag_msr);
					break;
				// Suspends only in program mode; otherwise nothing is queued.
				case 98:
					if (this.m_measMode == MeasurementMode.PROGRAM)
					{
						tag_move = tag_msr = this.CreateSuspendRequest();
						m_executeManager.Execute(tag_move, tag_msr);
					}
					break;
				// The final step retracts above the fourth touch; in program mode a suspend
				// follows, otherwise the move alone makes up the queued range.
				case 99:
					pos[0] = m_learnRadius * MathRoutines.NCMath.DCos(curr_angle + 3 * step_angle);
					pos[1] = m_learnRadius * MathRoutines.NCMath.DSin(curr_angle + 3 * step_angle);
					pos[2] = m_safeHeight;
					tag_move = this.CreateMoveRequest(pos, "", "");

					if (this.m_measMode == MeasurementMode.PROGRAM)
						tag_msr = this.CreateSuspendRequest();
					else
						tag_msr = tag_move;

					m_executeManager.Execute(tag_move, tag_msr);
					break;
			}

			return true;
		}

		/// <summary>
		/// Lifts straight up to the higher of the current Z and the safe height, then travels
		/// across at that height above the safe point, then goes down to it. With current Z 50 and
		/// safe height 20, all travel happens at 50.
		/// </summary>
		protected override void StartMove(double[] safePoint, ref int tag_start)
		{
			double height = m_safeHeight;

			double[] actualPos = new double[3], prevPos = new double[3];
			double[] targetPos = new double[3];
			double[] safeWP = new double[3];
			this.GetCurrentPosition(ref actualPos, ref prevPos);

			double mac_z = actualPos[2];
			if (mac_z > height)
				height = mac_z;

			actualPos.CopyTo(targetPos, 0);
			targetPos[2] = height;
			MathRoutines.NCMath.vcopy(3, safePoint, ref safeWP);

			tag_start = this.CreateMoveRequest(targetPos, "", "");
			safeWP[2] = height;
			this.CreateMoveRequest(safeWP, "", "");

			this.CreateMoveRequest(safePoint, "", "");
		}

		/// <summary>
		/// Moves to the point, then retracts to safe height; this overwrites Z in the caller's
		/// array.
		/// </summary>
		protected override void EndMove(double[] point, ref int tag_end)
		{
			this.CreateMoveRequest(point, "", "");

			double safeHeight = this.m_safeHeight;
			point[2] = safeHeight;
			tag_end = this.CreateMoveRequest(point, "", "");
		}

		public override bool Compute(bool learning)
		{
			// A non-negative learn index means teaching is still in progress, so hits are not
			// processed yet.
			if (m_currentLearnPoint >= 0)
				return true;//too early for this Compute

			if (m_numPointsInBuffer >= 1)
			{
				if (learning)
				{
					// Each hit moves learning one step forward. Learn(99) sets m_learningStep to
					// 99 before the check below, so the fit runs only after the retract is queued.
					switch (m_learningStep)
					{
						case 1:
							this.Learn(2);
							break;
						case 2:
							this.Learn(3);
							break;
						case 3:
							this.Learn(4);
							break;
						case 4:
							this.Learn(99);
							break;
					}
					if (m_learningStep != 99) return true;
				}
				bool good = ComputeGeometry(learning);
				// EXECUTING means the learning run has just finished. In single mode the nominal
				// is refreshed and a suspended finding queue is built, which re-measures around
				// the fitted center.
				if (m_status == CommandStatus.Learning)
				{
					if (!good)
					{
						m_status = CommandStatus.Failure;
					}
					else
					{
						this.CopyLearnedToNominal();
						if (this.m_measMode == MeasurementMode.SINGLE)
						{
							m_status = CommandStatus.Measuring;
							this.BuildExecutionQueue(true, false);
						}
						else
							m_status = CommandStatus.Done;
					}
				}
				else
				{
					if (!good)
						m_status = CommandStatus.Failure;
					else
					{
						if (this.m_measMode == MeasurementMode.SINGLE)
							this.CopyLearnedToNominal();
						m_status = CommandStatus.Done;
					}
				}
				// The hit points' compensated coordinates are mapped from feature to part space
				// and stored as their uncomped points.
				if (m_status == CommandStatus.Done)
				{
					m_pointBuffer.getPoints(true, out m_hitPoints);
					foreach (MeasuredPoint m in m_hitPoints)
					{
						double[] machPt = new double[3];
						this.FeatureToPart(true, m.CompedPoint, ref machPt);
						m.UncompedPoint = machPt;
					}
				}
				// The buffer is cleared on every path through here, so the next run starts empty.
				m_numPointsInBuffer = 0;
				m_pointBuffer.Reset();
				return true;
			}
			else
				return false; //not enough data
		}

		#endregion

		public override bool UpdateWorkOffset(string gName, double[] wof)
		{
			return UpdateWorkOffset2D(gName, wof);
		}

		/// <summary>
		/// The base's geometry and, as a boss saves it, the safe height the run's moves keep.
		/// </summary>
		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			base.Save(xmlDoc, xmlParent);
			XMLUtilities.CreateElement(xmlDoc, xmlParent, "Height", "Safe", m_safeHeight);
		}

		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			base.Load(xmlDoc, xmlParent);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Height", "Safe", ref m_safeHeight);
		}

		public override string ExecuteMessage
		{
			get { return StringRes.MSG_EXECUTING; }
		}

		#region Execution Queue

		protected bool BuildExecutionQueueBoss(bool suspendAfter, bool finding)
		{
			int tag_start = 0, tag_end = 0;
			double[] safe_pt = new double[3];
			double[] meas_loc = new double[3];

			double r = this.m_tip.Radius_Measured;

			MeasureOneLevelBoss(meas_loc, m_numPointsToMeasure, this.m_safeHeight, 0,
					ref tag_start, ref tag_end, ref safe_pt, finding);

			// Setting -1 marks teaching as over, so Compute processes the queued hits.
			m_currentLearnPoint = -1;
			//Suspend instead of going back to safe position
			if (suspendAfter)
				tag_end = this.CreateSuspendRequest();

			this.ExecuteQueue(tag_start, tag_end, CommandStatus.Measuring, true);
			return true;
		}

		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
		{
			if (suspendAfter) this.InitializeLastPosition();
			this.m_isMeasured = false;
			m_numPointsInBuffer = 0;

			m_pointBuffer.Reset();

			// The clearance check is skipped when finding, because learning already checked it.
			if (!finding)
				if (!this.ClearanceHeightOkay(false)) return false;

			double r = this.m_tip.Radius_Measured;

			// A circle fit needs at least three points.
			if (m_numPointsToMeasure < 3)
			{
				this.AddError(ErrorLevel.Warning, FailureReason.NotEnoughPoints);
				return false;
			}

			// Both transforms must be built around the nominal center before the moves are queued
			// in feature coordinates.
			this.SetPartTransform();
			this.BuildFeatureTransform(this.m_nominal.Position);

			return this.BuildExecutionQueueBoss(suspendAfter, finding);
		}

		#endregion

		#region Learning Sub Routines

		public override bool ComputeGeometry(bool learning)
		{
			int i;
			double[] normal = new double[3], data = new double[3];

			// First pass: fits a rough circle through the uncompensated XY points.
			m_pointBuffer.TransferBuffer2D(false, 0, 1, 2);

			double centerX, centerY, radius, error;
			if (0 != MathRoutines.NCMath.FitCircle(out centerX, out centerY, out radius, out error))
			{
				this.AddError(ErrorLevel.Warning, FailureReason.MathError);
				return false;
			}
			Console.WriteLine("First Circle Fit " + centerX.ToString() + " " + centerY.ToString());
			// Each point is compensated along its radial direction from the rough center; a point
			// at (15,0) with center (0,0) gets the normal (1,0,0).
			for (i = 0; i < m_numPointsInBuffer; i++)
			{
				m_pointBuffer.GetUncompedPoint(i, ref data);

				normal[0] = (data[0] - centerX);
				normal[1] = (data[1] - centerY);
				normal[2] = 0;

				MathRoutines.NCMath.normalize(3, ref normal);

				m_pointBuffer.CompensatePoint(i, normal);
			}
			// Second pass: refits through the compensated points to get the final center and
			// radius.
			m_pointBuffer.TransferBuffer2D(true, 0, 1, 2);
			if (0 != MathRoutines.NCMath.FitCircle(out centerX, out centerY, out radius, out error))
			{
				this.AddError(ErrorLevel.Warning, FailureReason.MathError);
				return false;
			}

			data[0] = centerX;
			data[1] = centerY;
			data[2] = 0;

			double[] probeVec = { 0.0, 0.0, 1.0 };
			this.FeatureToPart(false, probeVec, ref probeVec);
			// The center is stored in part coordinates, along with the radius, probe normal and
			// fit error.
			this.FeatureToPart(true, data, ref data);

			m_actual.Position = data;
			m_actual.Radius = radius;
			m_actual.Normal = GetProbeVectorInPartCoordinates();
			m_formError = error;
			m_numPointsMeasured = m_numPointsInBuffer;
			// Only a non-learning run marks the feature as measured.
			if (!learning)
				m_isMeasured = true;

			return true;
		}

		/// <summary>
		/// Position, diameter and normal are snapped before they become the nominal used for later
		/// execution.
		/// </summary>
		public override void CopyLearnedToNominal()
		{
			m_nominal.Position = getSnapValue(m_actual.Position);
			m_nominal.Diameter = getSnapValue(m_actual.Diameter);
			m_nominal.Normal = getSnapVectorValue(m_actual.Normal);
		}
		#endregion

		public override string FinalGuideMessage
		{
			get { return StringRes.MSG_GO_MEASURE_EXECUTE; }
		}
	}
}
