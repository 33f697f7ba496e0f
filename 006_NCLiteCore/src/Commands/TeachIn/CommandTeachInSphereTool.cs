/*
 * Teaches a sphere mounted on a wrist head by its stem: the user first reads a point on the stem
 * and then places the probe above the sphere. LearnMeasure takes the stem point out of the point
 * buffer so the base sphere teach-in handles the top point alone. ComputeGeometry then derives a
 * unit stem vector from the fitted center and that point. BuildExecutionQueue probes around the
 * nominal center in feature coordinates and passes the stem direction to the probing pattern.
 */
using System;
using Utilities;
using GlobalResource;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;
using NCLiteCore.Commands.SetWorkOffsetCommand;
using Utilities.Kinematics;

namespace NCLiteCore.Commands.TeachIn
{
    /// <summary>
    /// This Teach-In based command is used for case when the master ball is mounted on the wrist arm by stem.
    /// In such a case, CommandFixtureZeroTestPattern is suitable because it requires one master ball be on
    /// the table/bed in addition to the one mounted on the wrist head.
    /// 
    /// This command is called TeachInSphere Tool...it prompts to read the stem direction of the master ball
    /// and move into a position that is on top of the sphere.
    /// </summary>
    public class CommandTeachInSphereTool : CommandSet3AxesSphereWorkOffset
    {
        public CommandTeachInSphereTool(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            :base(ref executeManager, commandID, ctype, tip)
        {
            m_learningMessages = new string[2];
            m_learnPointType = new LearnPointType[2];
            // Slot 0 asks for the stem read and slot 1 for the top position; both are partial
            // features.
            m_learningMessages[0] = StringRes.MSG_SPH_TOOL_READ_STEM_DIR;
            m_learnPointType[0] = LearnPointType.PartialFeature;
            m_learningMessages[1] = StringRes.MSG_SPHERE_POSITION_TOP_WRIST_FIND_CENTER;
            m_learnPointType[1] = LearnPointType.PartialFeature;
            m_useClearancePlane = false;
        }
        
        //********************************************
        //  Public properties 
        //********************************************
        public double[] StemVector
        {
            get
            {
                // Returns the internal array itself, so writing into it changes the stem used by
                // the next execution queue.
                return m_stemVector;
            }
            set
            {
                // Copies into the existing array, so the value needs at least three entries; a
                // null value throws.
                value.CopyTo(m_stemVector, 0);
            }
        }

        //********************************************
        //  Learn API Overrides
        //********************************************
        /// <summary>
        /// two learning points are required
        /// </summary>
        public override bool StartLearn()
        {
 	         // The base StartLearn runs first; the count is then raised to two so the stem read is
 	         // collected too.
 	         base.StartLearn();
             m_totalLearnPoints = 2;
             return true;
        }
        /// <summary>
        /// This code is different from the base class because at this teach-in moment
        /// we have 2 points, but the first is irrelevant. So delete that 1st pt from pt buffer,
        /// and get the 2nd pt for base command to process as if it were the only measured point.
        /// 
        /// To capture the stem direction, this first point is stored in m_stemPoint
        /// </summary>
        public override bool LearnMeasure()
        {
            // get the first point, this is the starting point for stem reading
            double[] abcPoints = new double[3];
            // The stem point's ABC angles are recorded before the point is removed from the
            // buffer.
            m_pointBuffer.GetUncompedPoint(0, ref m_stemPoint);
            m_pointBuffer.GetABC(0, ref abcPoints);
            ActualABC = abcPoints;   // record this for learning process display/messages

            // removes the first point in the list for stem reading...
            m_pointBuffer.RemovePoint(0);

            // this code then becomes like the base class way, taking the 2nd point.
            return base.LearnMeasure();     
        }

        /// <summary>
        /// overrides base class
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
            // The stem vector is updated only when the base geometry succeeded; on failure the
            // previous vector stays.
            bool ret = base.ComputeGeometry(learning);

            // get the stem vector now
            if (ret == true)
            {
                double[] center = new double[3];
                m_actual.Position.CopyTo(center, 0);

                // Difference of the fitted center and the stem point, normalized to unit length.
                NCMath.vminus(3, center, m_stemPoint, ref m_stemVector);
                NCMath.normalize(3, ref m_stemVector);
            }
            return ret;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // this is copy and paste from CommandFindSphere based 
            // class...not sure where it should go
            if (m_numPointsToMeasure < 4)
                return CommandTestFailure.NotEnoughPoints;

            if (m_searchDistance <= 0.0)
                return CommandTestFailure.BadSearchDistance;

            // Any prehit failure reported by TestPrehit is returned as is.
            CommandTestFailure ss = TestPrehit();
            if (ss != CommandTestFailure.OK)
                return ss;
            return CommandTestFailure.OK;
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            SetPartTransform();
            // The feature transform is built at the nominal center, so the zero
            // nominalSphereCenter below is that center in feature coordinates.
            BuildFeatureTransform(m_nominal.Position);

            int tagStart=0, tagEnd = 0;

            if (suspendAfter)
                InitializeLastPosition();

            m_isMeasured = false;    //clear flag at beginning of measurement
            double[] nominalSphereCenter = new double[3];
            double[] nominalStem = new double[3];
            // The stem direction is converted from part to feature coordinates for the probing
            // pattern.
            PartToFeature(false, this.StemVector, ref nominalStem);

            // make the sampling points a little bigger so probe does not collide on the way back out.
            double sphereDiameter = m_nominal.Radius + m_tip.Radius_Nominal + this.PrehitDistance;
            bool ret = BuildExecutionQueueSphereForRotTableCalibration(
                ref tagStart,
                ref tagEnd,
                false,
                m_numPointsToMeasure,
                nominalSphereCenter,
                nominalStem,
                m_nominal.Radius,
                sphereDiameter);

            // this line makes sure the progress bar does not display num points...
            m_currentLearnPoint = -1;

            // The suspend is appended only when asked, so the queue pauses at its end.
            if (suspendAfter)
                tagEnd = CreateSuspendRequest();
            ExecuteQueue(tagStart, tagEnd, CommandStatus.Pending, true);

            return ret;
        }

        #region guideMessage from teach in
        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
              }
        }
        #endregion // guideMessage

        //********************************************
        //  Members
        //********************************************
        protected double[] m_stemPoint = new double[3];
        private double[] m_stemVector = new double[3]; //vector from sphere center to stem point
    }
}
