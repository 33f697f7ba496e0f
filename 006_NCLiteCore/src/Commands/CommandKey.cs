/*
 * Measures a protruding key by turning the rotary table so the probe sweeps onto each flank in
 * turn. The two touch angles give the included angle, the chord formula with the tip radius
 * subtracted gives the width, and the middle of the shorter arc gives the key's angle. Operator
 * learning runs StartLearn, then Compute once two rotary points are held. Execution goes from
 * Execute to Search or BuildExecutionQueue, which queues the two sweeps. Each returned result
 * re-enters Compute, which in search mode steps Learn through measure, rotate, geometry and return
 * moves. These steps share the point buffer, m_includeAngle, m_distanceTip2TableCenter,
 * m_searchSumAngle and m_startAngle.
 */
using System;

using NCLiteCore.ExecuteManager;
using Utilities;
using Utilities.LogFileOutput;
using Utilities.EventArgs;
using GlobalResource;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Commands
{
	/// <summary>
	/// CommandKey is the implementation of the ICommand Interface, which encapsulates all
	/// behavior needed to learn one command sequence of a key (protrusion) measurement. 
	/// <br>This class is responsible for building the execution queue and computing features.</br>
	/// </summary>
	public class CommandKey : AbstractCommandRotaryMeasure
    {
        #region initializing
		/// <summary>
		/// Construct a CommandKey using the specifed initialization data.
		/// </summary>
		/// <param name="commandID">command ID number</param>
		/// <param name="executeManager">execution manager</param>
		/// <param name="ctype">command type</param>
		/// <param name="tip">the probe tip</param>
		public CommandKey(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            // command type, category type, created type
            m_categoryType = CommandType.PCD_Key;
            m_createdType = CommandType.CT_ROTARYFLANK;

            m_nominal = new FeatureKey();
            m_actual = new FeatureKey();

            m_commandType = ctype;
            // A key needs two measured points. The learn counter starts at -1, so Compute treats
            // incoming points as a measurement until StartLearn sets it to 0.
            m_numPointsToMeasure = 2;
            m_numPointsInBuffer = 0;
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            // message for operator to learning
            m_learningMessages = new string[2];
            m_learnPointType = new LearnPointType[2];
            // Both prompts share the alignment text and differ only in their second part, SIDE
            // versus SIDE2.
            m_learningMessages[0] = StringRes.MSG_KEY_POSITION_ALIGN + StringRes.MSG_KEY_POSITION_SIDE;
            m_learnPointType[0] = LearnPointType.LT_ROTARY;

            m_learningMessages[1] = StringRes.MSG_KEY_POSITION_ALIGN + StringRes.MSG_KEY_POSITION_SIDE2;
            m_learnPointType[1] = LearnPointType.LT_ROTARY;
        }
        #endregion

        #region help functions
        /// <summary>
        /// Compute include angle within search
        /// </summary>
        protected override double CaculateIncludeAngle(double distanceTip2TableCenter)
        {
            // Half the width plus the tip radius, over the tip-to-center distance, is taken as the
            // sine of half the included angle. Width 20, tip radius 2 and distance 100 give 2 *
            // asin(0.12), about 13.78 degrees.
            return 2 * NCMath.DAsin((m_width / 2 + m_tip.Radius_Measured) / distanceTip2TableCenter);
        }
        #endregion

        #region method override
        /// <summary>
        /// Start to learning this command
        /// </summary>
        public override bool StartLearn()
        {
            // The learn offset is fetched before the common start-up. The table center is then
            // converted from machine to part coordinates and used to build the feature transform.
            GetLearnOffset();

            CommonStartLearn();

            // Setting the counter to 0 of 2 routes later results into Compute's operator-learn
            // branch, which derives the nominal only when the counter reaches 2.
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 2;
            double[] pos = new double[3];
            MachineToPart(true, m_tableCenterMCS, ref pos);

            BuildFeatureTransform(pos);

            TriggerUI();

            return true;
        }

        /// <summary>
        /// Set which clearance plane to use
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            // Key use general PRS clearance plane
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            m_useClearancePlane = true;
        }

        /// <summary>
        /// Learn Measurement Sequence.
        /// </summary>
        public override bool LearnMeasure()
        {
            // Resetting the counter to -1 ends the operator-learn branch, so the queued run is
            // processed by Compute as a measurement.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            if (!ClearanceHeightOkay(true))
            {
                return false;
            }

            // In finder mode the queue ends without a suspend request; in other modes one is
            // appended.
            bool suspendAfter = true;
            if (m_measMode == MeasurementMode.MM_FINDER)
            {
                suspendAfter = false;
            }

            SetLearnClearancePlane();
     
            BuildExecutionQueue(suspendAfter, true);
            TriggerUI();
            return true;
        }

        /// <summary>
        /// Learn perform different user int requested learn steps.
        /// </summary>
        /// <param name="step">The learn step to execute</param>
        public override bool Learn(int step)
        {
            // Each step is recorded in m_learningStep, which Compute reads when that step's result
            // arrives in order to choose the next step.
            m_learningStep = step;
            m_status = CommandStatus.Learning;
            int sendTag = 0, sendTag2 = 0;
            double midAngle;

            // -----parameters for search -------
            double[] startPosFCS = new double[3];
            double[] startPosMCS = new double[3];
            double[] startPosCLPFCS = new double[3];

            // startPosFCS is built at clearance height. The start position's feature Z is kept
            // aside; its machine coordinate on the m_wristIndex axis is replaced by the table
            // center's; the point goes back to feature coordinates; then that Z is restored.
            PartToFeature(true, m_startPosition, ref startPosCLPFCS);
            double clearanceHeight = startPosCLPFCS[2];
            PartToMachine(true, m_startPosition, ref startPosMCS);
            startPosMCS[m_wristIndex] = m_tableCenterMCS[m_wristIndex];
            MachineToFeature(true, startPosMCS, ref startPosFCS);
            startPosFCS[2] = clearanceHeight;
            // --------
            switch (step)
            {
                case LearnStep.STEP_LEARN_SEARCH_MEASURE:
                    m_numPointsInBuffer = 0;
                    m_pointBuffer.Reset();
                    // Only the first search pass moves to the prehit point before probing.
                    // Clearing m_bSearchBeginning makes later passes queue only a search measure
                    // from the prehit point toward startPosFCS.
                    if (m_searching && m_bSearchBeginning)
                    {
                        //move complete --measure keyway
                        StartMove(m_searchPrehitPoint, ref sendTag);
                        System.Console.WriteLine("[search key] start move to m_searchPrehitPoint ({0}, {1}, {2}), tag = {3}",
                            m_searchPrehitPoint[0], m_searchPrehitPoint[1], m_searchPrehitPoint[2], sendTag);
                        sendTag2 = CreateSearchMeasureRequest(m_searchPrehitPoint, startPosFCS);
                        System.Console.WriteLine("[search key] Search measure startposFCS ({0}, {1}, {2}), tag = {3}",
                            startPosFCS[0], startPosFCS[1], startPosFCS[2], sendTag2);
                        m_bSearchBeginning = false;
                    }
                    else
                    {
                        sendTag = sendTag2 = CreateSearchMeasureRequest(m_searchPrehitPoint, startPosFCS);
                    }
                    break;
                case LearnStep.STEP_LEARN_SEARCH_MOVE:
                    // The probe is lifted to a safe point above the prehit point before the table
                    // turns to m_startAngle plus the accumulated offset. Compute lowers
                    // m_searchSumAngle by one included angle per touch, so each pass turns one
                    // included angle further.
                    GetSafeMovePointInCLP(m_searchPrehitPoint, ref m_searchSafeHeightPointCLP);
                    sendTag = CreateMoveRequest(m_searchSafeHeightPointCLP);

                    double rotaryAngleSpeed = GetRotationSpeed(m_motion.m_rotationSpeed);

                    sendTag2 = CreateSearchMoveRotaryTableRequest(m_rotaryTableAxis, m_startAngle + m_searchSumAngle, rotaryAngleSpeed);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Command, 
                        "<Rotary Measure> Search Move Rotary - Rotate the table to {0} and continue searching... Rotation Speed: {1}", 
                        m_startAngle + m_searchSumAngle, rotaryAngleSpeed);
                    break;
                case LearnStep.STEP_LEARN_SEARCH_FOUND:
                    // Both tags refer to the same single suspend request.
                    sendTag = sendTag2 = CreateSuspendRequest();
                    break;
                case LearnStep.STEP_COMPUTE_GEOMETRY:
                    m_numPointsInBuffer = 0;
                    m_pointBuffer.Reset();

                    // The sweep target is written one full turn past the start. Clockwise it is
                    // m_startAngle + 360 - include/2; counter-clockwise it is m_startAngle - 360 +
                    // include/2. Start 30 with include 10, clockwise, gives 385, which is 25 once
                    // wrapped.
                    midAngle = m_startAngle + (isTableClockWise ? 1 : -1) * (360.0 - m_includeAngle / 2.0);
                    sendTag = CreateMoveRequest(startPosFCS);
                    rotaryAngleSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);

                    sendTag2 = CreateMeasureRotaryRequest(m_rotaryTableAxis, midAngle, rotaryAngleSpeed, true);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Command, 
                        "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = ", 
                        midAngle, rotaryAngleSpeed);
                    break;
                case LearnStep.STEP_LEARN_SEARCH_RETURN:
                    // Queuing the return move sets m_learningStep to the return step, which lets
                    // Compute go on to its final processing.
                    sendTag = sendTag2 = CreateMoveRequest(m_searchPrehitPoint);
                    break;
            }
            
            //Send the execute request to executeManager
            ExecuteQueue(sendTag, sendTag2, m_status, false);
            return true;
        }

        /// <summary>
        /// Compute width
        /// </summary>
        protected override double CaculateWidth(double includeAngle)
        {
            return Math.Abs(2 * (m_distanceTip2TableCenter * NCMath.DSin(includeAngle / 2) - m_tip.Radius_Measured));
        }


        /// <summary>
        /// Compute the start position and Width again after learning
        /// </summary> 
        protected void CaculateWidthAndStartPosition(double[] jogPoint)
        {  
            // Derives the included angle and width from a jogged point. The point goes to machine
            // coordinates, its table-axis coordinate is zeroed, and the normalized difference to
            // the table center is compared with the unit vector (1, 0, 0). An angle of 5 gives an
            // included angle of 10. With distance 100 and tip radius 2, the width is 2 * (100 *
            // sin 5 - 2), about 13.43.
            double[] start = new double[3];
            double[] yAxis = new double[3] {1, 0, 0};
            double[] startPnt = new double[3];

            m_distanceTip2TableCenter = getDistanceToTableCenter();
            System.Console.WriteLine("[Key] Compute for Learn, distance to Center is {0}", m_distanceTip2TableCenter);

            FeatureToMachine(true, jogPoint, ref startPnt);
            startPnt[m_tableIndex] = 0;
            NCMath.vminus(3, m_tableCenterMCS, startPnt, ref start);
            NCMath.normalize(3, ref start);
            System.Console.WriteLine ("[Key] Compute for Learn, from center to start position vector is ({0}, {1}, {2})", 
                                      start[0], start[1], start[2]);

            m_includeAngle = 2 * Math.Abs(NCMath.AngleBetween2D(2, yAxis, start));
            System.Console.WriteLine("[Key] Compute for Learn, Include Angle is {0}", m_includeAngle);

            m_width = Math.Abs(2 * (m_distanceTip2TableCenter * NCMath.DSin(m_includeAngle / 2) - m_tip.Radius_Measured));
            System.Console.WriteLine("[Key] Compute for Learn, Width is {0}", m_width);
        }

        private double getMinMiddleAngle(double start, double end)
        {
            // Returns the middle of the shorter arc between two table angles. Within 180 it is the
            // plain average: 10 and 40 give 25. Beyond 180, both ends are mapped to -180..180 and
            // half the short arc is added to the lower one. For 350 and 10 the short arc is 20,
            // the mapped ends are -10 and 10, and the middle is 0.
            double middle = 0;
            double includeAngle = 0;

            includeAngle = Math.Abs(start > end ? start - end : end - start);
            if (includeAngle > 180.0)
            {
                includeAngle = 360 - includeAngle;
                double ss = NCMath.MapAngleMinus180To180(start);
                double es = NCMath.MapAngleMinus180To180(end);
                middle = (ss > es) ?
                NCMath.MapAngle0To360(es + includeAngle / 2) :
                NCMath.MapAngle0To360(ss + includeAngle / 2);
            }
            else
            {
                middle = (start + end) / 2;
            }
            return middle;
        }


        /// <summary>
        /// Compute the nominal feature (Angle and Width) after successful measurement when learning.
        /// </summary>
        public override bool Compute(bool learning)
        {
            // Operator-learn branch. Nothing is measured here: the nominal is derived only once
            // both rotary points are held, and the branch returns true before that.
            if (m_currentLearnPoint >= 0)
            {
                if (m_currentLearnPoint == 2)
                {
                    double[] uncompedPt = new double[3];
                    double[] startPosFCS = new double[3];
                    double[] angles = new double[3];
                    double[] angles2 = new double[3];
                    // The first point's uncompensated position, converted from feature to machine
                    // coordinates, is kept in m_startPositionMCforDisp.
                    m_pointBuffer.GetUncompedPoint(0, ref uncompedPt);
                    FeatureToMachine(true, uncompedPt, ref startPosFCS);
                    startPosFCS.CopyTo(m_startPositionMCforDisp, 0);
                    m_pointBuffer.GetABC(0, ref angles);
                    m_pointBuffer.GetABC(1, ref angles2);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key> First angle: {0}, second angle: {1}", angles[m_tableIndex], angles2[m_tableIndex]);
                    double angleBet = angles[m_tableIndex] - angles2[m_tableIndex];
                    m_distanceTip2TableCenter = getDistanceToTableCenter();
                    // The difference is folded into 0..180 so the included angle is the short way
                    // round: 350 and 10 differ by 340, giving 20.
                    m_includeAngle = Math.Abs(angleBet) > 180 ? 360 - Math.Abs(angleBet) : Math.Abs(angleBet);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key> included angle: {0}", m_includeAngle);
                    // This is the same formula as CaculateWidth, with the tip radius taken off. 20
                    // degrees at distance 100 and tip radius 2 gives 2 * (100 * sin 10 - 2), about
                    // 30.73.
                    m_width = Math.Abs(2 * (m_distanceTip2TableCenter * NCMath.DSin(m_includeAngle / 2) - m_tip.Radius_Measured));
                    m_nominal.Angle = getMinMiddleAngle(angles[m_tableIndex], angles2[m_tableIndex]);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key> middle angle: {0}", m_nominal.Angle);
                    ClearanceHeightOkay(false);
                    CommandArgs commandArgs = new CommandArgs(CommandArgsType.CA_COMPUTE_SIMPLE);
                    TriggerUIWithArgs(commandArgs);
                }
                return true;
            }
            bool ret;
            // An empty buffer ends the call with false and changes no state.
            if (m_numPointsInBuffer < 1)
            {
                return false;
            }
            if (m_searching)
            {
                // Search state machine: each result is read according to the step that produced
                // it, and the next step is queued from here.
                switch (m_learningStep)
                {
                    case LearnStep.STEP_LEARN_SEARCH_MEASURE:
                        // A valid touch turns the table further. The prehit Z becomes the touched
                        // Z plus the prehit distance, and the offset drops by one included angle.
                        // With include 13.78 the limit is 27.56: two touches take the offset to
                        // -13.78 and then -27.56, and a third touch fails the search.
                        if (m_pointBuffer.CheckPointValid(0))
                        {
                            if (Math.Abs(m_searchSumAngle) >= m_includeAngle * 2)
                            {
                                ProcessSearchFailed();
                            }
                            else
                            {
                                double[] uncompted = new double[3];
                                m_pointBuffer.GetUncompedPoint(0, ref uncompted);
                                m_searchPrehitPoint[2] = uncompted[2] + m_motion.m_prehit;
                                LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<Search> Before updating the prehit, touch point is {0}", uncompted);
                                LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<Search> Updated prehit, search prehit point is {0}", m_searchPrehitPoint);
                                m_searchSumAngle -= m_includeAngle;
                                Learn(LearnStep.STEP_LEARN_SEARCH_MOVE);

                            }
                        }
                        else
                        {
                            // With no valid touch, the accumulated offset is folded into
                            // m_startAngle and the rotary measure step is queued.
                            m_startAngle += m_searchSumAngle;
                            Learn(LearnStep.STEP_COMPUTE_GEOMETRY);
                        }
                        break;
                    case LearnStep.STEP_LEARN_SEARCH_MOVE:
                        Learn(LearnStep.STEP_LEARN_SEARCH_MEASURE);
                        break;

                    case LearnStep.STEP_COMPUTE_GEOMETRY:
                        // The touched table angle is kept in m_lastAngle, shifted by half the
                        // included angle and wrapped. A touch at 25 with include 13.78 gives 31.89
                        // on a clockwise table and 18.11 otherwise.
                        double[] angleFirstPoint = new double[3];
                        m_pointBuffer.GetABC(0, ref angleFirstPoint);
                        m_lastAngle = angleFirstPoint[m_tableIndex];
                        m_actual.Angle = NCMath.MapAngle0To360(angleFirstPoint[m_tableIndex] - 
                            (isTableClockWise ? -1: 1) * m_includeAngle / 2.0);

                        Learn(LearnStep.STEP_LEARN_SEARCH_RETURN);
                        break;
                }
                // Errors end the call. Every step except the return only waits for its own result,
                // so the final processing runs in the same call that queued the return move.
                if (m_status == CommandStatus.Failure)
                {
                    return false;
                }
                if (m_learningStep != LearnStep.STEP_LEARN_SEARCH_RETURN)
                {
                    return true;
                }

            }

			// A normal measurement computes its geometry from the two buffered points. After a
			// search the angle is already set, so only the error status decides the result.
			ret = false;
			// Now compute the geometry of this Feature
            if (!m_searching)
            {
                ret = ComputeGeometry(learning);
            }
            else
            {
                if (m_status == CommandStatus.Failure)
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
    

			// Learn sets STATUS_LEARNING before it queues each search step.
			if(m_status == CommandStatus.Learning)
			{
				if(!ret)
				{
                    // error occurs, skip the execution queue
                    m_status = CommandStatus.Failure;
                }
				else
				{
                    // The snapped nominal angle must be set before the queue is built, because
                    // BuildExecutionQueueKey centers both sweeps on m_nominal.Angle.
                    CopyLearnedToNominal();

					if (m_measMode == MeasurementMode.MM_FINDER)
                    {
                        // This is equivalent to !m_searching || m_suspendMonitorInsearch: a finder
                        // run suspends unless it came from a search started without suspend.
                        bool suspendAfter = !m_searching || (m_searching && m_suspendMonitorInsearch);

                        // Ensure that the user is not required to back the part for tool wear
                        suspendAfter = suspendAfter && !IsNeedBackToCenterAngle();

                        // Secondary move regardless in all cases, execute queue or suspend.
                        BuildExecutionQueue(suspendAfter, false);
                    }
					else
					{
						m_status = CommandStatus.Done;
					}
				}
			}
			else
			{
				if(!ret)
				{
					m_status = CommandStatus.Failure;
                }
                else
                {
                    // Outside learning, a successful measurement may first turn the table back to
                    // the measured center angle before the command waits.
                    if (IsNeedBackToCenterAngle())
                    {
                        BackToActualCenterAngle();
                    }
                    m_status = CommandStatus.Done;
                }
			}
            // The buffer and the search flag are cleared whatever the result, so the next run
            // starts fresh.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            m_searching = false;

			return ret;
		}

        /// <summary>
        /// Will compute actual Angle and Width
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
            // Reads the table-axis angle of the first (ta) and second (a) buffered touches, and
            // lets NCMath derive the included and middle angles from them.
            double ta, a;
            double[] angles = new double[3];
            m_pointBuffer.GetABC(0, ref angles);
            ta = angles[m_tableIndex];
            m_pointBuffer.GetABC(1, ref angles);
            a = angles[m_tableIndex];//a1 is the first Angle; a2 is the last Angle.

            double includedAngle1, midAngle1;
            NCMath.CaculateTheIncludeAndMidAngles(ta, a, out includedAngle1, out midAngle1);
            m_includeAngle = includedAngle1;
            // CaculateWidth reads m_distanceTip2TableCenter, so BuildExecutionQueue or Search must
            // have set it for this run.
            m_width = CaculateWidth(includedAngle1);
            m_actual.Angle = NCMath.MapAngle0To360(midAngle1);

            LogFileOutput.Bugout.WriteFile(DebugLevels.Command,
                    "<RotaryMeasureCommand> StartAngle is {0}, endAngle is {1}, includedAngle is {2}, midAngle is {3}, Width is {4}.",
                    ta, a, m_includeAngle, m_actual.Angle, m_width);
            System.Console.WriteLine("ComputeGeometry" + m_actual.Angle);
            m_numPointsMeasured = m_numPointsInBuffer;
            // Only a real measurement marks the command as measured; learning leaves the flag
            // unchanged.
            if (!learning)
            {
                m_isMeasured = true;
            }
            return true;
        }

        /// <summary>
        /// Search action
        /// </summary>
        public override bool Search(bool suspendAfter)
        {
            // The offset is reset, and the suspend choice is saved for Compute's final step. The
            // current table-axis value in the work offset, wrapped to 0..360, becomes
            // m_startAngle.
            m_searchSumAngle = 0;
            m_suspendMonitorInsearch = suspendAfter;
            double[] startPosXYZ = new double[3];
            m_startAngle = NCMath.MapAngle0To360(GetCurrentABCInWorkOffset()[m_tableIndex]);
            SetPartTransform();
            // Here the feature transform is built from a zero vector, whereas BuildExecutionQueue
            // builds it from the start position.
            BuildFeatureTransform(startPosXYZ);

            double[] startPosFCS = new double[3];
            PartToFeature(true, m_startPosition, ref startPosFCS);

            // distance2Center in feature coords
            double distance2Center = getDistanceToTableCenter();
            m_distanceTip2TableCenter = distance2Center;
            System.Console.WriteLine(">>>[key] m_distanceTip2TableCenter is {0}", distance2Center);
            // This is the angle the tip radius spans at the tip's distance from the table center:
            // tip radius 2 at distance 100 gives atan(0.02), about 1.15 degrees. The included
            // angle then comes from the nominal width, and Compute limits the search to twice it.
            m_safePrehitAngle = Math.Abs(NCMath.DAtan(m_tip.Radius_Measured / distance2Center));
            System.Console.WriteLine(">>>[key] m_safePrehitAngle is {0}", m_safePrehitAngle);
            // include angle
            m_includeAngle = CaculateIncludeAngle(distance2Center);
            System.Console.WriteLine(">>>[key] m_includeAngle is {0}", m_includeAngle);

            // Calculate search prehit point
            startPosFCS.CopyTo(m_searchPrehitPoint, 0);
            // The prehit point is the start position in feature coordinates, raised to clearance
            // height. Compute raises its Z again after each touch.
            m_searchPrehitPoint[2] = GetClearanceHeightInFeatureCoord();

            m_searching = true;
            // Finder mode plus learn point -1 routes results into Compute's search state machine
            // and, once the key is found, into a full measurement queue.
            m_measMode = MeasurementMode.MM_FINDER;
            // set learnPointStep
            m_currentLearnPoint = -1;
            m_bSearchBeginning = true;
            Learn(LearnStep.STEP_LEARN_SEARCH_MEASURE);
            return true;
        }

        /// <summary>
        /// Help.
        /// </summary>
        protected bool BuildExecutionQueueKey(bool suspendAfter, bool finding)
        {
            double[] positionCLP;
            double[] positionMCP;
            positionCLP = new double[3];                      //[x,y,z]
            positionMCP = new double[3];                      //[x,y,c] 
            int sendTag = 0;
            int resendTag = 0;
            // Each sweep starts this far from the middle angle. Include 13.78, prehit angle 3 and
            // safe angle 1.15 give about 11.04. With nominal 30, the first sweep starts at 41.04
            // and measures toward 18.96; the second starts at 18.96 and measures toward 41.04.
            double halfAngle = m_includeAngle / 2.0 + m_motion.m_prehitAngle + m_safePrehitAngle;

            double midAngle = m_nominal.Angle;
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key-buildQ> halfAngle : {0}", halfAngle);
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key-buildQ> midAngle : {0}", midAngle);

            if (finding)
            {
                m_status = CommandStatus.Learning;
            }
            else
            {
                m_status = CommandStatus.Measuring;
            }

            // Only Z is set: X and Y stay at zero in feature coordinates. The StartMove tag is the
            // first tag passed to ExecuteQueue.
            positionCLP[2] = GetClearanceHeightInFeatureCoord();
            System.Console.WriteLine(">>>[Measure Key] First position is ({0}, {1}, {2})", positionCLP[0], positionCLP[1], positionCLP[2]);
            StartMove(positionCLP, ref sendTag);


            MachineAxesEnum axis = m_rotaryTableAxis;

            // Probe rotation is left out while finding. Otherwise the probe is set to 0 before the
            // first sweep, 180 before the second, and 0 again at the end.
            if (!finding)
            {
                CreateProbeRotationRequest(0);
            }
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key-buildQ> CreateMoveRotaryTableRequest-1 : {0}", midAngle + halfAngle);

            CreateMoveRotaryTableRequest(axis, midAngle + halfAngle);
            CreateMoveRequest(positionMCP); // go to first measure spot
            double rotaryAngleSpeed;

            rotaryAngleSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key-buildQ> CreateMeasureRotaryRequest-2 : {0}", midAngle - 1 * halfAngle);

            CreateMeasureRotaryRequest(axis, midAngle - 1 * halfAngle,
                                       rotaryAngleSpeed, false); // the first measure spot angle
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = ",
                 midAngle - 1 * halfAngle, rotaryAngleSpeed);

            // Simulator only - return axis to Midangle (the actuall machine will already be there)
            if (m_DebugOnSimulator)
            {
                CreateMoveRotaryTableRequest(axis, midAngle + halfAngle);
            }
            CreateMoveRequest(positionCLP); // go to first move
            if (!finding)
            {
                CreateProbeRotationRequest(180.0);
            }
            // Negating the half angle swaps the start and the target, so the second sweep runs the
            // opposite way.
            halfAngle *= -1;
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key-buildQ> CreateMoveRotaryTableRequest-3 : {0}", midAngle + halfAngle);

            CreateMoveRotaryTableRequest(axis, midAngle + halfAngle);
            CreateMoveRequest(positionMCP); // go to second measure spot

            rotaryAngleSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<key-buildQ> CreateMeasureRotaryRequest-4 : {0}", midAngle - 1 * halfAngle);

            CreateMeasureRotaryRequest(axis, midAngle - 1 * halfAngle, rotaryAngleSpeed, false); // the second measure spot angle
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = ",
                 midAngle - 1 * halfAngle, rotaryAngleSpeed);

            // Simulator only - return axis to Midangle (the actuall machine will already be there)
            if (m_DebugOnSimulator)
            {
                CreateMoveRotaryTableRequest(axis, midAngle + halfAngle);
            }
            // move to final move
            EndMove(positionCLP, ref resendTag);

            // put the axis back
            if (!finding)
            {
                CreateProbeRotationRequest(0);
            }

            // move out of range of tool
            double endAngle = 0;
            // When an end angle is needed, the table turns there last, and that request's tag
            // becomes the closing tag.
            if (NeedEndAngle(out endAngle))
            {
                resendTag = CreateMoveRotaryTableRequest(axis, endAngle);
            }

            // With the learn counter at -1, results come back through Compute's measurement path.
            m_currentLearnPoint = -1;
            // check if we need to go back in suspend
            if (suspendAfter)
            {
                // When requested, a suspend is queued last and its tag replaces the closing tag.
                resendTag = CreateSuspendRequest();
            }

            // Execute the request
            ExecuteQueue(sendTag, resendTag, m_status, true);
            return true;
        }

        /// <summary>
        /// Similar to AbstractMeasure's BuildExecuteQueue().
        /// </summary>
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            // The last position is initialised only when the run will suspend.
            if (suspendAfter)
            {
                InitializeLastPosition();
            }

			m_isMeasured = false;			
			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();

			// The clearance check is skipped when finding; LearnMeasure runs its own check before
			// it queues with finding set.
			if(!finding && !ClearanceHeightOkay(false))
			{
				return false;
			}

            SetPartTransform();

            // The transforms are rebuilt around the start position before the distance is read.
            // The distance, the safe angle and the included angle must all be set before
            // BuildExecutionQueueKey, and ComputeGeometry later reuses the distance.
            BuildFeatureTransform(m_startPosition);
            System.Console.WriteLine("[Key] Start position in BuildExecutionQueue is ({0}, {1}, {2})",
                      m_startPosition[0], m_startPosition[1], m_startPosition[2]);

            // distance2Center in feature coords
            double distance2Center = getDistanceToTableCenter();
            m_distanceTip2TableCenter = distance2Center;
            System.Console.WriteLine(">>>[key] buildexec m_distanceTip2TableCenter is {0}", distance2Center);
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command,
                "<key-buildQ> m_distanceTip2TableCenter : {0}", m_distanceTip2TableCenter);

            m_safePrehitAngle = Math.Abs(NCMath.DAtan(m_tip.Radius_Measured / distance2Center));
            System.Console.WriteLine(">>>[key] buildexec m_safePrehitAngle is {0}", m_safePrehitAngle);
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command,
                "<key-buildQ> m_safePrehitAngle angle: {0}",
                m_safePrehitAngle);

            // include angle
            m_includeAngle = CaculateIncludeAngle(distance2Center);
            System.Console.WriteLine(">>>[key] buildexec m_includeAngle is {0}", m_includeAngle);
            LogFileOutput.Bugout.WriteFile(DebugLevels.Command, 
                "<key-buildQ> m_includeAngle angle: {0}",
                m_includeAngle);       
            return BuildExecutionQueueKey(suspendAfter, finding);
        }

        /// <summary>
        /// Execute action
        /// </summary>
        public override bool Execute(bool suspend)
        {
            bool flag = false;

            // The learn offset is fetched only for a suspended run. The mode is set to checker
            // here, and Search switches it to finder.
            if (suspend)
            {
                GetLearnOffset();
            }
            m_measMode = MeasurementMode.MM_CHECKER;
           
			if (m_useSearch)
			{
				flag = Search(suspend);
			}
			else
			{
				flag = BuildExecutionQueue(suspend, false);                
			}
            return flag;
        }

        /// <summary>
        /// test rotary angle > 1
        /// </summary>
        public  CommandTestFailure TestRotaryAngle(CommandTestStage stage)
        {
            // At learn time the two recorded table angles must differ by at least 1: 30.0 and 30.5
            // give CTF_ROTARY_ANGLE.
            if (stage == CommandTestStage.CTS_ONLEARN)
            {
                double[] firstBuf = new double[3];
                m_pointBuffer.GetABC(0, ref firstBuf);
                double ta = firstBuf[m_tableIndex];
                m_pointBuffer.GetABC(1, ref firstBuf);
                double a = firstBuf[m_tableIndex];
                const double DEGREES_XALL = 1;

                if (Math.Abs(a - ta) < DEGREES_XALL)
                {
                    return CommandTestFailure.BadRotAngle;
                }
            }
            return CommandTestFailure.OK;
        }

        /// <summary>
        /// test parameters
        /// </summary>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // The base checks run first, and any failure they report is returned unchanged.
            CommandTestFailure test = base.TestParameters(stage);

            if (test != CommandTestFailure.OK)
            {
                return test;
            }
            return TestRotaryAngle(stage);
        }


        /// <summary>
        /// Returns true if the command is the implementation of a feature, false otherwise.
        /// </summary>
        public override bool IsFeature()
        {
            return true;
        }

        /// <summary>
        /// Move the actuall results into the nominal, e.g. snap
        /// </summary>
        public override void CopyLearnedToNominal()
        {
           // Only the angle is moved to the nominal, after snapping.
           m_nominal.Angle = getSnapAngleValue(m_actual.Angle);
        }
        #endregion

    } // end of class
} // end of namespace
