/*
 * Implements a single-point probe feature that is taught, measured and reported through the shared
 * CommandFeature machinery. StartLearn prepares the transforms and, for manual points, queues a
 * manual hit. LearnMeasure then fixes the nominal from that hit, sets the approach axis and queues
 * either a manual re-measure or a move plus prehit search. Probe hits land in m_pointBuffer, and
 * Compute turns buffer point 0 into the actual position through ComputeGeometry and moves the
 * status from LEARNLEARN to LEARNMEASURE or DONE. m_setStatusDone, m_thirdAxis and the
 * clearance-plane flag are shared state that these steps set in order, while Save, Load and
 * XmlOutput carry the nominal, face and per-axis tolerances to and from XML.
 */
using System;
using System.Xml;

namespace NCLiteCore.Commands
{
    public class CommandPoint : CommandFeature
    {
        /// <summary>
        /// Gates the status change in Compute. StartLearn clears it so the teaching hit only
        /// refreshes geometry, and LearnMeasure and BuildExecutionQueue set it again so the next
        /// Compute can move the command to LEARNMEASURE or DONE.
        /// </summary>
        protected bool m_setStatusDone = true;
        #region Constructors (8) 

        public CommandPoint(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype,
            TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_categoryType = Utilities.CommandType.PCD_Category_Point;
            m_createdType = Utilities.CommandType.PCD_Point;
            m_nominal = new Features.FeaturePoint();
            m_actual = new Features.FeaturePoint();
            m_commandType = ctype;
            m_useAxisMeasurement = false;
            // A point needs one hit on one level, so these counts are all 1; BuildExecutionQueue
            // queues nothing and fails if m_numPointsToMeasure drops below 1.
            m_numPointsToMeasure = 1;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 1;
            m_numLevels = 1;
            // -1 means no learn point is pending; Compute returns early without computing while
            // this is 0 or more.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            // Both guide arrays hold exactly one entry, which InitGuideMessages fills, so it must
            // run after they are allocated.
            m_learningMessages = new string[1];
            m_learnPointType = new Utilities.LearnPointType[1];
            InitGuideMessages();
        }

        protected virtual void InitGuideMessages()
        {
            // Manual-point mode asks the operator to take the hit; otherwise the operator
            // positions the probe as a virtual guide.
            if (Core.ManualPoints())
            {
                m_learningMessages[0] = GlobalResource.StringRes.MSG_POINT_MEASURE;
                m_learnPointType[0] = Utilities.LearnPointType.Probe;
            }
            else
            {
                m_learningMessages[0] = GlobalResource.StringRes.MSG_POINT_POSITION;
                m_learnPointType[0] = Utilities.LearnPointType.VIRTUAL_GUIDE;
            }
        }

        #endregion Constructors 

        #region Public Methods (17) 

        /// <summary>
        /// Starts the learn, upon any override this method (indicating a specific command's learn method is to be used)
        /// the base method must be called first as it ensures the proper setup of the command.
        /// </summary>
        /// <returns></returns>
        public override bool StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn();
            m_totalLearnPoints = 1;
            double[] tip = new double[3];
            // The feature transform is built around a zero origin before any manual request is
            // created.
            BuildFeatureTransform(tip);
            // In manual mode the manual hit is queued and run at once as a one-request queue, with
            // the start and end IDs the same.
            if (m_manualPoints)
            {
                int reqID = CreateManualMeasureRequest(false);
                m_executeManager.Execute(reqID, reqID);
            }
            // Clearing the flag keeps Compute from finishing the command on the teaching hit;
            // LearnMeasure sets it again.
            m_setStatusDone = false;
            m_status = Utilities.CommandStatus.Learning;
            TriggerUI();
            return true;
        }

        /// <summary>
        /// Method called to perform the final learn step in a features learn routine
        /// any class overriding this method should call the base method first
        /// </summary>
        /// <returns>If False then the learn process is to be aborted otherwise if True the learn continues</returns>
        public override bool LearnMeasure()
        {
            // Resetting the learn counters lets Compute reach ComputeGeometry again, since it
            // returns early while m_currentLearnPoint is 0 or more.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            m_setStatusDone = true;
            double[] feature = new double[3];
            BuildFeatureTransform(feature);
            // The taught actual position becomes the nominal, and the nominal normal, normalised
            // and carried into feature axes, becomes m_thirdAxis, the approach axis used for
            // compensation and for every later hit.
            m_nominal.Position = m_actual.Position;
            double[] tempNormal = NominalNormal;
            MathRoutines.NCMath.normalize(3, ref tempNormal);
            VectorTransform(tempNormal, ref m_thirdAxis);
            SetLearnClearancePlane();
            if (Core.ManualPoints())
            {
                // Manual mode drops the teaching hit and queues a fresh measurement of the new
                // nominal that suspends afterwards; if the queue cannot be built, the learn is
                // aborted.
                m_numPointsInBuffer = 0;
                m_pointBuffer.Reset();
                m_learningStep = 1;
                if (BuildExecutionQueue(true, false))
                    m_status = Utilities.CommandStatus.Learning;
                else
                    return false;
            }
            else
            {
                double[] startPoint = new double[3];
                double[] approachVector = new double[3];

                // The start point must be read before the buffer is reset below; the search target
                // is offset from it by -SearchDistance along m_thirdAxis through NCMath.delta.
                m_pointBuffer.GetUncompedPoint(0, ref startPoint);
                MathRoutines.NCMath.delta(startPoint, -1.0 * SearchDistance, m_thirdAxis, ref approachVector);
                int gotoStartPoint = CreateMoveRequest(startPoint, "", "");
                int findPoint = CreatePrehitMeasureRequest(startPoint, approachVector, false, "", "");
                // The clearance check is switched off for this search, so ClearanceHeightOkay
                // accepts any height.
                m_useClearancePlane = false;
                m_numPointsInBuffer = 0;
                m_pointBuffer.Reset();
                // Outside LEARN mode the queue's end ID becomes a newly created suspend request
                // instead of the prehit search.
                if (m_measMode != Utilities.MeasurementMode.LearnOnly)
                    findPoint = CreateSuspendRequest();
                ExecuteQueue(gotoStartPoint, findPoint, Utilities.CommandStatus.Measuring, true);
                m_learningStep = 1;
                m_status = Utilities.CommandStatus.Learning;
            }

            TriggerUI();
            return true;
        }

        /// <summary>
        /// This is a preflight check to make sure the indicated parameter is valid
        /// </summary>
        /// <param name="stage">which test stage to check for</param>
        /// <returns>Returns true if the parameter is valid</returns>
        public override Utilities.CommandTestFailure TestParameters(Utilities.CommandTestStage stage)
        {
            // The prehit check runs first, and its failure is returned without testing the
            // clearance plane.
            Utilities.CommandTestFailure temp = (TestPrehit());
            if (temp != Utilities.CommandTestFailure.OK)
                return temp;
            temp = (TestClearancePlane(stage));
            return temp;
        }

        public override double GetSafeHeight()
        {
            // The tip normal in part coordinates is dotted with the nominal and the measured
            // radius plus prehit is added; for example, normal (0,0,1), nominal Z 10, radius 1 and
            // prehit 2 give 13.
            double[] machineNormal = m_tip.NormalVector;
            MachineToPart(false, machineNormal, ref machineNormal);
            return (MathRoutines.NCMath.dot(3, machineNormal, m_nominal.Position) + (m_tip.Radius_Measured + m_motion.m_prehit));
        }

        /// <summary>
        /// Method called BEFORE a point is taken
        /// </summary>
        /// <param name="learning">If true then this is called during the learning phase, otherwise it is an execution</param>
        /// <returns>If False then the learn process is to be aborted otherwise if True the learn continues</returns>
        public override bool ClearanceHeightOkay(bool learning)
        {
            // When the clearance check is off, every height is accepted.
            if (!m_useClearancePlane)
                return true;
            double[] machineNormal = m_tip.NormalVector;
            MachineToPart(false, machineNormal, ref machineNormal);
            // This is the same height as GetSafeHeight. A height of 13 against a clearance plane
            // at 12 fails the command with a fatal interference error, while exactly 12 passes
            // because the test is strict.
            double actualHeight = MathRoutines.NCMath.dot(3, machineNormal, m_nominal.Position) + (m_tip.Radius_Measured + m_motion.m_prehit);
            Features.FeaturePlane clearancePlane = new Features.FeaturePlane();

            Core.ProgramsManager.ClearancePlaneForCommand(this, ref clearancePlane);
            if (actualHeight > clearancePlane.Height)
            {
                m_status = Utilities.CommandStatus.Failure;
                AddError(Utilities.ErrorLevel.Fatal, Utilities.FailureReason.INTERFERENCE);
                return false;
            }
            return true;
        }

        public override void SetLearnClearancePlane()
        {
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            // Only manual-point learning keeps the clearance check on; guided learning turns it
            // off.
            if (Core.ManualPoints())
                m_useClearancePlane = true;
            else
                m_useClearancePlane = false;
            // The clearance axis is the m_third index cast directly to the machine axis enum.
            m_clearAxis = (Utilities.MachineAxesEnum)m_third;
        }

        public override Command Clone()
        {
            CommandFeature newFeature = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandFeature;
            CloneCommand(newFeature);
            newFeature.NominalMeasurePoint = NominalMeasurePoint;
            // The measured point is copied only once the command has executed, so a clone of a
            // command that has not run carries only the nominal.
            if (IsExecuted)
                newFeature.ActualMeasurePoint = ActualMeasurePoint;
            newFeature.CloneReport(m_report);
            return newFeature;
        }

        public override bool Learn(int step)
        {
            // No per-step work is done here; teaching runs through StartLearn, LearnMeasure and
            // Compute.
            return true;
        }

        public override bool ComputeGeometry(bool learning)
        {
            // A single point has no form, so the form error is always 0.
            m_formError = 0.0;
            // Point 0 is compensated for tip radius along m_thirdAxis, so LearnMeasure or
            // BuildExecutionQueue must have set that axis first; the result is then moved from
            // feature to part coordinates.
            m_pointBuffer.CompensatePoint(0, m_thirdAxis);
            double[] point = new double[3];
            m_pointBuffer.GetCompedPoint(0, ref point);
            FeatureToPart(true, point, ref point);
            m_actual.Position = point;
            // The actual normal is copied from the nominal, as one hit cannot measure a direction.
            m_actual.Normal = m_nominal.Normal;
            if (!learning)
                m_isMeasured = true;
            // The clearance check runs only while learning and only when no learn point is
            // pending.
            if (learning && (m_currentLearnPoint < 0))
            {
                if (!ClearanceHeightOkay(true))
                    return false;
            }
            return true;

        }

        public override bool Compute(bool learning)
        {
            // While a learn point is pending, the hit is accepted without computing anything.
            if (m_currentLearnPoint >= 0)
                return true;
            // An empty buffer returns false without changing the status.
            if (m_numPointsInBuffer < 1)
                return false;
            bool ok = ComputeGeometry(learning);
            if (!ok)
                m_status = Utilities.CommandStatus.Failure;
            // After a real measurement the buffer is emptied so the next run starts with zero
            // hits; while learning, the hit is kept.
            if (!learning)
            {
                m_numPointsInBuffer = 0;
                m_pointBuffer.Reset();
            }
            // Status moves only when the flag is set and the geometry succeeded. LEARNLEARN copies
            // the snapped actual into the nominal and then either queues a verifying measurement
            // (LEARN mode, status LEARNMEASURE) or finishes. LEARNMEASURE finishes, copying again
            // in LEARN mode. A failed geometry still returns true, with the failure carried by the
            // FAILED status.
            if (m_setStatusDone & ok)
            {
                if (m_status == Utilities.CommandStatus.Learning)
                {
                    CopyLearnedToNominal();
                    m_pointBuffer.Reset();
                    if (m_measMode == Utilities.MeasurementMode.LearnOnly)
                    {
                        m_status = Utilities.CommandStatus.Measuring;
                        BuildExecutionQueue(true, false);
                    }
                    else
                        m_status = Utilities.CommandStatus.Done;
                }
                else
                    if (m_status == Utilities.CommandStatus.Measuring)
                    {
                        if (m_measMode == Utilities.MeasurementMode.LearnOnly)
                            CopyLearnedToNominal();
                        m_status = Utilities.CommandStatus.Done;
                    }
            }
            return true;
        }

        public override void CopyLearnedToNominal()
        {
            // The nominal is the measured position passed through getSnapValue.
            m_nominal.Position = getSnapValue(m_actual.Position);
        }

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            // Before a suspended run the last position is initialised. The measured flag is
            // cleared and the status flag set so the coming Compute can finish the command.
            if (suspendAfter)
                InitializeLastPosition();
            m_isMeasured = false;
            m_setStatusDone = true;
            if (m_numPointsToMeasure < 1)
            {
                AddError(Utilities.ErrorLevel.Fatal, Utilities.FailureReason.NotEnoughPoints);
                return false;
            }
            if (finding)
                m_learningStep = 1;
            // An interfering clearance height stops the queue here, with the command already
            // marked FAILED by ClearanceHeightOkay.
            if (!ClearanceHeightOkay(false))
                return false;
            double radius = m_tip.Radius_Measured;
            double[] nominal = new double[3];
            // Transforms are rebuilt around the current nominal before it is converted to feature
            // coordinates and the normalised nominal normal becomes m_thirdAxis.
            SetPartTransform();
            BuildFeatureTransform(NominalMeasurePoint);
            PartToFeature(true, NominalMeasurePoint, ref nominal);
            double[] tempNormal = NominalNormal;
            MathRoutines.NCMath.normalize(3, ref tempNormal);
            VectorTransform(tempNormal, ref m_thirdAxis);
            int gotoStart = 0;
            int findPoint = 0;
            // One move-and-measure is queued along m_thirdAxis with distances prehit+radius and
            // radius-prehit; with radius 1 and prehit 2 these are 3 and -1. gotoStart receives the
            // start request ID through ref.
            findPoint = CreateMoveMeasureRequest(nominal, m_motion.m_prehit + radius, radius - m_motion.m_prehit, m_thirdAxis, true, ref gotoStart, true);
            m_currentLearnPoint = -1;
            // With suspendAfter, the queue's end ID becomes a new suspend request.
            if (suspendAfter)
                findPoint = CreateSuspendRequest();

            ExecuteQueue(gotoStart, findPoint, Utilities.CommandStatus.Measuring, true);
            return true;
        }

        public override bool Execute(bool suspend)
        {
            // Only a suspended execution reloads the learn offset. Every execution runs in MEASURE
            // mode, so a LEARNMEASURE pass finishes without overwriting the nominal.
            if (suspend)
                GetLearnOffset();
            m_measMode = Utilities.MeasurementMode.MeasureOnly;
            return BuildExecutionQueue(suspend, false);
        }

        public override bool IsFeature()
        {
            return true;
        }

        public override bool MeasuredUsableX()
        {
            DetermineAxes();
            // Only the axis index held in m_third after DetermineAxes counts as measured, so at
            // most one of X, Y and Z is usable.
            if (m_third == 0) return true;
            return false;
        }

        public override bool MeasuredUsableY()
        {
            DetermineAxes();
            if (m_third == 1) return true;
            return false;
        }

        public override bool MeasuredUsableZ()
        {
            DetermineAxes();
            if (m_third == 2) return true;
            return false;
        }
        public override bool DefinesPointInFace(Utilities.MeasurementFace face)
        {
            DetermineAxes();
            // The face enum is folded onto an axis index modulo 3; for example, a face whose value
            // is 4 maps to axis 1, Y.
            int axis = (int)face % 3; 
            if (m_third == axis) return true;
            return false;
        }

        public override bool DefinesLineInFace(Utilities.MeasurementFace face)
        {
            // One point cannot define a line.
            return false;
        }

        public override Utilities.MeasurementFace CaculateWorkFaceInPartForReport()
        {
            return m_face;
        }

        protected override void BuildReportParameters()
        {
            base.BuildReportParameters();
            // Each axis report entry is evaluated from the nominal and actual report points, using
            // indexes 0 to 2 for X to Z.
            double[] nominal = NominalReportPoint;
            double[] actual = ActualReportPoint;
            EvaluationStruct temp = m_report.getX();
            EvaluateParameter(ref temp, nominal[0], actual[0], true);
            temp = m_report.getY();
            EvaluateParameter(ref temp, nominal[1], actual[1], true);
            temp = m_report.getZ();
            EvaluateParameter(ref temp, nominal[2], actual[2], true);
        }

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement ele = null;
            SaveCommons(xmlDoc, xmlParent);
            ele = xmlDoc.CreateElement("PointPosition");
            xmlParent.AppendChild(ele);
            // The nominal is always written; the per-axis enable flags and tolerances are written
            // only when the program file version is above 0.
            Utilities.XMLUtilities.AddAttribute(xmlDoc, ele, "Nominal", m_nominal.Position, true, 3);
            if (ProgramsManager.FileVersion > 0)
            {
                #region Save Report Parameter
                ele = xmlDoc.CreateElement("Report");
                xmlParent.AppendChild(ele);
                XmlElement ax = xmlDoc.CreateElement("X");
                ele.AppendChild(ax);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "Enabled", m_report.ReportAxis.ReportX, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "plusTol", m_report.getX().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "minTol", m_report.getX().m_minusTol, true);
                ax = xmlDoc.CreateElement("Y");
                ele.AppendChild(ax);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "Enabled", m_report.ReportAxis.ReportY, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "plusTol", m_report.getY().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "minTol", m_report.getY().m_minusTol, true);
                ax = xmlDoc.CreateElement("Z");
                ele.AppendChild(ax);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "Enabled", m_report.ReportAxis.ReportZ, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "plusTol", m_report.getZ().m_plusTol, true);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, ax, "minTol", m_report.getZ().m_minusTol, true);
                #endregion
            }
        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);
            double[] temp = new double[3];
            // The nominal is replaced only if the element is found; otherwise it keeps its
            // previous value.
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointPosition", "Nominal", ref temp))
                m_nominal.Position = temp;
            // The Face getter recomputes the face from the loaded nominal normal and caches it in
            // m_face, so it must run after LoadCommons and the position load.
            m_face = Face;
            LoadReportParameters(xmlDoc, xmlParent);
        }

        public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            XmlElement xmlPoint = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlNode,
                @"FeatureCmd", @"Type", Utilities.PCDObjectTypes.POINT_TYPE);
            Utilities.XMLUtilities.AddProperty(xmlDoc, xmlPoint, "ID", DisplayName);
            // Positions are converted to inch units, while direction vectors are written
            // unchanged.
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmlPoint, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
            Utilities.XMLUtilities.CreateElementIJK(xmlDoc, xmlPoint, "TheoVector", m_nominal.Normal);
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmlPoint, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));
            // A location result is added to the parent node, beside the feature element, only for
            // the axis MeasuredUsable reports, and its tolerances are passed without unit
            // conversion.
            if (MeasuredUsableX())
            {
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.X_LOCATION_TYPE, "X", DisplayName,
GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]), m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            }
            if (MeasuredUsableY())
            {
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.Y_LOCATION_TYPE, "Y", DisplayName,
GlobalUtility.ToInchUnit(m_nominal.Position[1]), GlobalUtility.ToInchUnit(m_actual.Position[1]), m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);
            }
            if (MeasuredUsableZ())
            {
                Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.Z_LOCATION_TYPE, "Z", DisplayName,
GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]), m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
            }
        }

        public override bool NeedReported()
        {
            return true;
        }

        #endregion Public Methods
        public override Utilities.MeasurementFace Face
        {
            get
            {
                // The getter rebuilds the transforms around a zero origin, maps the nominal normal
                // to machine coordinates and stores the matching face in m_face.
                double[] machineLocation = new double[3];
                double[] machineNormal = new double[3];
                SetPartTransform();
                BuildFeatureTransform(machineLocation);
                PartToMachine(false, m_nominal.Normal, ref machineNormal);
                m_face = Utilities.WorkFaceUtility.GetFace(machineNormal);
                return m_face;
            }
            set
            {
                m_face = value;
                // UNKNOWN stores the face but leaves the nominal normal untouched. Any other face
                // sets the nominal normal to that face's machine vector, expressed in part
                // coordinates and normalised.
                if (value != Utilities.MeasurementFace.None)
                {
                    double[] machineNormal = Utilities.WorkFaceUtility.GetFaceVector(value);
                    double[] shaftNormal = new double[3];
                    SetPartTransform();
                    BuildFeatureTransform(shaftNormal);
                    MachineToPart(false, machineNormal, ref shaftNormal);
                    MathRoutines.NCMath.normalize(3, ref shaftNormal);
                    m_nominal.Normal = shaftNormal;
                }
            }
        }
    }
}
