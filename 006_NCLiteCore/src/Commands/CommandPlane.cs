/*
 * Measures a flat work face with a probe. A short learn phase takes two points (three for a skewed
 * face) and estimates the plane's position, extent, normal and length direction.
 * BuildExecutionQueue then probes a serpentine grid or a ring of points in a local frame whose Z
 * runs along the nominal normal. ComputeGeometry fits a plane to the collected points, compensates
 * them for the tip and refits to get centre, normal and flatness. The local frame is kept in a
 * field and reused by ComputeGeometry, so a queue must be built before computing; Save, Load and
 * XmlOutput persist and export nominal, pattern and report tolerances.
 */
using System;
using System.Xml;
using GlobalResource;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using Utilities;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Nominal and actual geometry are FeaturePlane instances; ComputeGeometry writes the actual
    /// one and CopyLearnedToNominal promotes it to nominal after a learn pass.
    /// </summary>
    public class CommandPlane : CommandFeature
    {
        /// <summary>
        /// True when the face is Skewed (set through the Face setter). It switches learning to
        /// three points, fits the normal from those points instead of taking it from the face, and
        /// enables the approach-angle check in TestParameters.
        /// </summary>
        protected bool m_SkewedLearning;
        /// <summary>
        /// Part-coordinate direction of the pattern's length axis. An all-zero vector counts as
        /// unset, and BuildExecutionQueue then derives one from the nominal normal with
        /// GetOtherAxes.
        /// </summary>
        protected double[] m_lengthVector = new double[3];
        /// <summary>
        /// Decides whether length, width, levels and points per level, or diameter and point count,
        /// are used to build, save and load the pattern.
        /// </summary>
        public PlaneMeasureMethod m_measurepattern;
        /// <summary>
        /// Local frame whose Z axis is the nominal normal in feature coordinates, set in
        /// BuildExecutionQueue. It maps local pattern points back into feature coordinates, and
        /// ComputeGeometry uses it again to flip fitted normals so they point along that Z.
        /// </summary>
        private Transform m_planeNormalCoordinatesTransform = new Transform();

        /// <summary>
        /// Defaults are a 2x2 grid, 4 points for a circle and flatness as the form error.
        /// m_currentLearnPoint -1 is what Compute treats as "not learning".
        /// </summary>
        public CommandPlane(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_nominal = new FeaturePlane();
            m_actual = new FeaturePlane();
            m_commandType = ctype;
            m_formErrorName = StringRes.FORM_Flatness;
            m_useAxisMeasurement = false;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 2;
            m_numLevels = 2;
            m_numPointsToMeasure = 4;
            m_createdType = CommandType.PlaneFinder;
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
        }

        /// <summary>
        /// Skewed faces need a third learned point because the normal is fitted from the points
        /// rather than taken from the face. With manual points each learn step also measures;
        /// otherwise the point is only moved to.
        /// </summary>
        public void SetLearningSteps()
        {
            int steps = 2;
            if (m_SkewedLearning)
            {
                steps = 3;
            }
            m_totalLearnPoints = steps;
            m_learningMessages = new string[steps];
            m_learnPointType = new LearnPointType[steps];
            LearnPointType type = LearnPointType.MovePointDontMeasure;
            if (Core.ManualPoints()) type = LearnPointType.MovePointAndMeasure;
            for (int i = 0; i < steps; ++i)
            {
                this.m_learnPointType[i] = type;
            }
        }

        public PlaneMeasureMethod MeasureMethod
        {
            get { return m_measurepattern; }
            set { m_measurepattern = value; }
        }

        /// <summary>
        /// The array is sized to match the learn steps (2, or 3 when skewed). For a skewed circle
        /// the second slot becomes a second point and the opposite-point message moves to the third
        /// slot, so points 0 and 2 are opposite. EstimateProbingAreaBased3Points relies on that for
        /// the diameter.
        /// </summary>
        public override void UpdateLearningMessages()
        {
            m_learningMessages = new string[2];
            if (m_SkewedLearning)
            {
                m_learningMessages = new string[3];
            }

            if (MeasureMethod == PlaneMeasureMethod.GridPattern)
            {
                if (Core.ManualPoints())
                {
                    m_learningMessages[0] = StringRes.MSG_PLANE_MEASURE_FIRST_GRID;
                    m_learningMessages[1] = StringRes.MSG_PLANE_MEASURE_SECOND_GRID;
                    if (m_SkewedLearning)
                        m_learningMessages[2] = StringRes.MSG_PLANE_MEASURE_THIRD_GRID;
                }
                else
                {
                    m_learningMessages[0] = StringRes.MSG_PLANE_POSITION_FIRST_GRID;
                    m_learningMessages[1] = StringRes.MSG_PLANE_POSITION_SECOND_GRID;
                    if (m_SkewedLearning)
                        m_learningMessages[2] = StringRes.MSG_PLANE_POSITION_THIRD_GRID;
                }
            }
            else
            {
                if (Core.ManualPoints())
                {
                    m_learningMessages[0] = StringRes.MSG_PLANE_MEASURE_FIRST_PNT_ON_CIRCLE;
                    m_learningMessages[1] = StringRes.MSG_PLANE_MEASURE_OPPOSITE_PNT_ON_CIRCLE;
                    if (m_SkewedLearning)
                    {
                        m_learningMessages[1] = StringRes.MSG_PLANE_MEASURE_SECOND_PNT_ON_CIRCLE;
                        m_learningMessages[2] = StringRes.MSG_PLANE_MEASURE_OPPOSITE_PNT_ON_CIRCLE;
                    }
                }
                else
                {
                    m_learningMessages[0] = StringRes.MSG_PLANE_POSITION_FIRST_PNT_ON_CIRCLE;
                    m_learningMessages[1] = StringRes.MSG_PLANE_POSITION_OPPOSITE_PNT_ON_CIRCLE;
                    if (m_SkewedLearning)
                    {
                        m_learningMessages[1] = StringRes.MSG_PLANE_POSITION_SECOND_PNT_ON_CIRCLE;
                        m_learningMessages[2] = StringRes.MSG_PLANE_POSITION_OPPOSITE_PNT_ON_CIRCLE;
                    }
                }
            }
        }

        public override bool StartLearn()
        {
            GetLearnOffset();
            this.CommonStartLearn();
            // A learn point index of 0 makes Compute return early until LearnMeasure resets it to
            // -1. With manual points, a manual measure request for the first learn point is queued
            // and run at once.
            this.m_currentLearnPoint = 0;

            double[] center = new double[3];
            this.BuildFeatureTransform(center);
            if (m_manualPoints)
            {
                int command = this.CreateManualMeasureRequest(false);
                this.m_executeManager.Execute(command, command);
            }

            this.TriggerUI();
            return true;
        }

        /// <summary>
        /// Returns the sign of the last component whose magnitude is at least 0.01, or 1 if there
        /// is none. E.g. (0, 0, -1) gives -1, and (0.6, 0, 0.8) gives +1, taken from Z.
        /// </summary>
        private int GetNormalSign(double[] normal)
        {
            int sign = 1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(normal[i]) >= 0.010000000000000001)
                {
                    sign = normal[i] > 0.0 ? 1 : -1;
                }
            }
            return sign;
        }

        /// <summary>
        /// Picks two axis-aligned in-plane directions. The first near-zero component (below 0.01)
        /// becomes the length axis and the second the width axis, both signed by GetNormalSign.
        /// Both ref arrays are replaced with new ones. E.g. (0,0,1) gives length X, width Y;
        /// (0,-1,0) first gives -X and -Z, then the swap below makes length -Z and width -X.
        /// </summary>
        protected void GetOtherAxes(double[] normal, ref double[] lengthVector, ref double[] widthVector)
        {
            lengthVector = new double[3];
            widthVector = new double[3];
            bool length = true;
            bool width = true;
            int sign = 1;
            sign = GetNormalSign(normal);

            int index = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(normal[i]) < 0.010000000000000001)
                {
                    if (length)
                    {
                        lengthVector[i] = sign;
                        length = false;
                    }
                    else
                    {
                        widthVector[i] = sign;
                        width = false;
                    }
                }
                else
                {
                    index = i;
                }
            }
            // The swap runs only when both vectors were filled, i.e. exactly one significant
            // component, and only if that component is Y. With two significant components, e.g.
            // (0.7,0,0.7), only the length vector is set and the width stays zero.
            if (!length && !width)
            {
                if (index == 1)
                {
                    double[] tempAxis = lengthVector;
                    lengthVector = widthVector;
                    widthVector = tempAxis;
                }
            }
        }

        /// <summary>
        /// Fits a plane to the raw, uncompensated learned points in feature coordinates. A fit
        /// failure is written to the console, and the current nominal normal in feature coordinates
        /// is returned instead. The normal is flipped so its Z component is never negative.
        /// </summary>
        double[] ComputeNormalForSkewedFaceInFeature()
        {
            double[] normal = new double[3];
            double[] pos = new double[3];
            double error = 0.0;

            this.m_pointBuffer.TransferBuffer3D(false);

            if (NCMath.FitPlane(ref pos, ref normal, out error) != 0)
            {
                Console.WriteLine("Compute Normal error in NCLiteCore.Commands.CommandPlane.ComputeNormalForSkewedFace()");
                this.PartToFeature(false, NominalNormal, ref normal);
            }

            if (normal[2] < 0.0)
                NCMath.dscale(3, -1.0, ref normal);

            return normal;
        }

        /// <summary>
        /// Skewed learn: the three learned points give both the normal and the pattern extent.
        /// Points are compensated along the fitted normal, and the nominal position is the midpoint
        /// of compensated points 0 and 2; e.g. (0,0,5) and (30,20,7) give (15,10,6). Extent and
        /// length vector come from the uncompensated points, and position and normal are stored in
        /// part coordinates.
        /// </summary>
        private void EstimatePlaneForSkewedWorkFace()
        {
            double[] normal = new double[3];
            normal = ComputeNormalForSkewedFaceInFeature();

            this.m_pointBuffer.CompensatePoint(0, normal);
            this.m_pointBuffer.CompensatePoint(1, normal);
            this.m_pointBuffer.CompensatePoint(2, normal);

            double[] A = new double[3];
            double[] B = new double[3];
            double[] nominalPosInFeature = new double[3];
            this.m_pointBuffer.GetCompedPoint(0, ref A);
            this.m_pointBuffer.GetCompedPoint(2, ref B);
            nominalPosInFeature[0] = (A[0] + B[0]) / 2.0;
            nominalPosInFeature[1] = (A[1] + B[1]) / 2.0;
            nominalPosInFeature[2] = (A[2] + B[2]) / 2.0;

            this.EstimateProbingAreaBased3Points(true);
            this.FeatureToPart(true, nominalPosInFeature, ref nominalPosInFeature);
            this.m_nominal.Position = nominalPosInFeature;

            this.FeatureToPart(false, normal, ref normal);
            this.NominalNormal = normal;
        }

        /// <summary>
        /// Two-point learn for an axis-aligned face, where the normal comes from the face and not
        /// from the points. The face's in-plane axes are mapped through the machine-based feature
        /// transform and normalised, and the length axis is kept in part coordinates as
        /// m_lengthVector.
        /// </summary>
        private void EstimatePlaneForGeneralWorkFace()
        {
            double[] workFaceOriginInFeature = new double[3];
            double[] lengthVectorInFeature = new double[3];
            double[] widthVectorInFeature = new double[3];
            double[] wfNormalInFeature = new double[3];

            wfNormalInFeature = NormaltoWorkFace(NominalNormal);
            BuildFeatureTransform(workFaceOriginInFeature);
            GetOtherAxes(wfNormalInFeature, ref lengthVectorInFeature, ref widthVectorInFeature);

            Transform featureTransform = new Transform();
            BuildTransformOnMachine(ref featureTransform);

            featureTransform.aaback(false, lengthVectorInFeature, ref lengthVectorInFeature);
            featureTransform.aaback(false, widthVectorInFeature, ref widthVectorInFeature);
            NCMath.normalize(3, ref lengthVectorInFeature);
            NCMath.normalize(3, ref widthVectorInFeature);

            // The origin array is reused here to hold the nominal normal in feature coordinates;
            // both learned points are compensated along it.
            this.PartToFeature(false, NominalNormal, ref workFaceOriginInFeature);
            this.MachineToFeature(false, lengthVectorInFeature, ref lengthVectorInFeature);
            this.MachineToFeature(false, widthVectorInFeature, ref widthVectorInFeature);
            this.FeatureToPart(false, lengthVectorInFeature, ref this.m_lengthVector);
            double[] centerInFeature = new double[3];
            double[] lengthPointInFeature = new double[3];
            double[] widthPointInFeature = new double[3];
            this.m_pointBuffer.CompensatePoint(0, workFaceOriginInFeature);
            this.m_pointBuffer.CompensatePoint(1, workFaceOriginInFeature);
            this.m_pointBuffer.GetCompedPoint(0, ref centerInFeature);
            this.m_pointBuffer.GetCompedPoint(1, ref lengthPointInFeature);
            double[] p1 = new double[3];
            double[] p2 = new double[3];
            this.FeatureToMachine(true, centerInFeature, ref p1);
            this.FeatureToMachine(true, lengthPointInFeature, ref p2);
            featureTransform.aaforw(true, p1, ref p1);
            featureTransform.aaforw(true, p2, ref p2);

            // Both compensated points were taken feature to machine to the machine-based feature
            // frame, where m_major and m_minor index in-plane components. For a grid, corners
            // (0,0) and (40,20) give length 40 and width 20; these are signed, hence Math.Abs in
            // TestParameters. For a circle, the 2D distance between opposite points is the
            // diameter.
            this.DetermineAxes();
            if (m_measurepattern == PlaneMeasureMethod.GridPattern)
            {
                this.m_length = p2[m_major] - p1[m_major];
                this.m_width = p2[m_minor] - p1[m_minor];
            }
            else
            {
                this.m_nominal.Diameter = NCMath.PointPointDistance2D(2, p1, p2);
            }

            // The nominal position is the midpoint of the two compensated points, i.e. the grid
            // centre from two corners or the circle centre from opposite points, and it is stored
            // in part coordinates.
            double[] vector = new double[3];
            vector[0] = (centerInFeature[0] + lengthPointInFeature[0]) / 2.0;
            vector[1] = (centerInFeature[1] + lengthPointInFeature[1]) / 2.0;
            vector[2] = (centerInFeature[2] + lengthPointInFeature[2]) / 2.0;
            this.FeatureToPart(true, vector, ref vector);
            this.m_nominal.Position = vector;
        }

        /// <summary>
        /// Ends the learn phase; resetting the learn point to -1 lets Compute run again. After the
        /// estimate and clearance plane, it queues a finding pass (learning step 1) over the
        /// estimated pattern. That pass suspends afterwards unless the mode is OnlyLearn.
        /// </summary>
        public override bool LearnMeasure()
        {
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;

            if (m_SkewedLearning)
            {
                EstimatePlaneForSkewedWorkFace();
            }
            else
            {
                EstimatePlaneForGeneralWorkFace();
            }

            this.SetLearnClearancePlane();

            bool incSearch = true;
            if (this.m_measMode == MeasurementMode.LearnOnly)
                incSearch = false;
            // learning finders is a two step process
            this.m_learningStep = 1;
            this.BuildExecutionQueue(incSearch, true);

            this.m_status = CommandStatus.Measuring;
            this.TriggerUI();
            return true;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // Grids need at least 2 points per level and 2 levels, because step sizes divide by
            // count minus one; circles need at least 3 points. At Validate the plane is
            // re-estimated from the learned points. A grid is then rejected when its length or
            // width is under 0.5 in magnitude, and a circle when it is under 0.5 across or its
            // length vector is shorter than 0.1.
            if (MeasureMethod == PlaneMeasureMethod.GridPattern)
            {
                if (m_pointsPerLevel < 2 || m_numLevels < 2)
                {
                    return CommandTestFailure.EInvalidParameter;
                }
            }
            else
            {
                if (m_numPointsToMeasure < 3)
                {
                    return CommandTestFailure.EInvalidParameter;
                }
            }
            if (stage == CommandTestStage.Validate)
            {
                if (m_SkewedLearning)
                {
                    EstimatePlaneForSkewedWorkFace();
                }
                else
                {
                    EstimatePlaneForGeneralWorkFace();
                }

                if (m_measurepattern == PlaneMeasureMethod.GridPattern)
                {
                    if (Math.Abs(m_length) < 0.5 ||
                        Math.Abs(m_width) < 0.5)
                        return CommandTestFailure.EWorkplaneTooSmall;
                }
                else
                {
                    if (m_nominal.Diameter < 0.5 ||
                        NCMath.Length(3, m_lengthVector) < 0.1)
                        return CommandTestFailure.EWorkPlaneJustOnePoint;
                }
            }
            // Prehit and clearance checks run only after the size checks, and the first failure
            // found is returned.
            CommandTestFailure iret = TestPrehit();
            if (iret != CommandTestFailure.OK)
            {
                return iret;
            }
            iret = TestClearancePlane(stage);
            if (iret != CommandTestFailure.OK)
            {
                return iret;
            }
            // For a skewed face the angle between nominal direction and probe vector must lie
            // outside the open range 70 to 110. E.g. 90 or 75 fails, while 60, 110 or 180 passes.
            if (m_SkewedLearning)
            {
                double checkingAngle = Math.Abs(ComputeAngleBetweenNormalAndProbeVector());
                if (checkingAngle < 110 && checkingAngle > 70)
                {
                    return CommandTestFailure.EPlaneNgAngle;
                }
            }
            return iret;
        }

        /// <summary>
        /// Angle between the nominal direction and the probe vector in part coordinates, rounded to
        /// 7 decimals. NominalDirection is copied into a fresh array first.
        /// </summary>
        private double ComputeAngleBetweenNormalAndProbeVector()
        {
            double[] attach = new double[3];
            double[] workfaceNormal = GetProbeVectorInPartCoordinates();
            NominalDirection.CopyTo(attach, 0);
            return Math.Round(NCMath.AngleBetween3D(attach, workfaceNormal), 7);
        }

        /// <summary>
        /// Height of the nominal measure point along the tip normal in part coordinates, plus tip
        /// radius and prehit. E.g. normal (0,0,1), point Z 10, radius 1 and prehit 2 give 13.
        /// </summary>
        public override double GetSafeHeight()
        {
            double[] normal = m_tip.NormalVector;
            this.MachineToPart(false, normal, ref normal);
            ComputeAngleBetweenNormalAndProbeVector();
            double preheitDistance = m_tip.Radius_Measured + m_motion.m_prehit;
            return NCMath.dot(3, normal, NominalMeasurePoint) + preheitDistance;
        }

        /// <summary>
        /// With no clearance plane in use every height passes. Otherwise the command goes to Error
        /// with UnsafeClearanceHeight when the safe height exceeds the plane from the programs
        /// manager; an equal height passes.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning)
        {
            if (!m_useClearancePlane) return true;
            // get the height for the first point as it should be the lowest
            // for the learned plane.
            double height = GetSafeHeight();
            FeaturePlane plane = new FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref plane);
            if (height > plane.Height)
            {
                this.m_status = CommandStatus.Failure;
                AddError(ErrorLevel.Error, FailureReason.BadClearanceHeight);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the current clearance plane into m_clearancePlane, and if that plane isn't in use
        /// replaces its height with this command's safe height. Either way the command then uses a
        /// clearance plane, so ClearanceHeightOkay will check it.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            // update for the latest size.
            // save whatever we had for the clearance plane.
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref this.m_clearancePlane);
            if (!this.m_clearancePlane.ClearancePlaneUse)
            {
                this.m_clearancePlane.Height = this.GetSafeHeight();
            }
            this.m_useClearancePlane = true;
        }

        /// <summary>
        /// The clone is created by type through the programs manager and must be a CommandPlane, or
        /// the cast throws. The length vector is copied element-wise into the clone's own array.
        /// Actual point and normal are carried over only once this command has executed.
        /// </summary>
        public override Command Clone()
        {
            CommandFeature command = Core.ProgramsManager.CreateCommand(this.Type, false, false, this.m_tip) as CommandFeature;
            CommandPlane plane = (CommandPlane)command;
            base.CloneCommand(command);
            plane.NominalMeasurePoint = this.NominalMeasurePoint;
            plane.PatternLength = this.PatternLength;
            plane.PatternWidth = this.PatternWidth;

            plane.m_measurepattern = this.m_measurepattern;
            plane.NominalNormal = this.NominalNormal;
            m_lengthVector.CopyTo(plane.m_lengthVector, 0);

            if (this.IsExecuted)
            {
                plane.ActualMeasurePoint = this.ActualMeasurePoint;
                plane.ActualNormal = this.ActualNormal;
            }
            command.CloneReport(this.m_report);
            base.CloneCommonProperties(command);
            return command;
        }

        public override bool Learn(int step)
        {
            return true;
        }

        /// <summary>
        /// Two-pass fit. Raw probe points first give an approximate normal, which is flipped to
        /// point along +Z of the plane-normal frame. Every point is then compensated for the tip
        /// along it and refitted; that second fit gives the final normal and the flatness error.
        /// The centre is the nominal measure point projected onto the fitted plane.
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
            double[] center = new double[3];
            double[] axis = new double[3];
            double[] pmcNormal = new double[3];
            double error;
            double[] check = new double[3];
            this.m_pointBuffer.TransferBuffer3D(false);
            if (NCMath.FitPlane(ref center, ref axis, out error) != 0)
            {
                AddError(ErrorLevel.Error, FailureReason.IncompleteMeasurement);
                return false;
            }
            // Relies on m_planeNormalCoordinatesTransform from the last BuildExecutionQueue.
            // Checking the normal's Z in that frame keeps the fitted normal on the same side as
            // the nominal one.
            this.m_planeNormalCoordinatesTransform.aaforw(false, axis, ref pmcNormal);
            if (pmcNormal[2] < 0.0)
                NCMath.dscale(3, -1.0, ref axis);
            // Only the first m_numPointsInBuffer points are compensated before
            // TransferBuffer3D(true) hands the compensated set to the second fit.
            for (int i = 0; i < m_numPointsInBuffer; i++)
            {
                m_pointBuffer.CompensatePoint(i, axis);
            }
            m_pointBuffer.TransferBuffer3D(true);
            if (NCMath.FitPlane(ref center, ref axis, out error) != 0)
            {
                AddError(ErrorLevel.Error, FailureReason.IncompleteMeasurement);
                return false;
            }
            NCMath.normalize(3, ref axis);
            this.m_planeNormalCoordinatesTransform.aaforw(false, axis, ref pmcNormal);
            if (pmcNormal[2] < 0.0)
                NCMath.dscale(3, -1.0, ref axis);

            double[] nominalInFeature = new double[3];
            this.PartToFeature(true, NominalMeasurePoint, ref nominalInFeature);
            this.PartToMachine(true, NominalMeasurePoint, ref check);
            Console.WriteLine("Plane NominalMeasurePoint under machine coordinate is ({0}, {1}, {2})", check[0], check[1], check[2]);
            NCMath.PointProjectPlane(center, axis, nominalInFeature, ref center);
            this.FeatureToMachine(true, center, ref check);
            Console.WriteLine("Plane Center under machine coordinate is ({0}, {1}, {2})", check[0], check[1], check[2]);
            this.FeatureToPart(true, center, ref center);
            Console.WriteLine("Plane normal under part coordinate is ({0}, {1}, {2})", center[0], center[1], center[2]);
            this.FeatureToMachine(false, axis, ref check);
            Console.WriteLine("Plane normal under machine coordinate is ({0}, {1}, {2})", check[0], check[1], check[2]);
            this.FeatureToPart(false, axis, ref axis);
            Console.WriteLine("Plane normal under part coordinate is ({0}, {1}, {2})", axis[0], axis[1], axis[2]);

            // Normal (as both Axis and Normal) and position are stored in part coordinates.
            // m_isMeasured is set only for a real measurement, not a learn pass.
            NCMath.normalize(3, ref axis);
            this.m_actual.Axis = axis;
            this.m_actual.Normal = axis;
            this.m_actual.Position = center;
            this.m_formError = error;
            if (!learning)
            {
                m_isMeasured = true;
            }

            return true;
        }

        /// <summary>
        /// Pattern size from the first three raw buffer points. For a grid, 0-1 is the length and
        /// 1-2 the width; a serpentine 2x2 grid visits (0,0),(L,0),(L,W),(0,W), so these give L and
        /// W. For a circle, 0-2 is the diameter. The length vector points from point 1 to point 0
        /// and is stored in part coordinates.
        /// </summary>
        protected void EstimateProbingAreaBased3Points(bool bChangeDiameter = true)
        {
            double[] buf1 = new double[3];
            double[] buf2 = new double[3];
            double[] buf3 = new double[3];
            this.m_pointBuffer.GetUncompedPoint(0, ref buf1);
            this.m_pointBuffer.GetUncompedPoint(1, ref buf2);
            this.m_pointBuffer.GetUncompedPoint(2, ref buf3);
            if (m_measurepattern == PlaneMeasureMethod.GridPattern)
            {
                // for plane, buf1 buf2 decide length/width
                this.m_length = NCMath.PointPointDistance(buf1, buf2);
                this.m_width = NCMath.PointPointDistance(buf2, buf3);
            }
            else
            {
                if (bChangeDiameter)
                    this.m_nominal.Diameter = NCMath.PointPointDistance(buf1, buf3);
            }
            double[] temp = new double[3];
            NCMath.vminus(3, buf1, buf2, ref temp);
            NCMath.normalize(3, ref temp);
            this.FeatureToPart(false, temp, ref this.m_lengthVector);
        }

        /// <summary>
        /// Returns true without computing while learning is under way, and false when no points
        /// were collected. Executing status marks the finding pass queued by LearnMeasure. Its
        /// results refresh pattern size and length vector and become the nominal, and in OnlyLearn
        /// mode a measuring queue follows at once. Any other status is a plain measurement, copied
        /// to nominal only in OnlyLearn mode.
        /// </summary>
        public override bool Compute(bool learning)
        {
            bool iret;
            if (this.m_currentLearnPoint >= 0)
            {
                return true; // we are in the middle of learning...
            }
            if (this.m_numPointsInBuffer < 1)
            {
                return false; // nothing to compute on ...
            }

            iret = ComputeGeometry(learning);

            if (this.m_status == CommandStatus.Measuring)
            {
                // Passing false keeps the nominal diameter, since points 0 and 2 of a measured
                // ring need not be opposite.
                EstimateProbingAreaBased3Points(false);
                if (!iret)
                {
                    this.m_status = CommandStatus.Failure;
                }
                else
                {
                    this.CopyLearnedToNominal();
                    if (this.m_measMode == MeasurementMode.LearnOnly)
                    {
                        this.m_status = CommandStatus.Pending;
                        this.BuildExecutionQueue(true, false);
                    }
                    else
                    {
                        this.m_status = CommandStatus.Done;
                    }
                }
            }
            else
            {
                if (!iret)
                {
                    this.m_status = CommandStatus.Failure;
                }
                else
                {
                    if (this.m_measMode == MeasurementMode.LearnOnly)
                    {
                        this.CopyLearnedToNominal();
                    }
                    this.m_status = CommandStatus.Done;
                }
            }
            return iret;
        }

        /// <summary>
        /// Nominal position and normal become the snapped actual values; NominalDirection and
        /// NominalNormal share one snapped vector, and the stored angles are recomputed from it.
        /// </summary>
        public override void CopyLearnedToNominal()
        {
            this.m_nominal.Position = getSnapValue(this.m_actual.Position);
            this.NominalDirection = this.NominalNormal = getSnapVectorValue(this.ActualNormal);
            this.m_NominalVectorAngles = NominalVectorAngles;
        }

        /// <summary>
        /// During finding the grid is always 2x2, whatever counts are configured; a circle keeps
        /// m_numPointsToMeasure.
        /// </summary>
        protected virtual void SetLearningPointNumbers(ref int numLevels, ref int pointsPerLevel)
        {
            numLevels = 2;
            pointsPerLevel = 2;
        }

        /// <summary>
        /// builds queue of requests for point collection.
        /// </summary>
        /// <param name="suspendAfter">if true, retract the tip after</param>
        /// <param name="finding">if true, search, otherwise measure</param>
        /// <returns></returns>
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
            {
                InitializeLastPosition();
            }
            this.m_isMeasured = false;
            // A measuring pass needs the clearance height check to pass first; a finding pass
            // skips it.
            if (!finding && !ClearanceHeightOkay(false))
            {
                return false;
            }
            // These count checks repeat TestParameters, so the grid step divisions below never
            // divide by zero.
            if (MeasureMethod == PlaneMeasureMethod.GridPattern)
            {
                if (m_pointsPerLevel < 2 || m_numLevels < 2)
                {
                    return false;
                }
            }
            else
            {
                if (m_numPointsToMeasure < 3)
                {
                    return false;
                }
            }

            //	build transform
            if (finding)
            {
                m_learningStep = 1;
            }
            // Part and feature transforms are rebuilt around the nominal position, so the local
            // frame below is centred there.
            this.SetPartTransform();
            this.BuildFeatureTransform(m_nominal.Position);

            double[] lengthAxis = new double[3];
            double[] widthAxis = new double[3];
            double[] attach = new double[3];
            double[] workFaceOrigin = new double[3];
            // attach is the nominal normal in feature coordinates and becomes Z of the
            // plane-normal frame.
            PartToFeature(false, NominalNormal, ref attach); // This is to check the signal of the workface normal based on partcoordinate system
            NCMath.normalize(3, ref attach);

            if (MeasureMethod == PlaneMeasureMethod.GridPattern)
            {
                // A zero length vector (never learned or loaded) is replaced with an axis-aligned
                // one from GetOtherAxes. A circle always rebuilds its axes from the normal and
                // writes the length axis back to m_lengthVector.
                if (Math.Abs(m_lengthVector[0] - 0) < 0.00001 && Math.Abs(m_lengthVector[1] - 0) < 0.00001 && Math.Abs(m_lengthVector[2] - 0) < 0.00001)
                    GetOtherAxes(NominalNormal, ref m_lengthVector, ref widthAxis);
                PartToFeature(false, m_lengthVector, ref lengthAxis);
            }
            else
            {
                GetOtherAxes(attach, ref lengthAxis, ref widthAxis);
                FeatureToPart(false, lengthAxis, ref m_lengthVector);
            }
            // For a grid finding pass the length axis is reversed. The width axis is then attach ×
            // length, so it reverses too and the frame stays right-handed with Z along the normal.
            if (finding && (MeasureMethod != PlaneMeasureMethod.CircularPattern))
                NCMath.dscale(3, -1, ref lengthAxis);
            NCMath.cross(attach, lengthAxis, ref widthAxis);

            // The frame origin is zero in feature coordinates, which lies at the nominal position
            // because of the transform built above.
            this.m_planeNormalCoordinatesTransform.Set(workFaceOrigin, lengthAxis, widthAxis, attach);

            double rtip = m_tip.Radius_Measured;

            // establish local points.
            double[] pnt_tip = new double[3];      // tip 
            double[] pnt_stylus = new double[3];      // base
            double[] part_tip = new double[3];      // tip 

            // build request list.
            int numLevels = this.m_numLevels;
            int pointsPerLevel = this.m_pointsPerLevel;
            double searchDist = m_motion.m_prehit - rtip;
            if (finding)
            {
                this.SetLearningPointNumbers(ref numLevels, ref pointsPerLevel);
                searchDist = SearchDistance;
            }
            // For a grid the point count is recomputed as levels × points per level, which is 4
            // when finding.
            if (MeasureMethod == PlaneMeasureMethod.GridPattern)
                this.m_numPointsToMeasure = pointsPerLevel * numLevels;
            // The stylus sits tip radius plus prehit above the face, and the probe target lies
            // searchDist below it. E.g. radius 1 and prehit 3 when measuring give stylus Z 4 and
            // target Z -2; when finding, SearchDistance replaces prehit minus radius.
            double stylus_z = workFaceOrigin[2] + (rtip + m_motion.m_prehit);
            double tip_z = workFaceOrigin[2] + (-1 * searchDist);
            // The origin now carries the stylus height, so circle points built around it start at
            // that height.
            workFaceOrigin[2] = stylus_z;

            int startMove = 0;
            int endMove = 0;
            int move1 = 0;
            int move2 = 0;
            if (MeasureMethod == PlaneMeasureMethod.GridPattern)
            {
                workFaceOrigin.CopyTo(part_tip, 0);
                part_tip[0] -= m_length / 2.0;
                part_tip[1] -= m_width / 2.0;

                double[] partPoint = new double[3];
                this.m_planeNormalCoordinatesTransform.aaback(true, part_tip, ref partPoint);
                this.StartMove(partPoint, ref startMove);
                // The grid starts at corner (-L/2, -W/2), steps L/(points-1) along the length and
                // W/(levels-1) across, and odd levels run backwards. E.g. L 40, W 10, 3 points and
                // 2 levels give (-20,-5),(0,-5),(20,-5),(20,5),(0,5),(-20,5).
                double deltaX = m_length / (pointsPerLevel - 1);
                double deltaY = m_width / (numLevels - 1);

                for (int level = 0; level < numLevels; level++)
                {
                    for (int point = 0; point < pointsPerLevel; point++)
                    {
                        int p;
                        p = (level % 2 == 0) ? point : (pointsPerLevel - 1 - point);

                        pnt_tip[0] = pnt_stylus[0] = part_tip[0] + p * deltaX;
                        pnt_tip[1] = pnt_stylus[1] = part_tip[1] + level * deltaY;
                        pnt_stylus[2] = stylus_z;
                        pnt_tip[2] = tip_z;

                        double[] newValue = new double[3];
                        this.m_planeNormalCoordinatesTransform.aaback(true, pnt_stylus, ref newValue);
                        double[] vector = new double[3];
                        this.m_planeNormalCoordinatesTransform.aaback(true, pnt_tip, ref vector);

                        // moves
                        if (p == 0 && level == 0)
                        {
                            this.CreatePrehitMeasureRequest(newValue, vector, false, "", "");
                        }
                        else
                        {
                            this.MoveToPrehitAndMeasure(newValue, vector, ref move1, ref move2, false);
                        }
                    }
                }
            }
            else
            {
                // Points are spaced evenly from angle 0 on a circle of half the nominal diameter;
                // 4 points fall at 0, 90, 180 and 270. The start move goes to the first point
                // itself.
                double deltaAngle = (double)360 / (double)m_numPointsToMeasure;
                double angle = 0;
                double[] newVector = new double[3];
                double[] pointOnCirc = new double[3];

                for (int i = 0; i < m_numPointsToMeasure; i++)
                {
                    newVector[0] = NCMath.DCos(angle);
                    newVector[1] = NCMath.DSin(angle);
                    newVector[2] = 0;
                    angle = angle + deltaAngle;
                    NCMath.delta(workFaceOrigin, m_nominal.Diameter / 2, newVector, ref pointOnCirc);

                    pnt_tip[0] = pnt_stylus[0] = pointOnCirc[0];
                    pnt_tip[1] = pnt_stylus[1] = pointOnCirc[1];
                    pnt_stylus[2] = stylus_z;
                    pnt_tip[2] = tip_z;

                    double[] newValue = new double[3];
                    this.m_planeNormalCoordinatesTransform.aaback(true, pnt_stylus, ref newValue);
                    double[] vector = new double[3];
                    this.m_planeNormalCoordinatesTransform.aaback(true, pnt_tip, ref vector);
                    if (i == 0)
                    {
                        this.StartMove(newValue, ref startMove);
                        this.CreatePrehitMeasureRequest(newValue, vector, false, "", "");
                    }
                    else
                    {
                        this.MoveToPrehitAndMeasure(newValue, vector, ref move1, ref move2, false);
                    }
                }
            }
            // endmove
            pnt_stylus[2] = stylus_z;
            double[] end_pnt = new double[3];
            this.m_planeNormalCoordinatesTransform.aaback(true, pnt_stylus, ref end_pnt);
            this.EndMove(end_pnt, ref endMove);
            // Marks the queue as execution, not learning, so Compute will process its results.
            this.m_currentLearnPoint = -1;

            // With suspendAfter, the suspend request becomes the queue's last entry.
            if (suspendAfter)
            {
                endMove = this.CreateSuspendRequest();
            }
            this.ExecuteQueue(startMove, endMove, CommandStatus.Pending, true);
            return true;
        }

        /// <summary>
        /// Measuring always runs in IncSearch mode, and on suspend the learn offset is refreshed
        /// first.
        /// </summary>
        public override bool Execute(bool suspend)
        {
            if (suspend)
            {
                GetLearnOffset();
            }

            this.m_measMode = MeasurementMode.IncSearch;
            return this.BuildExecutionQueue(suspend, false);
        }

        public override bool IsFeature()
        {
            return true;
        }

        /// <summary>
        /// Linear results are usable only on axis m_third from DetermineAxes, and rotations only
        /// about the two other axes; m_third 2 enables Z, A and B.
        /// </summary>
        public override bool MeasuredUsableX()
        {
            DetermineAxes();
            if (this.m_third == 0)
                return true;
            return false;
        }

        public override bool MeasuredUsableY()
        {
            DetermineAxes();
            if (this.m_third == 1)
                return true;
            return false;
        }

        public override bool MeasuredUsableZ()
        {
            DetermineAxes();
            if (this.m_third == 2)
                return true;
            return false;
        }

        public override bool MeasuredUsableA()
        {
            DetermineAxes();
            if (this.m_third != 0)
                return true;
            return false;
        }

        public override bool MeasuredUsableB()
        {
            DetermineAxes();
            if (this.m_third != 1)
                return true;
            return false;
        }

        public override bool MeasuredUsableC()
        {
            DetermineAxes();
            if (this.m_third != 2)
                return true;
            return false;
        }

        /// <summary>
        /// Face values map to a dimension by their remainder after dividing by 3, and the face
        /// counts only when that dimension is m_third.
        /// </summary>
        public override bool DefinesPointInFace(MeasurementFace face)
        {
            DetermineAxes();
            int dim = ((int)face) % 3;
            if (this.m_third == dim)
                return true;
            return false;
        }

        public override bool DefinesLineInFace(MeasurementFace face)
        {
            return false;
        }

        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();
            double[] nv = NominalReportPoint;
            double[] av = this.ActualReportPoint;
            EvaluationStruct es = m_report.getX();
            EvaluateParameter(ref es, (double)nv[0], av[0], true);
            es = m_report.getY();
            EvaluateParameter(ref es, (double)nv[1], av[1], true);
            es = m_report.getZ();
            EvaluateParameter(ref es, (double)nv[2], av[2], true);
            // Reading Face derives it from the nominal normal. Writing it back updates
            // m_SkewedLearning and, for a non-skewed face, resets NominalNormal to that face's
            // exact vector.
            this.Face = this.Face;
            MeasurementFace measType = this.Face;
            int first, second, third;
            first = 0;
            second = 1;
            third = 2;
            AxesUtility.DetermineAxes(measType, out first, out second, out third);
            // The two vector angles go into the slots of the face's third and first axes, and the
            // second axis's slot stays zero. Each actual angle goes through
            // ConvertReportAngleClose against its nominal before evaluation.
            double[] newVector = new double[3];
            newVector[third] = this.NominalVectorAngles[0];
            newVector[first] = this.NominalVectorAngles[1];
            double[] actualVector = new double[3];
            actualVector[third] = this.ActualVectorAngles[0];
            actualVector[first] = this.ActualVectorAngles[1];
            es = m_report.getAngleToX();
            actualVector[0] = NCConvert.ConvertReportAngleClose(newVector[0], actualVector[0]);
            this.EvaluateParameter(ref es, newVector[0], actualVector[0], 0 != second);
            es = m_report.getAngleToY();
            actualVector[1] = NCConvert.ConvertReportAngleClose(newVector[1], actualVector[1]);
            this.EvaluateParameter(ref es, newVector[1], actualVector[1], 1 != second);
            es = m_report.getAngleToZ();
            actualVector[2] = NCConvert.ConvertReportAngleClose(newVector[2], actualVector[2]);
            this.EvaluateParameter(ref es, newVector[2], actualVector[2], 2 != second);
            this.EvaluateFormParameter();
        }

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // Writes Position, LengthVector, pattern type, NominalDirection, then either a Grid or
            // a Circular element, plus Report tolerances when the file version is above 0. Element
            // and attribute names, including "MeasrePattern", must match what Load reads.
            XmlElement element = null;
            SaveCommons(xmlDoc, xmlParent);

            element = xmlDoc.CreateElement("Position");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Location", m_nominal.Position, true, 3);

            element = xmlDoc.CreateElement("LengthVector");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Value", m_lengthVector, true, 3);

            element = xmlDoc.CreateElement("MeasrePattern");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "PatternType", m_measurepattern.ToString(), true);

            element = xmlDoc.CreateElement("NominalDirection");
            xmlParent.AppendChild(element);
            XMLUtilities.AddAttribute(xmlDoc, element, "Value", NominalDirection, true, 3);

            if (m_measurepattern == PlaneMeasureMethod.GridPattern)
            {
                element = xmlDoc.CreateElement("Grid");
                xmlParent.AppendChild(element);
                XMLUtilities.AddAttribute(xmlDoc, element, "Length", m_length, true);
                XMLUtilities.AddAttribute(xmlDoc, element, "Width", m_width, true);
                XMLUtilities.AddAttribute(xmlDoc, element, "NumLevels", NumberLevels, true);
                XMLUtilities.AddAttribute(xmlDoc, element, "PointsPerLevel", PointsPerLevel, true);
            }
            else
            {
                element = xmlDoc.CreateElement("Circular");
                xmlParent.AppendChild(element);
                XMLUtilities.AddAttribute(xmlDoc, element, "NumberOfPoints", m_numPointsToMeasure, true);
                XMLUtilities.AddAttribute(xmlDoc, element, "Diameter", m_nominal.Diameter, true);
            }

            if (ProgramsManager.FileVersion > 0)
            {
                element = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(element);
                SaveReportEntry(xmlDoc, element, "X", m_report.ReportAxis.ReportX, m_report.getX());
                SaveReportEntry(xmlDoc, element, "Y", m_report.ReportAxis.ReportY, m_report.getY());
                SaveReportEntry(xmlDoc, element, "Z", m_report.ReportAxis.ReportZ, m_report.getZ());
                SaveReportEntry(xmlDoc, element, "Form", m_report.ReportAxis.ReportFORM, m_report.getForm());
                SaveReportEntry(xmlDoc, element, "AngleToX", m_report.ReportAxis.ReportAngleToX, m_report.getAngleToX());
                SaveReportEntry(xmlDoc, element, "AngleToY", m_report.ReportAxis.ReportAngleToY, m_report.getAngleToY());
                SaveReportEntry(xmlDoc, element, "AngleToZ", m_report.ReportAxis.ReportAngleToZ, m_report.getAngleToZ());
            }
        }

        /// <summary>
        /// Each report entry is a child element named after the quantity, holding its enabled flag
        /// and plus and minus tolerances.
        /// </summary>
        private static void SaveReportEntry(XmlDocument xmlDoc, XmlElement report, string name, bool enabled, EvaluationStruct evaluation)
        {
            XmlElement entry = xmlDoc.CreateElement(name);
            report.AppendChild(entry);
            XMLUtilities.AddAttribute(xmlDoc, entry, "Enabled", enabled, true);
            XMLUtilities.AddAttribute(xmlDoc, entry, "plusTol", evaluation.m_plusTol, true);
            XMLUtilities.AddAttribute(xmlDoc, entry, "minTol", evaluation.m_minusTol, true);
        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // Each element is read only when the loaded file version exceeds its threshold. An
            // element that isn't read or isn't found leaves the current value, and a
            // NominalDirection that is read also refreshes the stored vector angles.
            LoadCommons(xmlDoc, xmlParent);

            double[] position = new double[3];
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Position", "Location", ref position))
            {
                m_nominal.Position = position;
            }
            // Assigns the field straight from the Face getter, so it follows the loaded position
            // and the current nominal normal; the setter's effects on m_SkewedLearning and
            // NominalNormal don't run.
            m_face = Face;

            if (ProgramsManager.LoadedFileVersion > 232)
            {
                XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LengthVector", "Value", ref m_lengthVector);
            }
            if (ProgramsManager.LoadedFileVersion > 233)
            {
                XMLUtilities.GetElementValue(xmlDoc, xmlParent, "NominalVectorAngles", "Value", ref m_NominalVectorAngles, 2);
            }
            if (ProgramsManager.LoadedFileVersion > 244)
            {
                double[] direction = new double[3];
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "NominalDirection", "Value", ref direction, 3))
                {
                    NominalDirection = direction;
                    m_NominalVectorAngles = NominalVectorAngles;
                }
            }
            if (ProgramsManager.LoadedFileVersion > 218)
            {
                string pattern = "";
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "MeasrePattern", "PatternType", out pattern))
                {
                    // Enum.Parse throws on a pattern name that isn't a PlaneMeasureMethod value.
                    m_measurepattern = (PlaneMeasureMethod)Enum.Parse(typeof(PlaneMeasureMethod), pattern);
                }

                // Only the selected pattern's element is read, matching what Save writes.
                if (m_measurepattern == PlaneMeasureMethod.GridPattern)
                {
                    XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "Length", out m_length);
                    XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "Width", out m_width);
                    XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "NumLevels", out m_numLevels);
                    XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Grid", "PointsPerLevel", out m_pointsPerLevel);
                }
                else
                {
                    double diameter = 0.0;
                    XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Circular", "NumberOfPoints", out m_numPointsToMeasure);
                    if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Circular", "Diameter", out diameter))
                    {
                        m_nominal.Diameter = diameter;
                    }
                }
            }
            LoadReportParameters(xmlDoc, xmlParent);
        }

        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            // Exports in inch units the theoretical and measured centroid and the theoretical
            // vector. Location dimensions are added only for axes that MeasuredUsableX/Y/Z allow,
            // and flatness is always added against a nominal of 0.
            XmlElement feature = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", PCDObjectTypes.FeaturePlane);
            XMLUtilities.AddProperty(xmlDoc, feature, "ID", DisplayName);
            XMLUtilities.CreateElementXYZ(xmlDoc, feature, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
            XMLUtilities.CreateElementIJK(xmlDoc, feature, "TheoVector", NominalNormal);
            XMLUtilities.CreateElementXYZ(xmlDoc, feature, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));

            if (MeasuredUsableX())
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.DimensionLocationX, "X", DisplayName,
                    GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]),
                    m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            }
            if (MeasuredUsableY())
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.DimensionLocationY, "Y", DisplayName,
                    GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]),
                    m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);
            }
            if (MeasuredUsableZ())
            {
                XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.DimensionLocationZ, "Z", DisplayName,
                    GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]),
                    m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
            }
            XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.DIMENSION_FLATNESS, "Flatness", DisplayName,
                0.0, GlobalUtility.ToInchUnit(FormError),
                m_report.getForm().m_plusTol, m_report.getForm().m_minusTol, DisplayName);
        }

        public override bool NeedReported()
        {
            return true;
        }

        public override MeasurementFace Face
        {
            get
            {
                // The face is derived on every read from the nominal normal expressed in the
                // work-face frame and cached in m_face. Each read also rebuilds the part and
                // feature transforms through NormaltoWorkFace.
                double[] workFace = new double[3];
                workFace = NormaltoWorkFace(NominalNormal);
                m_face = WorkFaceUtility.GetFace(workFace);
                return this.m_face;
            }
            set
            {
                // Choosing Skewed keeps the current nominal normal; any other face replaces it
                // with that face's vector converted to part coordinates.
                this.m_face = value;
                m_SkewedLearning = m_face == MeasurementFace.Skew;
                if (m_SkewedLearning == false)
                {
                    double[] workFaceVector = WorkFaceUtility.GetFaceVector(value);
                    NominalNormal = WorkFacetoNormal(workFaceVector);
                }
            }
        }

        public override double[] NominalVectorAngles
        {
            // Angles are derived from NominalDirection on each read, and setting them converts
            // back to a direction vector, so angles and direction stay consistent.
            get
            {
                double[] valb = new double[2];

                double[] valc = new double[3];

                NominalDirection.CopyTo(valc, 0);

                Convert3DVectorToAngles(valc, ref valb);
                return valb;
            }
            set
            {
                double[] normalDirection = new double[3];
                ConvertAnglesTo3DVector(value, ref normalDirection);
                NominalDirection = normalDirection;
            }
        }

        public override double[] ActualVectorAngles
        {
            get
            {
                double[] valb = new double[2];
                double[] valc = new double[3];
                ActualDirection.CopyTo(valc, 0);
                Convert3DVectorToAngles(valc, ref valb);
                return valb;
            }
        }

        public override double[] Actual2DVector
        {
            get
            {
                return m_actual.Normal;
            }
        }

        public override double[] Nominal2DVector
        {
            get
            {
                return NominalNormal;
            }
        }

        /// <summary>
        /// Maps a work-face vector to a part-coordinate direction: back through the machine-based
        /// feature transform, normalise, then machine to part. As a side effect it rebuilds the
        /// part and feature transforms with a zero origin.
        /// </summary>
        double[] WorkFacetoNormal(double[] faceNormal)
        {
            double[] origin = new double[3];
            double[] vector = new double[3];
            double[] curVector = new double[3];

            SetPartTransform();
            BuildFeatureTransform(origin);
            Transform featureTransform = new Transform();
            BuildTransformOnMachine(ref featureTransform);
            featureTransform.aaback(false, faceNormal, ref vector);
            NCMath.normalize(3, ref vector);
            MachineToPart(false, vector, ref curVector);
            return curVector;
        }

        /// <summary>
        /// The reverse of WorkFacetoNormal: part to machine, then forward through the machine-based
        /// feature transform, normalised. It rebuilds the feature transform at the nominal
        /// position, a side effect every Face read triggers.
        /// </summary>
        double[] NormaltoWorkFace(double[] normal)
        {
            double[] workFaceOriginInFeature = m_nominal.Position;
            double[] vector_m = new double[3];
            double[] vector = new double[3];

            SetPartTransform();
            BuildFeatureTransform(workFaceOriginInFeature);
            PartToMachine(false, normal, ref vector_m);
            Transform featureTransform = new Transform();
            BuildTransformOnMachine(ref featureTransform);
            featureTransform.aaforw(false, vector_m, ref vector);
            NCMath.normalize(3, ref vector);
            return vector;
        }
    }
}
