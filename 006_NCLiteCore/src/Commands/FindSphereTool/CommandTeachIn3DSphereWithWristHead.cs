/*
 * Teaches a reference sphere carried on a wrist head. It probes the sphere at successive wrist
 * angles and intersects the resulting center lines in machine coordinates. The first pass reads an
 * extra stem point and needs two learned points; later passes need one. LearnMeasure queues a
 * prehit toward the sphere top. Compute with step 11 then calls Learn(12), which estimates the
 * center and queues four equator hits, and Compute with step 12 fits a circle to those hits,
 * stores a line through its center and intersects the two newest lines. m_lineRecords carries
 * lines from pass to pass, so the wrist must be turned between passes to get a 3D answer. A run
 * measures the sphere as its base class does, around the nominal center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utilities;
using Utilities.Kinematics;
using GlobalResource;
using NCLiteCore.MathRoutines;

namespace NCLiteCore.Commands.FindSphereTool
{
    public class CommandTeachIn3DSphereWithWristHead : CommandSphere
    {
        public CommandTeachIn3DSphereWithWristHead(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            // Four equator hits are taken per wrist angle; the wrist axis and probe angle are read
            // only here, once per instance.
            m_numPointsToMeasure = 4;
            m_searchDistance = Core.GlobalManager.SearchDistance;
            m_useClearancePlane = false;
            LoadWristHeadMachineSettings();
        }
        public override void Trigger()
        {
            // The probe vector is copied from the tip normal only after the tip is set for the
            // current wrist angle, so every later prehit and offset move follows the wrist-rotated
            // direction.
            SetProbeTipInWristAngle();
            m_tip.NormalVector.CopyTo(m_probeVector, 0);
            base.Trigger();
        }
        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }

        //********************************************
        //  Measurement/Learning overrides
        //********************************************

        public override void SetPartTransform()
        {
            SetPartTransformAsNone(); //work in machine coordinates
        }


        //********************************************
        //  Private methods
        //********************************************
        private void LoadWristHeadMachineSettings()
        {
            // initialize wrist axis
            foreach (AxisDef axisDef in Core.MachineManager.Axes)
            {
                // Only the first enabled wrist axis is used; if none is enabled, m_wristAxis keeps
                // its B default and m_isClockwise is left as it was.
                if (axisDef.AxisEnabled == false)
                    continue;
                if (axisDef.KinematicsType == AxisType.wrist)
                {
                    // m_axisIndex = int of wrist axis, e.g., A=6, B=7, C=8
                    m_wristAxis = axisDef.MaptoNCGAxisID;
                    m_isClockwise = axisDef.RotateDirection == RotaryDirection.ClockWise; 
                    break;
                }
            }
            // angle in XZ plane of probe tip vector
            double[] probeTipVec = new double[3];
            // The probe direction offset is compared with straight down (-Z) to get the probe's
            // reference angle in the wrist plane.
            Core.TipManager.GetProbeDirectionOffset(ref probeTipVec);
            NCMath.normalize(3, ref probeTipVec); //normalize is important for AngleBetween2D routine below
            double[] baseYAxis = { 0, 0, -1 };
            //NOTE - the machine.cfg file has its own wrist axis direction convention. We have to map from convention to 
            //       NC measurement convention here!
            //       In flat mode -YZ plane C axis measures positive angles toward the (C+) direction (CCW),
            //       but NC measurement code measures toward the (C-) direction. So have to multiply by -1.
            double directionCCWorCW = m_isClockwise ? 1 : -1; //important!
            // Subtracting 6 turns the axis id into a 0..2 plane index for the angle routine; the
            // angle is signed by the wrist direction and later subtracted from the wrist reading
            // in GetMeasureAngle.
            m_angleValueInZPlus = directionCCWorCW * NCMath.AngleBetween2D((int)m_wristAxis - 6, probeTipVec, baseYAxis);
        }

        //----------------------------
        //  Learn methods
        //----------------------------
        private void InitLearningProcess()
        {
            // Two message and point-type slots are always allocated; on later passes only slot 0
            // is filled.
            m_learningMessages = new string[2];
            m_learnPointType = new LearnPointType[2];
            int pt = 0;
            // this command gets multiple points from learning
            // whereas the base classes only get one at a time
            string hop = StringRes.MSG_WRIST_FIND_CENTER_WRIST_TO_ANGLE + Environment.NewLine;
            // First pass only: the stem read comes first and carries the wrist prompt, which is
            // then cleared so the top-position prompt does not repeat it.
            if (m_lineRecords.Count == 0)
            {
                m_learningMessages[pt] = hop + StringRes.MSG_SPH_TOOL_READ_STEM_DIR;
                m_learnPointType[pt] = LearnPointType.PartialFeature;
                hop = String.Empty;
                pt++;
            }
            m_learningMessages[pt] = hop + StringRes.MSG_WRIST_FIND_CENTER_POSITION_TOP;
            m_learnPointType[pt] = LearnPointType.PartialFeature;
        }
        //----------------------
        //  Properties
        //----------------------
        public double[] StemVector
        {
            get
            {
                // Returns the internal array itself, so a caller writing into it changes the stem
                // used by the next equator moves.
                return m_stemVector;
            }
            set
            {
                // Copies into the existing array, so the value needs at least three entries; a
                // null value throws.
                value.CopyTo(m_stemVector, 0);
            }
        }

        //----------------------
        //  Members
        //----------------------

        //learning
        private double m_learnMoveHeight;
        /// <summary>
        /// Center estimated from the top hit in Learn step 12; it positions the equator moves and
        /// gives the provisional stem vector.
        /// </summary>
        private double[] m_sphereCenter = new double[3];
        /// <summary>
        /// Read from the buffer on the first pass only and kept while line records exist.
        /// </summary>
        private double[] m_stemPoint = new double[3];
        private double[] m_stemVector = new double[3];
        /// <summary>
        /// Probe angle from -Z in the wrist plane, fixed at construction.
        /// </summary>
        private double m_angleValueInZPlus;

        // Wrist axis perp to measured vec, but coded for any direction
        private double m_wristAngle;
        private MachineAxesEnum m_wristAxis = MachineAxesEnum.B;
        /// <summary>
        /// Copy of the tip normal taken on every Trigger; all prehit and center offsets use it.
        /// </summary>
        private double[] m_probeVector = new double[3];
        /// <summary>
        /// Local Z and X of the circle-fit frame, rotated about the wrist axis on every fit; the Z
        /// also becomes the stored line direction.
        /// </summary>
        private double[] m_zVector = new double[3];
        private double[] m_xVector = new double[3];
        /// <summary>
        /// One line per wrist angle from earlier circle fits, at most two kept; they outlive a
        /// learn pass so the next pass can intersect with them.
        /// </summary>
        List<LineRecord> m_lineRecords = new List<LineRecord>();

        // Notes:
        // 1st point is the stem direction, which is optional
        // remaining 3 points are probing points at three wrist orientations

        void DetermineFace()
        {
            //we measure from "above" by default, the -Z axis view of the part.
            m_face = MeasurementFace.ZMinus;
        }

        protected override void GetLearnOffset()
        {
            // Learning starts from an empty work offset, so taught points stay in machine
            // coordinates.
            WorkOffsets wo = new WorkOffsets();
            wo.CopyTo(ref m_workOffset);
        }

        //----------------------
        //  Learn API methods
        //----------------------
        public override bool StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn(); //set subTool, check probe
            // Two learn points on the first pass (stem then top), one afterwards because the stem
            // is already known.
            if (m_lineRecords.Count == 0)
                m_totalLearnPoints = 2;
            else
                m_totalLearnPoints = 1;
            m_currentLearnPoint = 0;
            InitLearningProcess();
            TriggerUI();
            return true;
        }
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Only the search distance can be checked before running, because the probing moves
            // depend on the taught points.
            if (m_searchDistance <= 0.0)
                return CommandTestFailure.BadSearchDistance;
            //can't really test anything else, as the stem probing motion is dynamic.
            return CommandTestFailure.OK;
        }
        //------------------
        // Learn measure
        //------------------
        public override bool LearnMeasure()
        {
            m_currentLearnPoint = -1;   // to trigger UpdateMessage() in TriggerUI() to indicating it's done
            m_totalLearnPoints = 0;     // to trigger UpdateMessage() in TriggerUI() to indicating it's done
            DetermineFace();            // to be safe
            DetermineAxes();

            // compute stem point here. Why? because, the later ComputeExactStemWithProbingPoints() includes "m_pointBuffer.RemovePoint(0);'
            // that removes the 1st point.
            if (m_lineRecords.Count == 0)
                m_pointBuffer.GetUncompedPoint(0, ref m_stemPoint);

            // Step 11 queues the prehit from the last taught point; the chain then continues from
            // Compute when the queue finishes.
            Learn(11);
            TriggerUI();
            return true;
        }

        public override bool Learn(int step)
        {
            DetermineFace();
            DetermineAxes();            // to be safe
            // Returns false before the step or status change when the clearance or face check
            // fails.
            if (!ClearanceAndFaceOkay())
                return false;
            m_learningStep = step;
            m_status = CommandStatus.Learning;

            double[] probeTipShank = new double[3];
            double[] moveVector = new double[3];
            double sphereR = m_nominal.Radius;
            double ballDiaOffset = m_tip.Radius_Nominal;

            switch (step)
            {
                case 11:       // prehit down to find center for current Wrist(Z) angle
                    {
                        int numPts = m_pointBuffer.NumberPoints;
                        // The last buffered point is the top position taught by the user; its
                        // third-axis height is kept as the learn move height.
                        m_pointBuffer.GetUncompedPoint(numPts - 1, ref m_startPoint);
                        m_learnMoveHeight = m_startPoint[m_third];
                        
                        m_startPoint.CopyTo(probeTipShank, 0);
                        // The target is the start point shifted by minus the search distance along
                        // the probe vector; the prehit runs toward it.
                        NCMath.delta(probeTipShank, -m_searchDistance, m_probeVector, ref moveVector);
                        
                        //move & measure
                        int tagStart = CreatePrehitMeasureRequest(probeTipShank, moveVector, false, string.Empty, string.Empty);
                        // The return move closes the queue range, so the probe retracts to the
                        // start before Compute step 11 runs.
                        int tagEnd = CreateMoveRequest(probeTipShank, string.Empty, string.Empty);
                        ExecuteQueue(tagStart, tagEnd, CommandStatus.Learning, true);
                        break;
                    }
                case 12:       //4 point at wrist angle direction top, find circle center
                    {
                        double[] topPoint = new double[3];
                        // Buffer point 0 is taken as the top contact for the center estimate.
                        m_pointBuffer.GetUncompedPoint(0, ref topPoint);

                        // calculate stem center
                        double radianst = (sphereR + ballDiaOffset);
                        // The offset is sphere radius plus tip radius, e.g. 12.7 + 1.5 = 14.2
                        // along the probe vector from the top contact.
                        NCMath.delta(topPoint, -(radianst), m_probeVector, ref m_sphereCenter);                        

                        if (m_lineRecords.Count == 0)
                        {
                            // First pass only: a provisional stem direction from the estimate and
                            // the stem point, normalized so the avoidance transform gets a unit
                            // vector.
                            NCMath.vminus(3, m_sphereCenter, m_stemPoint, ref m_stemVector);
                            NCMath.normalize(3, ref m_stemVector);
                        }
                        // Queues four equator hits and a suspend; Compute step 12 runs after them.
                        FindSphereCenter();
                        break;
                    }
            }
            return true;
        }

        private double GetMeasureAngle ()
        {
            // For example, a wrist reading of 90 with a probe offset of 30 gives 60, the angle
            // used to rotate the circle frame.
            return m_wristAngle - m_angleValueInZPlus;
        }

        //------------------
        // Compute
        //------------------
        public override bool Compute(bool learning)
        {
            bool ret = false;

            DetermineFace();
            DetermineAxes();    // calling this here is very important

            if (learning)
            {
                switch (m_learningStep)
                {
                    case 0:
                        {
                            // Step 0 is the teach stage: once exactly one point is buffered, its
                            // ABC angles are recorded and the wrist angle is taken from the wrist
                            // axis entry (index 1 for B).
                            if (m_pointBuffer.NumberPoints == 1)
                            {
                                double[] abcPoints = new double[3];
                                m_pointBuffer.GetABC(0, ref abcPoints);
                                ActualABC = abcPoints;    // record this for learning process display/messages
                                int memberIndex = (int)m_wristAxis - 6;
                                m_wristAngle = abcPoints[memberIndex];
                            }

                        }
                        break;
                    case 11: //4 point at wrist angle direction
                        {
                            // The prehit is done: estimate the center and queue the equator hits.
                            Learn(12);
                            break;
                        }
                    case 12:
                        {
                            // cache actual center point first
                            double[] centerPt = new double[3];
                            double[] lineVect = new double[3];
 
                            if (m_lineRecords.Count == 0)
                            {
                                // First pass only: a sphere fit over all buffered points, stem
                                // point included, runs before that point is removed.
                                ComputeExactStemWithProbingPoints();
                            }
                            // first remove the 1st point (for estimating stem direction) because it does not
                            // factor into 4 point circle probing.
                            m_pointBuffer.RemovePoint(0);

                            // calculate 2 cahed point on the circle arc being fitted
                            if (!ComputeCenter2DCircleWith4PointsProbing(ref centerPt, ref lineVect))
                                return false;

                            // this code caches different wrist angles, but overwrites the probed same wrist values
                            for (int j = 0; j < m_lineRecords.Count; j++)
                            {
                                // A stored line with the same ABC angles is dropped, so repeating
                                // a wrist angle replaces its line instead of pairing it with
                                // itself.
                                if (NCMath.arrayEquals(m_lineRecords[j].m_abcAngles, ActualABC))
                                {
                                    m_lineRecords.RemoveAt(j);
                                }
                            }

                            // append the circle arc 
                            m_lineRecords.Add(new LineRecord(centerPt, lineVect, ActualABC));

                            // only retain 2 most recent circles points
                            if (m_lineRecords.Count > 2)
                            {
                                // remove older points
                                m_lineRecords.RemoveAt(0);
                            }

                            // now get answer (intersection of 2 cirlces....
                            ComputeSphereCenter3DByLinesIntersection();
                            // The result in m_actual.Position may still hold negative infinity in
                            // some coordinates when no two distinct wrist angles exist.
                            m_status = CommandStatus.Done;
                            break;
                        }
                }
                ret = true;
            }
            else
            {
                // A run: the sphere fit of the points the base class's queue measured.
                ret = base.Compute(learning);
            }
            return ret;
        }

        private bool ComputeExactStemWithProbingPoints()
        {
            double[] center = new double[3];
            double radius = 0;
            double residual = 0;
            // Loads every buffered point into the fitter's 3D buffer for the sphere fit.
            m_pointBuffer.TransferBuffer3D(false);

            // try to fit a sphere
            int stat = NCMath.FitSphere(ref center, out radius, out residual);
            // A nonzero status means the fit failed: a warning is logged and the stem vector is
            // left unchanged.
            if (Convert.ToBoolean(stat))
            {
                AddError(ErrorLevel.Warning, FailureReason.MathError);
                return false;
            }

            // calculate new estimation on stem direction
            NCMath.vminus(3, m_sphereCenter, m_stemPoint, ref m_stemVector);
            NCMath.normalize(3, ref m_stemVector);

            Console.WriteLine("estimate sphere stem is" + m_stemVector[0].ToString() + m_stemVector[1].ToString() + m_stemVector[2].ToString());

            return true;
        }

        private bool ComputeSphereCenter3DByLinesIntersection()
        {
            double[] lineVect = new double[3];

            // initialize it to infinity
            double[] c = new double[3];
            // Every coordinate starts at negative infinity, which marks it as unknown in the
            // cached result.
            for (int i=0; i < 3; i++)
            {
                c[i] = Double.NegativeInfinity;
            }

            // One line: its center is kept and the coordinate along which the line runs is marked
            // unknown.
            if (m_lineRecords.Count == 1)
            {
                // Compute this XY center and use as sphere center...assume that we must
                // move in Z to probe, and therefore there is no Z info in this point.
                m_lineRecords[0].m_vector.CopyTo(lineVect, 0);
                NCMath.normalize(3, ref lineVect);
                for (int i = 0; i < 3; i++)
                {
                    // find axis that is varying
                    if (Math.Abs(lineVect[i]) > 0.9999)
                    {
                        m_lineRecords[0].m_center.CopyTo(c, 0);
                        c[i] = Double.NegativeInfinity;
                        break;
                    }
                }
            }
            else if (m_lineRecords.Count > 1 && !NCMath.arrayEquals(m_lineRecords[0].m_abcAngles, m_lineRecords[1].m_abcAngles))
            {
                double[] lineVector2 = new double[3];
                c = new double[3];

                // Two lines at different wrist angles: their 3D intersection is the sphere center.
                // Equal angles skip this and keep all coordinates unknown.
                NCMath.LineLineIntersect3D(m_lineRecords[0].m_center, m_lineRecords[0].m_vector, m_lineRecords[1].m_center, m_lineRecords[1].m_vector, ref c, ref lineVector2);
            }

            // cache it
            m_actual.Position = c;

            return true;
        }
        /// <summary>
        /// this is similar to CommandCircleSearchWearHead.cs/ComputeCenters2DCircleWith3PointsProbing()
        /// except this only has 4 points.
        /// </summary>
        private bool ComputeCenter2DCircleWith4PointsProbing(ref double[] center, ref double[] vector)
        {
            // 1. Get plane

            double[] planePoint = new double[3];
            double[] planeVector = new double[3];
            double a = 0;

            // get the circle probing points
            m_pointBuffer.TransferBuffer3D(false);
            
            // get the best fit plane first
            int stat = NCMath.FitPlane(ref planePoint, ref planeVector, out a);
            // Only the fitted plane point is used, as the frame origin; the frame axes come from
            // the wrist rotation, not from the plane normal.
            if (Convert.ToBoolean(stat))
            {
                AddError(ErrorLevel.Warning, FailureReason.MathError);
                return false;
            }
           
            // m_wristAxis == 7 means B-axis
            MachineAxesEnum w0 = (MachineAxesEnum) ((int)m_wristAxis - 6);
            // Major and third axes are rotated about the wrist axis (0..2 after subtracting 6) by
            // the measure angle to give the local X and Z.
            NCMath.RotateVector2D(
                (int)w0,
                m_majorAxis,
                GetMeasureAngle(),
                ref m_xVector);

            NCMath.RotateVector2D(
                (int)w0,
                m_thirdAxis,
                GetMeasureAngle(),
                ref m_zVector);

            // 4. Xform the points onto plane
            Transform transform = new Transform();
            // Frame origin at the plane point with Z along the rotated third axis; BuildMat then
            // sets X from the rotated major axis.
            transform.NewMat(m_zVector, planePoint, 2);

            // updated code - orthonormal by construction
            transform.BuildMat(m_xVector, 2);

            CommandPointBuffer pointBuffer = new CommandPointBuffer();

            double[] b3 = new double[3];
            double[] b4 = new double[3];
            double[] b5 = new double[3];
            // Each hit is mapped into the local frame and placed in a separate buffer so the
            // circle is fit in local coordinates.
            for (int i = 0; i < m_pointBuffer.NumberPoints; i++)
            {
                m_pointBuffer.GetUncompedPoint(i, ref b3);

                transform.aaforw(true, b3, ref b4);
                pointBuffer.AddPoint(b4, b5, b5, m_tip);

                Console.WriteLine("3D Point " + b3[0].ToString()
                    + " " + b3[1].ToString()
                    + " " + b3[2].ToString()
                    );
                Console.WriteLine("Xformed  " + b4[0].ToString()
                    + " " + b4[1].ToString()
                    + " " + b4[2].ToString()
                    );
            }
            // The 2D transfer feeds the transformed hits to the circle fitter.
            pointBuffer.TransferBuffer2D(false, 0, 1, 2);

            // 5. Fit circle.
            double centerX, centerY, radius;
            stat = NCMath.FitCircle(out centerX, out centerY, out radius, out a);
            // A failed circle fit logs a warning and returns false, leaving the center and vector
            // outputs as they were.
            if (Convert.ToBoolean(stat))
            {
                AddError(ErrorLevel.Warning, FailureReason.MathError);
                return false;
            }
            // Local Z of zero puts the center on the plane through the plane point; mapping it
            // back gives the line's point in machine coordinates, and the line runs along the
            // local Z.
            b4[0] = centerX;
            b4[1] = centerY;
            b4[2] = 0.0;

            // calc a representative point of the arc circle
            transform.aaback(true, b4, ref center);

            // collect the probing vector
            m_zVector.CopyTo(vector, 0);

            Console.WriteLine("Line point " + center[0].ToString()
                    + " " + center[1].ToString()
                    + " " + center[2].ToString()
                    );
            Console.WriteLine("Line vector  " + vector[0].ToString()
                    + " " + vector[1].ToString()
                    + " " + vector[2].ToString()
                    );
            return true;
        }
        //---------------------------
        // Findindex start sub moves
        //---------------------------
        private void FindSphereCenter()
        {
            int tagStart = 0, tagEnd = 0;
            m_numPointsToMeasure = 4;
            MeasureOneLevelFindCenter(m_sphereCenter, m_numPointsToMeasure, ref tagStart, ref tagEnd);
            // The suspend replaces tagEnd so execution pauses after the hits, letting Compute step
            // 12 run.
            tagEnd= CreateSuspendRequest();
            ExecuteQueue(tagStart, tagEnd, CommandStatus.Learning, false);
        }

        protected void MeasureOneLevelFindCenter(double[] sphereCenter, int numPointsInEquator, ref int tagStart, ref int tagEnd)
        {
            double[] topCirclePoint = new double[3];       // circle point
            double[] bottomCirclePoint = new double[3];
            double[] level = new double[3];
            double[] q = new double[3];

            double ballDiaOffset = m_tip.Radius_Nominal;
            double sphereR = m_nominal.Radius;

            Transform transform = CreateStemAvoidaceTransform(sphereCenter, m_probeVector, m_stemVector);
            // Hits span 270 degrees starting at 45; with four hits the step is 90, giving 45, 135,
            // 225 and 315. numPointsInEquator must be above one.
            double dalpha = ((360.0 - 90.0)) / (numPointsInEquator - 1);
            double alpha = 45;

            // Sphere radius plus prehit, so the probe starts clear of the surface.
            double h = sphereR + m_motion.m_prehit;

                // The approach point sits h plus tip radius from the center along the probe
                // vector; every hit starts and ends there.
                NCMath.delta(sphereCenter, h + ballDiaOffset, m_probeVector, ref topCirclePoint);
            tagStart = CreateMoveRequest(topCirclePoint, string.Empty, string.Empty);

            for (int i = 0; i < numPointsInEquator; i++)
            {
                // Unit direction at alpha in the stem-avoidance frame, mapped back to a machine
                // direction.
                q[0] = NCMath.DCos(alpha);
                q[1] = NCMath.DSin(alpha);
                q[2] = 0;
                transform.aaback(false, q, ref q);
                // bottomCirclePoint is offset from the approach point and level from the center by
                // the same distance along q, so the probe moves beside the sphere before going to
                // hit height.
                NCMath.delta(topCirclePoint, h + ballDiaOffset, q, ref bottomCirclePoint);
                CreateMoveRequest(bottomCirclePoint, string.Empty, string.Empty);
                NCMath.delta(sphereCenter, h + ballDiaOffset, q, ref level);

                // The probe rotation is set to alpha before each hit.
                CreateProbeRotationRequest(alpha);

                // Hit toward the center from level, then retract to level and back to
                // bottomCirclePoint, so each hit ends clear of the sphere.
                CreatePrehitMeasureRequest(level, sphereCenter, true, string.Empty, string.Empty);

                CreateMoveRequest(level, string.Empty, string.Empty);

                tagEnd=CreateMoveRequest(bottomCirclePoint, string.Empty, string.Empty);
                alpha = alpha + dalpha;
            }

            // The final return to the approach point closes the queue range.
            tagEnd=CreateMoveRequest(topCirclePoint, string.Empty, string.Empty);
        }
        //---------------------------------
        //  Reports
        //---------------------------------
        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();   //must be first
        }

        # region guideMessage from finding
        public override string FinalGuideMessage
        {
              get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }
        #endregion // guideMessage
    }
}
