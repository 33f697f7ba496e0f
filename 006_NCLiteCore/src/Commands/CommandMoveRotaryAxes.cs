/*
 * Learns a rotary-axis move by reading the current counters and A/B/C angles once, stores them as
 * the nominal point and angles, and holds a per-axis list of target angles that can override them.
 * On execution it checks the sub-spindle stroke end, then queues a retract move, a move to the
 * stored point, one request per rotary table or wrist axis whose angle differs, an optional extra
 * move and an optional suspend. The part transform and the probe tip depend on the nominal angles,
 * so both are rebuilt whenever those angles change. Settings round-trip through Save and Load as
 * XML attributes and elements.
 */
using System;
using System.Collections.Generic;
using GlobalResource;
using NCLiteCore.ExecuteManager;
using Utilities;
using Utilities.Kinematics;
using Utilities.EventArgs;
using Utilities.LogFileOutput;
using System.Xml;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using NCLiteCore.Commands.Move;

namespace NCLiteCore.Commands
{
    public class CommandMoveRotaryAxes : CommandFeature
    {
        /// <summary>
        /// Stroke-end W captured at learn time from the machine's expected value, and compared with
        /// the live value before execution.
        /// </summary>
        public double StrokeEndPosition { get; set; }

        /// <summary>
        /// Target angles per axis; null until UpdateAxesList or Load with a positive count fills
        /// it, and every reader checks for null or empty before use.
        /// </summary>
        private List<RotaryAxisData> m_MoveRotAxesList = null;
        /// <summary>
        /// Index into the six probe-approach directions; see ComputePrimaryDirectionInFeatureCoord
        /// for how an index becomes a vector.
        /// </summary>
        private PrimaryDirectionType m_primaryDirectionType = PrimaryDirectionType.Right;

        public PrimaryDirectionType PrimaryDirection
        {
            get
            {
                return m_primaryDirectionType;
            }
            set
            {
                m_primaryDirectionType = value;
            }
        }

        public override bool IsDefineRotaryAxes()
        {
            return true;
        }

        /// <summary>
        /// UI用這function更新此command的rotary axes angles資訊
        /// </summary>
        public void UpdateAxesList(List<RotaryAxisData> axesList)
        {
            if (m_MoveRotAxesList == null)
                m_MoveRotAxesList = new List<RotaryAxisData>();
            m_MoveRotAxesList.Clear();
            foreach (RotaryAxisData rtObj in (axesList as List<RotaryAxisData>))
            {
                RotaryAxisData _copyObj;
                rtObj.CopyTo(out _copyObj);
                m_MoveRotAxesList.Add(_copyObj);
            }
            NominalABC = this.RotAngles;
        }

        /// <summary>
        /// Starts from the learned angles in m_rotAngles and overwrites only the axes present in
        /// the target list, so an axis with no entry keeps its learned angle. Example: learned {10,
        /// 0, 0} and one B target of 90, with B one past A in MachineAxesEnum, gives {10, 90, 0}.
        /// </summary>
        public double[] RotAngles
        {
            get
            {
                double[] rtNom = new double[3];
                //assign all original Rotary Angle to rtNom
                this.m_rotAngles.CopyTo(rtNom, 0);
                if (m_MoveRotAxesList != null)
                {
                    if (m_MoveRotAxesList.Count > 0)
                    {
                        foreach (RotaryAxisData rtObj in (m_MoveRotAxesList as List<RotaryAxisData>))
                        {
                            int i = (int)(rtObj.AxisName) - (int)MachineAxesEnum.A;
                            //Therefore, use A-Axis to be subscript of array directly!!
                            rtNom[i] = rtObj.TargetValue;
                        }
                    }
                }
                return rtNom;
            }
        }

        /// <summary>
        /// Returns false with an angle of 0 when no wrist axis is in the list; with a wrist, the
        /// first one found gives its angle through RotAngles.
        /// </summary>
        public bool GetWristAxisAngle(out double wristAngle)
        {
            bool moveWrist = false;
            wristAngle = 0.0;
            foreach (RotaryAxisData rtObj in new List<RotaryAxisData>(m_MoveRotAxesList ?? new List<RotaryAxisData>()))
            {
                if (rtObj.AxisDef.KinematicsType == AxisType.wrist)
                {
                    getRotaryAngleByAxis(rtObj.AxisDef.MaptoNCGAxisID, out wristAngle);
                    moveWrist = true;
                    break;
                }
            }
            return moveWrist;
        }

        /// <summary>
        /// Reads from RotAngles, so the result is the target angle when the axis has one and the
        /// learned angle otherwise.
        /// </summary>
        public void getRotaryAngleByAxis(MachineAxesEnum rtAxis, out double angle)
        {
            double[] MoveAngles = new double[3];
            this.RotAngles.CopyTo(MoveAngles, 0);
            //Therefore, use A-Axis to be subscript of array directly!!
            int ind = (int)rtAxis - (int)MachineAxesEnum.A;
            angle = MoveAngles[ind];
        }

        /// <summary>
        /// The returned list is new but holds the command's own items, so a DisplayName filled in
        /// here stays on them. Names come from the machine's axis list, matched on AxisName, only
        /// for items whose AxisDef has no displayed name; if several match, the last one wins.
        /// </summary>
        public void GetAxesList(out List<RotaryAxisData> axesList)
        {
            axesList = new List<RotaryAxisData>(m_MoveRotAxesList ?? new List<RotaryAxisData>());
            MachineManager rtMgr = Core.MachineManager;
            if (rtMgr != null)
            {
                List<RotaryAxisData> list;
                rtMgr.GetRotaryAxesFromMachine(out list);
                foreach (RotaryAxisData rtObj in axesList)
                {
                    //assign list member name
                    if (string.IsNullOrEmpty(rtObj.AxisDef.DisplayedName))
                    {
                        foreach (RotaryAxisData rtItem in list)
                        {
                            if (rtObj.AxisName.Equals(rtItem.AxisName))
                                rtObj.DisplayName = rtItem.DisplayName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set up for a single learn point with two prompt messages.
        /// </summary>
        public CommandMoveRotaryAxes(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_commandType = ctype;
            m_nominal = new NCLiteCore.Features.FeaturePoint();
            m_currentLearnPoint = 0;
            m_totalLearnPoints = 1;
            m_learningMessages = new string[2];
            m_learningMessages[0] = StringRes.MSG_FEATURE_FRAME_LEARN1;
            m_learningMessages[1] = StringRes.PCD_ADD_COMMAND;
            m_learnPointType = new LearnPointType[1];
            m_learnPointType[0] = LearnPointType.Single;
            m_needMonitorRunning = true;
        }

        /// <summary>
        /// Learning this command never uses a clearance plane.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            m_useClearancePlane = false;
        }

        /// <summary>
        /// Resets the learn step and point counters to zero before the UI is refreshed, so a
        /// restarted learn begins at the first point.
        /// </summary>
        public override bool StartLearn()
        {
            GetLearnOffset();

            CommonStartLearn();
            m_learningStep = 0;
            m_currentLearnPoint = 0;
            TriggerUI();
            return (true);
        }

        public override bool LearnMeasure()
        {
            return (Learn(TipProbingStep.RequestPosition));
        }

        /// <summary>
        /// Only the RequestPosition step sends a request, a counter read whose result reaches
        /// Compute through the point buffer; other steps just set the status and return true, and a
        /// failed clearance or face check returns false before anything is sent.
        /// </summary>
        public override bool Learn(int step)
        {
            m_learningStep = step;
            m_status = CommandStatus.Learning;
            DetermineAxes();
            if (!ClearanceAndFaceOkay())
                return (false);

            // Request current position

            int nextStepId = -1;          // no sequential request sent
            int command = -1;         // initialize

            if (step == TipProbingStep.RequestPosition)
            {
                m_transform.Reset();
                nextStepId = CreateReadCounterRequest(false);
                command = nextStepId;
                m_executeManager.Execute(nextStepId, command);
            }
            return (true);
        }

        public override bool ComputeGeometry(bool learning)
        {
            return (true);
        }

        /// <summary>
        /// In learn mode it needs at least one buffered point. It stores the counters as the
        /// nominal measure point and the read angles as both m_rotAngles and NominalABC, records
        /// the expected W, rebuilds the part transform and tip, then clears the buffer so the next
        /// learn starts empty. In execute mode it returns false until all rotary requests are
        /// complete.
        /// </summary>
        public override bool Compute(bool learning)
        {
            if (learning)  // in learn for position
            {
                if (m_numPointsInBuffer < 1)
                    return (false);

                double[] posCounters = new double[3];
                double[] posABC = new double[3];

                m_pointBuffer.GetUncompedPoint(0, ref posCounters);//get X71 Position from counters
                m_pointBuffer.GetABC(0, ref posABC);
                posABC.CopyTo(m_rotAngles, 0);
                this.StrokeEndPosition = GetExpectedStrokeEndPosition();

                NominalMeasurePoint = posCounters;
                this.NominalABC = posABC;
                SetPartTransform();
                SetProbeTipInWristAngle();
                var args = new CommandArgs(CommandArgsType.CommandCompleted);
                TriggerUIWithArgs(args);
                m_status = CommandStatus.Done;
                m_numPointsInBuffer = 0;
                m_pointBuffer.Reset();
                return (true);
            }
            else
            {
                if (!m_RotTableCompleted)
                {   //如果角度指令沒有完成則退出
                    return false;
                }
                if (m_status == CommandStatus.Measuring)
                    m_status = CommandStatus.Done;

                return true;
            }
        }

        /// <summary>
        /// The tip is chosen from the live angles in the work offset, with the part transform reset
        /// to identity, before the base trigger runs.
        /// </summary>
        public override void Trigger()
        {
            double[] abcOrigVals = new double[3];
            abcOrigVals = GetCurrentABCInWorkOffset();
            SetTempResetPartTransform();
            SetTempProbeTipInWristAngle(abcOrigVals);
            base.Trigger();
        }

        /// <summary>
        /// Rebuilds the part transform from the nominal angles first, so the probe vector is in
        /// current part coordinates; flag i tells whether direction type i is usable for that
        /// vector.
        /// </summary>
        public bool[] GetPrimaryDirectionsEnableArray()
        {
            SetPartTransform();
            bool[] flags = new bool[6];
            double[] temp;
            double[] refPV = GetProbeVectorInPartCoordinates();
            for (int i = 0; i < 6; i++)
            {
                flags[i] = ComputePrimaryDirectionInFeatureCoord(refPV, (PrimaryDirectionType)i, out temp);
            }
            return flags;
        }

        /// <summary>
        /// Projects the probe vector onto the plane of the selected direction; see
        /// ComputePrimaryDirectionInFeatureCoord.
        /// </summary>
        public double[] GetPrimaryDirection()
        {
            SetPartTransform();
            double[] vector;
            double[] refPV = GetProbeVectorInPartCoordinates();
            ComputePrimaryDirectionInFeatureCoord(refPV, m_primaryDirectionType, out vector);
            return vector;
        }

        /// <summary>
        /// Type indices 0 to 2 give a positive unit vector along axis index (type mod 3) and 3 to 5
        /// the negative one. Example: type 4 gives sign -1 and index 1, so vn is {0, -1, 0}. The
        /// probe vector is projected onto the plane with normal vn, and the direction counts as
        /// usable only if the angle between them, rounded to 7 places, lies from 5 to 175, which
        /// excludes a probe vector nearly along vn or its opposite.
        /// </summary>
        private bool ComputePrimaryDirectionInFeatureCoord(double[] ProbeVectorInPart, PrimaryDirectionType type, out double[] primaryDirectionInFeature)
        {
            double[] vn = new double[]{0d, 0d, 0d};
            PrimaryDirectionType primaryDirectionType = type;
            
            int sign = (int)type / 3 == 0 ? 1 : -1;
            int direction = ((int)primaryDirectionType) % 3;
            vn[direction] = sign * 1.0;
            primaryDirectionInFeature = new double[3];
            NCMath.VectorProjectPlane(vn, ProbeVectorInPart, ref primaryDirectionInFeature);//vn為Base face vector,將ProbeVectorInPart投影到base face上,並存到tempDir
            double num = NCMath.AngleBetween3D(ProbeVectorInPart, vn);
            num = Math.Round(num, 7);
            return num >= 5 && num <= 175;
        }

        /// <summary>
        /// Resets both part and feature transforms to identity and uses that as the working
        /// transform, so moves are built with no part rotation applied.
        /// </summary>
        private void SetTempResetPartTransform()
        {
            m_partTransform.Reset();
            m_featureTransform.Reset();
            m_partTransform.CopyTo(ref m_transform);
        }

        /// <summary>
        /// Built from a copy of NominalABC, so BuildPartTransform cannot alter the stored angles.
        /// </summary>
        public override void SetPartTransform()
        {
            double[] abc = new double[3];
            this.NominalABC.CopyTo(abc, 0);
            this.BuildPartTransform(abc);
            m_featureTransform.Reset();
            m_partTransform.CopyTo(ref m_transform);
        }

        /// <summary>
        /// Adds the work offset's wrist angle to the caller's array in place before choosing the
        /// tip, so callers pass a copy. Example: wrist index 1, abc[1] = 30 and an offset of 5
        /// select the tip for 35. With no wrist the default tip is used; a wrist index outside 0 to
        /// 2 throws.
        /// </summary>
        protected void SetTempProbeTipInWristAngle(double[] abc)
        {
            if (Core.MachineManager.NumWrists < 1)
            {
                m_tip = Core.TipManager.GetDefaultTip();
                return;
            }
            int wristIndex = Core.MachineManager.GetWristAxisIndex();
            if (wristIndex < 0 || wristIndex > 2)
                throw new Exception("Couldn't determine Wrist rotation axis");
            abc[wristIndex] += m_workOffset.gAxes.ABC[wristIndex];
            m_tip = Core.TipManager.GetTip(abc[wristIndex], true);
        }
        public override void SetProbeTipInWristAngle()
        {
            double[] abc = new double[3];
            this.NominalABC.CopyTo(abc, 0);
            this.SetTempProbeTipInWristAngle(abc);
        }

        /// <summary>
        /// Nothing to copy: Compute already writes the learned point and angles into the nominal
        /// values.
        /// </summary>
        public override void CopyLearnedToNominal()
        {
        }

        /// <summary>
        /// On a sub-spindle machine the live W must match the learned W within
        /// CheckDoubleClosetoSame, or the command logs both values, raises a shutdown failure and
        /// returns false without queuing any move.
        /// </summary>
        public override bool Execute(bool suspend)
        {
            if (Core.GlobalManager.IsSubSpindle)
            {
                double currentW = this.GetCurrentStrokeEndPosition();
                if (!NCMath.CheckDoubleClosetoSame(currentW, this.StrokeEndPosition))
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "[MoveRotaryAxes-Execute] Current Stroke End W={0}, Command property W={1}", currentW, this.StrokeEndPosition);
                    Status = CommandStatus.ErrorDetecting;
                    Core.ErrorManager.AddError(ErrorLevel.Fatal, FailureReason.StrokeEndPositionforSubspindleNotMatch, string.Empty);
                    return false;
                }
            }
            if (suspend)
            {
                GetLearnOffset();
            }
            // The finding flag is always false for this command.
            return BuildExecutionQueue(suspend,false);
        }

        /// <summary>
        /// Queue order is retract, move to the stored point, rotary requests, the extra move for
        /// one OEM type, then an optional suspend; each request builds on the previous command id.
        /// </summary>
        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            SetTempResetPartTransform();
            if (suspendAfter)
            {
                InitializeLastPosition();
            }
            double[] measurePos = new double[3];
            this.NominalMeasurePoint.CopyTo(measurePos, 0);
            int firstStepId = -1;
            int command = -1;
            double[] nomPos = new double[3];
            double[] nomCounter = new double[3];
            double[] actualABC = new double[3];
            GetCurrentPosition(ref nomCounter, ref nomPos);
            GetCurrentABCPosition(ref actualABC);
            // Index 2 is the axis held for the retract. With a tip normal of 0 or more, a current
            // height at or below the target is raised first: current (10, 20, 50) and target (0,
            // 0, 80) give a retract of (10, 20, 80). A current height above the target keeps that
            // height and moves over the target first: current Z 100 gives (0, 0, 100). A negative
            // normal mirrors both cases.
            int fixedAxis = 2;
            double[] liftRetract = new double[3];
            nomCounter.CopyTo(liftRetract, 0);
            if (m_tip.NormalVector[fixedAxis] >= 0)
            {
                if (liftRetract[fixedAxis] <= measurePos[fixedAxis])
                    liftRetract[fixedAxis] = measurePos[fixedAxis];
                else
                {
                    measurePos.CopyTo(liftRetract, 0);
                    liftRetract[fixedAxis] = nomCounter[fixedAxis];
                }
            }
            else
            {
                if (liftRetract[fixedAxis] >= measurePos[fixedAxis])
                    liftRetract[fixedAxis] = measurePos[fixedAxis];
                else
                {
                    measurePos.CopyTo(liftRetract, 0);
                    liftRetract[fixedAxis] = nomCounter[fixedAxis];
                }
            }
            firstStepId = CreateMoveRequest(liftRetract, "", "");         // First move is supposed to be away from the part
            command = CreateMoveRequest(measurePos, "", "");              // Other commands build on this command id
            // If the retract produced no id, the chain starts at the move to the stored point.
            if (firstStepId < 0 && command > 0)
                firstStepId = command;
            // Zeroed before the rotary requests so the completion flag below reflects this queue
            // only.
            m_RotTableMoveNumber = 0;//此次移動的軸向數量歸0
            if (m_MoveRotAxesList != null)
            {
                if (m_MoveRotAxesList.Count > 0)
                {
                    foreach (RotaryAxisData rtObj in (m_MoveRotAxesList as List<RotaryAxisData>))
                    {
                        int iRotAngleIDverycomplex = (int)(rtObj.AxisDef.MaptoNCGAxisID) - (int)MachineAxesEnum.A;
                        if (rtObj.AxisDef.KinematicsType == AxisType.rotary_table)
                        {   //如果是Rotary table 軸向
                            // Angles are compared exactly, so only an axis whose live angle equals
                            // the target to the last bit skips its request.
                            if (actualABC[iRotAngleIDverycomplex] != rtObj.TargetValue) //只有目標位置不一致時才做命令建立
                                command = CreateMoveRotaryTableRequest(rtObj.AxisName, rtObj.TargetValue, "", "");
                        }
                        else if (rtObj.AxisDef.KinematicsType == AxisType.wrist)
                        {  //如果是 Wrist rotation 軸向
                            if (actualABC[iRotAngleIDverycomplex] != rtObj.TargetValue )  //目標位置和目前位置不同才下命令
                                command = CreateMoveWristRequest(rtObj.AxisName, rtObj.TargetValue, (MachineAxesEnum)(-1), 0);  //建立每個軸向所需的命令
                        }
                    }
                }
            }
            if (Utilities.NCGUtility.OEM == eOEMType.TACTICAL)
            {
                // Make an extra command to reset back to measure point.
                command = CreateMoveRequest(measurePos, "", "");
            }
            if (suspendAfter)
                command = CreateSuspendRequest();
            // With no rotary move counted, the command is complete at once; otherwise Compute
            // keeps returning false in execute mode while this flag stays false.
            m_RotTableCompleted = (m_RotTableMoveNumber == 0);  //移動旋轉軸向後，若是個次數是 0,表示完成此次旋轉移動指令
            ExecuteQueue(firstStepId, command, CommandStatus.Measuring, true);
            return true;
        }

        private bool NeedMove(MachineAxes srcObj, RotaryAxisData targetObj)
        {
            bool bFlagNeedMove = true;
            switch (targetObj.AxisName)
            {
                case MachineAxesEnum.A:
                    if (srcObj.A == targetObj.TargetValue) bFlagNeedMove = false;
                    break;
                case MachineAxesEnum.B:
                    if (srcObj.B == targetObj.TargetValue) bFlagNeedMove = false;
                    break;
                case MachineAxesEnum.C:
                    if (srcObj.C == targetObj.TargetValue) bFlagNeedMove = false;
                    break;
            }//switch
            return bFlagNeedMove;
        }

        /// <summary>
        /// The new command gets its own copies of the axis targets through UpdateAxesList, which
        /// also sets its NominalABC.
        /// </summary>
        public override Command Clone()
        {
            CommandMoveRotaryAxes newMoveRot = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandMoveRotaryAxes;
            CloneCommand(newMoveRot);
            newMoveRot.NominalMeasurePoint = this.NominalMeasurePoint;
            newMoveRot.StrokeEndPosition = this.StrokeEndPosition;
            newMoveRot.PrimaryDirection = this.PrimaryDirection;
            this.m_rotAngles.CopyTo(newMoveRot.m_rotAngles, 0);
            newMoveRot.NominalABC = (double[])this.NominalABC.Clone();
            if (m_MoveRotAxesList != null)
            {
                if (m_MoveRotAxesList.Count > 0)
                {
                    newMoveRot.UpdateAxesList(m_MoveRotAxesList);
                }
            }
            return newMoveRot;
        }

        /// <summary>
        /// Axes are written as children Axis_0 to Axis_n-1 under a RotaryAxes element whose Count
        /// attribute Load uses to read them back; no RotaryAxes element is written for a null or
        /// empty list.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "DisplayName", this.DisplayName, true);
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "UsedFeatureIndex", this.m_FeatureIndex, true);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "SafePosition", "value", m_nominal.Position);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "StrokePosition", "value", this.StrokeEndPosition);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "Comment", "Context", m_strComment);
            if (m_MoveRotAxesList != null)
            {
                if (m_MoveRotAxesList.Count > 0)
                {
                    XmlElement xmlMoveRotary = XMLUtilities.CreateElement(xmlDoc, xmlParent, "RotaryAxes", "Count", m_MoveRotAxesList.Count);
                    int cnt = 0;
                    foreach (RotaryAxisData rtObj in (m_MoveRotAxesList as List<RotaryAxisData>))
                    {
                        XmlElement xmlAxis = XMLUtilities.CreateElement(xmlDoc, xmlMoveRotary, string.Format("Axis_{0}", cnt++));
                        XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Type", rtObj.AxisDef.KinematicsType.ToString(), true);
                        XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Name", rtObj.AxisName.ToString(), true); //Axis Name存A，Bor C
                        XMLUtilities.AddAttribute(xmlDoc, xmlAxis, "Angle", rtObj.TargetValue, true);
                    }
                }
            }
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "PrimaryDirection", PrimaryDirection.ToString(), true);
        }

        /// <summary>
        /// Enum.Parse throws on an axis type, axis name or direction string it does not recognise.
        /// When Count is missing or zero, the axis list is left as it was and NominalABC is not
        /// recomputed.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double[] safePos = new double[3];
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SafePosition", "value", ref safePos);
            double d;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "StrokePosition", "value", out d);
            this.StrokeEndPosition = d;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Comment", "Context", out m_strComment);
            m_nominal.Position = safePos;
            int iCount = 0;
            String strTempAxisName = string.Empty;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "RotaryAxes", "Count", out iCount))
            {
                if (iCount > 0)
                {
                    XmlElement xmlMoveRotary = XMLUtilities.GetElement(xmlDoc, xmlParent, "RotaryAxes");
                    m_MoveRotAxesList = new List<RotaryAxisData>();
                    for (int i = 0; i < iCount; i++)
                    {
                        AxisDef axisobj = new AxisDef();
                        XmlElement xmlAxis = XMLUtilities.GetElement(xmlDoc, xmlMoveRotary, string.Format("Axis_{0}", i));
                        XMLUtilities.GetAttribute(xmlDoc, xmlAxis, "Type", out strTempAxisName);
                        axisobj.KinematicsType = (AxisType)Enum.Parse(typeof(AxisType), strTempAxisName);
                        XMLUtilities.GetAttribute(xmlDoc, xmlAxis, "Name", out strTempAxisName);  //名稱記錄存取為 A,B,C
                        axisobj.MaptoNCGAxisID = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), strTempAxisName);  //紀載為ABC中的一個
                        RotaryAxisData tarObj = new RotaryAxisData(axisobj);
                        XMLUtilities.GetAttribute(xmlDoc, xmlAxis, "Angle", out tarObj.TargetValue);
                        // Every loaded axis gets the same safe-position array.
                        tarObj.SafePosition = safePos;
                        m_MoveRotAxesList.Add(tarObj);//存入第i個Axis指標
                    }
                    NominalABC = this.RotAngles;
                }
            }
            // Only files with a version above 231 have PrimaryDirection read; for older files the
            // current value is kept.
            if (ProgramsManager.LoadedFileVersion > 231)
            {
                string pDirection;
                XMLUtilities.GetAttribute(xmlDoc, xmlParent, "PrimaryDirection", out pDirection);
                PrimaryDirection = (PrimaryDirectionType)Enum.Parse(typeof(PrimaryDirectionType), pDirection);
            }
        }

        /// <summary>
        /// On a sub-spindle machine, W must exactly equal the W of the first WAMPCMD command in the
        /// current program; with no such command the test passes.
        /// </summary>
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            if (Core.GlobalManager.IsSubSpindle)
            {
                List<Command> cmds = ProgramsManager.GetCurrentProgram().getCommandsByType(CommandType.PCD_MOVE_ROTARY_AXES);
                if (cmds.Count > 0)
                {
                    CommandMoveRotaryAxes wampCMD = cmds[0] as CommandMoveRotaryAxes;
                    Bugout.WriteFile(DebugLevels.Debug2, "[MoveRotaryAxes - TestParameters] W in NCG Program = {0}, Current Command W={1}", wampCMD.StrokeEndPosition, this.StrokeEndPosition);
                    if (wampCMD.StrokeEndPosition != this.StrokeEndPosition)
                        return CommandTestFailure.ProgramWMismatch;
                }
            }
            return CommandTestFailure.OK;
        }

        /// <summary>
        /// Returns 0 when there is no MachineManager.
        /// </summary>
        public double GetCurrentStrokeEndPosition()
        {
            double W = 0;
            MachineManager machManager = Core.MachineManager;
            if (machManager != null)
                W = machManager.GetCurrentStrokeEndPosition();
            return W;
        }

        /// <summary>
        /// Returns 0 when there is no MachineManager, and that 0 is then stored by Compute as the
        /// learned W.
        /// </summary>
        public double GetExpectedStrokeEndPosition()
        {
            double W = 0;
            MachineManager machManager = Core.MachineManager;
            if (machManager != null)
                W = machManager.GetExpectedStrokeEndPosition();
            return W;
        }
    }
}
