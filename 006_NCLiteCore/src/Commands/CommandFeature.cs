/*
 * Runs the learn-then-measure cycle that all probed features share. Request builders (the
 * Create…Request methods, StartMove, EndMove, MoveToPrehitAndMeasure) queue interface objects in
 * both this feature's m_executeList and the shared execute manager, and record each commanded
 * position in GlobalManager. ExecuteQueue or ReadPoint then starts a tag range and sets m_status.
 * CheckForThingsToDo is polled and, for the current status, calls QueueCompleted. That method
 * moves finished objects into m_pointBuffer in order and steps the learn pointer. Compute(true)
 * runs once a learning queue drains and Compute(false) once a measuring or pending queue drains.
 */
using System;
using NCLiteCore.ExecuteManager;
using NCLiteCore.InterfaceObject;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;
using Utilities;
using Utilities.MachineDefinition;
using Utilities.LogFileOutput;
using Utilities.EventArgs;
using Utilities.Kinematics;
using System.Collections.Generic;
using GlobalResource;
using CtrlrInterface;
using System.IO;

namespace NCLiteCore.Commands
{
    public abstract class CommandFeature : Command
    {
        /// <summary>
        /// One shared object that every move and measure request reads its speed and prehit from.
        /// MotionParams and PrehitDistance write into it in place rather than replacing it.
        /// </summary>
        protected MotionParameters m_motion = new MotionParameters();
        /// <summary>
        /// Filled only by QueueCompleted, one entry per finished measuring object, in queue order.
        /// The corner code relies on that order: entries 0 and 1 lie on the first line and entries
        /// 2 and 3 on the second.
        /// </summary>
        protected NCLiteCore.Commands.CommandPointBuffer m_pointBuffer = new CommandPointBuffer(); 
        protected Utilities.MeasurementMode m_measMode;
        protected int m_numPointsInBuffer; // number of points in buffer, may be less than m_numPointsMeasured since some points may be damaged
        protected int m_numPointsMeasured;  //number of points measured in one command, this may be more than m_numPointsInBuffer since some points may be damaged
        /// <summary>
        /// Point count requested by the user; CloneCommonProperties copies it to clones.
        /// </summary>
        protected int m_numPointsToMeasure;
        /// <summary>
        /// Read once from Core.ManualPoints() in the constructor. When true, learn points typed
        /// MANUAL are taken through queued manual-measure requests instead of the trigger button.
        /// </summary>
        protected bool m_manualPoints;
        protected string m_guidMsg = "";
        protected NCLiteCore.ExecuteManager.ExecuteManagerClass m_executeManager;
        /// <summary>
        /// This feature's own list of outstanding requests. Every Create…Request adds the same
        /// object here and to the execute manager. QueueCompleted removes an entry only after it
        /// has been consumed, so an object that ended in error stays in the list.
        /// </summary>
        protected NCLiteCore.ExecuteManager.ExecuteList m_executeList = new NCLiteCore.ExecuteManager.ExecuteList(0);
        /// <summary>
        /// IsLearning and IsProbeMoving treat learning as active only while this is above zero.
        /// Abort and Clear set it back to 0.
        /// </summary>
        protected int m_learningStep;
        protected int m_totalLearnPoints;
        /// <summary>
        /// -1 means the feature is not stepping through learn points; the measuring queue builders
        /// set it back to -1. Values 0 to m_totalLearnPoints-1 index m_learningMessages and
        /// m_learnPointType. A value equal to m_totalLearnPoints means every point is learned and
        /// measuring may start.
        /// </summary>
        protected int m_currentLearnPoint = -1;
        /// <summary>
        /// Indexed by m_currentLearnPoint, so it needs at least m_totalLearnPoints entries for
        /// GuideMessage to stay in range.
        /// </summary>
        protected string[] m_learningMessages;
        /// <summary>
        /// Same indexing as m_learningMessages. ShowTriggerButton, ReadPoint, RemovePoint and
        /// QueueCompleted all read the entry for the current point to decide between trigger reads
        /// and manual measure requests.
        /// </summary>
        protected LearnPointType[] m_learnPointType;
        protected bool m_needMonitorRunning = true;
        protected int m_pointsPerLevel;
        protected int m_numLevels;
        protected double m_searchDistance;
        /// <summary>
        /// Two polar angles in degrees that bound the sphere levels in GetPointCounts. Their order
        /// does not matter there because they are swapped if reversed, and equal values mean the
        /// full 0 to 90 range. The constructor sets 5 and 25.
        /// </summary>
        protected double[] m_levels = new double[2];
        /// <summary>
        /// Start and end azimuths in degrees for circle patterns. Equal values, or values exactly
        /// 360 apart, are read as a full circle. Odd levels run from the second value back to the
        /// first.
        /// </summary>
        protected double[] m_sweeps = new double[2];
        /// <summary>
        /// Defaults to 100; only the SearchAngleRange property reads or writes it here.
        /// </summary>
        protected double m_searchAngleRange = 100;
        protected double m_length = 0.0;
        protected double m_width = 0.0;
        protected double m_length2 = 0.0;
        /// <summary>
        /// When true, StartMove and EndMove route the probe through the clearance height instead of
        /// moving straight to the target.
        /// </summary>
        protected bool m_useClearancePlane = false;
        protected bool m_isMeasured;  // command has been measured.

        // local clearance plane uses last learned point of the feature.
        protected bool m_localClearancePlane = false;
        /// <summary>
        /// Height measured along the probe vector in feature coordinates. MoveToPrehitAndMeasure
        /// compares it with the dot product of the last position and that vector.
        /// </summary>
        protected double m_localClearanceHeight = 0.0;

        /// <summary>
        /// CalibrationPasses compares the measured probe offset against these three values.
        /// </summary>
        protected double[] m_calibrationNominals = new double[3]; //nominals for x, y, z
        /// <summary>
        /// A tolerance of exactly 0.0 makes CalibrationPasses treat that check as passing, whatever
        /// the measured value.
        /// </summary>
        protected double[] m_calibrationTolerances = new double[5]; //tolerances for x, y, z, d, f //m_formError

        /// <summary>
        /// CheckForThingsToDo calls Compute(true) once a learning queue drains and Compute(false)
        /// for measuring or pending queues; a false return turns the status into COMMAND_ERROR. The
        /// corner builders call BuildExecutionQueue's shared helpers and leave the queue running in
        /// COMMAND_MEASURING.
        /// </summary>
        public abstract bool Learn(int step);
        public abstract void CopyLearnedToNominal();
        public abstract void SetLearnClearancePlane();
        public abstract bool BuildExecutionQueue(bool suspendAfter, bool finding);
        public abstract bool Compute(bool learning);
        public abstract bool ComputeGeometry(bool learning);
        public abstract bool StartLearn();
        public abstract bool LearnMeasure();

        public virtual bool isNeedLearningUnderMoveRotaryAxesPositions()
        {
            return true;
        }

        /// <summary>
        /// Fills the motion speeds and prehit from GlobalManager at construction, so later changes
        /// to those settings reach this feature only through UpdateMotionSpeed. It also sets the
        /// default levels 5 and 25 degrees and a zero sweep, which means a full circle. Default
        /// tolerances are X and Y 5, Z 25, diameter 0.5 and form 0.2, and the status starts at
        /// COMMAND_INCOMPLETE.
        /// </summary>
        protected CommandFeature(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, TipObject tip)
            : base(commandID, tip)
        {
            m_manualPoints = Core.ManualPoints();
            m_executeManager = executeManager;
            m_levels[0] = 5.0;
            m_levels[1] = 25.0;
            m_sweeps[0] = 0.0;
            m_sweeps[1] = 0.0;
            GlobalManager GM = Core.GlobalManager;
            MotionParameters mp = new MotionParameters();
            mp.m_moveSpeed = GM.TraverseFeedRate;
            mp.m_rotationSpeed = GM.RotationSpeed;
            mp.m_findingSpeed = GM.FindingFeedRate;
            mp.m_RotaryMeasureSpeed = GM.MeasureRotationSpeed;
            mp.m_prehit = GM.PreHit;
            MotionParams = mp;
            m_status = CommandStatus.COMMAND_INCOMPLETE;
            m_isMeasured = false;
            m_calibrationNominals[0] = m_calibrationNominals[1] = m_calibrationNominals[2] = 0.0;
            m_calibrationTolerances[0] = m_calibrationTolerances[1] = 5.0;
            m_calibrationTolerances[2] = 25.0;
            m_calibrationTolerances[3] = 0.5;
            m_calibrationTolerances[4] = 0.2;
        }

        /// <summary>
        /// The getter copies NominalNormal so the stored normal is never changed, flips it for
        /// CORNER_OD, then converts it to two angles. The setter flips after converting, so a
        /// CORNER_OD value survives a set then get unchanged. Example: for CORNER_OD, a stored
        /// normal of (0,0,1) is reported as the angles of (0,0,-1).
        /// </summary>
        public virtual double[] NominalVectorAngles
        {
            get
            {
                double[] angles = new double[2];
                double[] normal = new double[3];
                NominalNormal.CopyTo(normal, 0);
                if (m_commandType == Utilities.CommandType.PCD_Corner_Outside)
                {
                    NCMath.dscale(3, -1.0, ref normal);
                }
                Convert3DVectorToAngles(normal, ref angles);
                return angles;
            }
            set
            {
                double[] normal = new double[3];
                ConvertAnglesTo3DVector(value, ref normal);
                if (m_commandType == Utilities.CommandType.PCD_Corner_Outside)
                {
                    NCMath.dscale(3, -1.0, ref normal);
                }
                NominalNormal = normal;
            }
        }


        /// <summary>
        /// Read-only twin of NominalVectorAngles, built from ActualNormal with the same CORNER_OD
        /// flip.
        /// </summary>
        public virtual double[] ActualVectorAngles
        {
            get
            {
                double[] angles = new double[2];
                double[] normal = new double[3];
                ActualNormal.CopyTo(normal, 0);
                if (m_commandType == Utilities.CommandType.PCD_Corner_Outside)
                {
                    NCMath.dscale(3, -1.0, ref normal);
                }
                Convert3DVectorToAngles(normal, ref angles);
                return angles;
            }
        }

        /// <summary>
        /// The getter returns the stored m_NominalVectorAngles array itself, not a recomputed one.
        /// The setter copies the value into that array and also pushes it through
        /// NominalVectorAngles, so NominalNormal changes too. The value must not be longer than
        /// m_NominalVectorAngles or CopyTo throws.
        /// </summary>
        public override double[] Nominal3DVectorAngles
        {
            get
            {
                return m_NominalVectorAngles;
            }
            set
            {
                value.CopyTo(m_NominalVectorAngles, 0);
                NominalVectorAngles = value;
            }
        }
        public double[] Actual3DVectorAngles
        {
            get
            {
                return ActualVectorAngles;
            }
        }
        /// <summary>
        /// Both flags must agree. A feature marked measured but later reset to COMMAND_INCOMPLETE
        /// by FeatureClean or StopExec reports false.
        /// </summary>
        public bool IsMeasured
        {
            get
            {
                return m_isMeasured && m_status == CommandStatus.Done;
            }
        }

        public bool LocalClearancePlaneInUse
        {
            get 
            {
                return m_localClearancePlane;
            }
            set
            {
                m_localClearancePlane = value;
            }
        }

        public double LocalClearancePlaneHeight
        {
            get 
            {
                return m_localClearanceHeight;
            }
            set
            {
                m_localClearanceHeight = value;
            }
        }

        public double SearchAngleRange
        {
            get
            {
                return m_searchAngleRange;
            }
            set
            {
                m_searchAngleRange = value;
            }
        }

        public double SearchDistance
        {
            get
            {
                return m_searchDistance;
            }
            set
            {
                m_searchDistance = value;
            }
        }

        /// <summary>
        /// Stored in m_motion, so every request built after a change uses the new prehit distance,
        /// as do the depth formulas in the circle and sphere builders.
        /// </summary>
        public virtual double PrehitDistance
        {
            get { return m_motion.m_prehit; }
            set { m_motion.m_prehit = value; }
        }

        public Utilities.MeasurementMode MeasMode
        {
            get
            {
                return m_measMode;
            }
            set
            {
                m_measMode = value;
            }
        }
        /// <summary>
        /// Write-only; the value lands in m_findCenter, which derived features read.
        /// </summary>
        public bool FindCenter
        {
            set
            {
                m_findCenter = value;
            }
        }
        public int NumberLevels
        {
            get 
            {
                return m_numLevels;
            }
            set
            {
                m_numLevels = value;
            }
        }

        public int PointsPerLevel
        {
            get
            {
                return m_pointsPerLevel;
            }
            set
            {
                m_pointsPerLevel = value;
            }
        }

        public virtual double PatternLength
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }

        public virtual double PatternWidth
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }
        public virtual double PatternLength2
        {
            get
            {
                return m_length2;
            }
            set
            {
                m_length2 = value;
            }
        }

        /// <summary>
        /// Offset1 to Offset4 map onto the 2×2 m_offset array. Row 0 holds the start and end
        /// distances along the first corner line and row 1 those along the second.
        /// ComputeCornerGeometry fills them while learning and the corner queue builders place
        /// their probe points with them.
        /// </summary>
        public virtual double Offset1
        {
            get { return m_offset[0, 0]; }
            set { m_offset[0, 0] = value; }
        }

        public virtual double Offset2
        {
            get { return m_offset[0, 1]; }
            set { m_offset[0, 1] = value; }
        }

        public virtual double Offset3
        {
            get { return m_offset[1, 0]; }
            set { m_offset[1, 0] = value; }
        }

        public virtual double Offset4
        {
            get { return m_offset[1, 1]; }
            set { m_offset[1, 1] = value; }
        }

        /// <summary>
        /// The setter copies only the first two elements, so value needs at least two. The getter
        /// returns the live array, so callers that write into it, as CloneCommonProperties does,
        /// change this feature's levels directly.
        /// </summary>
        public double[] Levels
        {
            set
            {
                double[] lv = (double[])value;
                m_levels[0] = lv[0];
                m_levels[1] = lv[1];
            }
            get
            {
                return (double[])m_levels;
            }
        }

        /// <summary>
        /// Same contract as Levels, for the azimuth sweep pair.
        /// </summary>
        public double[] Sweeps
        {
            set
            {
                double[] lv = (double[])value;
                m_sweeps[0] = lv[0];
                m_sweeps[1] = lv[1];
            }
            get
            {
                return (double[])m_sweeps;
            }
        }

        public bool ClearancePlaneUse
        {
            get
            {
                return m_useClearancePlane;
            }
            set
            {
                m_useClearancePlane = value;
            }
        }

        /// <summary>
        /// Delegates to this feature's own execute list, which ResetTimeout and QueueCompleted
        /// restart.
        /// </summary>
        public bool IsTimedOut
        {
            get
            {
                return m_executeList.IsTimedOut;
            }
        }

        public int PointsToMeasure
        {
            get { return m_numPointsToMeasure; }
            set { m_numPointsToMeasure = value; }
        }

        public double CalibrationNominalX
        {
            set { m_calibrationNominals[0] = value; }
            get { return m_calibrationNominals[0]; }
        }

        public double CalibrationNominalY
        {
            set { m_calibrationNominals[1] = value; }
            get { return m_calibrationNominals[1];  }
        }

        public double CalibrationNominalZ
        {
            set { m_calibrationNominals[2] = value; }
            get { return m_calibrationNominals[2]; }
        }

        public double CalibrationToleranceX
        {
            set { m_calibrationTolerances[0] = value; }
            get { return m_calibrationTolerances[0]; }
        }
        public double CalibrationToleranceY
        {
            set { m_calibrationTolerances[1] = value; }
            get { return m_calibrationTolerances[1]; }
        }
        public double CalibrationToleranceZ
        {
            set { m_calibrationTolerances[2] = value; }
            get { return m_calibrationTolerances[2]; }
        }
        public double CalibrationToleranceD
        {
            set { m_calibrationTolerances[3] = value; }
            get { return m_calibrationTolerances[3]; }
        }
        public double CalibrationToleranceF
        {
            set { m_calibrationTolerances[4] = value; }
            get { return m_calibrationTolerances[4]; }
        }
        /// <summary>
        /// m_isClockwise starts true; only derived features use it.
        /// </summary>
        public virtual bool IsClockwise
        {
            set { m_isClockwise = value; }
            get { return m_isClockwise; }
        }

        /// <summary>
        /// The setter copies move, rotation, finding and rotary measure speed and prehit into the existing m_motion
        /// object, so references already handed out see the new values. The getter returns that
        /// same live object.
        /// </summary>
        public MotionParameters MotionParams
        {
            set
            {
                m_motion.m_moveSpeed = value.m_moveSpeed;
                m_motion.m_rotationSpeed = value.m_rotationSpeed;
                m_motion.m_findingSpeed = value.m_findingSpeed;
                m_motion.m_RotaryMeasureSpeed = value.m_RotaryMeasureSpeed;
                m_motion.m_prehit = value.m_prehit;
            }

            get
            {
                return m_motion;
            }
        }

        public int TotalLearnPoints
        {
            get { return m_totalLearnPoints; }
        }

        public virtual string FinalGuideMessage
        {
            get { return GlobalResource.StringRes.MSG_GO_MEASURE; }
        }
        public virtual string ExecuteMessage
        {
            get { return GlobalResource.StringRes.MSG_LEARNING; }
        }
        /// <summary>
        /// Chooses the prompt from m_currentLearnPoint. At -1 it shows the save prompt if completed
        /// and ExecuteMessage otherwise. In range it shows the per-point message; one past the last
        /// point it shows FinalGuideMessage, and anything larger shows the unknown text. Example:
        /// with 4 learn points and current 2, it returns m_learningMessages[2].
        /// </summary>
        public virtual string GuideMessage
        {
            get
            {
                if (m_currentLearnPoint < 0)
                {
                    if (m_status == CommandStatus.Done)
                    {
                        return GlobalResource.StringRes.MSG_SAVE_COMMAND_START_NEW;
                    }
                    else
                    {
                        return ExecuteMessage;
                    }
                }
                else if (m_currentLearnPoint < m_totalLearnPoints)
                {
                    return m_learningMessages[m_currentLearnPoint];
                }
                else if (m_currentLearnPoint == m_totalLearnPoints)
                {
                    return FinalGuideMessage;
                }
                else
                {
                    return StringRes.MSG_UNKNOWN; //Unknow command status
                }

            }
        }
        public int CurrentLearnPoint
        {
            get
            {
                return m_currentLearnPoint;
            }
        }
        public bool IsLearnCompleted
        {
            get
            {
                return m_status == Utilities.CommandStatus.Done;
            }
        }

        /// <summary>
        /// Hidden outside the learn range. An AUTOMATIC point always shows it. A MANUAL point shows
        /// it only when manual-points mode is off, because in that mode ReadPoint also accepts a
        /// trigger on a manual point.
        /// </summary>
        public virtual bool ShowTriggerButton
        {
            get
            {
                bool show = false;

                if (m_currentLearnPoint >= 0 && m_currentLearnPoint < m_totalLearnPoints)
                {
                    if (m_learnPointType[m_currentLearnPoint] == LearnPointType.Read)
                    {
                        show = true;
                    }
                    else //manual point
                    {
                        if (!m_manualPoints)
                        {
                            show = true;
                        }
                    }
                }
                return show;
            }
        }

        /// <summary>
        /// True only once every learn point is taken, matching the FinalGuideMessage case.
        /// </summary>
        public virtual bool ShowStartMeasureButton
        {
            get
            {
                return m_currentLearnPoint == m_totalLearnPoints;
            }
        }

        /// <summary>
        /// At least one learned point must exist, the same guard RemovePoint uses.
        /// </summary>
        public virtual bool ShowRemoveButton
        {
            get
            {
                if (m_currentLearnPoint > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool NeedMonitorRunning
        {
            get 
            { 
                return m_needMonitorRunning; 
            }
        }
        public bool IsLearning
        {
            get 
            { 
                return (m_learningStep > 0 && m_status == CommandStatus.Learning); 
            }
        }

        /// <summary>
        /// Shown for any state past plain incomplete or learning, or once at least one learn point
        /// has been taken.
        /// </summary>
        public bool ShowCancelButton
        {
            get
            {
                if ((m_status != CommandStatus.COMMAND_INCOMPLETE && m_status != CommandStatus.Learning) || m_currentLearnPoint > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True while a learning step is active or while a measuring queue runs; pending queues do
        /// not count.
        /// </summary>
        public bool IsProbeMoving
        {
            get
            {
                return (m_learningStep > 0 && m_status == CommandStatus.Learning) || m_status == CommandStatus.Measuring;
            }
        }

        /// <summary>
        /// Reads the settings SaveCommons writes. The normal, work-offset name and work-offset axes
        /// are overwritten only when the element is found. The axis-reporting block is read only if
        /// m_useAxisMeasurement is already true, because this method does not load that flag. A
        /// stored tip value replaces m_tip with the tip the TipManager activates for it.
        /// </summary>
        protected override void LoadCommons(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
        {
            m_report = new ReportParameters();

            String sValue = "";
            System.Xml.XmlElement xmlElem = null;

            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);
            double[] v = new double[3];
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Normal", "Nominal", ref v))
            {
                m_nominal.Normal = v;
            }
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LocalClearance", "Active", out m_localClearancePlane);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LocalClearance", "Height", out m_localClearanceHeight);

            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Comment", "Context", out m_strComment);
            xmlElem = XMLUtilities.GetElement(xmlDoc, xmlParent, "WorkOffset");
            if (null != xmlElem)
            {
                if (XMLUtilities.GetAttribute(xmlDoc, xmlElem, "Name", out sValue))
                {
                    m_workOffset.gName = sValue;
                }
                // Nine values make up the full axis set passed to MachineAxes, matching the nine
                // written by SaveCommons.
                double[] va = new double[9];
                if (XMLUtilities.GetAttribute(xmlDoc, xmlElem, "Value", ref va, 9))
                {
                    Utilities.Kinematics.MachineAxes ma = new Utilities.Kinematics.MachineAxes(va);
                    ma.CopyTo(ref m_workOffset.gAxes);
                }
            }
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Motion", "Prehit", out m_motion.m_prehit);
            // Whether the reference feature name or the entered value is read depends on
            // isReferenceFeature, mirroring the branch in SaveCommons.
            if (m_useAxisMeasurement)
            {
                XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AxesReportingOption", "MeasurementHeight", out m_MeasurementHeight);
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AxesReportingOption", "isReferenceFeature", out m_useFeatureForAxisMeasurement))
                {
                    if (m_useFeatureForAxisMeasurement)
                    {
                        XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AxesReportingOption", "FeatureName", out m_dependentFeature);
                    }
                    else
                    {
                        XMLUtilities.GetElementValue(xmlDoc, xmlParent, "AxesReportingOption", "EnterValue", out m_AxisEnterValue);
                    }
                }
            }

            double tipValue = 0.0;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Tip", "Value", out tipValue))
            {
                m_tip = Core.TipManager.ActivateTipObject(tipValue);
            }
        }

        /// <summary>
        /// Writes the base settings first, then LocalClearance, WorkOffset (name plus nine axis
        /// values), Motion prehit, the optional AxesReportingOption block and the tip angle. These
        /// element and attribute names must stay in step with LoadCommons, or saved features will
        /// not reload.
        /// </summary>
        protected override void SaveCommons(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
        {
            base.SaveCommons(xmlDoc, xmlParent);

            System.Xml.XmlElement xmlParam = null;

            xmlParam = xmlDoc.CreateElement("LocalClearance");
            xmlParent.AppendChild(xmlParam);
            XMLUtilities.AddAttribute(xmlDoc, xmlParam, "Active", m_localClearancePlane, true);
            XMLUtilities.AddAttribute(xmlDoc, xmlParam, "Height", m_localClearanceHeight, true);

            xmlParam = xmlDoc.CreateElement("WorkOffset");
            xmlParent.AppendChild(xmlParam);
            XMLUtilities.AddAttribute(xmlDoc, xmlParam, "Name", m_workOffset.gName, true);
            double[] va = new double[9];
            m_workOffset.gAxes.GetAxes(ref va);
            XMLUtilities.AddAttribute(xmlDoc, xmlParam, "Value", va, true, 9);

            xmlParam = xmlDoc.CreateElement("Motion");
            xmlParent.AppendChild(xmlParam);
            XMLUtilities.AddAttribute(xmlDoc, xmlParam, "Prehit", m_motion.m_prehit, true);

            if (m_useAxisMeasurement)
            {
                xmlParam = xmlDoc.CreateElement("AxesReportingOption");
                xmlParent.AppendChild(xmlParam);
                XMLUtilities.AddAttribute(xmlDoc, xmlParam, "MeasurementHeight", m_MeasurementHeight, true);
                XMLUtilities.AddAttribute(xmlDoc, xmlParam, "isReferenceFeature", m_useFeatureForAxisMeasurement, true);
                if (m_useFeatureForAxisMeasurement)
                {
                    XMLUtilities.AddAttribute(xmlDoc, xmlParam, "FeatureName", m_dependentFeature, true);
                }
                else
                {
                    XMLUtilities.AddAttribute(xmlDoc, xmlParam, "EnterValue", m_AxisEnterValue, true);
                }
            }

            if (m_tip != null)
            {
                // Stores the tip by AngleLocation; LoadCommons feeds the stored value back to
                // ActivateTipObject.
                xmlParam = XMLUtilities.CreateElement(xmlDoc, xmlParent, "Tip", "Value", m_tip.AngleLocation);
            }
        }


        /// <summary>
        /// Writes the angle as a single number attribute, the form Load2DAngle tries first.
        /// </summary>
        public void Save2DAngle(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement elemRoot, string label, double angle)
        {
            XMLUtilities.AddAttribute(xmlDoc, elemRoot, label, angle, true);
        }

        /// <summary>
        /// Tries to read the attribute as a single number first. Only when that fails does it read
        /// a three-value vector and turn it into an angle with Convert2DVectorToAngle.
        /// </summary>
        public void Load2DAngle(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement elem, string label, ref double angle)
        {
            // for this vector, try old 2D vector format first, and then new double style
            if (!XMLUtilities.GetAttribute(xmlDoc, elem, label, out angle))
            { 
                double [] vec = new double[3];

                if (XMLUtilities.GetAttribute(xmlDoc, elem, label, ref vec, 3))
                {
                    angle = Convert2DVectorToAngle(vec);
                }
            }
        }

        /// <summary>
        /// Converts a linear speed at the tip into degrees per time unit at the distance from the
        /// rotation center: angV = distSpeed·360 / (2π·dist), rounded to one decimal. Example:
        /// distance 100 and speed 1000 give 1000·360/628.32 = 572.96, returned as 573.0.
        /// </summary>
        protected double DistanceToAngularSpeed(double[] rotCenter, double[] pos, double distSpeed)
        {
            double dist = NCMath.Distance(rotCenter, pos);

            double angV = distSpeed * 360.0 / (dist * 2.0 * Math.PI);

            return System.Math.Round(angV, 1);
        }

        public virtual bool IsFeatureFrame()
        {
            return false;
        }

        /// <summary>
        /// Carries a direction from part coordinates to machine coordinates, then through
        /// machineTransform.aaback, normalizes it, and carries the result into feature coordinates.
        /// The false flags match every direction conversion in this class; positions are converted
        /// with true.
        /// </summary>
        protected void VectorTransform(double[] partVector, ref double[] featureVector)
        {
            double[] machineVector = new double[3];
            double[] rotatedVector = new double[3];
            PartToMachine(false, partVector, ref machineVector);
            NCLiteCore.MathRoutines.Transform machineTransform = new NCLiteCore.MathRoutines.Transform();
            BuildTransformOnMachine(ref machineTransform);
            machineTransform.aaback(false, machineVector, ref rotatedVector);
            NCMath.normalize(3, ref rotatedVector);
            MachineToFeature(false, rotatedVector, ref featureVector);
        }
        
        /// <summary>
        /// Side effect: replaces m_tip with the TipManager's current-orientation tip before reading
        /// the position, so requests built later use that tip. Returns the coordinate on the
        /// m_third axis.
        /// </summary>
        public double GetSafeRotationTipHeight()
        {
            m_tip = Core.TipManager.GetCurrentOrientationTip();
            double[] curPos = new double[3];
            GetCurrentTipCenterPosition(ref curPos);
            return curPos[m_third];
        }

        /// <summary>
        /// Reads with the pivot flag set, so the tip offset is left out, and returns the m_third
        /// coordinate.
        /// </summary>
        public double GetSafeRotationPivotHeight()
        {
            double[] curPos = new double[3];
            double[] curUVW = new double[3];
            GetCurrentPosition(true, ref curPos, ref curUVW);
            return curPos[m_third];
        }


        /// <summary>
        /// Returns all zeros when no move-rotary-axes command is found for this feature.
        /// </summary>
        public double[] GetMoveRotaryAxesABC()
        {
            double[] ABC = new double[3];
            NCLiteCore.Commands.CommandMoveRotaryAxes moveRotaryAxesCmd;
            GetMoveRotaryAxesCommand(out moveRotaryAxesCmd);
            if (moveRotaryAxesCmd != null)
                moveRotaryAxesCmd.RotAngles.CopyTo(ABC, 0);
            return ABC;
        }

        /// <summary>
        /// Uses the rotary angles of the governing move-rotary-axes command when one exists.
        /// Otherwise it takes the live ABC counters minus the work-offset ABC. It then rebuilds the
        /// part transform, clears the feature transform and copies the part transform into
        /// m_transform, the frame every later request is built in. Example: counter B 30 with
        /// offset B 10 gives B 20.
        /// </summary>
        public virtual void SetPartTransform()
        {
            double[] rotAngles = new double[3];
            NCLiteCore.Commands.CommandMoveRotaryAxes moveRotaryAxesCmd;
            GetMoveRotaryAxesCommand(out moveRotaryAxesCmd);
            if (moveRotaryAxesCmd != null)
                moveRotaryAxesCmd.RotAngles.CopyTo(rotAngles, 0);
            else
            {
                Utilities.Kinematics.MachineAxes rotation = new Utilities.Kinematics.MachineAxes();
                Core.MachineManager.GetCounters(ref rotation);
                rotation.ABC.CopyTo(rotAngles,0);
                rotAngles[0] -= m_workOffset.gAxes.ABC[0];
                rotAngles[1] -= m_workOffset.gAxes.ABC[1];
                rotAngles[2] -= m_workOffset.gAxes.ABC[2];
            }

            BuildPartTransform(rotAngles);
            m_featureTransform.Reset();
            m_partTransform.CopyTo(ref m_transform);
        }

        /// <summary>
        /// Order matters: the part transform comes first, then the tip for the wrist angle, then
        /// the work face.
        /// </summary>
        public void InitializeAfterSerialization()
        {
            SetPartTransform();
            SetProbeTipInWristAngle();
            SetWorkFace();
        }

        protected virtual void SetWorkFace()
        {
            if (m_nominal != null)
            {
                double[] wristVec = new double[3];
            }
        }

        /// <summary>
        /// Builds the part transform from zero rotation angles, so m_transform ends up with no
        /// rotary rotation applied.
        /// </summary>
        protected void SetPartTransformAsNone()
        {
            m_partTransform.Reset();
            double[] rotAngles = new double[3] { 0.0, 0.0, 0.0 };
            BuildPartTransform(rotAngles);
            m_featureTransform.Reset();
            m_partTransform.CopyTo(ref m_transform);
        }

        /// <summary>
        /// Changes m_tip only when exactly one wrist axis exists; otherwise the current tip stays.
        /// </summary>
        protected void SetProbeTipInCurrentWristAngle()
        {
            double wristAngle = 0.0;
            bool valid = GetMillturnWristAngle(out wristAngle);
            if (valid)
            {
                m_tip = Core.TipManager.GetTip(wristAngle, true);
            }
        }

        /// <summary>
        /// On machines that are not mill-turn it always uses the default tip. Otherwise it adds the
        /// work-offset angle to the programmed wrist angle; SetPartTransform instead subtracts the
        /// offset from live counters. With no move-rotary command the programmed angle is 0, so
        /// only the offset counts. It throws when the wrist axis index is not 0, 1 or 2.
        /// </summary>
        public virtual void SetProbeTipInWristAngle()
        {
            if (!Core.MachineManager.isMillTurn())
            {
                m_tip = Core.TipManager.GetDefaultTip();
                return;
            }
            double[] rotAngles = new double[3];
            NCLiteCore.Commands.CommandMoveRotaryAxes moveRotaryAxesCmd;
            GetMoveRotaryAxesCommand(out moveRotaryAxesCmd);
            if (moveRotaryAxesCmd != null)
                moveRotaryAxesCmd.RotAngles.CopyTo(rotAngles, 0);
            int wristAxis = Core.MachineManager.GetWristAxisIndex();
            if (wristAxis < 0 || wristAxis > 2) throw new Exception("Couldn't determine Wrist rotation axis");
            rotAngles[wristAxis] += m_workOffset.gAxes.ABC[wristAxis];
            m_tip = Core.TipManager.GetTip(rotAngles[wristAxis], true);
        }

        public virtual void UpdateLearningMessages()
        {
        }

        /// <summary>
        /// Base default passes every stage; derived features combine TestFeedRate, TestPrehit,
        /// TestWristPosition and TestClearancePlane as needed.
        /// </summary>
        public virtual CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        /// <summary>
        /// Zero and negative traverse speeds both fail.
        /// </summary>
        protected CommandTestFailure TestFeedRate()
        {
            if (m_motion.m_moveSpeed <= 0.0)
            {
                return CommandTestFailure.InvalidFeedRate;
            }
            else
            {
                return CommandTestFailure.OK;
            }
        }

        /// <summary>
        /// Zero and negative prehit both fail, because every approach point is placed prehit away
        /// from the surface.
        /// </summary>
        protected CommandTestFailure TestPrehit()
        {
            if (m_motion.m_prehit <= 0.0)
            {
                return CommandTestFailure.BadPrehit;
            }
            else
            {
                return CommandTestFailure.OK;
            }
        }

        /// <summary>
        /// Checks only when exactly one wrist axis exists. It fails when the wrist counter is not
        /// an exact multiple of 90, tested with floating-point modulo. Example: -180 passes, while
        /// 45.5 or 89.9999 fail.
        /// </summary>
        protected CommandTestFailure TestWristPosition()
        {
            CommandTestFailure failure = CommandTestFailure.OK;
            double wristAngle = 0.0;
            MachineManager mm = Core.MachineManager;
            MachineAxes machAxes;
            GetMachineCounter(out machAxes);
            List<RotaryAxisData> wristRotAxesData = new List<RotaryAxisData>();
            int wristCount = mm.GetWristAxesFromMachine(out wristRotAxesData);
            if (wristCount == 1)
            {
                machAxes.GetAxis(wristRotAxesData[0].AxisName, ref wristAngle);
                if (Math.Abs(wristAngle) % 90 != 0) failure = CommandTestFailure.FAILURE_WRIST_ANGLE_NONNORMAL;
            }
            return failure;
        }


        /// <summary>
        /// Checks the clearance height only after learning has finished or at compute time; earlier
        /// stages always pass.
        /// </summary>
        protected virtual CommandTestFailure TestClearancePlane(CommandTestStage stage)
        {
            CommandTestFailure failure = CommandTestFailure.OK;
            if (stage == CommandTestStage.LEARN_COMPLETED || stage == CommandTestStage.COMPUTE)
            {
                if (!ClearanceHeightOkay(false))
                {
                    failure = CommandTestFailure.ClearancePlaneHeightTooLow;
                }
            }
            return failure;
        }


        //virtual function
        public virtual void Trigger()
        {
            // Reads counters as a normal, non-calibrating learn point.
            ReadPoint(false);
        }

        /// <summary>
        /// Acts only while a learn point is pending, and only for automatic points or when
        /// manual-points mode is off. It queues one read-counter request, runs just that tag, and
        /// sets COMMAND_LEARNING. CheckForThingsToDo then polls it, and QueueCompleted stores the
        /// point and steps the learn pointer.
        /// </summary>
        protected void ReadPoint(bool isCalibrating)
        {
            if (m_currentLearnPoint >= 0 && m_currentLearnPoint < m_totalLearnPoints)
            {
                if (m_learnPointType[m_currentLearnPoint] == LearnPointType.Read || !m_manualPoints)
                {
                    int tag = CreateReadCounterRequest(isCalibrating);
                    m_executeManager.Execute(tag, tag);
                    m_status = CommandStatus.Learning;
                    Bugout.WriteFile(DebugLevels.Command, "Trigger set status to Learning");
                }
            }
        }

        /// <summary>
        /// Steps the learn pointer back one and drops the newest buffered point, then clears both
        /// this list and the manager's queue. If the point now current is MANUAL in manual-points
        /// mode, it queues a fresh manual measure at once so the operator can take that point
        /// again. Example: pointer 3 with 3 buffered points becomes pointer 2 with 2 points.
        /// </summary>
        public virtual void RemovePoint()
        {
            if (m_currentLearnPoint > 0)
            {
                m_currentLearnPoint--;
                int lastPointIndex = m_pointBuffer.NumberPoints - 1;
                if (lastPointIndex >= 0)
                {
                    m_pointBuffer.RemovePoint(lastPointIndex);
                }
                m_status = CommandStatus.COMMAND_INCOMPLETE;
                m_executeManager.ClearQueue();
                m_executeList.ClearQueue();
                if (m_learnPointType[m_currentLearnPoint] == LearnPointType.Probe && this.m_manualPoints)
                {
                    int tag = CreateManualMeasureRequest(false);
                    m_executeManager.Execute(tag, tag);
                    m_status = Utilities.CommandStatus.Learning;
                    Bugout.WriteFile(DebugLevels.Command, "RemovePoint set status to Learning");
                }
                TriggerUI();
            }
        }

        public virtual double GetSafeHeight()
        {
            return 0.0;
        }
        public virtual bool ClearanceHeightOkay(bool learning)
        {
            return true;
        }

        public virtual bool UpdateWorkOffset(string gName, double[] wof)
        {
            return true;
        }

        /// <summary>
        /// Builds a nine-axis value with every axis set to -1.0E20 and then writes X, Y and Z from
        /// offset[0..2], so offset needs at least three entries. Only when the machine accepts it
        /// are the current program and, if the name matches, the active work offset updated. On any
        /// other result it returns false and nothing local changes.
        /// </summary>
        protected bool UpdateWorkOffsetAction(string gName, double[] offset)
        {
            Utilities.Kinematics.MachineAxes ma = new Utilities.Kinematics.MachineAxes(-1.0E20, -1.0E20, -1.0E20, -1.0E20, -1.0E20, -1.0E20, -1.0E20, -1.0E20, -1.0E20);
            ma.X = offset[0];
            ma.Y = offset[1];
            ma.Z = offset[2];
            
            if (Core.MachineManager.SetMachineWorkOffset(gName, ma) == Utilities.ErrorCode.ok)
            {
                WorkOffsets wof = new WorkOffsets();
                wof.gName = gName;
                wof.gAxes = ma;
                ProgramsManager.GetCurrentProgram().UpdateWorkOffset(wof);
                GlobalManager GM = Core.GlobalManager;
                if (GM.ActiveWorkOffset != null && gName == GM.ActiveWorkOffset.gName)
                {
                    GM.ChangeActiveWorkOffset(wof);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsLearnCompleted: only COMMAND_COMPLETED counts as executed.
        /// </summary>
        public override bool IsExecuted
        {
            get
            {
                if (m_status == CommandStatus.Done)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Asks the programs manager for the command that governs this feature. If none is found,
        /// it falls back to the current program's last rotary-axes definition, which callers still
        /// test for null.
        /// </summary>
        public override void GetMoveRotaryAxesCommand(out CommandMoveRotaryAxes moveRotaryAxesCmd)
        {
            Core.ProgramsManager.GetMoveRotaryAxesCommand(this, out moveRotaryAxesCmd);
            if (moveRotaryAxesCmd == null)  // if don't find - use default
            {
                moveRotaryAxesCmd = ProgramsManager.GetCurrentProgram().getLastRTAxesDef();
            }
        }

        /// <summary>
        /// Clears only this feature's list, not the execute manager's queue, and resets the
        /// learning step. FeatureClean then restarts learning if a learn was in progress, or drops
        /// the status back to incomplete.
        /// </summary>
        public void Abort()
        {
            m_executeList.ClearQueue();
            this.m_learningStep = 0;

            FeatureClean();
        }

        /// <summary>
        /// Throws away queued requests and all collected points and returns the status to
        /// COMMAND_INCOMPLETE, so any earlier measurement no longer counts as done.
        /// </summary>
        public void StopExec()
        {
            m_executeList.ClearQueue();
            m_status = CommandStatus.COMMAND_INCOMPLETE;
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
        }
        public virtual void Clear()
        {
            m_executeList.ClearQueue();
            this.m_learningStep = 0;
        }

        /// <summary>
        /// A span of exactly 360 degrees passes; anything wider fails. Example: sweeps 0 and 370
        /// give false.
        /// </summary>
        protected bool SweepAnglesOkay()
        {
            if (Math.Abs(m_sweeps[1] - m_sweeps[0]) > 360.0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Polling entry point. In LEARNING it refreshes the UI only when Compute(true) has itself
        /// moved the status to COMPLETED. In MEASURING it refreshes after any successful compute
        /// and leaves the status to Compute. In PENDING it sets COMPLETED itself without a refresh.
        /// A failed compute in any branch ends in COMMAND_ERROR.
        /// </summary>
        public override void CheckForThingsToDo()
        {
            if (m_status != saveStatus)
            {
                saveStatus = m_status;
            }
            if (m_status == CommandStatus.Failure)
            {
                return;
            }
            else if (m_status == CommandStatus.Learning)
            {
                if (QueueCompleted())
                {
                    Bugout.WriteFile(DebugLevels.Command, "QueueCompleted for Learning " + m_dispName);
                    if (Compute(true))
                    {
                        if (m_status == CommandStatus.Done)
                        {
                            TriggerUI();
                        }
                    }
                    else
                    {
                        m_status = Utilities.CommandStatus.Failure;
                    }
                }
            }
            else if (m_status == CommandStatus.Measuring)
            {
                if (QueueCompleted())
                {
                    Bugout.WriteFile(DebugLevels.Command, "QueueCompleted for Measuring " + m_dispName);
                    if (Compute(false))
                    {
                        TriggerUI();
                    }
                    else
                    {
                        m_status = Utilities.CommandStatus.Failure;
                    }
                }
            }
            else if (m_status == CommandStatus.Pending)
            {
                if (QueueCompleted())
                {
                    Bugout.WriteFile(DebugLevels.Command, "QueueCompleted for Pending" + m_dispName);
                    if (Compute(false))
                    {
                        m_status = CommandStatus.Done;
                    }
                    else
                    {
                        m_status = Utilities.CommandStatus.Failure;
                    }
                }
            }
            if ((m_status == CommandStatus.Failure) && (!ProgramsManager.GetCurrentProgram().Executing))
            {
                // if it is running, then RunManager will call TriggerUI()
                TriggerUI();
            }
        }
        /// <summary>
        /// Check the clearance and the face
        /// </summary>
        /// <returns></returns>
        public bool ClearanceAndFaceOkay()
        {
            if (m_useClearancePlane && m_face != m_clearancePlane.Face)
            {
                int value = (int)(m_clearancePlane.Face) - (int)m_face;
                if (value == 3 || value == -3)
                {
                }
                else
                {
                    AddError(Utilities.ErrorLevel.READ_ERROR, FailureReason.BadClearancePlane);
                    return false;
                }
            }
            return true;
        }

        //start monitor the learning process
        public void ResetTimeout()
        {
            m_executeList.ResetTimeout();
        }

        /// <summary>
        /// Consumes finished objects oldest first and stops at the first one still pending,
        /// returning false. It returns true only when this call drains the list, so an already
        /// empty list reports false. CheckForThingsToDo therefore runs Compute once, on the poll
        /// that removes the last object. An errored object sets COMMAND_ERROR, is left in the list
        /// and returns false.
        /// </summary>
        protected bool QueueCompleted()
        {
            bool complete = false;
            while (m_executeList.Count > 0)
            {
                complete = true;
                InterfaceObjectClass obj;
                if (!m_executeList.GetOldestIfNotPending(out obj))
                {
                    if (obj != null)
                    {
                        Bugout.WriteFile(DebugLevels.Command, "Command " + obj.ToString() + " is pending. Obj interface tag is " + obj.Tag);
                    }
                    complete = false;
                    break;
                }
                Bugout.WriteFile(DebugLevels.Command, "Command " + obj.ToString() + " is pending. Obj interface tag is " + obj.Tag);
                Bugout.WriteFile(DebugLevels.Command, "CommandFeature -- Command in Queue Completed" + obj.ToString() + " " + obj.Status.ToString() + " Tag is " + obj.Tag);

                // Every consumed object restarts the timeout, so IsTimedOut measures time since
                // the last completion rather than since the queue started.
                m_executeList.ResetTimeout();
                ObjectType objType = obj.Type;

                if (obj.Status == InterfaceObjectStatus.Error)
                {
                    m_status = CommandStatus.Failure;
                    m_errMsg = obj.ecd;
                    complete = false;

                    // if wrist has changed in the middle of learning
                    if (objType == ObjectType.ManualMeasure)
                    {
                        CommandArgs triggerEvent = new CommandArgs(CommandArgsType.Blink);
                        triggerEvent.ISOK = false;
                        triggerEvent.Message = StringRes.MSG_ERROR_WRIST_HAVE_CHANGED;
                        TriggerUIWithArgs(triggerEvent);
                    }
                    break;
                }

                // All measuring kinds add one buffer entry, point plus ABC. UVW comes only from
                // counter reads and a probe vector only from Measure and ManualMeasure; the others
                // get zero vectors.
                if ((objType == ObjectType.FindPoint) || (objType == ObjectType.Measure) || (objType == ObjectType.SearchMeasure)
                   || (objType == ObjectType.MeasureRotary)
                   || (objType == ObjectType.ReadCounters) || (objType == ObjectType.ManualMeasure))
                {
                    double[] point = new double[3];
                    double[] angles = new double[3];
                    double[] uvw = new double[3];
                    obj.getPoint(ref point);
                    obj.getABC(ref angles);
                    if (objType == ObjectType.ReadCounters)
                    {
                        obj.getUVW(ref uvw);
                    }

                    double[] vector = new double[3];
                    if (objType == ObjectType.ManualMeasure || objType == ObjectType.Measure)
                    {
                        obj.getVector(ref vector);
                    }
                    else
                    {
                        vector[0] = vector[1] = vector[2] = 0.0;
                    }
                    TipObject tip = obj.Tip;

                    // AddPoint's return value becomes the buffer count. Setting m_cmd here gives
                    // the buffer a link back to this feature on every added point.
                    m_numPointsInBuffer = m_pointBuffer.AddPoint(point, angles, vector, uvw, tip);
                    m_pointBuffer.m_cmd = this;
                    if (objType == ObjectType.Measure)
                    {
                        Bugout.WriteFile(DebugLevels.Command, "Measure Object Satisfied: " +
                            obj.Tag.ToString() + " (" + point[0].ToString() + ", " + point[1].ToString() + ", " + point[2].ToString() + ", " + angles[0].ToString() + ", " + angles[1].ToString()
                            + ", " + angles[2].ToString() + ")");
                    }
                    if(objType == ObjectType.SearchMeasure)
                    {
                        Bugout.WriteFile(DebugLevels.Command, "Search Measure Object Satisfied: " +
                             obj.Tag.ToString() + " (" + point[0].ToString() + ", " + point[1].ToString() + ", " + point[2].ToString() + ", " + angles[0].ToString() + ", " + angles[1].ToString()
                             + ", " + angles[2].ToString() + ")");
                    }
                    if (objType == ObjectType.MeasureRotary)
                        Bugout.WriteFile(DebugLevels.Command, "Measure Rotary Object Satisfied: " +
                            obj.Tag.ToString() + " (" + point[0].ToString() + ", " + point[1].ToString() + ", " + point[2].ToString() + ", " + angles[0].ToString() + ", " + angles[1].ToString()
                            + ", " + angles[2].ToString() + ")");
                    if (objType == ObjectType.ManualMeasure)
                    {
                        TriggerUIWithArgs(new CommandArgs(CommandArgsType.Blink));
                    }
                    // Steps the learn pointer only while learning; measuring queues set the
                    // pointer to -1 first. If the next point is MANUAL in manual-points mode, its
                    // manual measure is queued at once, so the operator flow continues without a
                    // trigger.
                    if (m_status == CommandStatus.Learning && m_currentLearnPoint>= 0 && m_totalLearnPoints > 0)
                    {
                        m_currentLearnPoint++;
                        if (m_currentLearnPoint < m_totalLearnPoints)
                        {
                            if (m_learnPointType[m_currentLearnPoint] == LearnPointType.Probe && this.m_manualPoints)
                            {
                                int tag = CreateManualMeasureRequest(false);
                                m_executeManager.Execute(tag, tag);
                                m_status = CommandStatus.Learning;
                            }
                        }
                        else
                        {
                            // Clamps the pointer at the total, the state that shows the
                            // start-measure button and FinalGuideMessage.
                            m_currentLearnPoint = m_totalLearnPoints;
                        }
                        TriggerUI();
                    }
                    complete = true;
                }
                if (objType == ObjectType.Move)
                {
                    m_moveCompleted = true;
                    complete = true;
                }

                // The work-offset completion flag is set only when the control type's name
                // contains the given substring. Update-work-offset objects on other controls are
                // still removed from the list below.
                string test = Core.MachineManager.ControlType.ToString();
                
                if (objType == ObjectType.UpdateWorkOffset && test.Contains("pelvavel"))
                {
                    m_updateWorkOffsetCompleted = true;
                    complete = true;
                }
                if (objType == ObjectType.UpdateToolOffset)
                {
                    m_updateToolOffsetCompleted = true;
                    complete = true;
                }
                if (objType == ObjectType.LoadProbe)
                {
                    m_selectProbeCompleted = true;
                    complete = true;
                }
                if (objType == ObjectType.ActiveWorkOffset)
                {
                    m_activeWorkOffsetCompleted = true;
                    complete = true;
                }
                if (objType == ObjectType.MoveRotaryTable 
                    || objType == ObjectType.SearchMoveRotaryTable  
                    || objType == ObjectType.MoveWrist
                    || objType == ObjectType.MeasureRotary)
                {
                   // Each rotary-table, search-rotary, measure-rotary or wrist request raised m_RotTableMoveNumber
                   // when it was created. The completion flag goes up when the count returns to
                   // zero. Example: three queued rotary moves set m_RotTableCompleted on the third
                   // completion.
                   if (--m_RotTableMoveNumber == 0)
                   {
                      m_RotTableCompleted = true;
                   }
                   complete = true;
                }
                m_executeList.Remove(obj);
                Console.WriteLine("[Commandfeature-QueueCompleted] execute list remove obj = {0}, total = {1}", obj.Tag, m_executeList.Count);
            }
            return complete;
        }

        public CommandStatus getStatus()
        {
            return m_status;
        }

        public bool AddCounterReadRequest()
        {
            return true;
        }

        public bool AddMoveRequest(ref double[] xyz)
        {
            return true;
        }

        public bool AddMoveRequest(ref double[] xyz, ref double[] ijk)
        {
            return true;
        }

        /// <summary>
        /// Writes the clearance height into the one coordinate of movePt that the clearance face
        /// selects, and reports that axis. X faces use index 0, Y faces index 1, and every other
        /// face uses Z. The other coordinates are left as passed, and the method always returns
        /// true.
        /// </summary>
        public bool MoveToClearancePlane(ref NCLiteCore.Features.FeaturePlane pl, ref MachineAxesEnum axis, ref double[] movePt)
        {
            bool retVal = false;
            axis = MachineAxesEnum.Z;
            if (m_clearancePlane.Face == MeasurementFace.XPlus || m_clearancePlane.Face == MeasurementFace.NORMAL_XFACE)
            {
                movePt[0] = m_clearancePlane.Height;
                axis = MachineAxesEnum.X;
                retVal = true;
            }
            else if (m_clearancePlane.Face == MeasurementFace.YPlus || m_clearancePlane.Face == MeasurementFace.NORMAL_YFACE)
            {
                movePt[1] = m_clearancePlane.Height;
                axis = MachineAxesEnum.Y;
                retVal = true;
            }
            else
            {
                movePt[2] = m_clearancePlane.Height;
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Sets the status before starting execution, so the next CheckForThingsToDo poll takes the
        /// right branch. Resetting the buffer keeps the points learned earlier from mixing with the
        /// new measurement.
        /// </summary>
        protected void ExecuteQueue(int tag_start, int tag_end, Utilities.CommandStatus status, bool bResetPointBuffer = true)
        {
            if (bResetPointBuffer)
            {
                m_pointBuffer.Reset();
                m_numPointsInBuffer = 0;
            }

            m_status = status;
            Bugout.WriteFile(DebugLevels.Command, "\nExecuting object list for >>>{0}, Tag from {1} to {2}", DisplayName, tag_start, tag_end);
            m_executeManager.Execute(tag_start, tag_end);
        }

        /// <summary>
        /// Builds a throwaway read-counter object with tag -1, not added to either list, and runs
        /// Execute on it directly. The result is in this feature's work offset and m_transform. It
        /// always returns true.
        /// </summary>
        protected bool GetCurrentPosition(ref double[] curPos, ref double[] curUVW)
        {
            NCLiteCore.InterfaceObject.ReadCounterInterfaceObject iReadCounters = new NCLiteCore.InterfaceObject.ReadCounterInterfaceObject(-1, m_tip, m_workOffset, m_transform);
            iReadCounters.Execute();
            iReadCounters.getPoint(ref curPos);
            iReadCounters.getUVW(ref curUVW);

            return true;

        }
        /// <summary>
        /// Setting Calibrating from isPivot is what GetSafeRotationPivotHeight relies on to get the
        /// pivot point instead of the tip surface.
        /// </summary>
        protected bool GetCurrentPosition(bool isPivot, ref double[] curPos, ref double[] curUVW)
        {
            NCLiteCore.InterfaceObject.ReadCounterInterfaceObject iReadCounters = new NCLiteCore.InterfaceObject.ReadCounterInterfaceObject(-1, m_tip, m_workOffset, m_transform);
            iReadCounters.Calibrating = isPivot; // Don't apply tool offset to surface of tip if this is a pivot calibration
            iReadCounters.Execute();
            iReadCounters.getPoint(ref curPos);
            iReadCounters.getUVW(ref curUVW);
            return true;
        }

        protected bool GetCurrentABC(ref double[] curABC)
        {
            NCLiteCore.InterfaceObject.ReadCounterInterfaceObject iReadCounters = new NCLiteCore.InterfaceObject.ReadCounterInterfaceObject(-1, m_tip, m_workOffset, m_transform);
            iReadCounters.Execute();
            iReadCounters.getABC(ref curABC);
            return true;
        }


        /// <summary>
        /// Plain form of the method below: no clearance start or end moves, and the start tag is
        /// discarded.
        /// </summary>
        protected int CreateMoveMeasureRequest(double[] targetPosition, double upHeight, double downDepth, double[] dir)
        {
            int tagNumber = 0;
            return CreateMoveMeasureRequest(targetPosition, upHeight, downDepth, dir, false, ref tagNumber, false);
        }

        /// <summary>
        /// Places the approach point upHeight along dir from the target and the end of the probing
        /// move downDepth along dir. Example: target (0,0,0), dir (0,0,1), up 5, down -2 give an
        /// approach at (0,0,5) probing toward (0,0,-2). tagNumber receives the first move only when
        /// isStartMove is set; the return value is the measure tag, or the final EndMove tag.
        /// </summary>
        protected int CreateMoveMeasureRequest(double[] targetPosition, double upHeight, double downDepth, double[] dir, bool isStartMove, ref int tagNumber, bool isEndMove)
        {
            double[] pnt1 = new double[3];
            double[] pnt2 = new double[3];
            NCLiteCore.MathRoutines.NCMath.delta(targetPosition, upHeight, dir, ref pnt1);
            if (isStartMove)
                StartMove(pnt1, ref tagNumber);
            else
                CreateMoveRequest(pnt1);
            NCLiteCore.MathRoutines.NCMath.delta(targetPosition, downDepth, dir, ref pnt2);
            int tagEnd = CreatePrehitMeasureRequest(pnt1, pnt2, false);
            if (isEndMove)
                EndMove(pnt1, ref tagEnd);
            return tagEnd;
        }

        /// <summary>
        /// Live ABC counters minus the work-offset ABC, the same angles SetPartTransform uses when
        /// no rotary command exists.
        /// </summary>
        protected double[] GetCurrentABCInWorkOffset()
        {
            double[] curA = new double[3];
            Utilities.Kinematics.MachineAxes machAxes = new Utilities.Kinematics.MachineAxes();
            GetMachineCounter(out machAxes);
            machAxes.ABC.CopyTo(curA, 0);
            curA[0] -= m_workOffset.gAxes.ABC[0];
            curA[1] -= m_workOffset.gAxes.ABC[1];
            curA[2] -= m_workOffset.gAxes.ABC[2];
            return curA;
        }
        
        protected void GetMachineCounter(out Utilities.Kinematics.MachineAxes machAxes)
        {
            MachineManager mm = Core.MachineManager;
            machAxes = new Utilities.Kinematics.MachineAxes();
            mm.GetCounters(ref machAxes);
        }

        /// <summary>
        /// Succeeds only with exactly one wrist axis; otherwise it returns false with the angle
        /// left at 0.
        /// </summary>
        public bool GetMillturnWristAngle(out double wristAngle)
        {
            wristAngle = 0.0;
            MachineManager mm = Core.MachineManager;
            Utilities.Kinematics.MachineAxes machAxes;
            GetMachineCounter(out machAxes);
            List<RotaryAxisData> wristRotAxesData = new List<RotaryAxisData>();
            int wristCount = mm.GetWristAxesFromMachine(out wristRotAxesData);
            if (wristCount == 1)
            {
                machAxes.GetAxis(wristRotAxesData[0].AxisName, ref wristAngle);
            }
            else
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Converts the part origin into the feature frame and adds its Z to the plane height.
        /// Example: plane height 50 with the part origin at feature Z -10 gives 40.
        /// </summary>
        protected virtual double GetClearanceHeightInFeatureCoord()
        {
           double [] v1 = new double[3];
           double [] wristOrigin = new double[3];
           PartToFeature(true, v1, ref wristOrigin);
           return m_clearancePlane.Height + wristOrigin[2];

        }

        /// <summary>
        /// With a clearance plane it queues three moves. It rises at the current XY to the
        /// clearance height, or to the current Z if that is higher, so it never moves down. It then
        /// traverses at that height above safePoint and descends onto it. Example: current
        /// (0,0,10), clearance 40, safe (100,50,5) give (0,0,40), (100,50,40), (100,50,5).
        /// tag_start is always the first queued move.
        /// </summary>
        protected virtual void StartMove(double[] safePoint, ref int tag_start)
        {
            if (m_useClearancePlane)
            {
               double clearanceHeight = GetClearanceHeightInFeatureCoord();
               double [] currentPt = new double[3] ;
               double[] curUVW = new double[3];
               double[] newPt = new double[3];
               double[] storePt = new double[3];
               GetCurrentPosition(ref currentPt, ref curUVW);

               double nominalPartHeight = currentPt[2];
               if(nominalPartHeight > clearanceHeight)
               {
                  clearanceHeight = nominalPartHeight;
               }
               currentPt.CopyTo(newPt, 0);
               newPt[2] = clearanceHeight;
               NCLiteCore.MathRoutines.NCMath.vcopy(3, safePoint, ref storePt);
               tag_start = CreateMoveRequest(newPt);

               storePt[2] = clearanceHeight ; 
               CreateMoveRequest(storePt);

               CreateMoveRequest(safePoint);

            }
            else
            {
              tag_start = CreateMoveRequest(safePoint);
            }

        }



        /// <summary>
        /// With a clearance plane it moves to the point, then retracts straight up to the clearance
        /// height. This writes the height into the caller's array, so callers see the raised point
        /// afterwards.
        /// </summary>
        protected virtual void EndMove(double[] point, ref int tag_end)
        {
            if (m_useClearancePlane)
            {
               CreateMoveRequest(point);
               double clearanceHeight = GetClearanceHeightInFeatureCoord();
               point[2] = clearanceHeight;
               tag_end = CreateMoveRequest(point);
            }
            else
            {
               tag_end = CreateMoveRequest(point);
            }
        }

        /// <summary>
        /// With a local clearance plane it first lifts from the last commanded position along the
        /// probe vector to the local height. It then traverses at that height to above the prehit
        /// point and finally measures. If the last position is already at or past that height, the
        /// lift is skipped. Example: vector (0,0,1), last Z 12, height 20 lifts 8; a prehit at Z 3
        /// gets a move 17 above it.
        /// </summary>
        protected void MoveToPrehitAndMeasure(double[] prehit, double[] target, ref int tagStart, ref int tagEnd, bool isCalibrating)
        {
            bool hasSep = this.m_localClearancePlane;
            double dist = 0.0;
            double depthCur = 0.0;
            double[] curPnt = new double[3];
            double[] vector = new double[3];
            vector = GetProbeVectorInPartCoordinates();
            PartToFeature(false, vector, ref vector);
            if (hasSep)
            {

                curPnt = GetLastMovePostionInFeature();
                depthCur = NCMath.dot(3, curPnt, vector);
                dist = this.m_localClearanceHeight - depthCur;
                if (dist <= 0)
                {
                    hasSep = false;
                }
            }
            if (hasSep)
            {
                double[] pntSep = new double[3];
                NCMath.delta(curPnt, dist, vector, ref pntSep);
                tagStart = CreateMoveRequest(pntSep);
                dist = this.m_localClearanceHeight - NCMath.dot(3, vector, prehit);
                NCMath.delta(prehit, dist, vector, ref pntSep);
                CreateMoveRequest(pntSep);
            }
            tagEnd = CreatePrehitMeasureRequest(prehit, target, isCalibrating);
            if (!hasSep)
            {
                // Without the lift moves the start tag is the measure itself, so callers always
                // receive a valid range.
                tagStart = tagEnd;
            }
        }

        /// <summary>
        /// Always plans four points. A zero or 360-degree sweep gives 90-degree steps, while a
        /// partial sweep spreads its span over three steps. Example: sweeps 0 and 90 give a
        /// 30-degree step, so step 2 gives azimuth 60. The second angle passed in is 0.
        /// </summary>
        protected void ComputerCircleProbingIJK(int step, bool isBore, ref double[] ijk)
        {
            double startAngle = m_sweeps[0];
            double endAngle = m_sweeps[1];
            double[] anglePair = new double[2];
            double angleStep;
            int points = 4;
            if (Math.Abs(endAngle - startAngle) < 0.001||
                Math.Abs(Math.Abs(endAngle - startAngle) - 360.0) < 0.001)
            {
                angleStep = 360.0 / points;
                endAngle = startAngle + (points - 1) * angleStep;
            }
            else
            {
                angleStep = (endAngle - startAngle) / (points - 1);
            }
            double v = startAngle + step * angleStep;

            anglePair[0] = v;
            anglePair[1] = 0.0;
            ConvertAnglesTo3DVector(anglePair, ref ijk);
        }
                        
        /// <summary>
        /// Measures one ring of a bore from the inside, all points at the height of center. Even
        /// levels run from the first sweep angle to the second and odd levels run back, so
        /// consecutive levels need no long move. Example: a full circle with 4 points gives 0, 90,
        /// 180, 270 on even levels and 270, 180, 90, 0 on odd ones.
        /// </summary>
        protected void MeasureOneLevelBore(double[] center, int numPointsToMeasure, double probeRadius, int level, ref int tagStart, ref int tagEnd, bool isCalibrating, bool finding, NCLiteCore.MathRoutines.Transform featureTransform)
        {
            double[] pnt1 = new double[3];
            double[] pnt2 = new double[3];
            double[] xyprobe = new double[3];
            double angleStep;
            double angle_cur = m_sweeps[level % 2];
            double angle_end = m_sweeps[(level + 1) % 2];

            if (Math.Abs(angle_end - angle_cur) < 0.001 ||
                Math.Abs(Math.Abs(angle_end - angle_cur) - 360.0) < 0.001)
            {
                angleStep = 360.0 / numPointsToMeasure;
                if (level % 2 == 0)
                {
                    angle_end = angle_cur + (numPointsToMeasure - 1) * angleStep;
                }
                else
                {
                    angle_cur = angle_end + (numPointsToMeasure - 1) * angleStep;
                    angleStep = -1.0 * angleStep;
                }
            }
            else
            {
                angleStep = (angle_end - angle_cur) / (numPointsToMeasure - 1);
            }
            double factor = 1.0;
            if (finding)
            {
                factor = 3.0;
            }
            // Example: radius 10, prehit 2 and probe radius 1 give an approach 7 from center and a
            // probing end at 11, or 15 when finding, where the factor is 3.
            double startDepth = m_nominal.Radius - (m_motion.m_prehit + probeRadius);
            // Clamping at 0 means a bore smaller than tip plus prehit is approached from its
            // center.
            if (startDepth < 0.0) startDepth = 0.0;
            double endDepth = m_nominal.Radius + factor * m_motion.m_prehit - probeRadius;
            for (int i = 0; i < numPointsToMeasure; i++)
            {
                xyprobe[0] = NCMath.DCos(angle_cur);
                xyprobe[1] = NCMath.DSin(angle_cur);
                xyprobe[2] = 0.0;
                angle_cur += angleStep;

                NCMath.delta(center, startDepth, xyprobe, ref pnt1);
                NCMath.delta(center, endDepth, xyprobe, ref pnt2);

                // Only the first point of the first level uses StartMove. The first points of
                // later levels go straight to a prehit measure, and every other point may go
                // through the local clearance lift.
                if (i == 0 && level == 0)
                {
                    StartMove(pnt1, ref tagStart); 
                    tagEnd = CreatePrehitMeasureRequest(pnt1, pnt2, isCalibrating);
                }
                else if (i == 0)
                {
                    tagEnd = CreatePrehitMeasureRequest(pnt1, pnt2, isCalibrating);
                }
                else
                {
                    int tagBegin = 0;
                    MoveToPrehitAndMeasure(pnt1, pnt2, ref tagBegin, ref tagEnd, isCalibrating);
                }
                // Calibration runs never retract at the end, even with a clearance plane.
                if (i == numPointsToMeasure - 1 && level == m_numLevels - 1 && !isCalibrating)
                {
                    if (m_useClearancePlane)
                    {
                        EndMove(pnt1, ref tagEnd);
                    }

                }
            }
        }

        /// <summary>
        /// Measures one ring of a boss from the outside. Approach points lie on a circle of radius
        /// + prehit + tip and probing ends at radius - prehit + tip, clamped at 0. Direction
        /// alternates by level as in the bore case. movePt returns the last approach point to the
        /// caller.
        /// </summary>
        protected void MeasureOneLevelBoss(double[] center, int numPointsToMeasure, double moveHeight, int level, ref int tagStart, ref int tagEnd, ref double[] movePt, bool finding)
        {
            double[] pnt1 = new double[3];
            double[] xyprobe = new double[3];
            double angleStep;
            double tipRadius = m_tip.Radius_Measured;
            double angle_cur = m_sweeps[level % 2];
            double angle_end = m_sweeps[(level + 1) % 2];

            if (Math.Abs(angle_end - angle_cur) < 0.001 ||
                Math.Abs(Math.Abs(angle_end - angle_cur) - 360.0) < 0.001)
            {
                angleStep = 360.0 / numPointsToMeasure;
                if (level % 2 == 0)
                {
                    angle_end = angle_cur + (numPointsToMeasure - 1) * angleStep;
                }
                else
                {
                    angle_cur = angle_end + (numPointsToMeasure - 1) * angleStep;
                    angleStep = -1.0 * angleStep;
                }
            }
            else
            {
                angleStep = (angle_end - angle_cur) / (numPointsToMeasure - 1);
            }
            double startDepth = m_nominal.Radius + m_motion.m_prehit + tipRadius;
            double endDepth = m_nominal.Radius - m_motion.m_prehit + tipRadius;
            if (endDepth < 0.0) endDepth = 0.0;

            int auxNumPoints = 0;
            // Works out the largest arc step along the approach circle whose chord still clears a
            // circle prehit/2 outside the contact radius. Example: radius 10, tip 1, prehit 2 give
            // acos(12/13)≈22.6°, a step of about 45.2°. A 90° point spacing then gets one extra
            // move at 45°. A ratio of 1 or more falls back to 30°.
            double auxNomRadius = m_nominal.Radius + tipRadius + 0.5 * m_motion.m_prehit;
            double auxBaseLine = startDepth;
            double auxQuotient = auxNomRadius / auxBaseLine;
            double auxAngleStep = auxQuotient < 1.0 ? 2.0 * NCMath.DAcos(auxQuotient) : 30.0;
            if (auxAngleStep < Math.Abs(angleStep))
            {
                auxNumPoints = (int)(Math.Abs(angleStep) / auxAngleStep);
                auxAngleStep = angleStep / (auxNumPoints + 1);
            }
            for (int i = 0; i < numPointsToMeasure; i++)
            {
                xyprobe[0] = NCMath.DCos(angle_cur);
                xyprobe[1] = NCMath.DSin(angle_cur);
                xyprobe[2] = 0.0;

                NCMath.delta(center, startDepth, xyprobe, ref movePt);
                NCMath.delta(center, endDepth, xyprobe, ref pnt1);
                if (i == 0 && level == 0)
                {
                    StartMove(movePt, ref tagStart);
                    tagEnd = CreatePrehitMeasureRequest(movePt, pnt1, false);
                }
                else if (i == 0)
                {
                    tagEnd = CreatePrehitMeasureRequest(movePt, pnt1, false);
                }
                else
                {
                    int tagBegin = 0;
                    MoveToPrehitAndMeasure(movePt, pnt1, ref tagBegin, ref tagEnd, false);
                }
                // Extra moves are not needed with a local clearance plane, because
                // MoveToPrehitAndMeasure already lifts between points. They are also skipped after
                // the last point of the ring.
                if (!m_localClearancePlane && i < numPointsToMeasure - 1)
                {
                    for (int j = 0; j < auxNumPoints; j++)
                    {
                        double angleaux = angle_cur + (j + 1) * auxAngleStep;
                        xyprobe[0] = NCMath.DCos(angleaux);
                        xyprobe[1] = NCMath.DSin(angleaux);
                        NCMath.delta(center, startDepth, xyprobe, ref movePt);
                        tagEnd = CreateMoveRequest(movePt);
                    }
                }
                if (i == numPointsToMeasure - 1 && level == m_numLevels - 1)
                {
                    // Retracts at the end when a clearance plane is used or when the requested
                    // move height differs from the ring height in center.
                    if (m_useClearancePlane || moveHeight != center[2])
                    {
                        EndMove(movePt, ref tagEnd);
                    }
                }
                angle_cur += angleStep;
            }
        }

        public override bool IsReportOK()
        {
            return (IsFeature() && IsMeasured);
        }

        /// <summary>
        /// Learning features restart learning from the first point. Completed, measuring, pending
        /// and error states fall back to incomplete. Any other status is left unchanged.
        /// </summary>
        protected virtual void FeatureClean()
        {
            if (m_status == Utilities.CommandStatus.Learning)
            {
                CommonStartLearn();
                return;
            }
            else if (m_status == Utilities.CommandStatus.Done ||
                     m_status == Utilities.CommandStatus.Measuring ||
                     m_status == Utilities.CommandStatus.Pending  ||
                     m_status == Utilities.CommandStatus.Failure)
            {
                m_status = Utilities.CommandStatus.COMMAND_INCOMPLETE;
            }
            Console.WriteLine(m_status.ToString());
            Console.WriteLine(DisplayName);
        }

        /// <summary>
        /// Rebuilds the part transform from the current rotary state before taking points, so
        /// learned points and later requests share a frame. It then empties the buffer and points
        /// at learn point 0; it always returns true.
        /// </summary>
        protected virtual bool CommonStartLearn()
        {
            SetPartTransform();
            m_currentLearnPoint = 0;
            m_status = Utilities.CommandStatus.Learning;
            Bugout.WriteFile(DebugLevels.Command, "CommonStartLearn set status to Learning");
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            return true;
        }

        /// <summary>
        /// Builds a frame at center with Z along northPole. When pole and stem are nearly parallel
        /// (dot above 0.9, assuming unit vectors), X is whichever of the machine X or Y axes is
        /// less aligned with the pole, made perpendicular to it. Otherwise X is the reversed stem
        /// projected perpendicular to the pole.
        /// </summary>
        protected NCLiteCore.MathRoutines.Transform CreateStemAvoidaceTransform(double[] center, double[] northPole, double[] stem)
        {
            NCLiteCore.MathRoutines.Transform retTransform = new NCLiteCore.MathRoutines.Transform();
            double[] ivec = new double[3];
            double[] jvec = new double[3];
            if (NCMath.dot(3, northPole, stem) > 0.9)
            {
                ivec[0] = 1.0;          // X is the default axis for IJK
                jvec[1] = 1.0;
                if (Math.Abs(NCMath.dot(3, northPole, ivec)) <= Math.Abs(NCMath.dot(3, northPole, jvec)))
                {
                    NCMath.cross(northPole, ivec, ref jvec);
                    NCMath.cross(jvec, northPole, ref ivec);
                }
                else
                {
                    NCMath.cross(jvec, northPole, ref ivec);
                    NCMath.cross(northPole, ivec, ref jvec);
                }
            }
            else
            {
                stem.CopyTo(ivec, 0);
                NCMath.dscale(3, -1.0, ref ivec);
                NCMath.cross(northPole, ivec, ref jvec);
                NCMath.cross(jvec, northPole, ref ivec);
            }
            NCMath.normalize(3, ref ivec);
            NCMath.normalize(3, ref jvec);
            retTransform.Set(center, ivec, jvec, northPole);
            return retTransform;
        }

        /// <summary>
        /// Needs four buffered points, 0 and 1 on the first line and 2 and 3 on the second. It
        /// intersects the raw lines in XY and points each direction away from the corner toward
        /// that line's farther point. It builds in-plane normals and compensates the points for the
        /// tip along them. It then intersects again for the final corner, which takes the Z of the
        /// first point, and always returns true.
        /// </summary>
        public bool ComputeCornerGeometry(bool learning, bool isFeature)
        {
            double[] pnt1 = new double[3];
            double[] pnt2 = new double[3];
            double[] pnt3 = new double[3];
            double[] pnt4 = new double[3];
            double[] line1Dir = new double[3];
            double[] line2Dir = new double[3];
            double[] line1Normal = new double[3];
            double[] line2Normal = new double[3];
            double[] corner = new double[3];
            double[] proj = new double[3];
            double[] origin = new double[3];
            m_pointBuffer.GetUncompedPoint(0, ref pnt1);
            m_pointBuffer.GetUncompedPoint(1, ref pnt2);
            m_pointBuffer.GetUncompedPoint(2, ref pnt3);
            m_pointBuffer.GetUncompedPoint(3, ref pnt4);
            NCMath.vminus(3, pnt1, pnt2, ref line1Dir);
            // Zeroing Z keeps each line direction in the XY plane even when the touches differ in
            // height.
            line1Dir[2] = 0.0;
            NCMath.normalize(3, ref line1Dir);
            NCMath.vminus(3, pnt3, pnt4, ref line2Dir);
            line2Dir[2] = 0.0;
            NCMath.normalize(3, ref line2Dir);
            NCMath.LineLineIntersect2D(2, pnt1, line1Dir, pnt3, line2Dir, ref corner);
            corner[2] = pnt1[2];
            // Measures from the point farther from the corner; a negative projection means the
            // direction points toward the corner, so it is reversed.
            if (NCMath.PointPointDistance2D(2, corner, pnt1) > NCMath.PointPointDistance2D(2, corner, pnt2))
                pnt1.CopyTo(origin, 0);
            else
                pnt2.CopyTo(origin, 0);
            if (NCMath.ProjectedDistance2D(2, corner, line1Dir, origin, ref origin) < 0.0)
                NCMath.dscale(3, -1.0, ref line1Dir);
            if (NCMath.PointPointDistance2D(2, corner, pnt3) > NCMath.PointPointDistance2D(2, corner, pnt4))
                pnt3.CopyTo(origin, 0);
            else
                pnt4.CopyTo(origin, 0);
            if (NCMath.ProjectedDistance2D(2, corner, line2Dir, origin, ref origin) < 0.0)
                NCMath.dscale(3, -1.0, ref line2Dir);
            // In manual-points mode the measured probe vectors of points 0 and 2 set which side
            // each normal faces. Otherwise the other line's direction does (an inner corner's face
            // looks toward the other line), reversed for OUTER corners.
            if (Core.ManualPoints())
            {
                m_pointBuffer.GetVector(0, ref line1Normal);
                m_pointBuffer.GetVector(2, ref line2Normal);
                MachineToFeature(false, line1Normal, ref line1Normal);
                MachineToFeature(false, line2Normal, ref line2Normal);
            }
            else
            {
                line2Dir.CopyTo(line1Normal, 0);
                line1Dir.CopyTo(line2Normal, 0);
                if (m_IDOD == DiameterType.OD)
                {
                    NCMath.dscale(3, -1.0, ref line1Normal);
                    NCMath.dscale(3, -1.0, ref line2Normal);
                }
            }
            // The normal is the direction turned in plane, (dy, -dx), flipped to agree with the
            // hint. Example: line direction (1,0,0) gives (0,-1,0), which flips to (0,1,0) when
            // the hint is (0,1,0).
            origin[0] = line1Dir[1];
            origin[1] = -line1Dir[0];
            origin[2] = 0.0;
            if (NCMath.dot(3, origin, line1Normal) < 0.0) NCMath.dscale(3, -1.0, ref origin);
            origin.CopyTo(line1Normal, 0);
            origin[0] = line2Dir[1];
            origin[1] = -line2Dir[0];
            origin[2] = 0.0;
            if (NCMath.dot(3, origin, line2Normal) < 0.0) NCMath.dscale(3, -1.0, ref origin);
            origin.CopyTo(line2Normal, 0);
            m_pointBuffer.CompensatePoint(0, line1Normal);
            m_pointBuffer.CompensatePoint(1, line1Normal);
            m_pointBuffer.CompensatePoint(2, line2Normal);
            m_pointBuffer.CompensatePoint(3, line2Normal);
            m_pointBuffer.GetCompedPoint(0, ref pnt1);
            m_pointBuffer.GetCompedPoint(1, ref pnt2);
            m_pointBuffer.GetCompedPoint(2, ref pnt3);
            m_pointBuffer.GetCompedPoint(3, ref pnt4);
            NCMath.LineLineIntersect2D(2, pnt1, line1Dir, pnt3, line2Dir, ref corner);
            corner[2] = pnt1[2];
            FeatureToPart(true, corner, ref proj);
            m_actual.Position = proj;
            m_actual.Axis = line1Dir;
            m_actual.Angle = NCMath.AngleBetween2D(2, line1Dir, line2Dir);
            // Learning stores the lines and normals in part coordinates. It also stores each
            // compensated point's XY distance from the corner as the four offsets the queue
            // builders reuse.
            if (learning)
            {
                FeatureToPart(false, line1Dir, ref m_firstLineDir);
                FeatureToPart(false, line2Dir, ref m_secondLineDir);
                FeatureToPart(false, line1Normal, ref m_firstLineNormal);
                FeatureToPart(false, line2Normal, ref m_secondLineNormal);
                m_offset[0, 0] = NCMath.PointPointDistance2D(2, corner, pnt1);
                m_offset[0, 1] = NCMath.PointPointDistance2D(2, corner, pnt2);
                m_offset[1, 0] = NCMath.PointPointDistance2D(2, corner, pnt3);
                m_offset[1, 1] = NCMath.PointPointDistance2D(2, corner, pnt4);
            }
            m_actual.Normal = GetProbeVectorInPartCoordinates();
            return true;
        }

        /// <summary>
        /// Plans the outside-corner run in the feature frame: two touches along the first line, a
        /// move around the corner unless a local clearance plane is used, then two touches along
        /// the second line. The touches come in the buffer order ComputeCornerGeometry expects. The
        /// queue starts in COMMAND_MEASURING with an empty point buffer.
        /// </summary>
        public bool BuildExecutionQueueCornerOD(bool suspendAfter, bool finding, bool avoidCorner)
        {
            int tagStart = 0;
            int tagMiddle = 0;
            int tagEnd = 0;
            double[] pt = new double[3];
            double[] tag1 = new double[3];
            double[] tag2 = new double[3];
            double[] line1Dir = new double[3];
            double[] line2Dir = new double[3];
            double[] normal1 = new double[3];
            double[] normal2 = new double[3];
            double[] corner = new double[3];

            double tipRadius = m_tip.Radius_Measured;

            if (suspendAfter)
            {
                InitializeLastPosition();
            }
            if (!ClearanceAndFaceOkay())
            {
                return false;
            }
            
            bool avoidLoad = false;
            if ((!Core.ManualPoints()) && finding) //feature finding
            {
                avoidLoad = true;
            }

            PartToFeature(false, m_firstLineDir, ref line1Dir);
            PartToFeature(false, m_secondLineDir, ref line2Dir);
            PartToFeature(false, m_firstLineNormal, ref normal1);
            PartToFeature(false, m_secondLineNormal, ref normal2);
            PartToFeature(true, m_nominal.Position, ref corner);
            double offset1_start = m_offset[0, 0];
            double offset1_end = m_offset[0, 1];
            double offset2_start = m_offset[1, 0];
            double offset2_end = m_offset[1, 1];
            // When finding in automatic mode, the corner is moved prehit back along both normals
            // and the lines are intersected again. Each offset is then shortened by how far the
            // corner moved along its line, so the touches land at the same places along the edges.
            if (avoidLoad)
            {
                double[] pnthigh1 = new double[3];
                double[] pnthigh2 = new double[3];
                double[] corner1 = new double[3];
                double[] proj = new double[3];
                corner.CopyTo(corner1, 0);
                NCMath.delta(corner, -m_motion.m_prehit, normal1, ref pnthigh1);
                NCMath.delta(corner, -m_motion.m_prehit, normal2, ref pnthigh2);
                NCMath.LineLineIntersect2D(2, pnthigh1, line1Dir, pnthigh2, line2Dir, ref corner);
                double dist = NCMath.ProjectedDistance2D(2, corner1, line1Dir, corner, ref proj);
                double dist2 = NCMath.ProjectedDistance2D(2, corner1, line2Dir, corner, ref proj);
                offset1_start = offset1_start - dist;
                offset1_end = offset1_end - dist;
                offset2_start = offset2_start - dist2;
                offset2_end = offset2_end - dist2;
            }

            //load in the center
            bool bStartLocationKnown = false;  // if wrist angle has changed after learning we don't know safe position
            double[] pntCurrent = new double[3] { -1e20, -1e20, -1e20 };
            double[] pntCurrentUVW = new double[3];
            // Plans a safe entry three tip radii back along both line directions from the
            // feature-frame origin. It does so only if the machine is connected and the current XY
            // is not on the corner itself (under 0.01).
            if (avoidCorner)
            {
                NCMath.delta(new double[3], -3.0 * tipRadius, line1Dir, ref tag1);
                NCMath.delta(tag1, -3.0 * tipRadius, line2Dir, ref tag2);
                bStartLocationKnown = true;
                if (Core.MachineManager.IsConnected())
                    GetCurrentPosition(ref pntCurrent, ref pntCurrentUVW);
                else
                    bStartLocationKnown = false;
                if (bStartLocationKnown)
                {
                    double[] dirToCorner = new double[3];
                    double[] crossProd = new double[3];
                    double rotSense;
                    NCMath.vminus(3, corner, pntCurrent, ref dirToCorner);
                    dirToCorner[2] = 0.0;
                    if (NCMath.normalize(3, ref dirToCorner) < 0.01)
                    {
                        bStartLocationKnown = false;
                    }
                    else
                    {
                        NCMath.cross(line1Dir, line2Dir, ref crossProd);
                        rotSense = 1.0;  // clockwise
                        if (crossProd[2] < 0.0) rotSense = -1.0;
                        NCMath.cross(line1Dir, dirToCorner, ref crossProd);
                        // The start is used only when line1 × (corner - current) has the same Z
                        // sign as line1 × line2. Otherwise it counts as unknown and the usual
                        // entry below is used. A start above the corner traverses at its own
                        // height first; one below rises first.
                        if (rotSense * crossProd[2] < 0.0)
                        {
                            bStartLocationKnown = false;
                        }
                        else
                        {
                            if (pntCurrent[2] > corner[2])
                            {
                                pt[0] = tag2[0];
                                pt[1] = tag2[1];
                                pt[2] = pntCurrent[2];

                            }
                            else
                            {
                                pt[0] = pntCurrent[0];
                                pt[1] = pntCurrent[1];
                                pt[2] = tag2[2];
                            }
                            tagStart = CreateMoveRequest(pt);
                            CreateMoveRequest(tag2);
                        }
                        
                    }
                }

            }
            NCMath.delta(corner, offset1_start, line1Dir, ref pt);
            NCMath.delta(pt, m_motion.m_prehit + tipRadius, normal1, ref pt);
            
            double srchDist = 2.0 * m_motion.m_prehit;
            if (finding)
            {
               srchDist = m_searchDistance;
            }

            NCMath.delta(pt, -1.0 * srchDist, normal1, ref tag1);
            // The entry path is added only when no safe entry was planned and the heights differ.
            // A real current position without a clearance plane gets a two-leg move in the same
            // height order as above; anything else goes through StartMove.
            if (!bStartLocationKnown && pt[2] != pntCurrent[2])
            {
                if (!m_useClearancePlane && pntCurrent[2] > -1e+10)
                {

                    double[] midPt = new double[3];
                    if (pntCurrent[2] > pt[2])
                    {
                     midPt[0] = pt[0];
                     midPt[1] = pt[1];
                     midPt[2] = pntCurrent[2];

                    }
                    else
                    {
                     midPt[0] = pntCurrent[0];
                     midPt[1] = pntCurrent[1];
                     midPt[2] = pt[2];

                    }
                    tagStart = CreateMoveRequest(midPt);
                    CreateMoveRequest(pt);
                }
                else
                {
                    this.StartMove(pt, ref tagStart);
                }
            }

            CreatePrehitMeasureRequest(pt, tag1, false);

            NCMath.delta(pt, offset1_end - offset1_start, line1Dir, ref pt);
            NCMath.delta(tag1, offset1_end - offset1_start, line1Dir, ref tag1);
            MoveToPrehitAndMeasure(pt, tag1, ref tagMiddle, ref tagEnd, false);

            // Joins the first line's approach line with the second line's approach line, so the
            // probe goes round the outside corner at approach distance.
            if (!m_localClearancePlane)
            {
                double[] pntEnd = new double[3];
                double[] pntInter = new double[3];
                pt.CopyTo(pntEnd, 0);
                NCMath.delta(corner, m_motion.m_prehit + tipRadius, normal2, ref pntInter);
                NCMath.LineLineIntersect2D(2, pntEnd, line1Dir, pntInter, line2Dir, ref pt);
                CreateMoveRequest(pt);
            }

            NCMath.delta(corner, offset2_start, line2Dir, ref pt);
            NCMath.delta(pt, m_motion.m_prehit + tipRadius, normal2, ref pt);

            NCMath.delta(pt, -1.0 * srchDist, normal2, ref tag1);
            MoveToPrehitAndMeasure(pt, tag1, ref tagMiddle, ref tagEnd, false);

            NCMath.delta(pt, offset2_end - offset2_start, line2Dir, ref pt);
            NCMath.delta(tag1, offset2_end - offset2_start, line2Dir, ref tag1);
            MoveToPrehitAndMeasure(pt, tag1, ref tagMiddle, ref tagEnd, false);

            if (m_useClearancePlane)
            {
                this.EndMove(pt, ref tagEnd);
            }

            // -1 stops QueueCompleted from stepping learn points while this measuring queue
            // drains.
            m_currentLearnPoint = -1;
            if (suspendAfter)
            {
                // With suspendAfter the suspend becomes the end tag, so execution runs through it.
                tagEnd = CreateSuspendRequest();
            }

            ExecuteQueue(tagStart, tagEnd, Utilities.CommandStatus.Measuring, true);
            return true;
        }

        /// <summary>
        /// Inside-corner version of the planner. With no clearance plane it needs a connected
        /// machine to plan its entry and fails with NOT_CONNECTED otherwise. Probing ends one tip
        /// radius farther than in the outside case. Example: prehit 2 and tip 1 give an approach 3
        /// out, probing to 2 past the surface. There is no corner-avoiding entry and no move round
        /// the corner.
        /// </summary>
        public bool BuildExecutionQueueCornerID(bool suspendAfter, bool finding)
        {
            int tagStart = 0;
            int tagMiddle = 0;
            int tagEnd = 0;
            double[] pnt = new double[3];
            double[] tag1 = new double[3];
            double[] line1Dir = new double[3];
            double[] line2Dir = new double[3];
            double[] normal1 = new double[3];
            double[] normal2 = new double[3];
            double[] corner = new double[3];

            double tipRadius = m_tip.Radius_Measured;

            if (suspendAfter)
            {
                InitializeLastPosition();
            }
            if (!ClearanceAndFaceOkay())
            {
                return false;
            }

            bool avoidLoad = false;
            if ((!Core.ManualPoints()) && finding) //feature finding
            {
                avoidLoad = true;
            }

            PartToFeature(false, m_firstLineDir, ref line1Dir);
            PartToFeature(false, m_secondLineDir, ref line2Dir);
            PartToFeature(false, m_firstLineNormal, ref normal1);
            PartToFeature(false, m_secondLineNormal, ref normal2);
            PartToFeature(true, m_nominal.Position, ref corner);
            double offset1_start = m_offset[0, 0];
            double offset1_end = m_offset[0, 1];
            double offset2_start = m_offset[1, 0];
            double offset2_end = m_offset[1, 1];
            if (avoidLoad)
            {
                double[] pnthigh1 = new double[3];
                double[] pnthigh2 = new double[3];
                double[] corner1 = new double[3];
                double[] proj = new double[3];
                corner.CopyTo(corner1, 0);
                NCMath.delta(corner, -m_motion.m_prehit, normal1, ref pnthigh1);
                NCMath.delta(corner, -m_motion.m_prehit, normal2, ref pnthigh2);
                NCMath.LineLineIntersect2D(2, pnthigh1, line1Dir, pnthigh2, line2Dir, ref corner);

                double dist = NCMath.ProjectedDistance2D(2, corner1, line1Dir, corner, ref proj);
                double dist2 = NCMath.ProjectedDistance2D(2, corner1, line2Dir, corner, ref proj);
                offset1_start = offset1_start - dist;
                offset1_end = offset1_end - dist;
                offset2_start = offset2_start - dist2;
                offset2_end = offset2_end - dist2;
            }

            //load in the center
            double srchDist = 2.0 * m_motion.m_prehit;
            if (finding)
            {
                srchDist = m_searchDistance;
            }

            NCMath.delta(corner, offset1_start, line1Dir, ref pnt);
            NCMath.delta(pnt, m_motion.m_prehit + tipRadius, normal1, ref pnt);

            // The entry leg order depends on heights: a higher current position traverses first
            // and then descends, while a lower one rises first and then traverses.
            if (!m_useClearancePlane)
            {
                double[] pntCurrent = new double[3] { -1e20, -1e20, -1e20 };
                double[] pntCurrentUVW = new double[3];
                if (!Core.MachineManager.IsConnected())
                {
                    AddError(ErrorLevel.READ_ERROR, FailureReason.LostConnection);
                    return false;
                }
                GetCurrentPosition(ref pntCurrent, ref pntCurrentUVW);
                double[] midPt = new double[3];
                if (pntCurrent[2] > pnt[2])
                {
                    midPt[0] = pnt[0];
                    midPt[1] = pnt[1];
                    midPt[2] = pntCurrent[2];

                }
                else
                {
                    midPt[0] = pntCurrent[0];
                    midPt[1] = pntCurrent[1];
                    midPt[2] = pnt[2];

                }
                tagStart = CreateMoveRequest(midPt);
                CreateMoveRequest(pnt);
            }
            else
            {
               this.StartMove(pnt, ref tagStart);         
            }

            NCMath.delta(pnt, -1.0 * srchDist - tipRadius, normal1, ref tag1);
            CreatePrehitMeasureRequest(pnt, tag1, false);

            NCMath.delta(pnt, offset1_end - offset1_start, line1Dir, ref pnt);
            NCMath.delta(tag1, offset1_end - offset1_start, line1Dir, ref tag1);
            MoveToPrehitAndMeasure(pnt, tag1, ref tagMiddle, ref tagEnd, false);

            NCMath.delta(corner, offset2_start, line2Dir, ref pnt);
            NCMath.delta(pnt, m_motion.m_prehit + tipRadius, normal2, ref pnt);
            NCMath.delta(pnt, -1.0 * srchDist - tipRadius, normal2, ref tag1);
            MoveToPrehitAndMeasure(pnt, tag1, ref tagMiddle, ref tagEnd, false);

            NCMath.delta(pnt, offset2_end - offset2_start, line2Dir, ref pnt);
            NCMath.delta(tag1, offset2_end - offset2_start, line2Dir, ref tag1);
            MoveToPrehitAndMeasure(pnt, tag1, ref tagMiddle, ref tagEnd, false);

            if (m_useClearancePlane)
            {
                this.EndMove(pnt, ref tagEnd);
            }

            m_currentLearnPoint = -1;
            if (suspendAfter)
            {
                tagEnd = CreateSuspendRequest();
            }

            ExecuteQueue(tagStart, tagEnd, Utilities.CommandStatus.Measuring, true);
            return true;
        }

        //for sphere tip calibration
        public bool BuildExecutionQueueSphereForWristHeadCalibration(int numPointsToMeasure, SphereTool sphereTool, TipObject tip,
            ref double[] currentTipPosition, bool isTipOffsetOff)
        {
            // Fewer than four points cannot be spread over levels, so the request is rejected with
            // NOT_ENOUGH_POINTS_TO_MEASURE.
            if (numPointsToMeasure < 4)
            {
                AddError(ErrorLevel.READ_ERROR, FailureReason.NotEnoughPoints);
                return false;
            }
            // The clearance plane passes through the current tip position, normal to the tip
            // vector. Only the first approach uses it.
            FeaturePlane clearancePlane = new FeaturePlane();
            clearancePlane.SetClearancePlane(true, currentTipPosition, tip.NormalVector);

            double tipRadius = tip.TipRadius;

            double[] tipVector = new double[3];
            tip.NormalVector.CopyTo(tipVector, 0);
            NCLiteCore.MathRoutines.Transform toolXform = CreateStemAvoidaceTransform(sphereTool.Center, tipVector, sphereTool.StemVector);
            int[] pointsPerLevel;
            double[] phiAngles, alphStart, alphEnd;
            double[] v1 = new double[3];
            double[] v2 = new double[3];
            // Resets m_levels to 0 and 0, which GetPointCounts reads as the full 0 to 90 range.
            // This stays on the feature after the call.
            m_levels[0] = 0.0;
            m_levels[1] = 0.0;
            double[] axisVector = new double[3];  // for moving rotary axes
            axisVector[0] = -1.0;
            
            int numLevels = 0;
            bool makeLocalClearancePlane = false;
            double poleAngle = GetPointCounts(numPointsToMeasure, ref numLevels, axisVector, out pointsPerLevel, out phiAngles, out alphStart, out alphEnd, ref makeLocalClearancePlane);
            double[] p1 = new double[3];
            double[] p2 = new double[3];
            double[] phis = new double[numPointsToMeasure];
            double[] alphs = new double[numPointsToMeasure];
            double[] ang = new double[2];
            double[] ivec = new double[3];
            double[] alphassweep = new double[3];
            double[] stpt = new double[3];
            int pc = 0;
            // Expands each level's azimuth range into one angle per point. A full or zero range is
            // replaced by an open range, 360 minus one step, so no point repeats. Odd levels run
            // in reverse.
            for (int i = 0; i < numLevels; i++)
            {
                double aa = alphStart[i];
                double bb = alphEnd[i];
                if ((Math.Abs(bb - aa) < 0.001) ||
                    (Math.Abs(Math.Abs(bb - aa) - 360.0) < 0.001))
                {
                    double angleStep = 360.0 / pointsPerLevel[i];
                    if (i % 2 == 0)
                        bb = aa + 360.0 - angleStep;
                    else
                        aa = bb + 360.0 - angleStep;
                }
                double alph = aa;
                double alphStep = (bb - aa) / (pointsPerLevel[i] - 1);
                for (int j = 0; j < pointsPerLevel[i]; j++)
                {
                    phis[pc] = phiAngles[i];
                    alphs[pc] = alph;
                    alph += alphStep;
                    pc++;
                }
            }

            // Example: sphere radius 5, prehit 2 and tip 1 give approaches 8 from center and
            // probing ends at 4.
            double radius = sphereTool.Radius + m_motion.m_prehit + tipRadius;
            double endRadius = sphereTool.Radius - m_motion.m_prehit + tipRadius;
            pc = 0;
            for (int i = 0; i < numLevels; i++)
            {
                double alphaStep = 360.0 / pointsPerLevel[i];

                int addedMovesPerLevel = 0;
                double largeAngle = 0.0;
                // Works out how many extra moves are needed between touches on this level. It
                // compares the level's point spacing with the arc step whose chord keeps the
                // approach path clear, using the same ratio and 30-degree fallback as the boss
                // planner. Levels where smallQ is not below the sphere radius get none.
                double smallQ = (radius - tipRadius) * NCMath.DSin(phis[pc]);
                if (smallQ < sphereTool.Radius - 0.01)
                {
                    double bigQ = (radius - tipRadius) * NCMath.DCos(phis[pc]);
                    double result = Math.Sqrt(sphereTool.Radius * sphereTool.Radius - smallQ * smallQ) + 0.5 * tipRadius;
                    double baseQ = bigQ;
                    double qMax = result / baseQ;
                    largeAngle = qMax < 1.0 ? 2.0 * NCMath.DAcos(qMax) : 30.0;
                    if (largeAngle < alphaStep)
                    {
                        addedMovesPerLevel = (int)(alphaStep / largeAngle);
                        largeAngle = alphaStep / (addedMovesPerLevel + 1);
                    }
                }
                for (int j = 0; j < pointsPerLevel[i]; j++)
                {
                    ang[0] = phis[pc];
                    ang[1] = alphs[pc];
                    ConvertAnglesTo3DVectorZAxis(ang, ref ivec);

                    p1[0] = radius * ivec[0];
                    p1[1] = radius * ivec[1];
                    p1[2] = radius * ivec[2];
                    p2[0] = endRadius * ivec[0];
                    p2[1] = endRadius * ivec[1];
                    p2[2] = endRadius * ivec[2];
                    
                    toolXform.aaback(true, p1, ref v1);
                    toolXform.aaback(true, p2, ref v2);
                    // Before the first touch the probe goes to the clearance plane above an entry
                    // point pushed half a sphere radius wider and raised to the approach radius,
                    // then down to that entry point.
                    if (i == 0 && j == 0)
                    {
                        alphassweep[0] = (radius + sphereTool.Radius * 0.5) * ivec[0];
                        alphassweep[1] = (radius + sphereTool.Radius * 0.5) * ivec[1];
                        alphassweep[2] = radius;
                        toolXform.aaback(true, alphassweep, ref stpt);
                        
                        double[] pntSep = new double[3];
                        clearancePlane.GetClearanceMovePoint(stpt, ref pntSep);
                        CreateMoveRequest(pntSep);

                        CreateMoveRequest(stpt);
                    }
                    CreatePrehitMeasureRequest(v1, v2, isTipOffsetOff);
                    if (addedMovesPerLevel > 0 && j < (pointsPerLevel[i] - 1))
                    {
                        double zz = alphs[pc];
                        double delta = (alphs[pc + 1] - zz) / (addedMovesPerLevel + 1);
                        for (int k = 0; k < addedMovesPerLevel; k++)
                        {
                            double val = zz + (k + 1) * delta;
                            ang[1] = val;
                            ConvertAnglesTo3DVectorZAxis(ang, ref ivec);
                            p1[0] = radius * ivec[0];
                            p1[1] = radius * ivec[1];
                            p1[2] = radius * ivec[2];
                            toolXform.aaback(true, p1, ref v1);
                            CreateMoveRequest(v1);
                        }
                    }
                    pc++;
                }
            }
            // Finishes by rising to the approach radius, then moving in X and Y to the pole. When
            // GetPointCounts returned a pole angle of 90, the pole is also measured.
            p1[2] = radius;
            toolXform.aaback(true, p1, ref v1);
            CreateMoveRequest(v1);
            
            p1[0] = 0.0;
            toolXform.aaback(true, p1, ref v1);
            CreateMoveRequest(v1);

            p1[1] = 0.0;
            toolXform.aaback(true, p1, ref v1);
            if (Math.Abs(90.0 - poleAngle) < 0.01)   // pole is on the axis, so measure it !!
            {
                p2[0] = 0.0;
                p2[1] = 0.0;
                p2[2] = endRadius;

                toolXform.aaback(true, p2, ref v2);
                CreatePrehitMeasureRequest(v1, v2, isTipOffsetOff);
            }

            // Hands the final pole-side position back to the caller for the next planning step.
            v1.CopyTo(currentTipPosition, 0);

            return true;
        }

        // used for Rotary Table Calibration
        public bool BuildExecutionQueueSphereForRotTableCalibration(ref int tag_start, ref int tag_end,
            bool finding, int numPointsToMeasure, double[] center, double[] sphereToolVector, double sphereRadius,
            double startTipHeight)
        {
            int[] pointsPerLevel;
            double[] phiAngles, alphStart, alphEnd;
            double[] stpt = new double[3];

            // Runs before m_third and m_thirdSign are read below.
            DetermineAxes();
            double tipRadius = m_tip.Radius_Measured;

            if (!finding && !ClearanceHeightOkay(false))
            {
                return false;
            }
            if (numPointsToMeasure < 4)
            {
                AddError(ErrorLevel.READ_ERROR, FailureReason.NotEnoughPoints);
                return false;
            }

            int numLevels = 0;
            bool makeLocalClearancePlane = false;
            bool poleIsOnAxis = false;
            double poleAngle = GetPointCounts(numPointsToMeasure, ref numLevels, sphereToolVector, out pointsPerLevel, out phiAngles, out alphStart, out alphEnd, ref makeLocalClearancePlane);
            // Check to see if local clearance plane is needed:
            if (makeLocalClearancePlane && !m_localClearancePlane)
            {
                poleIsOnAxis = true;
                m_localClearancePlane = true;
                m_localClearanceHeight = center[m_third] + (sphereRadius + tipRadius + m_motion.m_prehit) * m_thirdSign;
            }


            double[] p1 = new double[3];
            double[] p2 = new double[3];
            double[] phis = new double[numPointsToMeasure];
            double[] alphs = new double[numPointsToMeasure];
            double[] ang = new double[2];
            double[] ivec = new double[3];
            int pc = 0;

            for (int i = 0; i < numLevels; i++)
            {
                double aa = alphStart[i];
                double bb = alphEnd[i];
                if ((Math.Abs(bb - aa) < 0.001) ||
                    (Math.Abs(Math.Abs(bb - aa) - 360) < 0.001))
                {
                    double angleStep = 360.0 / pointsPerLevel[i];
                    if (i % 2 == 0)
                        bb = aa + 360.0 - angleStep;
                    else
                        aa = bb + 360.0 - angleStep;
                }
                double alph = aa;
                double alphStep = (bb - aa) / (pointsPerLevel[i] - 1);
                for (int j = 0; j < pointsPerLevel[i]; j++)
                {
                    phis[pc] = phiAngles[i];
                    alphs[pc] = alph;
                    alph += alphStep;
                    pc++;
                }
            }

            double radius, endRadius;
            radius = sphereRadius + m_motion.m_prehit + tipRadius;
            endRadius = sphereRadius - m_motion.m_prehit + tipRadius;
            pc = 0;

            for (int i = 0; i < numLevels; i++)
            {
                double alphaStep = 360.0 / pointsPerLevel[i];
                int addedMovesPerLevel = 0;
                double largeAngle = 0.0;
                double smallQ = (radius - tipRadius) * NCMath.DSin(phis[pc]);
                if (smallQ < sphereRadius - 0.01)
                {
                    double bigQ = (radius - tipRadius) * NCMath.DCos(phis[pc]);
                    double result = Math.Sqrt(sphereRadius * sphereRadius - smallQ * smallQ) + 0.5 * tipRadius;
                    double baseQ = bigQ;
                    double qMax = result / baseQ;
                    largeAngle = qMax < 1.0 ? 2.0 * NCMath.DAcos(qMax) : 30.0;
                    if (largeAngle < alphaStep)
                    {
                        addedMovesPerLevel = (int)(alphaStep / largeAngle);
                        largeAngle = alphaStep / (addedMovesPerLevel + 1);
                    }
                }
                // With a local clearance plane the lift in MoveToPrehitAndMeasure replaces the
                // extra arc moves.
                if (m_localClearancePlane) { addedMovesPerLevel = 0; }
                for (int j = 0; j < pointsPerLevel[i]; j++)
                {
                    ang[0] = phis[pc];
                    ang[1] = alphs[pc];
                    ConvertAnglesTo3DVector(ang, ref ivec);

                    NCMath.delta(center, radius, ivec, ref p1);
                    NCMath.delta(center, endRadius, ivec, ref p2);

                    // The first touch starts at startTipHeight on the third axis above its
                    // approach point, then descends and measures along the direction vector.
                    if (i == 0 && j == 0)
                    {
                        p1.CopyTo(stpt, 0);
                        stpt[m_third] = startTipHeight;
                        tag_start = CreateMoveRequest(stpt);

                        CreateMoveRequest(p1);
                        CreateMeasureRequest(p2, ivec, false);
                    }
                    else
                    {
                        // At the start of each later level only the third axis moves, to the new
                        // level's approach height, before the next touch.
                        if (j == 0) { CreateOneAxisMoveRequest((MachineAxesEnum)m_third, p1[m_third]); }
                        int storeTag = 0;
                        MoveToPrehitAndMeasure(p1, p2, ref storeTag, ref tag_end, false);

                    }
                    if (addedMovesPerLevel > 0 && j < (pointsPerLevel[i] - 1))
                    {
                        double zz = alphs[pc];
                        double delta = (alphs[pc + 1] - zz) / (addedMovesPerLevel + 1);
                        for (int k = 0; k < addedMovesPerLevel; k++)
                        {
                            double val = zz + (k + 1) * delta;
                            ang[1] = val;
                            ConvertAnglesTo3DVector(ang, ref ivec);

                            NCMath.delta(center, radius, ivec, ref p1);

                            CreateMoveRequest(p1);
                        }
                    }
                    pc++;
                }
            }

            // Rises on the third axis to the pole's approach height while keeping the last touch's
            // other coordinates, then moves over the pole. It retracts, or measures the pole first
            // when the pole angle is 90.
            ang[0] = 90; ang[1] = 0;
            ConvertAnglesTo3DVector(ang, ref ivec);
            p1[m_third] = center[m_third] + ivec[m_third] * radius;
            CreateMoveRequest(p1);

            NCMath.delta(center, radius, ivec, ref p1);

            if (Math.Abs(90.0 - poleAngle) > 0.01)
            {
                EndMove(p1, ref tag_end);
            }
            else
            {
                NCMath.delta(center, endRadius, ivec, ref p2);

                CreatePrehitMeasureRequest(p1, p2, false);
                EndMove(p1, ref tag_end);
            }

            // Removes the temporary local clearance plane so it does not carry over to the
            // feature's next run.
            if (poleIsOnAxis)
            {
                m_localClearancePlane = false;
                m_localClearanceHeight = 0.0;
            }
            return true;
        }

        //start and end don't have clearance plane
        public bool BuildExecutionQueueSphere(ref int tag_start, ref int tag_end, bool finding, int numPointsToMeasure, double[] center, double sphereRadius)
        {
            int[] pointsPerLevel;
            double[] phiAngles;

            double tipRadius = m_tip.Radius_Measured;

            if (!finding && !ClearanceHeightOkay(false))
            {
                return false;
            }
            if (numPointsToMeasure < 4)
            {
                AddError(ErrorLevel.READ_ERROR, FailureReason.NotEnoughPoints);
                return false;
            }
            int numLevels = 0;
            bool makeLocalClearancePlane = false;
            bool poleIsOnAxis = false;
            // Unlike the calibration overloads, this variant uses the level counter that ignores
            // azimuth limits and honors SINGLE tip calibration.
            double poleAngle = GetPointCounts(numPointsToMeasure, ref numLevels, out pointsPerLevel, out phiAngles, ref makeLocalClearancePlane);
            if (makeLocalClearancePlane && !m_localClearancePlane)
            {
                poleIsOnAxis = true;
                m_localClearancePlane = true;
                m_localClearanceHeight = center[2] + sphereRadius + tipRadius + m_motion.m_prehit;
            }
            double[] p1 = new double[3];
            double[] p2 = new double[3];
            double[] phis = new double[numPointsToMeasure];
            double[] alphs = new double[numPointsToMeasure];
            double[] ang = new double[2];
            double[] ivec = new double[3];
            int pc = 0;
            // Example: 4 points per level give azimuths 0, 90, 180, 270 on even levels and 270,
            // 180, 90, 0 on odd levels.
            for (int i = 0; i < numLevels; i++)
            {
                double alphaStep;
                double alph;
                if (i % 2 == 0)
                {
                    alphaStep = 360.0 / pointsPerLevel[i];
                    alph = 0.0;
                }
                else
                {
                    alphaStep = -360.0 / pointsPerLevel[i];
                    alph = 360.0 + alphaStep;
                }
                for (int j = 0; j < pointsPerLevel[i]; j++)
                {
                    phis[pc] = phiAngles[i];
                    alphs[pc] = alph;
                    alph += alphaStep;
                    pc++;
                }
            }
            double radius,endRadius;
            radius = sphereRadius + m_motion.m_prehit + tipRadius;
            endRadius = sphereRadius - m_motion.m_prehit + tipRadius;
            center.CopyTo(p1, 0);
            p1[2] += 2.0 * sphereRadius;
            ang[0] = phis[0];
            ang[1] = alphs[0];
            ConvertAnglesTo3DVector(ang, ref ivec);
            NCMath.delta(p1, radius, ivec, ref p1);
            pc = 0;
            for (int i = 0; i < numLevels; i++)
            {
                double alphaStep = 360.0 / pointsPerLevel[i];
                int addedMovesPerLevel = 0;
                double largeAngle = 0.0;
                double smallQ = (radius - tipRadius) * NCMath.DSin(phis[pc]);
                if (smallQ < sphereRadius - 0.01 && !m_localClearancePlane)
                {
                    double bigQ = (radius - tipRadius) * NCMath.DCos(phis[pc]);
                    double result = Math.Sqrt(sphereRadius * sphereRadius - smallQ * smallQ) + 0.5 * tipRadius;
                    double baseQ = bigQ;
                    double qMax = result / baseQ;
                    largeAngle = qMax < 1.0 ? 2.0 * NCMath.DAcos(qMax) : 30.0;
                    if (largeAngle < alphaStep)
                    {
                        addedMovesPerLevel = (int)(alphaStep / largeAngle);
                        largeAngle = alphaStep / (addedMovesPerLevel + 1);
                    }
                }
                if (m_localClearancePlane) { addedMovesPerLevel = 0; }
                for (int j = 0; j < pointsPerLevel[i]; j++)
                {
                    ang[0] = phis[pc];
                    ang[1] = alphs[pc];
                    ConvertAnglesTo3DVector(ang, ref ivec);
                    NCMath.delta(center, radius, ivec, ref p1);
                    NCMath.delta(center, endRadius, ivec, ref p2);
                    // The first touch enters through StartMove and measures along the direction
                    // vector directly.
                    if (i == 0 && j == 0)
                    {
                        StartMove(p1, ref tag_start);
                        CreateMeasureRequest(p2, ivec, false);
                    }
                    else
                    {
                        // Each later level begins by changing only the Z of the last commanded
                        // position, so the probe changes height before traversing.
                        if (j == 0)
                        {
                            double[] newStart = new double[3];
                            newStart = GetLastMovePostionInFeature();
                            newStart[2] = p1[2];
                            CreateMoveRequest(newStart);
                        }
                        int bogus = 0;
                        MoveToPrehitAndMeasure(p1, p2, ref bogus, ref tag_end, false);
                    }
                    if (addedMovesPerLevel > 0 && j < (pointsPerLevel[i] - 1))
                    {
                        double zz = alphs[pc];
                        double delta = (alphs[pc + 1] - zz) / (addedMovesPerLevel + 1);
                        for (int k = 0; k < addedMovesPerLevel; k++)
                        {
                            double val = zz + (k + 1) * delta;
                            ang[1] = val;
                            ConvertAnglesTo3DVector(ang, ref ivec);
                            NCMath.delta(center, radius, ivec, ref p1);
                            CreateMoveRequest(p1);
                        }
                    }
                    pc++;
                }
            }

            ang[0] = 90; ang[1] = 0;
            ConvertAnglesTo3DVector(ang, ref ivec);
            p1[2] = center[2] + ivec[2] * radius;
            CreateMoveRequest(p1);
            NCMath.delta(center, radius, ivec, ref p1);
            if (Math.Abs(90.0 - poleAngle) > 0.01)
            {
                EndMove(p1, ref tag_end);
            }
            else
            {
                NCMath.delta(center, endRadius, ivec, ref p2);
                CreatePrehitMeasureRequest(p1, p2, false);
                EndMove(p1, ref tag_end);
            }

            if (poleIsOnAxis)
            {
                m_localClearancePlane = false;
                m_localClearanceHeight = 0.0;
            }
            return true;

        }

        //for sphere tip calibration
        protected double GetPointCounts(int numberPointsToMeasure, ref int numLevels, double[] sphereToolVector, out int[] pointsPerLevel, out double[] phiAngles, out double[] alphStartAngles, out double[] alphEndAngles, ref bool makeLocalClearancePlane)
        {
            double[] ang = new double[2];
            Convert3DVectorToAnglesZAxis(sphereToolVector, ref ang);
            double alph = ang[1];

            double topPoleAngle = 45.0;
            double num;
            int tot;
            double start, end;
            start = m_levels[0];
            end = m_levels[1];
            // Equal limits mean the full 0 to 90 range, and reversed limits are swapped.
            if (start == end)
            {
                start = 0.0;
                end = 90.0;
            }
            if (start > end)
            {
                double aa = start;
                start = end;
                end = aa;
            }
            // The level count comes from the requested point count. Example: 25 points give 3
            // levels and 8 points give 2.
            if (numberPointsToMeasure < 8)
            {
                numLevels = 1;
            }
            else if (numberPointsToMeasure < 18)
            {
                numLevels = 2;
            }
            else if (numberPointsToMeasure < 32)
            {
                numLevels = 3;
            }
            else if (numberPointsToMeasure < 50)
            {
                numLevels = 4;
            }
            else if (numberPointsToMeasure < 72)
            {
                numLevels = 5;
            }
            else if (numberPointsToMeasure < 98)
            {
                numLevels = 6;
            }
            else if (numberPointsToMeasure < 128)
            {
                numLevels = 7;
            }
            else if(numberPointsToMeasure == 161)
            {
                numLevels = 10;
            }
            else 
            {
                numLevels = 8;
            }

            // Arrays get one spare slot beyond numLevels. The 161-point branch and the forced
            // second level both stay within that size.
            pointsPerLevel = new int[numLevels + 1];
            phiAngles = new double[numLevels + 1];
            alphEndAngles = new double[numLevels + 1];
            alphStartAngles = new double[numLevels + 1];

            // Example: ten levels of 16 points each, at polar angles 0, 9 through 81, alternately
            // running 0 to 337.5 and back, add up to 160 touches. The returned value is the upper
            // level limit worked out above.
            if (numberPointsToMeasure == 161) // condition only used for the ROTARY TABLE CALIBRATION
            {
                double phiCurrent = 0;
                for(int i = 0;i < numLevels; i++)
                {
                    pointsPerLevel[i] = 16;
                    phiAngles[i] = phiCurrent;
                    phiCurrent += 9.0;
                    if(i % 2 == 0)
                    {
                        alphStartAngles[i] = 0.0;
                        alphEndAngles[i] = 337.5;
                    }
                    else
                    {
                        alphStartAngles[i] = 337.5;
                        alphEndAngles[i] = 0.0;
                    }
                }
                m_numLevels = numLevels;
                return end;


            }

            // One level that does not reach 90 is split into two levels and asks the caller for a
            // local clearance plane.
            if (numLevels == 1 && Math.Abs(90.0 - end) > 0.01)  // force local clearance plane
            {
                makeLocalClearancePlane = true;
                numLevels = 2;
            }

            double angStep = (end - start) / numLevels;
            double total = 0.0;
            double phiCur = start;
            for (int i = 0; i < numLevels; i++)
            {
                phiAngles[i] = phiCur;
                total += 360.0 * NCMath.DCos(phiCur);
                phiCur += angStep;
                if (i % 2 == 0)
                {
                    // Each level covers a 270-degree arc centered on the vector's azimuth, 135
                    // each side, leaving a 90-degree gap opposite it. Odd levels run the arc in
                    // reverse.
                    alphEndAngles[i] = alph + 180.0 - topPoleAngle;
                    alphStartAngles[i] = alph - 180.0 + topPoleAngle;

                }
                else
                {
                    alphStartAngles[i] = alph + 180.0 - topPoleAngle;
                    alphEndAngles[i] = alph - 180.0 + topPoleAngle;
                }
            }
            tot = 0;
            // Shares points out in proportion to each level's cos(phi), reserving one point for
            // the pole. The last level takes what is left. When the range does not reach 90, the
            // first and last levels each get one more, so the total still matches the request.
            double avg = total / (numberPointsToMeasure - 1);
            phiCur = start;

            for (int i = 0; i < numLevels; i++)
            {
                num = 360.0 * NCMath.DCos(phiCur);
                if (i == numLevels - 1)
                {
                    pointsPerLevel[i] = numberPointsToMeasure - tot - 1;
                    if (Math.Abs(90.0 - end) > 0.01)
                        pointsPerLevel[i] += 1;
                }
                else
                {
                    pointsPerLevel[i] = (int)(num / avg + 0.5);
                    if (pointsPerLevel[i] < 2)
                        pointsPerLevel[i] = 2;
                    else if (i == 0 && Math.Abs(90.0 - end) > 0.01)
                        pointsPerLevel[i] += 1;
                }
                tot += pointsPerLevel[i];
                phiCur += angStep;
            }
            m_numLevels = numLevels;
            return end;
        }

        /// <summary>
        /// Example: 12 points with limits 0 and 0 give levels at 0 and 45 degrees. total = 360 +
        /// 254.56 = 614.56 and avg = 614.56/11 = 55.87. The first level gets (int)(6.44 + 0.5) = 6
        /// and the last gets 12 - 6 - 1 = 5, leaving one point for the pole.
        /// </summary>
        protected double GetPointCounts(int numberPointsToMeasure, ref int numLevels, out int[] pointsPerLevel, out double[] phiAngles, ref bool makeLocalClearancePlane)
        {
            double num;
            double start, end;
            double angStep;
            double total;
            int tot;
            double avg;
            double phiCur;
            
            // The special count gives 10 levels at polar angles 0 to 81 in 9-degree steps, with 16
            // points each. It returns 90, which tells callers to measure the pole.
            if(numberPointsToMeasure == 161) // ROTARY CALIBRATION
            {
                numLevels = 10;
                double topPole = 0;
                double bottomPole2 = 90;
                pointsPerLevel = new int[numLevels];
                phiAngles = new double[numLevels];
                double angStep2;
                angStep2 = (bottomPole2 - topPole)/numLevels;
                double phiCur2 = topPole;
                for(int i = 0;i < numLevels; i++)
                {
                    phiAngles[i] = phiCur2;
                    phiCur2 += angStep2;
                    pointsPerLevel[i] = 16;
                }
                return bottomPole2;
            }
            
            start = m_levels[0];
            end = m_levels[1];
            if (start == end)
            {
                start = 0.0;
                end = 90.0;
            }
            if (start > end)
            {
                double aa = start;
                start = end;
                end = aa;
            }
            // SINGLE tip calibration always starts from one level, whatever the point count.
            if (m_tip.TipCalType == CalType.SINGLE) { numLevels = 1; }
            else if (numberPointsToMeasure < 8)
            {
                numLevels = 1;
            }
            else if (numberPointsToMeasure < 18)
            {
                numLevels = 2;
            }
            else if (numberPointsToMeasure < 32)
            {
                numLevels = 3;
            }
            else if (numberPointsToMeasure < 50)
            {
                numLevels = 4;
            }
            else if (numberPointsToMeasure < 72)
            {
                numLevels = 5;
            }
            else if (numberPointsToMeasure < 98)
            {
                numLevels = 6;
            }
            else if (numberPointsToMeasure < 128)
            {
                numLevels = 7;
            }
            else
            {
                numLevels = 8;
            }
            // Example: 5 points with limits 5 and 25 are forced to levels at 5 and 15. avg =
            // (358.63 + 347.73)/4 = 176.59, so the first level gets 2 + 1 = 3 and the last 5 - 3 -
            // 1 + 1 = 2.
            if (numLevels == 1 && Math.Abs(90.0 - end) > 0.01)  // force local clearance plane
            {
                makeLocalClearancePlane = true;
                numLevels = 2;
            }

            pointsPerLevel = new int[numLevels];
            phiAngles = new double[numLevels];
            angStep = (end - start) / numLevels;
            total = 0.0;
            phiCur = start;
            for (int i = 0; i < numLevels; i++)
            {
                phiAngles[i] = phiCur;
                total += 360.0 * NCMath.DCos(phiCur);
                phiCur += angStep;
            }
            tot = 0;
            avg = total / (numberPointsToMeasure - 1);
            phiCur = start;

            for (int i = 0; i < numLevels; i++)
            {
                num = 360.0 * NCMath.DCos(phiCur);
                if (i == numLevels - 1)
                {
                    pointsPerLevel[i] = numberPointsToMeasure - tot - 1;
                    if (Math.Abs(90.0 - end) > 0.01)
                        pointsPerLevel[i] += 1;
                }
                else
                {
                    pointsPerLevel[i] = (int)(num / avg + 0.5);
                    if (pointsPerLevel[i] < 2)
                        pointsPerLevel[i] = 2;
                    else if (i == 0 && Math.Abs(90.0 - end) > 0.01)
                        pointsPerLevel[i] += 1;
                }
                tot += pointsPerLevel[i];
                phiCur += angStep;
            }
            m_numLevels = numLevels;
            return end;
        }
        /// <summary>
        /// Checks five values against their nominals: X, Y and Z probe offset, tip diameter, and
        /// form error against 0. A zero tolerance always passes. Without a tip it returns false
        /// with every flag false. Example: diameter tolerance 0.5, nominal 6 and measured 6.3 pass.
        /// </summary>
        public bool CalibrationPasses(out bool[] passArray)
        {
            passArray = new bool[5] { false, false, false, false, false };
            if (m_tip == null) return false;
            double[] nominals = new double[5];
            double[] actuals = new double[5];
            m_calibrationNominals.CopyTo(nominals, 0);
            nominals[3] = m_tip.Diameter_Nominal;
            nominals[4] = 0.0;
            // The measured probe offset fills the start of the array; slots 3 and 4 are then
            // overwritten with diameter and form error.
            m_tip.Probe_Offset_Measured.CopyTo(actuals, 0);
            actuals[3] = m_tip.Diameter_Measured;
            actuals[4] = m_formError;
            // if tolerance is set to zero treat this as "don't care"
            bool allPass = true;
            for(int i = 0;i < 5;i++)
            {
                if (m_calibrationTolerances[i] == 0.0) passArray[i] = true;
                else
                {
                    if (Math.Abs(actuals[i] - nominals[i]) > m_calibrationTolerances[i])
                        allPass = false;
                    else
                        passArray[i] = true;
                }
            }
            return allPass;
        }

        /// <summary>
        /// Writes one header line, then each buffered uncompensated point as "index: (x, y, z)".
        /// </summary>
        public void CreatePointBufferOutput(string fileName)
        {
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                int count = m_pointBuffer.NumberPoints;
                sw.WriteLine("No.: (X, Y, Z)");

                for (int i = 0;i < count;i++)                
                {
                    double[] currentPoint = new double[3];
                    m_pointBuffer.GetUncompedPoint(i, ref currentPoint);
                    sw.WriteLine("{0}: ({1}, {2}, {3})", i, currentPoint[0], currentPoint[1], currentPoint[2]);
                }

                sw.Close();
            }
        }

        /// <summary>
        /// Replaces uncompensated points in order from a text file. Each line is split on commas
        /// and its first three non-blank fields are parsed; lines with fewer are skipped, as are
        /// lines past the current buffer size. Any exception is logged and ends the read, keeping
        /// the points replaced so far. Example: "1.5, 2, 3" sets the next point to (1.5, 2, 3).
        /// </summary>
        public void OverridePointBuffer(string fileName)
        {
            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    String line;
                    int numPoints = 0;
                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] words = line.Split(new char[] { ',' });
                        double[] point = new double[3];
                        int n = 0;
                        foreach (string word in words)
                        {
                            if (!string.IsNullOrEmpty(word.Trim()))
                            {
                                point[n++] = Convert.ToDouble(word);
                                if (n >= 3) break;
                            }
                        }

                        if (n >= 3)
                        {
                            if (numPoints < m_pointBuffer.NumberPoints)
                            {
                                m_pointBuffer.ChangeUncompedPoint(numPoints, point);
                            }
                            numPoints++;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                Bugout.CreateException(e);
                Bugout.WriteException(e);
                Console.WriteLine("I/O Error: ");
                Console.WriteLine(e.Message);
            }
        }

        public bool GetCurrentTipCenterPosition(ref double[] here)
        {
            double[] curUVW = new double[3];
            return GetCurrentPosition(ref here, ref curUVW);
        }
        public bool GetCurrentABCPosition(ref double[] abc)
        {
            return GetCurrentABC(ref abc);        
        }
        /// <summary>
        /// Reads raw X, Y and Z counters. It optionally converts them through the tip, then
        /// subtracts the work-offset XYZ. Example: counter X 120 with offset X 100 gives 20. When
        /// not connected it returns false and leaves here untouched.
        /// </summary>
        public bool GetCurrentPosition(bool applyWorkOff, bool applyTipOffset, ref double[] here)
        {
            MachineManager mm = Core.MachineManager;
            if (!mm.IsConnected())
            {
                return false;
            }
            Utilities.Kinematics.MachineAxes machAxes = new Utilities.Kinematics.MachineAxes();
            mm.GetCounters(ref machAxes);
            here[0] = machAxes.X;
            here[1] = machAxes.Y;
            here[2] = machAxes.Z;

            TipObject tip = m_tip;
            if (applyTipOffset && tip != null)
            {
                tip.GetTipPosition(here, ref here);
            }
            if (applyWorkOff && m_workOffset != null)
            {
                here[0] -= m_workOffset.gAxes.X;
                here[1] -= m_workOffset.gAxes.Y;
                here[2] -= m_workOffset.gAxes.Z;
            }
            return true;
        }

        /// <summary>
        /// The last commanded position is stored in machine coordinates, so every feature can read
        /// it back in its own frame.
        /// </summary>
        protected double[] GetLastMovePostionInFeature()
        {
            double[] pnt = new double[3];
            GlobalManager GM = Core.GlobalManager;
            MachineToFeature(true, GM.LastMovePosition, ref pnt);
            return pnt;
        }

        /// <summary>
        /// Stores in machine coordinates in GlobalManager, shared by all features. The next request
        /// planned by any feature starts from this point.
        /// </summary>
        protected void SetLastCommandPostion(double[] pntInFeature)
        {
            GlobalManager GM = Core.GlobalManager;
            double[] pointInMachine = new double[3];
            FeatureToMachine(true, pntInFeature, ref pointInMachine);
            GM.LastMovePosition = pointInMachine;
            Bugout.WriteFile(DebugLevels.Command,string.Format("Set LastCommandedPosition:{0} {1} {2}", GM.LastMovePosition[0], GM.LastMovePosition[1], GM.LastMovePosition[2]));
        }

        /// <summary>
        /// Refreshes the speeds from the global settings but keeps this feature's own prehit
        /// distance.
        /// </summary>
        public void UpdateMotionSpeed()
        {
           GlobalManager GM = Core.GlobalManager;
           MotionParameters mp = new MotionParameters();
           mp.m_moveSpeed = GM.TraverseFeedRate;
           mp.m_rotationSpeed = GM.RotationSpeed;
           mp.m_findingSpeed = GM.FindingFeedRate;
           mp.m_RotaryMeasureSpeed = GM.MeasureRotationSpeed;
           mp.m_prehit = PrehitDistance;
           MotionParams = mp;
        }


        public virtual void ClearManualSteps()
        {
            StartLearn();
        }


        /// <summary>
        /// Normalizes the width vector in place. If its length was not within 0.0001 of 1, or it is
        /// not close to perpendicular to the nominal axis (|dot| above 0.1), it is rebuilt as axis
        /// × third axis. Example: a zero vector is always rebuilt.
        /// </summary>
        public void CheckWidthVector()
        {
            bool runVectorCheck = false;

            double length = NCMath.normalize(3, ref m_widthVector);
            if (length < 0.9999 || length > 1.0001)
            {
                runVectorCheck = true;
            }
            else
            {
                if (Math.Abs(NCMath.dot(3, m_widthVector, m_nominal.Axis)) > 0.1)
                {
                    runVectorCheck = true;
                }
            }
            if (runVectorCheck)
            {
                NCMath.cross(m_nominal.Axis, m_thirdAxis, ref m_widthVector);
            }
        }


        /// <summary>
        /// Copies settings only, not measured results or buffered points. Levels and Sweeps are
        /// written straight into the clone's live arrays through their getters.
        /// </summary>
        protected void CloneCommonProperties(CommandFeature newFeature)
        {
            newFeature.LocalClearancePlaneInUse = this.m_localClearancePlane;
            newFeature.LocalClearancePlaneHeight = this.m_localClearanceHeight;
            newFeature.NumberLevels = this.NumberLevels;
            newFeature.PointsPerLevel = PointsPerLevel;
            newFeature.PointsToMeasure = PointsToMeasure;
            this.NominalNormal.CopyTo(newFeature.NominalNormal, 0);
            newFeature.NominalDiameter = NominalDiameter;
            newFeature.LocalClearancePlaneInUse = LocalClearancePlaneInUse;
            newFeature.LocalClearancePlaneHeight = LocalClearancePlaneHeight;
            newFeature.SearchDistance = SearchDistance;
            newFeature.PrehitDistance = this.PrehitDistance;
            newFeature.PatternLength = this.PatternLength;
            newFeature.PatternWidth = this.PatternWidth;
            newFeature.PatternLength2 = this.PatternLength2;
            newFeature.Offset1 = this.Offset1;
            newFeature.Offset2 = this.Offset2;
            newFeature.Offset3 = this.Offset3;
            newFeature.Offset4 = this.Offset4;

            this.Levels.CopyTo(newFeature.Levels, 0);
            this.Sweeps.CopyTo(newFeature.Sweeps, 0);
            newFeature.StartCornerAngle = this.StartCornerAngle;
            newFeature.EndCornerAngle = this.EndCornerAngle;
            newFeature.m_dependentFeature = this.m_dependentFeature;
            newFeature.m_useFeatureForAxisMeasurement = this.m_useFeatureForAxisMeasurement;
            newFeature.m_useAxisMeasurement = this.m_useAxisMeasurement;
            newFeature.m_AxisEnterValue = this.m_AxisEnterValue;
            newFeature.m_MeasurementHeight = this.m_MeasurementHeight;

        }

        protected void InitializeLastPosition()
        {
            GlobalManager GM = Core.GlobalManager;
            GM.InitLastCommandPostion();
            return;
        }

        /// <summary>
        /// Every request builder registers the same object in this feature's list and in the
        /// execute manager. QueueCompleted and ExecuteManager.Execute each depend on their own
        /// copy.
        /// </summary>
        protected int CreateReadCounterRequest(bool isCalibrating)
        {
            NCLiteCore.InterfaceObject.ReadCounterInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateReadCounterRequest(out newObj, m_tip, m_workOffset, m_transform);
            newObj.Calibrating = isCalibrating;
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateReadCounterRequest For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }

        /// <summary>
        /// Records the target as the last commanded position before queuing. Later planning, such
        /// as the lift in MoveToPrehitAndMeasure or a one-axis move, then starts from where this
        /// move ends.
        /// </summary>
        protected int CreateMoveRequest(double[] movePt, string subFeature = "" , string objId = "")
        {
            this.SetLastCommandPostion(movePt);
            NCLiteCore.InterfaceObject.MoveInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateMoveRequest(movePt, m_motion.m_moveSpeed, out newObj, m_tip, m_workOffset, m_transform);
            newObj.BelongedCommandId = DisplayName;
            newObj.SubFeatureId = subFeature;
            newObj.UnitId = objId;
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateMoveRequest For " + m_dispName + " " + string.Format("{0}, {1}, {2}", movePt[0], movePt[1], movePt[2]) + tagNumber.ToString());
            Console.WriteLine("CreateMoveRequest " + string.Format("{0}, {1}, {2}", movePt[0], movePt[1], movePt[2]) + " --- " + tagNumber.ToString());
            return tagNumber;
        }

        /// <summary>
        /// Changes only the chosen coordinate of the last commanded position, read in feature
        /// coordinates, so the stored position stays in step with the single-axis move.
        /// </summary>
        protected int CreateOneAxisMoveRequest(MachineAxesEnum axis, double target)
        {
            double[] movePt = this.GetLastMovePostionInFeature();
            movePt[(int)axis] = target;
            this.SetLastCommandPostion(movePt);
            NCLiteCore.InterfaceObject.MoveOneAxisInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateOneAxisMoveRequest(axis, target, m_motion.m_moveSpeed, out newObj, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateOneAxisMoveRequest For " + m_dispName + " " + string.Format("{0}, {1}", axis, target) + " --- " + tagNumber.ToString());
            return tagNumber;
        }

        /// <summary>
        /// Each rotary-table request raises the count that QueueCompleted lowers as these moves
        /// finish.
        /// </summary>
        protected int CreateMoveRotaryTableRequest(MachineAxesEnum axis, double target, string subFeature = "", string objId = "")
        {
            NCLiteCore.InterfaceObject.MoveRotaryTableInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateMoveRotaryTableRequest(axis, target, m_motion.m_rotationSpeed, out newObj,
                m_tip, m_workOffset, m_transform);
            newObj.BelongedCommandId = DisplayName;
            newObj.SubFeatureId = subFeature;
            newObj.UnitId = objId;
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateMoveRotaryTableRequest For " + m_dispName + " " + string.Format("{0}, {1}", axis, target) + " --- " + tagNumber.ToString());
            Console.WriteLine("CreateMoveRotaryTableRequest " + string.Format("{0}, {1}", axis, target) + " --- " + tagNumber.ToString() + " --- " + m_motion.m_rotationSpeed);
            ++m_RotTableMoveNumber;
            return tagNumber;
        }

        protected int CreateSearchMoveRotaryTableRequest(MachineAxesEnum axis, double target)
        {
            return CreateSearchMoveRotaryTableRequest(axis, target, m_motion.m_rotationSpeed);
        }

        protected int CreateSearchMoveRotaryTableRequest(MachineAxesEnum axis, double target, double speed)
        {
            SearchMoveRotaryTableInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateSearchMoveRotaryTableRequest(axis, target, speed, out newObj, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateSearchMoveRotaryTableRequest For " + m_dispName + " " + string.Format("{0}, {1}", axis, target) + " --- " + tagNumber.ToString());
            Console.WriteLine("CreateSearchMoveRotaryTableRequest " + string.Format("{0}, {1}", axis, target) + " --- " + tagNumber.ToString() + " --- " + m_motion.m_rotationSpeed);
            ++m_RotTableMoveNumber;
            return tagNumber;
        }

        protected int CreateMeasureRotaryRequest(MachineAxesEnum axis, double target, bool bSearch = false)
        {
            return CreateMeasureRotaryRequest(axis, target, m_motion.m_RotaryMeasureSpeed, bSearch);
        }

        protected int CreateMeasureRotaryRequest(MachineAxesEnum axis, double target, double speed, bool bSearch = false)
        {
            MeasureRotaryInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateMeasureRotaryRequest(axis, target, bSearch, speed, out newObj, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateMeasureRotaryRequest For " + m_dispName + " " + string.Format("Axis = {0}, target = {1}, Speed = {2}", axis, target, speed) + " --- " + tagNumber.ToString());
            Console.WriteLine("CreateMeasureRotaryRequest " + string.Format("{0}, {1}, {2}", axis, target, bSearch) + " --- " + tagNumber.ToString() + " --- " + m_motion.m_RotaryMeasureSpeed);

            ++m_RotTableMoveNumber;
            return tagNumber;
        }

        protected int CreateMoveWristRequest(MachineAxesEnum axis1, double target1, MachineAxesEnum axis2, double target2)
        {
            MoveWristInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateMoveWristRequest(axis1, target1, axis2, target2, m_motion.m_rotationSpeed, out newObj,
              m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateMoveWristRequest For " + m_dispName + " " + tagNumber.ToString());

            ++m_RotTableMoveNumber;
            return tagNumber;
        }

        /// <summary>
        /// Unlike the prehit form, this does not update the last commanded position. The caller's
        /// ijk becomes the object's probing vector.
        /// </summary>
        protected int CreateMeasureRequest(double[] target, double[] ijk, bool isCalibrating)
        {
            NCLiteCore.InterfaceObject.MeasureInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateMeasureRequest(target, m_motion.m_moveSpeed, out newObj, m_tip, m_workOffset, m_transform);
            newObj.Calibrating = isCalibrating;
            newObj.Vector = ijk;
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateMeasureRequest For " + m_dispName + " " + "Target " + string.Format("{0}, {1}, {2}", target[0], target[1], target[2]) + tagNumber.ToString());
            return tagNumber;
        }

        /// <summary>
        /// Records the prehit point, not the measure target, as the last commanded position, so the
        /// next lift or move is planned from the approach point. The target is copied, so callers
        /// may keep changing their array.
        /// </summary>
        protected int CreatePrehitMeasureRequest(double[] prehitPt, double[] measurePt, bool isCalibrating, string subFeature = "", string objId = "")
        {
            this.SetLastCommandPostion(prehitPt);

            NCLiteCore.InterfaceObject.MeasureInterfaceObject newObj;
            double[] movePt = new double[3];
            measurePt.CopyTo(movePt, 0);
            int tagNumber = m_executeManager.CreateMeasureRequest(prehitPt, movePt, m_motion.m_moveSpeed, out newObj, m_tip, m_workOffset, m_transform);
            newObj.Calibrating = isCalibrating;
            newObj.BelongedCommandId = DisplayName;
            newObj.SubFeatureId = subFeature;
            newObj.UnitId = objId;

            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreatePrehitMeasureRequest For " + m_dispName + string.Format("Prehit {0}, {1}, {2}", prehitPt[0], prehitPt[1], prehitPt[2]) + "Target " + string.Format("{0}, {1}, {2}", movePt[0], movePt[1], movePt[2]) + " " + tagNumber.ToString());
            Console.WriteLine("CreatePrehitMeasureRequest Prehit" + string.Format("{0}, {1}, {2}", prehitPt[0], prehitPt[1], prehitPt[2]) + " --- " + tagNumber.ToString());
            return tagNumber;
        }


        protected int CreateSearchMeasureRequest(double[] prehitPt, double[] measurePt, bool isCalibrating = false)
        {
            this.SetLastCommandPostion(prehitPt);

            NCLiteCore.InterfaceObject.SearchMeasureInterfaceObject newObj;
            double[] movePt = new double[3];
            measurePt.CopyTo(movePt, 0);

            int tagNumber = m_executeManager.CreateSearchMeasureRequest(prehitPt, movePt, m_motion.m_moveSpeed, out newObj, m_tip, m_workOffset, m_transform);
            newObj.Calibrating = isCalibrating;
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateSearchMeasureRequest For " + m_dispName + " " + tagNumber.ToString() + " with speed " + m_motion.m_moveSpeed);
            Bugout.WriteFile(DebugLevels.Command, "CreateSearchMeasureRequest prehit position is {0}", prehitPt);
            Bugout.WriteFile(DebugLevels.Command, "CreateSearchMeasureRequest target position is {0}", movePt);

            Console.WriteLine("CreateSearchMeasureRequest " + string.Format("{0}, {1}, {2}", prehitPt[0], prehitPt[1], prehitPt[2]) + " ---  --- " + tagNumber.ToString());
            return tagNumber;
        }

        protected int CreateManualMeasureRequest(bool isCalibrating)
        {
            NCLiteCore.InterfaceObject.ManualMeasureInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateManualMeasureRequest(out newObj, m_tip, m_workOffset, m_transform);
            newObj.Calibrating = isCalibrating;
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateManualMeasureRequest For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }

        protected int CreateProbeRotationRequest(double angle)
        {
            NCLiteCore.InterfaceObject.ProbeRotationInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateProbeRotationRequest(angle, out newObj, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateProbeRotationRequest For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }
        protected int CreateLoadProbeRequest(int i_PocketNumber)
        {
            NCLiteCore.InterfaceObject.LoadProbeInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateLoadProbeRequest(out newObj, m_tip, m_workOffset, m_transform, i_PocketNumber);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            return tagNumber;
        }

        protected int CreateActiveWorkOffsetRequest(string gcode)
        {
            NCLiteCore.InterfaceObject.ActiveWorkOffsetInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateActiveWorkOffsetRequest(gcode, out newObj, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateActiveWorkOffsetObj For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }
        protected int CreateUpdateToolOffsetRequest(string toolNumber, double lengthWear, double diameterWear)
        {
            NCLiteCore.InterfaceObject.UpdateToolOffsetInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateUpdateToolOffsetRequest(out newObj, toolNumber, lengthWear, diameterWear, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateUpdateToolOffsetRequest For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }
        protected int CreateUpdateWorkOffsetRequest(string gName, WorkOffsets workOffsetAxes)
        {
            NCLiteCore.InterfaceObject.UpdateWorkOffsetInterfaceObject newObj;
            int tagNumber = m_executeManager.CreateUpdateWorkOffsetRequest(out newObj, gName, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(newObj);
            m_executeManager.AddToList(newObj);
            Bugout.WriteFile(DebugLevels.Command, "CreateUpdateWorkOffsetRequest For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }

        protected int CreateSuspendRequest()
        {
            NCLiteCore.InterfaceObject.SuspendInterfaceObject suspend;
            int tagNumber = m_executeManager.CreateSuspendRequest(out suspend, m_tip, m_workOffset, m_transform);
            m_executeList.AddToList(suspend);
            m_executeManager.AddToList(suspend);
            Bugout.WriteFile(DebugLevels.Command, "CreateSuspendRequest For " + m_dispName + " " + tagNumber.ToString());
            return tagNumber;
        }

        /// <summary>
        /// Rounds only the fractional part to the nearest multiple of snapValue, with exact halves
        /// rounding down, and mirrors the result for negative values. Example: 2.37 with snap 0.05
        /// gives 2.35, and -2.38 gives -2.40. A snap below 1e-10 returns the value unchanged.
        /// </summary>
        private double SnapIt(double value, double snapValue)
        {
            if (snapValue < 1e-10)
            {
                return value;
            }

            double sign = 1.0;
            if (value < 0.0)
            {
                sign = -1.0;
                value = -1.0 * value;
            }

            double integer = Math.Truncate(value);
            double partial = value - integer;

            int intSnap = (int)(partial / snapValue);
            if ((partial - intSnap * snapValue) > 0.5 * snapValue)
            {
                intSnap = intSnap + 1;
            }

            return sign* (integer + intSnap * snapValue);
        }

        /// <summary>
        /// In inch mode the value is divided by INCHTOMM, snapped on the inch grid and multiplied
        /// back. The result stays in the stored unit but lands on an inch step. Example: with snap
        /// 0.001, 25.4004 becomes 25.4.
        /// </summary>
        public double getSnapValue(double value)
        {
            double snapValue = Core.GlobalManager.SnapValue;

            if (Core.GlobalManager.MeasurementUnit == MeasurementUnits.Inch)
            {
                value = value / Utilities.NCGUtility.INCHTOMM;
            }

            double result = SnapIt(value, snapValue);

            if (Core.GlobalManager.MeasurementUnit == MeasurementUnits.Inch)
            {
                result = result * Utilities.NCGUtility.INCHTOMM;
            }
            return result;
        }

        /// <summary>
        /// Snaps the first three elements independently, so value needs at least three.
        /// </summary>
        public double[] getSnapValue(double[] value)
        {
            return new double[3] { getSnapValue(value[0]), getSnapValue(value[1]), getSnapValue(value[2]) };
        }

        /// <summary>
        /// Uses the separate angle snap setting and no unit conversion.
        /// </summary>
        public double getSnapAngleValue(double value)
        {
            double snapValue = Core.GlobalManager.SnapAngleValue;
            return SnapIt(value, snapValue);
        }

        /// <summary>
        /// Snaps the vector's two direction angles, not its components, and rebuilds the vector
        /// from the snapped angles.
        /// </summary>
        public double[] getSnapVectorValue(double[] vector)
        {
            double[] angles = new double[2];
            Convert3DVectorToAngles(vector, ref angles);
            angles[0] = getSnapAngleValue(angles[0]);
            angles[1] = getSnapAngleValue(angles[1]);
            double[] v = new double[3];
            ConvertAnglesTo3DVector(angles, ref v);
            return v;
        }

        /// <summary>
        /// Set through FindCenter; derived features read it.
        /// </summary>
        protected bool m_findCenter;
        protected bool m_isClockwise = true;
        
        protected double[] m_startPoint = new double[3];
        /// <summary>
        /// Checked and, if needed, rebuilt by CheckWidthVector.
        /// </summary>
        protected double[] m_widthVector = new double[3] ;
        /// <summary>
        /// Each completion flag is raised by QueueCompleted when an object of the matching kind
        /// finishes; nothing here clears them.
        /// </summary>
        protected bool m_updateWorkOffsetCompleted;
        protected bool m_updateToolOffsetCompleted;
        protected bool m_activeWorkOffsetCompleted;
        protected bool m_selectProbeCompleted;
        /// <summary>
        /// Count of rotary requests still outstanding; when QueueCompleted brings it back to zero
        /// it sets m_RotTableCompleted.
        /// </summary>
        protected int m_RotTableMoveNumber;
        protected bool m_RotTableCompleted = false;
        protected bool m_moveCompleted = false;
    }
}
