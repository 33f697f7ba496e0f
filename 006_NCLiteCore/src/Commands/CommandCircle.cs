/*
 * Measures a circular bore or boss with a touch probe in two phases. Teaching collects one or two
 * hand-placed points, and LearnMeasure turns them into a provisional center and radius and starts
 * a chain of four automatic touches. Each Learn call queues one probe move; Compute runs after
 * each touch, advances m_learningStep to the next step, and fits the circle once the suspend or
 * final retract step has been issued. ComputeGeometry fits the raw points, uses that center to
 * give each touch a compensation direction, then refits the compensated points into m_actual.
 * BuildExecutionQueue later replays the measurement from the nominal values, and the report, Save,
 * Load and XmlOutput members evaluate, persist and export the results.
 */
using System;
using System.Xml;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;
using NCLiteCore.ExecuteManager;
using Utilities;
using Utilities.LogFileOutput;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Holds the nominal and actual circles in m_nominal and m_actual. m_commandType chooses
    /// between the bore and boss paths while teaching. m_IDOD chooses them for clearance planes,
    /// compensation and execution.
    /// </summary>
    public class CommandCircle : CommandFeature
    {
        /// <summary>
        /// Indexes into m_sweeps: the start angle of the sweep and its end angle.
        /// </summary>
        private const int StartAngle = 0;
        private const int EndAngle = 1;

        /// <summary>
        /// Sets defaults of four points on one level, with no teaching in progress
        /// (m_currentLearnPoint of -1). It then fills the two prompts and point kinds that the
        /// teaching UI steps through, with one pair per circle kind.
        /// </summary>
        public CommandCircle(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_categoryType = CommandType.PCD_Circle;
            m_createdType =  CommandType.Join_Circle;

            m_nominal = new FeatureCircle();
            m_actual = new FeatureCircle();

            m_commandType = ctype;
            // The form error of this command is labelled as roundness.
            m_formErrorName = GlobalResource.StringRes.FORM_Roundness;

            // Four points per measurement is the default; Load replaces it when the saved file has
            // a PointsToMeasure element.
            m_numPointsToMeasure = 4;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 4;
            m_numLevels = 1;
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            // A bore is taught by a center position and an optional wall position. Its automatic
            // touches go out from the center by m_searchDistance, which starts from the global
            // setting.
            if (m_commandType == CommandType.PCD_Circle_Bore)
            {
                m_learningMessages = new string[2];
                m_learnPointType = new LearnPointType[2];
                m_learningMessages[0] = GlobalResource.StringRes.MSG_CIRCLE_BORE_POSITION_CENTER;
                m_learnPointType[0] = LearnPointType.Read;
                m_learningMessages[1] = GlobalResource.StringRes.MSG_CIRCLE_BORE_POSITION_EDGE_OR_EXECUTE;
                m_learnPointType[1] = LearnPointType.Read;
                m_searchDistance = Core.GlobalManager.SearchDistance;
                m_useAxisMeasurement = true;
            }
            else
            {
                m_learningMessages = new string[2];
                m_learnPointType = new LearnPointType[2];
                // For a boss the first point is a real touch on its side when manual points are
                // on, and only a position beside it otherwise. The second point is always a
                // position on the top.
                if (Core.ManualPoints())
                {
                    m_learningMessages[0] = GlobalResource.StringRes.MSG_CIRCLE_BOSS_MEASURE_EDGE;
                    m_learnPointType[0] = LearnPointType.Probe;
                }
                else
                {
                    m_learningMessages[0] = GlobalResource.StringRes.MSG_CIRCLE_BOSS_POSITION_EDGE;
                    m_learnPointType[0] = LearnPointType.Read;
                }
                m_learningMessages[1] = GlobalResource.StringRes.MSG_CIRCLE_BOSS_MEASURE_TOP;
                m_learnPointType[1] = LearnPointType.Read;
            }
        }

        /// <summary>
        /// Both kinds expect two taught points, buffer indexes 0 and 1, which LearnMeasure reads
        /// later.
        /// </summary>
        public override Boolean StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn();
            if (m_commandType == CommandType.PCD_Circle_Bore)
            {
                m_currentLearnPoint = 0;
                m_totalLearnPoints = 2;
            }
            else
            {
                m_currentLearnPoint = 0;
                m_totalLearnPoints = 2;
                // With manual points the boss edge is a real touch, so one manual measure request
                // is queued and run at once. Its id serves as both the first and the last id of
                // the run.
                if (m_manualPoints)
                {
                    int measid = CreateManualMeasureRequest(false);
                    m_executeManager.Execute(measid, measid);
                }
            }

            TriggerUI();
            return true;
        }

        /// <summary>
        /// For a bore the start button appears once the center (point 0) has been taught, because
        /// the wall point is optional; a boss defers to the base rule.
        /// </summary>
        public override bool ShowStartMeasureButton
        {
            get
            {
                if (m_commandType == CommandType.PCD_Circle_Bore)
                {
                    return m_currentLearnPoint >= 1;
                }
                return base.ShowStartMeasureButton;
            }
        }

        /// <summary>
        /// Turns the taught points into a learn center and learn radius, builds the feature frame
        /// at that center, and checks and sets the clearance plane. It then calls Learn to queue
        /// the first automatic touch. It returns false with nothing queued when the start height
        /// lies above the clearance plane.
        /// </summary>
        public override Boolean LearnMeasure()
        {
            // A count of 2 means both bore points were taught, so point 1 can serve as a wall
            // point. The count must be read here, before it is reset below.
            bool lastlearn = (m_currentLearnPoint == 2) && (m_commandType == CommandType.PCD_Circle_Bore);

            // Resetting to -1 ends teaching, so Compute stops returning early and steps through
            // the automatic touches.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            if (m_commandType == CommandType.PCD_Circle_Bore)
            {
                // Point 0 is the bore center. The touches probe outward from it by the search
                // distance, because no radius is known yet.
                m_pointBuffer.GetUncompedPoint(0, ref m_learnCenter);
                m_learnRadius = m_searchDistance;

                BuildFeatureTransform(m_learnCenter);

                // A failed check returns before any move is queued, and ClearanceHeightOkay has
                // already recorded the fatal error.
                if (!ClearanceHeightOkay(true)) return false;

                SetLearnClearancePlane();
                if (lastlearn)
                {
                    double[] temppoint = new double[3];
                    m_pointBuffer.GetUncompedPoint(1, ref temppoint);
                    if (MathRoutines.NCMath.arrayEquals(temppoint, m_learnCenter))
                    {
                        // if the center and bore side point are the same location
                        Learn(1); // cancel the side point move
                    }
                    else
                    {
                        // Physically move in case we are doing bore side compensation
                        PartToFeature(true, temppoint, ref m_boreSidePointInFeature);
                        // Zeroing feature Z puts the wall point on the measuring plane at the
                        // center's height, so the touches made from it stay level.
                        m_boreSidePointInFeature[2] = 0.0f;
                        // Learn's switch matches the number 6 against the CommandTimer step
                        // constants.
                        Learn(6);
                    }
                }
                else
                {
                    // Without a wall point the four touches go out from the center.
                    Learn(1);
                }
            }
            else // Boss
            {
                // compute the center
                m_pointBuffer.GetUncompedPoint(0, ref m_bossLevel); // a point along the surface at the level of measure plane
                m_pointBuffer.GetUncompedPoint(1, ref m_bossTop); // a point at the boss top
                // The tip normal is converted into part coordinates, so its dot product with a
                // part point gives that point's height along it.
                double[] normalv = m_tip.NormalVector;
                MachineToPart(false, normalv, ref normalv);
                double topoffset = MathRoutines.NCMath.dot(3, normalv, m_bossTop);
                double levoffset = MathRoutines.NCMath.dot(3, normalv, m_bossLevel);
                // m_safeHeight is the top's height above the measuring level along the normal. For
                // example, normal (0,0,1), top (10,5,30) and level point (20,5,12) give 30 - 12 =
                // 18.
                m_safeHeight = topoffset - levoffset;
                // The center is the top point dropped by m_safeHeight along the normal, which puts
                // it on the axis at the measuring level: (10,5,12) in the example.
                MathRoutines.NCMath.delta(m_bossTop, -m_safeHeight, normalv, ref m_learnCenter);
                BuildFeatureTransform(m_learnCenter);

                // send it back to the boss surface at the given level
                double[] tp = new double[3];
                // The radius is the level point's distance from the axis through the center, which
                // is 10 in the example. tp receives the foot point and is reused below as scratch.
                m_learnRadius = MathRoutines.NCMath.PointLineDistance(m_learnCenter, normalv, m_bossLevel, ref tp);

                if (Core.ManualPoints())
                {
                    // With manual points the level point is a real touch on the surface. The path
                    // is therefore widened by the tip radius plus a margin of a quarter of the
                    // radius, capped at twice the prehit. Radius 10, prehit 1 and tip radius 1.5
                    // give 10 + 1.5 + 2 = 13.5.
                    tp[0] = 0.25 * m_learnRadius;
                    if (tp[0] > (2 * m_motion.m_prehit)) tp[0] = (2 * m_motion.m_prehit);
                    m_learnRadius += m_tip.Radius_Measured + tp[0];
                }

                // The command gets a nominal center here, before any circle has been fitted.
                m_nominal.Position = m_learnCenter;

                if (!ClearanceHeightOkay(true)) return false;

                SetLearnClearancePlane();

                // The boss chain starts by lifting to m_safeHeight and touching at the first
                // angle.
                Learn(CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN);
            }

            TriggerUI();
            return true;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns the first failure found. When all earlier
        /// checks pass, it returns the result of the clearance plane test.
        /// </summary>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // number of points to measure must be at least three
            if (m_numPointsToMeasure < 3)
            {
                return CommandTestFailure.NotEnoughPoints;
            }

            if (m_commandType == CommandType.PCD_Circle_Bore)
            {
                // Bore touches travel m_searchDistance out from the center, so a zero or negative
                // distance gives no usable move.
                if (m_searchDistance <= 0)
                {
                    return CommandTestFailure.BadSearchDistance;
                }
            }

            if (!SweepAnglesOkay())
            {
                return CommandTestFailure.BadSweepAngles;
            }

            if (stage == CommandTestStage.Start_Learning)
            {
                // At the Start_Learning stage, the boss edge and top points must lie at least 0.1
                // apart in the plane. Nearly coincident points would give a learn radius near
                // zero.
                if (m_commandType == CommandType.PCD_Circle_Boss)
                {
                    double[] pt1, pt2;
                    pt1 = new double[3];
                    pt2 = new double[3];
                    m_pointBuffer.GetUncompedPoint(0, ref pt1);
                    m_pointBuffer.GetUncompedPoint(1, ref pt2);
                    if (MathRoutines.NCMath.PointPointDistance2D(2, pt1, pt2) < 0.1)
                    {
                        return CommandTestFailure.Find_Valid_Vector;
                    }
                }
            }

            if (stage == CommandTestStage.Finish_Learning || stage == CommandTestStage.Start_Measuring)
            {
                if (m_commandType == CommandType.PCD_Circle_Bore)
                {
                    // A bore must be wider than 1.2 times the tip diameter, so a 2 mm tip needs a
                    // nominal diameter above 2.4 mm. BuildExecutionQueue applies the same ratio to
                    // the radii.
                    if (m_nominal.Diameter <= (1.2 * m_tip.Diameter_Measured))
                    {
                        return CommandTestFailure.BadDiameter;
                    }
                }
                else
                {
                    // Boss is not dependent on the tip anymore
                    if (m_nominal.Diameter <= 0)
                    {
                        return CommandTestFailure.BadDiameter;
                    }
                }
            }

            // Prehit and clearance plane failures are reported only after all the geometry checks
            // have passed.
            CommandTestFailure res = TestPrehit();
            if (res != CommandTestFailure.OK) return res;

            res = TestClearancePlane(stage);
            return res;
        }

        /// <summary>
        /// Returns the nominal center's height along the tip normal in part coordinates, plus one
        /// tip diameter and the prehit distance. A center at height 12 with a 3 mm tip and prehit 1
        /// gives 16.
        /// </summary>
        public override double GetSafeHeight()
        {
            double[] normalv = m_tip.NormalVector;
            MachineToPart(false, normalv, ref normalv);
            double startheight = MathRoutines.NCMath.dot(3, normalv, m_nominal.Position) + m_tip.Diameter_Measured + m_motion.m_prehit;
            return startheight;
        }

        /// <summary>
        /// Uses the learn center while teaching, because the bore path of LearnMeasure never sets
        /// the nominal; it uses the nominal center otherwise. A start height above the clearance
        /// plane marks the command Invalid and adds a fatal error, and the caller then queues no
        /// moves.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning)
        {
            // Make sure the start position above the height
            double[] normalv = m_tip.NormalVector;
            MachineToPart(false, normalv, ref normalv);
            double startheight = 0.0f;
            if (learning)
            {
                startheight = MathRoutines.NCMath.dot(3, normalv, m_learnCenter);
            }
            else
            {
                startheight = MathRoutines.NCMath.dot(3, normalv, m_nominal.Position);
            }

            // The margin is the same as in GetSafeHeight: one tip diameter plus the prehit
            // distance above the center height.
            startheight += m_tip.Diameter_Measured + m_motion.m_prehit;

            FeaturePlane cplane = new FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref cplane);
            // Only a start height strictly above the plane fails; an equal height passes.
            if (startheight > cplane.Height)
            {
                m_status = CommandStatus.Failure;
                AddError(ErrorLevel.Fatal, FailureReason.BadClearanceHeight);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the plane assigned to this command. When that plane is not in use, it derives a
        /// height from the taught geometry so that teaching moves still have a plane. In every case
        /// the command is switched to use the plane.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);

            // if the cleanarce plane is not learned or defined
            if (m_clearancePlane.ClearancePlaneUse == false)
            {
                double[] normalv = m_tip.NormalVector;
                MachineToPart(false, normalv, ref normalv);
                // A bore's plane sits three prehit distances above its center, and a boss's plane
                // one prehit distance above its top. A top at 30 with prehit 1 and normal (0,0,1)
                // gives 31.
                if (m_IDOD == DiameterType.ID)
                {
                    m_clearancePlane.Height = MathRoutines.NCMath.dot(3, normalv, m_learnCenter) + 3 * m_motion.m_prehit;
                }
                else
                {
                    m_clearancePlane.Height = MathRoutines.NCMath.dot(3, normalv, m_bossTop) + m_motion.m_prehit;
                }
            }

            m_useClearancePlane = true;
        }

        /// <summary>
        /// Creates a new command of the same type and tip through the programs manager and copies
        /// the settings into it.
        /// </summary>
        public override Command Clone()
        {
            CommandFeature newCommand = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;
            CloneCommand(newCommand);

            newCommand.IDOD = this.IDOD;
            newCommand.PointsToMeasure = this.PointsToMeasure;
            newCommand.NominalDiameter = this.NominalDiameter;
            newCommand.NominalMeasurePoint = this.NominalMeasurePoint;
            newCommand.NominalNormal = this.NominalNormal;
            newCommand.Sweeps = this.Sweeps;

            // Actual results are copied only from an executed command, so a clone of an unexecuted
            // one carries no measured values.
            if (IsExecuted == true)
            {
                newCommand.ActualDiameter = ActualDiameter;
                newCommand.ActualMeasurePoint = ActualMeasurePoint;
                newCommand.ActualNormal = ActualNormal;
            }

            newCommand.CloneReport(m_report);

            CloneCommonProperties(newCommand);
            return newCommand;
        }

        /// <summary>
        /// Queues the probe moves for one teaching step and starts them through the execute
        /// manager; after the touch arrives, Compute calls it again with the next step. Storing the
        /// step in m_learningStep is what lets Compute choose the successor. Status None marks the
        /// coming result as one from teaching.
        /// </summary>
        public override bool Learn(int step)
        {
            m_learningStep = step;
            m_status = CommandStatus.Learning;

            double[] measurevector = new double[3];
            double[] nextpoint = new double[3]; // point in feature coordinates
            double[] curpoint = new double[3];
            int mid = 0;

            // for use in circle bore learning
            double[] tmp = new double[3];
            double[] yloc = new double[3];

            double[] curStartpoint = new double[3];

            int moveid = 0;
            // Id of the first request in the chain; Execute runs from this request through mid.
            int eldest = 0; // elder sibling
            double start = m_sweeps[StartAngle];
            double end = m_sweeps[EndAngle];

            double angleincr = 0.0f;
            // Teaching always uses four touches, whatever m_numPointsToMeasure holds.
            int pointnumber = 4;

            // A zero or full-turn sweep spreads the four touches evenly around the circle: start 0
            // gives 0, 90, 180 and 270 degrees. Any other sweep places touches at both ends and
            // two between them: start 0 and end 180 give steps of 60 and the angles 0, 60, 120 and
            // 180.
            if (Math.Abs(end - start) < 0.001 || Math.Abs(Math.Abs(end - start) - 360.0f) < 0.001)
            {
                angleincr = 360.0f / (double)pointnumber;
                end = start + (pointnumber - 1) * angleincr;
            }
            else
            {
                angleincr = (end - start) / (pointnumber - 1);
            }

            // All zeros, which is the feature origin at the learn center.
            double[] safepoint = new double[3];

            switch (step)
            {
                // Bore steps 0 to 3 each probe from the center out toward a point m_learnRadius
                // away at the next angle. The first step also clears the buffer, so the taught
                // center point is not part of the fit.
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN:
                    m_numPointsInBuffer = 0;
                    m_pointBuffer.Reset();

                    // With a radius of 5 and a start of 0, the far end of the move is (5, 0, 0).
                    measurevector[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                    measurevector[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                    measurevector[2] = 0.0f;
                    mid = CreatePrehitMeasureRequest(safepoint, measurevector, false, "", "");
                    m_executeManager.Execute(mid, mid);
                    break;
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN1:
                    {
                        // start is recomputed from the sweep on every call, so each later step
                        // adds its own multiple of the increment.
                        start += angleincr;
                        measurevector[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        measurevector[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        measurevector[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(safepoint, measurevector, false, "", "");
                        m_executeManager.Execute(mid, mid);
                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN2:
                    {
                        start += angleincr * 2;
                        measurevector[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        measurevector[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        measurevector[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(safepoint, measurevector, false, "", "");
                        m_executeManager.Execute(mid, mid);
                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN3:
                    {
                        start += angleincr * 3;
                        measurevector[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        measurevector[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        measurevector[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(safepoint, measurevector, false, "", "");
                        m_executeManager.Execute(mid, mid);
                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN4:
                    {
                        // The wall-point steps clear the buffer again and probe from the wall
                        // point: first through the center direction by m_learnRadius, then along
                        // the two in-plane perpendiculars.
                        m_numPointsInBuffer = 0;
                        m_pointBuffer.Reset();

                        // compute the transformations
                        MathRoutines.NCMath.vminus(3, safepoint, m_boreSidePointInFeature, ref tmp);
                        MathRoutines.NCMath.normalize(3, ref tmp);
                        measurevector[0] = m_boreSidePointInFeature[0] + m_learnRadius * tmp[0];
                        measurevector[1] = m_boreSidePointInFeature[1] + m_learnRadius * tmp[1];
                        measurevector[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(m_boreSidePointInFeature, measurevector, false, "", "");
                        m_executeManager.Execute(mid, mid);
                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN5:
                    {
                        MathRoutines.NCMath.vminus(3, safepoint, m_boreSidePointInFeature, ref tmp);
                        MathRoutines.NCMath.normalize(3, ref tmp);
                        double[] perpxy = { 0.0f, 0.0f, 1.0f };
                        // Crossing the center direction with feature Z gives the in-plane
                        // perpendicular; this step probes along it.
                        MathRoutines.NCMath.cross(tmp, perpxy, ref yloc);
                        MathRoutines.NCMath.normalize(3, ref yloc);
                        measurevector[0] = m_boreSidePointInFeature[0] + m_learnRadius * yloc[0];
                        measurevector[1] = m_boreSidePointInFeature[1] + m_learnRadius * yloc[1];
                        measurevector[2] = 0;

                        mid = CreatePrehitMeasureRequest(m_boreSidePointInFeature, measurevector, false, "", "");
                        m_executeManager.Execute(mid, mid);
                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN6:
                    {
                        // compute the transformations
                        MathRoutines.NCMath.vminus(3, safepoint, m_boreSidePointInFeature, ref tmp);
                        MathRoutines.NCMath.normalize(3, ref tmp);

                        double[] perpxy = { 0.0f, 0.0f, 1.0f };
                        MathRoutines.NCMath.cross(tmp, perpxy, ref yloc);
                        MathRoutines.NCMath.normalize(3, ref yloc);
                        // The minus sign sends this touch the opposite way to the previous step's.
                        measurevector[0] = m_boreSidePointInFeature[0] - m_learnRadius * yloc[0];
                        measurevector[1] = m_boreSidePointInFeature[1] - m_learnRadius * yloc[1];
                        measurevector[2] = 0.0f;

                        mid = CreatePrehitMeasureRequest(m_boreSidePointInFeature, measurevector, false, "", "");
                        m_executeManager.Execute(mid, mid);
                        break;
                    }
                // Boss steps travel at m_safeHeight above the measuring level and probe at feature
                // Z 0 from a point m_learnRadius out. The zeroed measurevector makes the feature
                // origin the other end of each touch, so the probe moves inward onto the boss.
                case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN:
                    {
                        m_numPointsInBuffer = 0;
                        m_pointBuffer.Reset();

                        GetCurrentPosition(ref curpoint, ref curStartpoint);

                        // Make sure we are above a certain height
                        // Need to move up to something bigger than the clearance plane
                        eldest = -1;
                        // Below m_safeHeight the probe first rises straight up, so the travel to
                        // the first angle stays above the boss; this lift then heads the chain.
                        if (curpoint[2] < m_safeHeight)
                        {
                            curpoint[2] = m_safeHeight;
                            eldest = CreateMoveRequest(curpoint, "", "");
                        }

                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        nextpoint[2] = m_safeHeight;
                        moveid = CreateMoveRequest(nextpoint, "", "");
                        // Without a lift, the chain starts at the travel move.
                        if (eldest < 0)
                        {
                            eldest = moveid;
                        }

                        nextpoint[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(nextpoint, measurevector, false, "", "");

                        // Add safe move from current to start location
                        m_executeManager.Execute(eldest, mid);

                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN1:
                    {
                        // Each later step rises above the previous touch to m_safeHeight, travels
                        // to the next angle, then descends and probes. The probe therefore never
                        // crosses the boss at the measuring level.
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        nextpoint[2] = m_safeHeight;
                        eldest = CreateMoveRequest(nextpoint, "", "");

                        start += angleincr;
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        nextpoint[2] = m_safeHeight;
                        CreateMoveRequest(nextpoint, "", "");

                        nextpoint[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(nextpoint, measurevector, false, "", "");
                        m_executeManager.Execute(eldest, mid);

                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN2:
                    {
                        // The previous angle is computed from start without changing it; start is
                        // then advanced for the next touch.
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start + angleincr);
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start + angleincr);
                        nextpoint[2] = m_safeHeight;
                        eldest = CreateMoveRequest(nextpoint, "", "");

                        start += angleincr * 2;
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        nextpoint[2] = m_safeHeight;
                        CreateMoveRequest(nextpoint, "", "");

                        nextpoint[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(nextpoint, measurevector, false, "", "");
                        m_executeManager.Execute(eldest, mid);

                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN3:
                    {
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start + (angleincr * 2));
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start + (angleincr * 2));
                        nextpoint[2] = m_safeHeight;
                        eldest = CreateMoveRequest(nextpoint, "", "");

                        start += angleincr * 3;
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start);
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start);
                        nextpoint[2] = m_safeHeight;
                        CreateMoveRequest(nextpoint, "", "");

                        nextpoint[2] = 0.0f;
                        mid = CreatePrehitMeasureRequest(nextpoint, measurevector, false, "", "");
                        m_executeManager.Execute(eldest, mid);

                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_LEARN_SUSPEND:
                    {
                        // Only Normal mode stops the chain for the operator. In other modes
                        // nothing is queued here, and Compute goes straight on to the fit.
                        if (m_measMode == MeasurementMode.Normal)
                        {
                            eldest = mid = CreateSuspendRequest();
                            m_executeManager.Execute(eldest, mid);
                        }

                        break;
                    }
                case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN4:
                    {
                        // After the fourth boss touch the probe retracts above it. Normal mode
                        // adds a suspend; in other modes the retract alone forms the chain.
                        nextpoint[0] = m_learnRadius * MathRoutines.NCMath.DCos(start + (angleincr * 3));
                        nextpoint[1] = m_learnRadius * MathRoutines.NCMath.DSin(start + (angleincr * 3));
                        nextpoint[2] = m_safeHeight;
                        eldest = CreateMoveRequest(nextpoint, "", "");

                        if (m_measMode == MeasurementMode.Normal)
                        {
                            mid = CreateSuspendRequest();
                        }
                        else
                        {
                            mid = eldest;
                        }

                        m_executeManager.Execute(eldest, mid);

                        break;
                    }
            }
            return true;
        }
        /// <summary>
        /// Makes the fitted center, diameter and normal the new nominal, passing each through the
        /// snap functions first. Later measurements are then judged against the taught circle.
        /// </summary>
        public override void CopyLearnedToNominal()
        {
            m_nominal.Position = getSnapValue(m_actual.Position);
            m_nominal.Diameter = getSnapValue(m_actual.Diameter);
            m_nominal.Normal = getSnapVectorValue(m_actual.Normal);
        }

        /// <summary>
        /// Fitting works on NCMath's own buffers: FitCircle takes no points as arguments, so
        /// TransferBuffer2D must load the points before each fit. A failed fit adds a fatal error
        /// and returns false, leaving m_actual unchanged.
        /// </summary>
        public override Boolean ComputeGeometry(Boolean learning)
        {

            double[] tempv = new double[3];
            int expoint;
            double[] compVec = { 0.0f, 0.0f, 0.0f };

            // Transfer measurement data to local buffers
            m_pointBuffer.TransferBuffer2D(false,0,1,2);
            // Fit the circle
            double tcx1, tcy1, tcrad = 0, unc;
            tcx1 = tcy1 = 0;
            // This first fit, on raw points, only supplies a center for the compensation
            // directions.
            if (MathRoutines.NCMath.FitCircle(out tcx1, out tcy1, out tcrad, out unc) != 0)
            {
                // shouldn't happen, but...Need to raise an error                
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }

            Console.WriteLine("First Circle Fit " + tcx1.ToString() + " " + tcy1.ToString());
            
            // did the stylus have measurable error
            // now use a new center location to locate circle center perpendicular to the surface normal
            for (expoint = 0; expoint < m_numPointsInBuffer; expoint++)
            {
                m_pointBuffer.GetUncompedPoint(expoint, ref tempv);
                // For a bore the surface normal at a touch points from the wall toward the center;
                // for a boss it points from the center outward. With center (0,0) and a touch at
                // (5,0), a bore gives (-5,0,0) and a boss gives (5,0,0), each then normalized to
                // length 1.
                if (m_IDOD == DiameterType.ID)
                {
                    compVec[0] = tcx1 - tempv[0];
                    compVec[1] = tcy1 - tempv[1];
                }
                else
                {
                    compVec[0] = tempv[0] - tcx1;
                    compVec[1] = tempv[1] - tcy1;
                }
                compVec[2] = 0.0f;

                // normalize to 1 unit for looking up compensation matrix
                MathRoutines.NCMath.normalize(3, ref compVec);
                // Compensation is applied to each buffer index in place and fills the compensated
                // point that the next transfer reads.
                m_pointBuffer.CompensatePoint(expoint, compVec);
            }
            // Transfer compensated data to local buffers
            m_pointBuffer.TransferBuffer2D(true, 0, 1, 2);

            // Next, compute the radius of the compensated points
            if (MathRoutines.NCMath.FitCircle(out tcx1, out tcy1, out tcrad, out unc) != 0)
            {
                // shouldn't happen, but...Need to raise an error                
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }

            // The refined center from the compensated fit is at feature Z 0 until it is converted
            // to part coordinates.
            tempv[0] = tcx1;
            tempv[1] = tcy1;
            tempv[2] = 0.0f;

            double[] local_feature_normal = new double[] { 0.0f, 0.0f, 1.0f };
            FeatureToPart(false, local_feature_normal, ref local_feature_normal);

            FeatureToPart(true, tempv, ref tempv);
            m_actual.Position = tempv;
            m_actual.Radius = tcrad;
            // The normal comes from the probe vector, because the fit works only in the feature
            // plane.
            m_actual.Normal = GetProbeVectorInPartCoordinates();

            // unc from the compensated fit is stored as the form error, which reports show as
            // roundness.
            m_formError = unc;
            m_numPointsMeasured = m_numPointsInBuffer;

            // Only a measurement marks the command as measured; teaching does not.
            if (!learning)
            {
                m_isMeasured = true;
            }

            return true;
        }

        /// <summary>
        /// Called after each touch. While teaching, it advances the step chain and returns true
        /// until the final step has been issued. It then fits the circle, sets the status and, for
        /// a good result, logs the compensated points. Every path that reaches the fit clears the
        /// point buffer.
        /// </summary>
        public override Boolean Compute(Boolean learning)
        {
            // if using search and the collision just has been handled, just return
            if (m_currentLearnPoint >= 0)
            {
                return true;
            }

            // An empty buffer means no touch arrived, so the call fails without changing the
            // status.
            if (m_numPointsInBuffer < 1)
            {
                return false;
            }

            if (learning)
            {
                // Learn records the new step, so the check below reads the step just issued, not
                // the one that produced this touch.
                switch (m_learningStep)
                {
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN1);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN1:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN2);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN2:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN3);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN3:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_LEARN_SUSPEND);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN4:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN5);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN5:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN6);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BORE_LEARN6:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_LEARN_SUSPEND);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN1);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN1:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN2);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN2:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN3);
                        break;
                    case CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN3:
                        Learn(CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN4);
                        break;
                }
                // Any step other than the suspend or the final boss retract still expects touches,
                // so the fit waits. After BORE_LEARN3's touch, for example, Learn issues the
                // suspend step and the fit runs on the four points in the buffer.
                if (m_learningStep != CommandTimer.COMMANDSTEP_CIRCLE_LEARN_SUSPEND
                    && m_learningStep != CommandTimer.COMMANDSTEP_CIRCLE_BOSS_LEARN4)
                {
                    return true;
                }
            }

            bool res = ComputeGeometry(learning);

            // Learn sets status Learning, so this branch handles teaching results; other statuses come
            // from execution.
            if (m_status == CommandStatus.Learning)
            {
                if (!res) // if unsuccessful
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    // update the nominal with compensated points
                    CopyLearnedToNominal();

                    // Check for automatic offline learning.
                    if (m_measMode == MeasurementMode.Automatic)
                    {
                        // In Automatic mode a good teach goes straight on to queuing the full
                        // measurement, with a suspend after it.
                        m_status = CommandStatus.Learned;
                        BuildExecutionQueue(true, false);
                    }
                    else
                    {
                        m_status = CommandStatus.Done;
                    }
                }
            }
            else
            {
                if (!res) // if unsuccessful
                {
                    m_status = CommandStatus.Failure;
                }
                else
                {
                    // Check for automatic offline learning.
                    if (m_measMode == MeasurementMode.Automatic)
                    {
                        CopyLearnedToNominal();
                    }
                    m_status = CommandStatus.Done;
                }
            }

            if (m_status == CommandStatus.Done)
            {
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "----------Output Measured positions of the command {0} --------------", DisplayName);
                // Each hit's uncompensated point is replaced by its compensated point in part
                // coordinates, so m_hitPoints then holds part-frame results.
                m_pointBuffer.getPoints(true, out m_hitPoints);
                int count = 0;
                foreach (MeasuredPoint pts in m_hitPoints)
                {
                    double[] altpoint = new double[3];
                    FeatureToPart(true, pts.CompedPoint, ref altpoint);
                    pts.UncompedPoint = altpoint;
                    string compedpoint = string.Format("({0}, {1}, {2})", altpoint[0], altpoint[1], altpoint[2]);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "Comped {0} - {1}", count, compedpoint);
                    count++;
                }
                LogFileOutput.Bugout.WriteFile(DebugLevels.Important, "----------End of Output for the command {0} --------------", DisplayName);
            }

            // Clearing the buffer means the next teach or measurement starts empty.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            return res;
        }

        /// <summary>
        /// Queues one level of bore touches around the nominal measure point, optionally followed
        /// by a suspend, and starts the run in the measuring state that CheckForThingsToDo computes.
        /// </summary>
        protected Boolean BuildExecutionQueueBore(Boolean suspendAfter, Boolean finding)
        {
            int firstID = 0;
            int lastID = 0;
            double toolRadius = m_tip.Radius_Measured;
            double[] tpoint = new double[3];
            PartToFeature(true, NominalMeasurePoint, ref tpoint);

            // Use part coordinate measurement height and convert it to Feature coordinates to tell the CreateMeasureRequests to use the
            // desired measureheight properly. This is a breaking change introduced in the 3.5.0.33396 version. The help files will show the new
            // breaking change.
            double[] measurenormal = { 0, 0, 1 };
            // Moves the point by m_MeasurementHeight along feature Z. A measure point at feature Z
            // 0 with a height of -5 is probed 5 below it.
            MathRoutines.NCMath.delta(tpoint, m_MeasurementHeight, measurenormal, ref tpoint);
            MeasureOneLevelBore(tpoint, m_numPointsToMeasure, toolRadius, 0, ref firstID, ref lastID, false, finding, m_featureTransform);

            // Marking teaching as finished stops Compute from returning early on the coming
            // touches.
            m_currentLearnPoint = -1;

            if (suspendAfter)
            {
                // The suspend replaces lastID, so the run ends on it.
                lastID = CreateSuspendRequest();
            }

            ExecuteQueue(firstID, lastID, CommandStatus.Measuring, true);
            return true;
        }

        /// <summary>
        /// Queues one level of boss touches around the feature origin, traveling at m_safeHeight,
        /// optionally followed by a suspend.
        /// </summary>
        protected Boolean BuildExecutionQueueBoss(Boolean suspendAfter, Boolean finding)
        {
            double[] startLearnPointNormalPart = new double[3];
            double[] startMeasurementPoint = new double[3];
            int firstID = 0;
            int lastID = 0;
            MeasureOneLevelBoss(startMeasurementPoint, m_numPointsToMeasure, m_safeHeight, 0, ref firstID, ref lastID, ref startLearnPointNormalPart, finding);
            m_currentLearnPoint = -1;

            if (suspendAfter)
            {
                lastID = CreateSuspendRequest();
            }

            ExecuteQueue(firstID, lastID, CommandStatus.Measuring, true);
            return true;
        }

        /// <summary>
        /// Prepares and queues a full measurement from the nominal values and returns false when
        /// any check fails. Finding runs skip the clearance check.
        /// </summary>
        public override Boolean BuildExecutionQueue(Boolean suspendAfter, Boolean finding)
        {
            if (suspendAfter)
            {
                InitializeLastPosition();
            }

            // Clear old hitpoints before a new set is made
            m_isMeasured = false;

            // Clearing the buffer means the fit sees only this run's points.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

            if (!finding)
            {
                if (!ClearanceHeightOkay(false)) return false;
            }

            // Make sure trying to measure at least 1.2 X the tip radius
            double toolRadius = m_tip.Radius_Measured;
            // A bore smaller than 1.2 tip radii fails here without adding an error, so callers see
            // only the false result. A tip radius of 1 needs a nominal radius of at least 1.2.
            if (m_nominal.Radius < (1.2 * toolRadius) && m_IDOD == DiameterType.ID)
            {
                return false;
            }

            if (m_numPointsToMeasure < 3)
            {
                AddError(ErrorLevel.Fatal, FailureReason.NotEnoughPoints);
                return false;
            }

            // The part transform is refreshed first, and the feature frame is then built on the
            // nominal center. The bore path converts the measure point through both.
            SetPartTransform();

            BuildFeatureTransform(m_nominal.Position);

            if (m_IDOD == DiameterType.ID)
            {
                return BuildExecutionQueueBore(suspendAfter, finding);
            }

            return BuildExecutionQueueBoss(suspendAfter, finding);
        }

        /// <summary>
        /// Fixes the mode to LearnandMeasure, so Compute's Automatic branches never apply to this
        /// run. The learn offset is fetched only for suspended runs.
        /// </summary>
        public override bool Execute(bool suspend)
        {
            if (suspend)
            {
                GetLearnOffset();
            }

            m_measMode = MeasurementMode.LearnThenMeasure;

            return BuildExecutionQueue(suspend, false);
        }

        public override Boolean IsFeature()
        {
            return true;
        }

        /// <summary>
        /// All three axes report as usable, so XmlOutput writes X, Y and Z entries.
        /// </summary>
        public override Boolean MeasuredUsableX()
        {
            return true;
        }

        public override Boolean MeasuredUsableY()
        {
            return true;
        }

        public override Boolean MeasuredUsableZ()
        {
            return true;
        }

        /// <summary>
        /// A circle defines a point on every face but never a line.
        /// </summary>
        public override bool DefinesPointInFace(MeasurementFace face)
        {
            return true;
        }

        /// <summary>
        /// If this command defines a line on the given face, it will return true. 
        /// In these cases, primaries should be alinged to the line.
        /// </summary>
        /// <param name="face">The face to evaluate</param>
        /// <returns></returns>
        public override bool DefinesLineInFace(MeasurementFace face)
        {
            return false;
        }

        /// <summary>
        /// Builds the base templates first. It then evaluates X, Y and Z and gathers their
        /// deviations for the position check, followed by diameter, position and form.
        /// </summary>
        protected override void BuildReportParameters()
        {
            double[] NP = NominalReportPoint;
            double[] AP = ActualReportPoint;
            double[] XYZDev = new double[3];

            //  Call the method in the base class first so that it can build the report 
            // templates that are common to all command types (the stuff that doesn't 
            // need the actual or nominal values
            base.BuildReportParameters();

            //  Now set up the deviation and Pass/Fail criteria for each template item 
            //  related to this command type.
            EvaluationStruct curreport = m_report.getX();
            EvaluateParameter(ref curreport, NP[0], AP[0], true);
            // EvaluateParameter writes the deviation into the copied struct, so it is read back
            // here.
            XYZDev[0] = curreport.m_deviation;
            curreport = m_report.getY();
            EvaluateParameter(ref curreport, NP[1], AP[1], true);
            XYZDev[1] = curreport.m_deviation;
            curreport = m_report.getZ();
            EvaluateParameter(ref curreport, NP[2], AP[2], true);
            XYZDev[2] = curreport.m_deviation;

            curreport = m_report.getD();
            EvaluateParameter(ref curreport, NominalDiameter, ActualDiameter, true);

            EvaluatePositionParameter(XYZDev);
            EvaluateFormParameter();
        }

        /// <summary>
        /// Writes the elements in the order Load reads them. The report block is written only for
        /// file versions above 0, and the bore search distance only above 8, matching the checks in
        /// Load.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // General Command data
            SaveCommons(xmlDoc, xmlParent);

            // feature specific data
            XmlElement xmlChild = null;
            xmlChild = xmlDoc.CreateElement("Center");
            xmlParent.AppendChild(xmlChild);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Nominal", m_nominal.Position, true, 3);

            xmlChild = xmlDoc.CreateElement("Diameter");
            xmlParent.AppendChild(xmlChild);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Nominal", m_nominal.Diameter, true);

            xmlChild = xmlDoc.CreateElement("PointsToMeasure");
            xmlParent.AppendChild(xmlChild);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Value", PointsToMeasure, true);

            xmlChild = xmlDoc.CreateElement("Angles");
            xmlParent.AppendChild(xmlChild);
            Save2DAngle(xmlDoc, xmlChild, "StartAngle", Sweeps[0]);
            Save2DAngle(xmlDoc, xmlChild, "EndAngle", Sweeps[1]);

            // Only a boss saves its safe height, because bore teaching and execution do not use
            // it.
            if (m_commandType == CommandType.PCD_Circle_Boss)
            {
                xmlChild = xmlDoc.CreateElement("Height");
                xmlParent.AppendChild(xmlChild);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Safe", m_safeHeight, true);
            }

            if (ProgramsManager.FileVersion > 0)
            {
                xmlChild = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(xmlChild);

                // do the X
                XmlElement xmlchildtemplate = xmlDoc.CreateElement("X");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "Enabled", m_report.ReportAxis.ReportX, true);

                // As each one will be written, write the whole command out. Have to do it this way
                // to implement the "clear" option.
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "plusTol", m_report.getX().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "minTol", m_report.getX().m_minusTol, true);

                // Do the Y
                xmlchildtemplate = xmlDoc.CreateElement("Y");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "Enabled", m_report.ReportAxis.ReportY, true);

                // As each one will be written, write the whole command out. Have to do it this way
                // to implement the "clear" option.
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "plusTol", m_report.getY().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "minTol", m_report.getY().m_minusTol, true);

                // Do the Z
                xmlchildtemplate = xmlDoc.CreateElement("Z");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "Enabled", m_report.ReportAxis.ReportZ, true);

                // As each one will be written, write the whole command out. Have to do it this way
                // to implement the "clear" option.
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "plusTol", m_report.getZ().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "minTol", m_report.getZ().m_minusTol, true);

                // Do the D
                xmlchildtemplate = xmlDoc.CreateElement("D");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "Enabled", m_report.ReportAxis.ReportD, true);

                // As each one will be written, write the whole command out. Have to do it this way
                // to implement the "clear" option.
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "plusTol", m_report.getD().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "minTol", m_report.getD().m_minusTol, true);

                // Do the Position
                xmlchildtemplate = xmlDoc.CreateElement("Position");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "Enabled", m_report.ReportAxis.ReportPOSITION, true);

                // As each one will be written, write the whole command out. Have to do it this way
                // to implement the "clear" option.
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "plusTol", m_report.getPosition().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "minTol", m_report.getPosition().m_minusTol, true);

                // Do Form
                xmlchildtemplate = xmlDoc.CreateElement("Form");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "Enabled", m_report.ReportAxis.ReportFORM, true);

                // As each one will be written, write the whole command out. Have to do it this way
                // to implement the "clear" option.
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "plusTol", m_report.getForm().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "minTol", m_report.getForm().m_minusTol, true);

                // The ISO class and grade are stored as their string forms.
                xmlchildtemplate = xmlDoc.CreateElement("ISOSettings");
                xmlChild.AppendChild(xmlchildtemplate);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "useISO", m_report.useISOLimitsandFits, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "ISOClass", m_report.isoClass.ToString(), true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlchildtemplate, "ISOGrade", m_report.isoGrade.ToString(), true);
            }
            if (Type == CommandType.PCD_Circle_Bore)
            {
                if (ProgramsManager.FileVersion > 8)
                {
                    xmlChild = xmlDoc.CreateElement("Search");
                    xmlParent.AppendChild(xmlChild);
                    Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Distance", m_searchDistance, true);
                }
            }
        }

        /// <summary>
        /// Reads each value only when its element is present, so a missing element leaves the
        /// current value, such as four points or the global search distance.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double dval = 0.0f;
            XmlElement xmlchild = null;

            // load the universals
            LoadCommons(xmlDoc, xmlParent);

            double[] local_vector = new double[3];
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", out local_vector) == true)
            m_nominal.Position = local_vector;
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out dval) == true)
                m_nominal.Diameter = dval;

            int ival = 0;
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "Value", out ival) == true)
                PointsToMeasure = ival;

            double[] local_val = new double[2];
            xmlchild = Utilities.XMLUtilities.GetElement(xmlDoc, xmlParent, "Angles");
            if (xmlchild != null)
            {
                Load2DAngle(xmlDoc, xmlchild, "StartAngle", ref local_val[0]);
            Load2DAngle(xmlDoc, xmlchild, "EndAngle", ref local_val[1]);
            // Sweeps closer than 2.5 degrees are read as a full circle: start 10 and end 11 become
            // start 10 and end 370, which Learn then treats as a full turn.
            if (Math.Abs(local_val[1] - local_val[0]) < 2.5f)
            {
                local_val[1] = local_val[0] + 360.0f;
            }
            Sweeps = local_val;
            }

            // The safe height is read only for a boss, matching Save.
            if (m_commandType == CommandType.PCD_Circle_Boss)
                if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Height", "Safe", out dval) == true)
            m_safeHeight = dval;

            LoadReportParameters(xmlDoc, xmlParent);

            if (Type == CommandType.PCD_Circle_Bore)
            {
                // The search distance is read according to LoadedFileVersion, whereas Save checks
                // FileVersion.
                if (ProgramsManager.LoadedFileVersion > 8)
                {
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Search", "Distance", out m_searchDistance);
                }
            }
        }

        /// <summary>
        /// Exports the command as a hole feature with nominal and measured centers converted to
        /// inches. It adds one location entry per usable axis, one for the diameter, and roundness
        /// and position entries, each carrying the report tolerances as stored.
        /// </summary>
        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            //Document Header
            XmlElement childNode = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", Utilities.PCDObjectTypes.Hole);
            Utilities.XMLUtilities.AddProperty(xmlDoc, childNode, "ID", DisplayName);
            // Report
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, childNode, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
            Utilities.XMLUtilities.CreateElementIJK(xmlDoc, childNode, "TheoVector", m_nominal.Normal);

            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, childNode, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));
            if (MeasuredUsableX())
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationX, "X", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[0]),
                    GlobalUtility.ToInchUnit(m_actual.Position[0]), m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            if (MeasuredUsableY())
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationY, "Y", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[1]),
                    GlobalUtility.ToInchUnit(m_actual.Position[1]), m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);
            if (MeasuredUsableZ())
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationZ, "Z", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[2]),
                    GlobalUtility.ToInchUnit(m_actual.Position[2]), m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.LocationD, "D", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Diameter),
                GlobalUtility.ToInchUnit(m_actual.Diameter), m_report.getD().m_plusTol, m_report.getD().m_minusTol, DisplayName);
            // Roundness and position are deviations, so their nominal is 0 and the actual value is
            // the form or position error.
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.Xrst, "Roundness", DisplayName, 0, GlobalUtility.ToInchUnit(FormError),
                m_report.getForm().m_plusTol, m_report.getForm().m_minusTol, DisplayName);
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.Xrst, "Position", DisplayName, 0,
                GlobalUtility.ToInchUnit(PositionError), m_report.getPosition().m_plusTol, m_report.getPosition().m_minusTol, DisplayName);
        }

        public override Boolean NeedReported()
        {
            return true;
        }
        #region Local_Data
        // Circle-specific data
        private double[] m_learnCenter = new double[3];
        /// <summary>
        /// Radius of the teaching circle: the search distance for a bore, or the axis distance plus
        /// any manual-point clearance for a boss.
        /// </summary>
        private double       m_learnRadius;
        // for boss circles
        private double m_safeHeight;
        /// <summary>
        /// Taught boss top point; it also sets the default learn clearance plane height.
        /// </summary>
        private double[] m_bossTop = new double[3];
        /// <summary>
        /// Taught boss point at the measuring level; it sets the learn radius and m_safeHeight.
        /// </summary>
        private double[] m_bossLevel = new double[3];
        /// <summary>
        /// Bore wall point in feature coordinates, with Z forced to 0; the three wall-point touches
        /// start from it.
        /// </summary>
        private double[] m_boreSidePointInFeature = new double[3];
        
        #endregion
    }
}
