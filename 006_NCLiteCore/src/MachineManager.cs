/*
 * Wraps one MachineAPI instance that talks to the controller and passes its data to the rest of
 * the application, adding axis geometry from the machine definition and the calibration files.
 * Init attaches the MachineAPI events, loads the definition, creates the backend and applies table
 * and wrist calibration to the active kinematics model. Most read and write calls check the
 * connection first and return ERR_INTERNAL or a boolean when it is down. Display-counter
 * conversion relies on state prepared earlier: m_primaryAngle and m_pivotOffset from
 * DeterminePrimaryAngle, and a cached part transform that GetPartTransform rebuilds only when
 * angles, offsets or the force flag change. GetActiveModel is called by many members and may
 * resend the saved spindle type to the controller each time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

using CtrlrInterface;
using Utilities;
using Utilities.Kinematics;
using Utilities.LogFileOutput;
using Utilities.CommandDef;
using Utilities.EventArgs;
using GlobalResource;
using NCLiteCore.MathRoutines;
using NCLiteCore.Schema;
using NCLiteCore.Schema.Table;
using NCLiteCore.Schema.Wrist;

using ActiveMachineAddress = System.UInt16;

namespace NCLiteCore
{
    /// <summary>
    /// Apart from the constructor and the plain definition accessors, members assume Init has run,
    /// because m_api, MachineActiveModel and m_axisFieldList are only assigned during Init.
    /// </summary>
    public class MachineManager
    {
        //******************************************************************
        #region Init & Destroy
        private MachineAPI m_api;
        /// <summary>
        /// Last probe location passed on to subscribers; it is created on the first probe callback.
        /// </summary>
        private Utilities.Kinematics.MachineAxes m_probeLocation = null;
        /// <summary>
        /// Builds only local state; nothing talks to the controller until Init is called.
        /// </summary>
        public MachineManager()
        {
            // This is a virtual call from the constructor, so an override in a subclass runs here,
            // before the subclass constructor body. InitWithMachineDefinition later replaces this
            // object with MachineAPI.MachineDef.
            m_machinedef = GetNewMachineDef();

            // Empty transform that GetPartTransform fills and CovertCoordsForDisplayCounter reads
            // directly.
            m_partTransform = new Transform();
            // Seeds the first entry of the angle cache that GetPartTransform compares incoming
            // rotary angles against.
            m_currentAngles[0] = -123456;
        }

        /// <summary>
        /// 产生MachineDef实例
        /// </summary>
        /// <returns></returns>
        protected virtual MachineDef GetNewMachineDef()
        {
            return new MachineDef();
        }

        // API for Initialization & Destroying
        public virtual void Init()
        {
            // Each Init call builds a new MachineAPI, and the handlers below are attached to that
            // new instance only.
            m_api = new MachineAPI();
            //Add event handler:
            m_api.MachineAPICallback += new EventHandler(m_api_MachineAPICallback);
            // Errors go through m_api_MachineErrorReport, which can kill a running monitor before
            // the error is reported.
            m_api.MachineErrorReport += new EventHandler(m_api_MachineErrorReport);
            // Probe positions are forwarded to hMgr_ProbeLocation, shifted first when move-point
            // simulation is on.
            m_api.ProbeLocationCallback += new EventHandler(m_api_ProbeLocationCallback);
            // The system-info callback adds the work-offset and tool names that depend on the
            // controller vendor.
            m_api.MachineSysInfoCallback += new EventHandler(m_api_MachineSysInfoCallback);

            // The five typed events attached from here on are passed unchanged to the matching
            // public hMgr_ delegates.
            m_api.OnMachineStateChanged += new MachineStateEventHandler(m_api_OnMachineStateChanged);
            m_api.OnProgramStatusChanged += new ProgramStatusEventHandler(m_api_OnProgramStatusChanged);
            m_api.OnWorkoffsetChanged += new WorkoffsetChangeEventHandler(m_api_OnWorkoffsetChanged);
            m_api.OnToolChanged += new ToolChangeEventHandler(m_api_OnToolChanged);
            m_api.OnObjectExecutionStatusChanged += new ObjectExecutionStatusHandler(m_api_OnObjectExecutionStatusChanged);

            // All handlers are attached by this point. Communication starts before the definition
            // is loaded and before CreateMachineAPI.
            m_api.InitMachineComm();

            //Load machine model (reflection).
            InitWithMachineDefinition();
            // CreateMachineAPI runs after InitWithMachineDefinition, which has already taken the
            // static definition from MachineAPI.
            ErrorCode ret = m_api.CreateMachineAPI();
            // On failure a critical system error is reported and Init stops. Axis settings and
            // calibration are then not applied, but m_api stays assigned, so later calls still
            // reach it.
            if (ret != ErrorCode.ok)
            {
                ErrorReportArgs arg = new ErrorReportArgs();
                {
                    arg.errmsg = StringRes.MSG_INIT_MACHINE_OBJ_FAILED;
                    arg.warningLevel = ErrorLevel.Fatal;
                    arg.Reason = FailureReason.SYSTEM;
                };
                AddErrorToReport(arg);
                return;
            }

            // Axis settings are read from the backend only after a successful create.
            MachineSettings.AxesSettings = m_api.AcquireMachineAxesInfo();
            // Calibration comes last because it reads the active model built in
            // InitWithMachineDefinition.
            UpdateActiveModeltoCalibrationData();
        }

        // API for Initialization & Destroying
        void m_api_OnObjectExecutionStatusChanged(CmdMsg objMsg)
        {
            // Null-checked invoke: with no subscriber the message is dropped. The four forwarders
            // below follow the same pattern.
            if (this.hMgr_ExecutingObject != null) this.hMgr_ExecutingObject(objMsg);
        }

        // API for Initialization & Destroying
        void m_api_OnToolChanged(ToolChangeArgs toolChange)
        {
            if (this.hMgr_Tool != null) this.hMgr_Tool(toolChange);
        }

        // API for Initialization & Destroying
        void m_api_OnWorkoffsetChanged(WorkoffsetChangeArgs workoffsetChange)
        {
            if (this.hMgr_Workoffset != null) this.hMgr_Workoffset(workoffsetChange);
        }

        // API for Initialization & Destroying
        void m_api_OnProgramStatusChanged(ProgramStatusArgs programStatus)
        {
            if (this.hMgr_ProgramStatus != null) this.hMgr_ProgramStatus(programStatus);
        }

        // API for Initialization & Destroying
        void m_api_OnMachineStateChanged(MachineStateArgs machineState)
        {
            if (this.hMgr_MachineState != null) this.hMgr_MachineState(machineState);
        }

        /// <summary>
        /// Destroy机床后台实例
        /// </summary>
        public void Destroy()
        {
            // Does nothing before Init. m_api keeps its reference after DestroyMachineObject, so
            // members that test only for null still call into it.
            if (m_api != null)
            {
                m_api.DestroyMachineObject();
            }
        }

        /// <summary>
        /// 获取机床定义参数
        /// </summary>
        public virtual void InitWithMachineDefinition()
        {
            // Replaces the definition built in the constructor with the static one held by
            // MachineAPI. m_axisFieldList then refers to that definition's own Axes array, so a
            // change to an entry shows through both.
            m_machinedef = MachineAPI.MachineDef;
            m_axisFieldList = m_machinedef.Axes;
            // The active model is built from the same axis array; GetActiveModel later picks the
            // per-spindle model out of it.
            MachineActiveModel = new MachineObject(m_machinedef.Axes);
            // CheckMillTurn must run before DeterminePrimaryAngle, which leaves the angle and
            // pivot offset at zero unless m_isMillTurn is already set.
            CheckMillTurn();
            DeterminePrimaryAngle();
            //获取软键盘的信息
            InitKeyBoardInformation();
            //获得USB插口信息
            InitUSBPort();
        }

        //初始化软键盘参数
        private void InitKeyBoardInformation()
        {
            // Any exception while these fields are read is caught and only logged to the console.
            // Settings assigned before the failing one keep their new values, and the rest keep
            // their previous ones. Colors are stored in the definition as packed ARGB integers.
            try
            {
                KeyBoard.KeyBoardData.EnableKeyBoard = m_machinedef.EnableKeyBoard;
                KeyBoard.KeyBoardData.KeyBoardBackColor = Color.FromArgb(m_machinedef.KeyBoardBackColor);
                KeyBoard.KeyBoardData.KeySize = m_machinedef.KeySize;
                KeyBoard.KeyBoardData.KeyFrameColor = Color.FromArgb(m_machinedef.KeyFrameColor);
                KeyBoard.KeyBoardData.NormalBackColor = Color.FromArgb(m_machinedef.NormalBackColor);
                KeyBoard.KeyBoardData.HoverBackColor = Color.FromArgb(m_machinedef.HoverBackColor);
                KeyBoard.KeyBoardData.PressBackColor = Color.FromArgb(m_machinedef.PressBackColor);
                KeyBoard.KeyBoardData.FontSize = m_machinedef.FontSize;
                KeyBoard.KeyBoardData.FontColor = Color.FromArgb(m_machinedef.FontColor);
            }
            catch
            {
                Console.WriteLine("Old NCGage Dat File Not Contain KeyBoard Information");
            }
        }
        #region 初始化USB插口信息
        /// <summary>
        /// 初始化USB插口信息
        /// </summary>
        private void InitUSBPort()
        {
            // As with the keyboard settings, a failure is only logged, and a port assigned before
            // the failure keeps its new value.
            try
            {
                USBUtility.US0Port = m_machinedef.US0LocationInfo;
                USBUtility.US1Port = m_machinedef.US1LocationInfo;
            }
            catch
            {
                Console.WriteLine("Old NCGage Dat File Not Contain USB Information");
            }
        }
        #endregion
        /// <summary>
        /// 重新加装机床信息
        /// </summary>
        public void LoadMachineDefinition()
        {
            // Reloads into the current definition object. This method does not rebuild
            // m_axisFieldList, the active model, the mill-turn flag or the primary angle.
            m_machinedef.LoadActiveMachineDef();
        }

        /// <summary>
        /// 重新保存机床信息
        /// </summary>
        public void SaveMachineDefinition()
        {
            m_machinedef.SaveMachineDef();
        }

        /// <summary>
        /// add for update active model by calibration data
        /// </summary>
        public void UpdateActiveModeltoCalibrationData()
        {
            // Reads the calibration files on every call and pushes the results into the active
            // model for the saved spindle.
            KinematicsModel activeModel = GetActiveModel();
            List<Utilities.Kinematics.AxisDef> rotaryAxises = new List<Utilities.Kinematics.AxisDef>();

            // pivotXYZ and rotaryVector are shared by both loops. Wrist axes are updated with
            // pivotXYZ still all zero, because the table loop that fills it runs afterwards. A
            // table whose load fails keeps the values left by the previous table.
            double[] pivotXYZ = new double[3];
            double[] rotaryVector = new double[3];

            //wrist
            if (activeModel.GetKinematicAxisby(AxisType.wrist, out rotaryAxises))
            {
                foreach (Utilities.Kinematics.AxisDef axis in rotaryAxises)
                {
                    // The wrist pivot is changed only when a wrist entry exists for this axis
                    // and the saved spindle.
                    if (LoadWristCenterAndVector(axis.MaptoNCGAxisID, ref rotaryVector))
                    {
                        activeModel.UpdateRotaryPivot(axis.MaptoNCGAxisID, pivotXYZ, rotaryVector);
                    }
                }
            }

            //table
            if (activeModel.GetKinematicAxisby(AxisType.rotary_table, out rotaryAxises))
            {
                foreach (Utilities.Kinematics.AxisDef axis in rotaryAxises)
                {
                    // The table pivot is changed only when the file has a calibrated entry for
                    // this axis and the current spindle.
                    if (LoadRotaryTableCenterAndVector(axis.MaptoNCGAxisID, ref pivotXYZ, ref rotaryVector))
                    {
                        activeModel.UpdateRotaryPivot(axis.MaptoNCGAxisID, pivotXYZ, rotaryVector);
                    }
                }
            }

            // Forces GetPartTransform to rebuild on its next call even if angles and offsets are
            // unchanged, because the pivots it reads may have moved.
            m_forceUpdatePartTransform = true;
        }

        /// <summary>
        /// Returns true only when the file loads, the axis is calibrated for the current spindle
        /// and the vector read succeeds. The final status comes from the vector read, so a failed
        /// center read followed by a good vector read returns true and leaves center unchanged.
        /// </summary>
        private bool LoadRotaryTableCenterAndVector(MachineAxesEnum eAxis, ref double[] center, ref double[] vector)
        {
            bool status = false;
            TableCalDataProvider calData = new TableCalDataProvider();
            status = calData.LoadFile();
            if (status)
            {
                // ready for multiple table files
                if (calData.IsTableCalibrated(eAxis, MachineActiveModel.CurrentSpindle))
                {
                    double[] lcenter = new double[3];
                    // lcenter is reused as the buffer for the vector read below after its contents
                    // are copied out.
                    if (status = calData.GetRotateCenter(eAxis, MachineActiveModel.CurrentSpindle, ref lcenter))
                    {
                        lcenter.CopyTo(center, 0);
                    }
                    if (status = calData.GetRotateVector(eAxis, MachineActiveModel.CurrentSpindle, ref lcenter))
                    {
                        lcenter.CopyTo(vector, 0);
                    }
                }
                else
                {
                    status = false;
                }
            }

            return status;
        }

        /// <summary>
        /// Returns true only when a wrist entry exists for the saved spindle. The only output is
        /// vector, which is overwritten in that case.
        /// </summary>
        private bool LoadWristCenterAndVector(MachineAxesEnum eAxis, ref double[] vector)
        {
            bool status = false;
            WristCalDataProvider calData = new WristCalDataProvider();
            if (calData.LoadFile())
            {
                // Uses the globally saved spindle, whereas the table loader uses
                // MachineActiveModel.CurrentSpindle.
                eSpindleType spindDefault = Core.GlobalManager.SaveSpindleType;
                //ready for multiple file sources
                WristHeadWrist wsheadwrist = calData.GetWrist(eAxis, spindDefault);
                if (wsheadwrist != null)
                {
                    CalibrationResults results = new CalibrationResults(wsheadwrist);
                    results.RotateVector.CopyTo(vector, 0);
                    status = true;
                }
            }

            return status;
        }

        /// <summary>
        /// 修正Wrist Angle
        /// </summary>
        /// <param name="wristAngle"></param>
        /// <param name="ijk"></param>
        /// <param name="rijk"></param>
        public void ConvertVectorForVectorComp(double wristAngle, double[] ijk, ref double[] rijk)
        {
            // With no wrist in the active model, ijk is copied to rijk unchanged. Otherwise ijk is
            // rotated about the wrist axis by PrimaryAngle minus wristAngle, with the sign
            // reversed when IsRotInClockWise is true. Example: PrimaryAngle 90, wristAngle 30 and
            // a POSTIVITE wrist give a rotation of -60 degrees.
            if (NumWrists <= 0)
            {
                ijk.CopyTo(rijk, 0);
            }
            else
            {
                // PrimaryAngle is 0 on machines that are not mill-turn, so there the rotation is
                // just the negated wrist angle before the direction sign is applied.
                double dAngle = PrimaryAngle - wristAngle;

                //Wrist的轴号 
                int wristRef = GetWristAxisIndex();
                // Turns the 0-based wrist index back into an axis ID so the direction lookup can
                // match it against the active rotary axes.
                MachineAxesEnum wristAxis = MachineAxesEnum.A + wristRef;
                int rotDirection = IsRotInClockWise(wristAxis) ? -1 : 1;
                NCMath.RotateVector2D(wristRef, ijk, dAngle * rotDirection, ref rijk);
            }
        }

        #endregion  //Init

        #region General Interfaces
        /// <summary>
        /// Base addresses come from the definition while the lengths come from the backend;
        /// together they form the inclusive ranges tested by CheckTheVariableAddressCanbeUsed.
        /// </summary>
        public int VariablesBase
        {
            get { return m_machinedef.VariablesBase; }
        }

        public int SettingsBase
        {
            get { return m_machinedef.SettingsBase; }
        }

        public int VariablesLength
        {
            // Dereferences m_api without a check, so this property and SettingsLength need Init
            // first.
            get { return m_api.VariablesLength; }
        }

        public int SettingsLength
        {
            get { return m_api.SettingsLength; }
        }
        /// <summary>
        /// DeterminePrimaryAngle scales the wrist pivot offset by this distance; a value of zero
        /// gives a zero offset.
        /// </summary>
        public double PivotDistance
        {
            get { return m_machinedef.PivotDistance; }
        }
        public tagControllerType ControlType
        {
            get { return m_machinedef.CtrlrType; }
        }
        /// <summary>
        /// Derives the vendor from the controller type's enum name by case-sensitive substring
        /// match on four lowercase vendor strings, and the first match wins. Names containing none
        /// of them give OTHER. CtrlManufacturer below reads the vendor straight from the definition
        /// instead, so the two values can differ.
        /// </summary>
        public eControlModel ControlModel
        {
            get
            {
                eControlModel ctrlrType = eControlModel.OTHER;

                string vendor = ControlType.ToString();
                if (vendor.Contains("fanuc"))
                {
                    ctrlrType = eControlModel.Fanuc;
                }
                else if (vendor.Contains("mitsubishi"))
                {
                    ctrlrType = eControlModel.Mitsubishi;
                }
                else if (vendor.Contains("pelvavel"))
                {
                    ctrlrType = eControlModel.Pelvavel;
                }
                else if (vendor.Contains("okuma"))
                {
                    ctrlrType = eControlModel.Okuma;
                }

                return ctrlrType;
            }

        }

        public string MacroTargetPath
        {
            get { return m_machinedef.OutputFileName; }
        }

        public eControlModel CtrlManufacturer
        {
            get { return m_machinedef.CtrlrVendor; }
        }

        /// <summary>
        /// Reads the active model object rather than the definition.
        /// </summary>
        public bool HasSubSpindle
        {
            get { return MachineActiveModel.HasOppositeSpindle; }
        }

        /// <summary>
        /// 判断条件可能不准确 原因是在Part Program中　Machine也许已经选择了其他类型了
        /// Machine类型显示停留在最初读取的Machine上
        /// </summary>
        /// <returns></returns>
        public bool IsMultus
        {
            // True only for the three controller types listed; it reads the definition loaded at
            // Init.
            get
            {
                return (ControlType == tagControllerType.GT_NEXUS) ||
                       (ControlType == tagControllerType.GT_NEXUS_VC) ||
                       (ControlType == tagControllerType.GT_NEXUS_VC_SN);
            }
        }

        public double PrimaryAngle
        {
            // Returns the angle cached by DeterminePrimaryAngle on mill-turn machines and 0
            // otherwise, whatever m_primaryAngle holds.
            get
            {
                if (isMillTurn())
                {
                    return m_primaryAngle;
                }
                else
                {
                    return 0.0;
                }
            }
        }
        /// <summary>
        /// This function returns the TABLE axis index from the Machine.m_axesField[] 
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        public int GetTableIndexInAxisField(MachineAxesEnum axis)
        {
            // Searches this.Axes from index 3, so the first three entries are never matched, and
            // the first enabled entry with the given ID wins. Only the ID is tested, not the
            // kinematics type. Returns that array index, or -1 when nothing matches.
            AxisDef[] nAxes = this.Axes;
            bool match = false;
            int index = 3;
            for (; index < nAxes.Length; index++)
            {
                AxisDef axisDef = nAxes[index];
                if (axisDef.AxisEnabled && axisDef.MaptoNCGAxisID == axis)
                {
                    match = true;
                    break;
                }
            }
            if (!match)
                index = -1;

            return index;

        }

        public MemoryType GetToolOffsetMemoryType()
        {
            return this.m_machinedef.ToolOffsetMemoryType;
        }

        /// <summary>
        /// Scans m_axisFieldList in order and reports the first enabled wrist. With no match,
        /// wristAxis holds -1 cast to the enum and false is returned, so callers must test the
        /// result before using the ID.
        /// </summary>
        public bool GetWristAxis(ref MachineAxesEnum wristAxis)
        {
            bool ret = false;

            wristAxis = (MachineAxesEnum)(-1);

            foreach (AxisDef def in m_axisFieldList)
            {
                if (def != null && def.AxisEnabled &&
                    def.KinematicsType == AxisType.wrist)
                {
                    wristAxis = def.MaptoNCGAxisID;
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public bool GetWristAxes(ref MachineAxesEnum[] wristAxes)
        {
            bool ret = false;

            // Fills a three-slot array indexed by offset from AXIS_ID_A (A at 0, B at 1, C at 2),
            // with every slot starting at -1 cast. The loop stops at the first enabled wrist, so
            // at most one slot is filled, and that wrist must map to A, B or C to fit the array.
            wristAxes = new MachineAxesEnum[3];
            for (int i = 0; i < 3; ++i)
            {
                wristAxes[i] = (MachineAxesEnum)(-1);
            }

            foreach (AxisDef def in m_axisFieldList)
            {
                if ((def != null) && def.AxisEnabled && def.KinematicsType == AxisType.wrist)
                {
                    int idx = (int)def.MaptoNCGAxisID - (int)MachineAxesEnum.A;

                    wristAxes[idx] = def.MaptoNCGAxisID;
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public bool GetTableAxis(ref MachineAxesEnum tableAxis)
        {
            bool ret = false;

            // Reads the active model for the saved spindle rather than m_axisFieldList. It skips
            // only a single rotary table on the left APC pallet; any other enabled table is
            // accepted. tableAxis is left untouched when nothing matches.
            foreach (AxisDef def in GetActiveModel().KinematicsAxes)
            {
                if (def != null && def.AxisEnabled &&
                    def.KinematicsType == AxisType.rotary_table)
                {
                    if (def.RotaryTableType != eTableType.SingleTable ||
                        def.TablePosition != eTablePosition.APC_PALLET_LEFT)
                    {
                        tableAxis = def.MaptoNCGAxisID;
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gives the wrist's 0-based offset from AXIS_ID_A, for example 1 for a B wrist, or
        /// AXIS_ID_NONE as an int when no enabled wrist exists. Callers use the result both to
        /// index ABC arrays and to choose the rotation plane for RotateVector2D.
        /// </summary>
        public int GetWristAxisIndex()
        {
            int axis = (int)MachineAxesEnum.NONE;
            MachineAxesEnum axisID = MachineAxesEnum.NONE;

            if (GetWristAxis(ref axisID))
            {
                axis = (int)axisID - (int)MachineAxesEnum.A;
            }

            return axis;
        }

        public int GetTableAxisIndex()
        {
            int axis = (int)MachineAxesEnum.NONE;
            MachineAxesEnum axisID = MachineAxesEnum.NONE;

            if (GetTableAxis(ref axisID))
            {
                axis = (int)axisID - (int)MachineAxesEnum.A;
            }

            // On the opposite spindle with no table axis, 2 is returned so that callers such as
            // GetPartTransform rotate about Z. On the main spindle the negative value is passed
            // through.
            if (axis < 0 && MachineActiveModel.CurrentSpindle == eSpindleType.Sub)
            {
                axis = 2;   // From NCComms, there is no table axis, use Z.
            }

            return axis;
        }

        public bool GetWristAxisRotDirection(ref RotaryDirection direction)
        {
            bool ret = false;

            // direction is preset to -1 cast and stays so when there is no enabled wrist.
            direction = (RotaryDirection)(-1);

            foreach (AxisDef def in m_axisFieldList)
            {
                if ((def != null) && def.AxisEnabled && def.KinematicsType == AxisType.wrist)
                {

                    direction = def.RotateDirection;
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public bool GetTableAxisRotDirection(ref RotaryDirection direction)
        {
            bool ret = false;

            // Unlike the wrist version, direction is left as passed in when no table matches;
            // GetPartTransform presets it to -1 before calling. This search reads m_axisFieldList,
            // while GetTableAxis reads the active model.
            foreach (AxisDef def in m_axisFieldList)
            {
                if ((def != null) && def.AxisEnabled && def.KinematicsType == AxisType.rotary_table)
                {

                    direction = def.RotateDirection;
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        // Returns wrist vector at given machine angle in PCD machine coordinates
        // (Note: assume table always at 0)
        public bool GetNominalMillturnWristVector(double machineAngle, ref double[] vector)
        {
            // Starts from the unit vector of ProbeDirection and rotates it about the wrist axis,
            // first negating the angle for a POSTIVITE wrist. Example: a B wrist with positive
            // direction and machineAngle 90 gives a rotation of -90 about B. Returns false with a
            // zero vector unless the machine is mill-turn and has an enabled wrist with a known
            // direction.
            bool ret = false;

            // A fresh array is assigned to the ref parameter, so the caller's variable gets a new
            // array rather than having its old one filled.
            vector = new double[3];

            if (isMillTurn())
            {
                MachineAxesEnum wristAxis = MachineAxesEnum.NONE;
                if (GetWristAxis(ref wristAxis))
                {
                    RotaryDirection wristDirection = RotaryDirection.POSTIVITE;
                    if (GetWristAxisRotDirection(ref wristDirection))
                    {
                        NCMath.GetVector(ProbeDirection, ref vector);
                        if (wristDirection == RotaryDirection.POSTIVITE)
                        {
                            machineAngle *= -1.0;
                        }
                        NCMath.RotateVector2D((int)wristAxis - (int)MachineAxesEnum.A, vector, machineAngle, ref vector);

                        ret = true;
                    }
                }
            }


            return ret;
        }

        public bool IsAxesMoreThan3Machine
        {
            get
            {
                // Counts enabled axes of every kind. Example: X, Y, Z plus B and C give 5, which
                // makes the property true only when the 5-axis category is licensed.
                int count = 0;
                foreach (AxisDef def in m_axisFieldList)
                {
                    if ((def != null) && def.AxisEnabled)
                    {
                        ++count;
                    }
                }
                return count > 3 && NCGUtility.IsLicensedCategory(eFunctionCategory.eExtraAxis);
            }
        }

        public bool SupportManualPoint
        {
            get
            {
                // False before Init.
                return (m_api != null) && m_api.SupportManualPoint;
            }
        }

        /// <summary>
        /// 获取机床Probing速度
        /// </summary>
        /// <returns></returns>
        public double ProbingSpeed
        {
            // Raw value from the definition; GetMotionSpeed returns the same speed converted with
            // FormatValue to machine units.
            get
            {
                MachineDef machineDef = m_machinedef;
                if (machineDef != null)
                {
                    return machineDef.ProbingSpeed;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 是否支持主轴定位功能
        /// </summary>
        /// <returns></returns>
        public bool IsSpindleOrientEnable()
        {
            // True when the definition's SpindleOrient text is not blank after trimming.
            MachineDef machineDef = m_machinedef;
            if (machineDef != null && !String.IsNullOrEmpty(machineDef.SpindleOrient.Trim()))
            {
                return true;
            }
            return false;
        }
        //******************************************************************

        /// <summary>
        /// 判断旋转轴轴线方向是否是逆时针方向
        /// </summary>
        /// <param name="axisID"></param>
        /// <returns></returns>
        public bool IsRotInClockWise(MachineAxesEnum axisID)
        {
            // Returns true when the axis's RotateDirection is POSTIVITE, and also when the axis is
            // not among the active rotary axes or there are none. Callers turn true into a
            // rotation sign of -1.
            bool retVal = true;
            List<RotaryAxisData> lstRotAxis = new List<RotaryAxisData>();
            if (this.GetActiveRotaryAxes(out lstRotAxis))
            {
                foreach (RotaryAxisData rotAxisData in lstRotAxis)
                {
                    if (rotAxisData.AxisDef.MaptoNCGAxisID == axisID)
                    {
                        retVal = (rotAxisData.AxisDef.RotateDirection == RotaryDirection.POSTIVITE);
                        break;
                    }
                }
            }
            return retVal;
        }

        public bool SupportCoordinateRotation
        {
            get
            {
                MachineDef machineDef = m_machinedef;
                return (machineDef != null) && machineDef.HasCoordRotation;
            }
        }

        public int AxisCount
        {
            get
            {
                // Counts enabled entries including linear axes; IsAxesMoreThan3Machine counts the
                // same way and adds a license check.
                int iCnt = 0;
                foreach (AxisDef def in m_axisFieldList)
                {
                    if ((def != null) && def.AxisEnabled)
                    {
                        ++iCnt;
                    }
                }
                return iCnt;
            }
        }

        /// <summary>
        /// These three counts come from the active model, so each read goes through GetActiveModel
        /// and can resend the spindle type to the controller.
        /// </summary>
        public int NumTables
        {
            get { return GetActiveModel().NumTables; }
        }

        public int NumWrists
        {
            get { return GetActiveModel().NumWrists; }
        }

        public int NumRotationAxes
        {
            get { return GetActiveModel().NumRotationAxes; }
        }

        /// <summary>
        /// Overwrites evh with a delegate holding only the internal error handler, so errors raised
        /// through it also kill a running monitor. releaseErrorEvent can remove it with a new
        /// delegate, because delegates with the same target and method compare equal.
        /// </summary>
        public void addErrorEvent(out EventHandler evh)
        {
            evh = null;
            evh += new EventHandler(m_api_MachineErrorReport);
        }

        public void releaseErrorEvent(ref EventHandler evh)
        {
            evh -= new EventHandler(m_api_MachineErrorReport);
        }

        /// <summary>
        /// Takes the head of the queue filled by m_api_MachineAPICallback. The head is removed even
        /// when it is not returned. An empty queue returns false and leaves cmd unchanged.
        /// </summary>
        public bool GetMachineResponse(ref CmdMsg cmd)
        {
            bool ret = false;
            if (m_callbackList != null && m_callbackList.GetCount() > 0)
            {
                CmdMsg head = m_callbackList.GetHead();
                Bugout.WriteFile(DebugLevels.Debug, string.Format("GetMachineResponse: {0}, {1}, {2} ", head.Status, head.Result, head.Type));
                m_callbackList.Remove(head);
                if (head != null && head.Tag >= 0)
                {
                    cmd = head;
                    ret = true;
                }
            }
            return ret;
        }

        //******************************************************************

        public delegate void ErrorReportEvent(ErrorReportArgs arg);
        public delegate void UpdateLocationEvent(KinematicsLocationArgs arg);
        public delegate void UpdateMachineStateEvent(MachineStateArgs arg);
        public delegate void UpdateProgramStatusEvent(ProgramStatusArgs arg);
        public delegate void UpdateWorkoffsetEvent(WorkoffsetChangeArgs arg);
        public delegate void UpdateToolEvent(ToolChangeArgs arg);
        public delegate void UpdateExecutingObjectEvent(CmdMsg arg);

        /// <summary>
        /// These are public delegate fields rather than events: assigning with = replaces any
        /// earlier subscriber, and each is invoked synchronously inside the MachineAPI handler that
        /// forwards it.
        /// </summary>
        public UpdateLocationEvent hMgr_ProbeLocation = null;
        public ErrorReportEvent hMgr_ErrorReport = null;
        public UpdateMachineStateEvent hMgr_MachineState = null;
        public UpdateProgramStatusEvent hMgr_ProgramStatus = null;
        public UpdateWorkoffsetEvent hMgr_Workoffset = null;
        public UpdateToolEvent hMgr_Tool = null;
        public UpdateExecutingObjectEvent hMgr_ExecutingObject = null;
        //******************************************************************

        /// <summary>
        /// Convert MachineDef.Axes to AxisDef[12]
        /// </summary>
        protected AxisDef[] m_axisFieldList;
        /// <summary>
        /// Holds command responses with a non-negative Tag. It is filled by the API callback and
        /// drained from its head by GetMachineResponse.
        /// </summary>
        private CmdList m_callbackList = new CmdList();

        /// <summary>
        /// 用于获取PCD monitor status
        /// </summary>
        private MachineSysInfo m_sysInfo = new MachineSysInfo();

        /// <summary>
        /// Set only by CheckMillTurn; read through isMillTurn by PrimaryAngle, GetCounters,
        /// DeterminePrimaryAngle and GetPartTransform.
        /// </summary>
        private bool m_isMillTurn = false;

        /// <summary>
        /// Created in InitWithMachineDefinition. GetActiveModel and the calibration code
        /// dereference it, so they need that call first.
        /// </summary>
        protected MachineObject MachineActiveModel = null;
        //new field for optimize wrist angle
        private double m_primaryAngle = 0;
        /// <summary>
        /// Wrist pivot offset set by DeterminePrimaryAngle as the nominal wrist vector scaled to
        /// PivotDistance. AdjustPointCncToPivot adds it and AdjustPointPivotToCnc subtracts it,
        /// each after passing it through FormatValue.
        /// </summary>
        private double[] m_pivotOffset = new double[3];
        /// <summary>
        /// Last work offset seen by GetPartTransform. Every field starts at -1e+20, so the first
        /// call finds a differing X offset and builds the transform unless a caller passes that
        /// exact value.
        /// </summary>
        private Utilities.Kinematics.MachineAxes m_workOffset = new Utilities.Kinematics.MachineAxes(-1e+20, -1e+20, -1e+20, -1e+20, -1e+20, -1e+20, -1e+20, -1e+20, -1e+20);
        /// <summary>
        /// Last rotary angles passed to GetPartTransform, stored after every call whether or not a
        /// rebuild happened.
        /// </summary>
        private double[] m_currentAngles = new double[3];
        /// <summary>
        /// Set after calibration is applied and cleared by GetPartTransform once it has rebuilt, so
        /// exactly one rebuild is forced per calibration update.
        /// </summary>
        private bool m_forceUpdatePartTransform = false;
        /// <summary>
        /// Shared cached part frame. The cached path in GetPartTransform copies it out, and the
        /// CS_PART branch of CovertCoordsForDisplayCounter uses it in place.
        /// </summary>
        private Transform m_partTransform = null;
        /// <summary>
        /// 机床定义参数
        /// </summary>
        protected MachineDef m_machinedef;

        /// <summary>
        /// Value type pairing an axis with its calibration time. _axisData is a reference, so
        /// copies of the struct share one RotaryAxisData. _calibratedTime stays at the DateTime
        /// default when no time is found.
        /// </summary>
        public struct RotaryAxisCalData
        {
            public RotaryAxisData _axisData;
            public DateTime _calibratedTime;
        };

        /// <summary>
        /// Reflects the MachineSysInfo from the most recent system-info callback, or the empty one
        /// created with the manager before any callback arrives.
        /// </summary>
        public RotationSettings TableRotationSettigns
        {
            get { return m_sysInfo.RotationSettings; }
        }

        //******************************************************************

        private void m_api_MachineSysInfoCallback(object sender, EventArgs e)
        {
            // Increment and decrement bracket the whole handler; every normal exit passes through
            // the decrement at the end.
            NCGUtility.IncremetalThread();
            MachineSysInfo sysInfo = (MachineSysInfo)e;
            // Stored before the null check, so a null argument also replaces the cached info.
            m_sysInfo = sysInfo;
            Bugout.WriteFile(DebugLevels.Debug2, "Building WorkOffset List:");
            if (sysInfo != null)
            {
                // Lowercased in place so the vendor tests below can use lowercase substrings.
                // m_sysInfo refers to the same object and sees the change.
                sysInfo.cnctype = sysInfo.cnctype.ToLower();
                if (sysInfo.cnctype.IndexOf("fanuc") != -1 || sysInfo.cnctype.IndexOf("mitsubishi") != -1 || sysInfo.cnctype.IndexOf("pelvavel") != -1)
                {
                    // Adds G54 to G59 (i runs from 54 to 59), then one extended name per
                    // exgNumber, so exgNumber 48 gives G54.1 P1 to G54.1 P48. The tool loop stops
                    // below toolOffsetnumber, so 5 gives T1 to T4. Names are appended to the
                    // existing lists; nothing here clears them first.
                    for (int i = 54; i < 60; i++)
                    {
                        myMachine.gNameList.Add("G" + i.ToString()); // ex. "G59"
                        Bugout.WriteFile(DebugLevels.Debug, " + G" + i.ToString());
                    }
                    for (int i = 1; i <= sysInfo.exgNumber; i++)
                    {
                        myMachine.gNameList.Add("G54.1 P" + i.ToString());    // ex. "G54.1 P20"
                        Bugout.WriteFile(DebugLevels.Debug, " + G54.1 P" + i.ToString());
                    }

                    for (int i = 1; i < sysInfo.toolOffsetnumber; i++)
                    {
                        myMachine.toolNameList.Add("T" + i.ToString());   // ex. "T1"
                    }
                }
                else if (sysInfo.cnctype.IndexOf("okuma") != -1)
                {
                    // For the fourth vendor string, work offsets are named H1 to Hn and no
                    // G54-style names are added.
                    for (int i = 1; i <= sysInfo.exgNumber; i++)
                    {
                        myMachine.gNameList.Add("H" + i.ToString());
                    }
                    for (int i = 1; i < sysInfo.toolOffsetnumber; i++)
                    {
                        myMachine.toolNameList.Add("T" + i.ToString());   // ex. "T1"
                    }
                }
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug, "  ---- sysInfo is null!!!!");
            }

            NCGUtility.DecrementalThread();
        }

        private void m_api_ProbeLocationCallback(object sender, EventArgs e)
        {
            KinematicsLocationArgs arg = (KinematicsLocationArgs)e;
            Utilities.Kinematics.MachineAxes axis = arg.Axes.ToMachineAxes();

            // In move-point simulation the reading is shifted by (+100, +200, +300) and written
            // back into arg, so subscribers receive the shifted values as well.
            if (Core.MovePointsSimulation())
            {
                axis.X += 100;
                axis.Y += 200;
                axis.Z += 300;
                arg.Axes.SetValue(axis);
            }

            if (m_probeLocation == null)
            {
                m_probeLocation = new Utilities.Kinematics.MachineAxes();

            }

            // forceUpdate is fixed at true, so every callback stores the location and forwards arg
            // whatever the comparison gives.
            bool forceUpdate = true;

            if (!arg.Axes.Equals(m_probeLocation) || forceUpdate)
            {
                axis.CopyTo(ref m_probeLocation);
                if (hMgr_ProbeLocation != null) hMgr_ProbeLocation(arg);
            }
        }

        private void m_api_MachineErrorReport(object sender, EventArgs e)
        {
            ErrorReportArgs arg = e as ErrorReportArgs;
            // When the monitor is running it is killed before the error is reported, and the
            // message gets the monitor-stopped text appended.
            if (IsMonitorRunning())
            {
                KillMonitor();
                arg.errmsg = string.Format("{0} {1}", arg.errmsg, StringRes.ERROR_MONITOR_STOPPED);
            }
            AddErrorToReport(arg);
        }

        private void AddErrorToReport(ErrorReportArgs arg)
        {
            // The error is always logged to the ErrorManager; the subscriber call and console
            // output happen only when hMgr_ErrorReport is set.
            Core.ErrorManager.AddError(arg.warningLevel, arg.Reason, arg.errmsg);
            if (this.hMgr_ErrorReport != null)
            {
                this.hMgr_ErrorReport(arg);

                Console.WriteLine(arg.errmsg);
            }

        }

        private void m_api_MachineAPICallback(object sender, EventArgs e)
        {
            ResponseArgs arg = (ResponseArgs)e;
            // Responses with a negative Tag are dropped here and never reach GetMachineResponse.
            if (arg.cmdinfo.Tag >= 0)
            {
                m_callbackList.Add(arg.cmdinfo);
                Bugout.WriteFile(DebugLevels.Debug, string.Format("MachineAPICallback: {0}, {1}, {2} ", arg.cmdinfo.Status, arg.cmdinfo.Result, arg.cmdinfo.Type));
            }
        }

        /// <summary>
        /// 获取MachineAPI实例
        /// </summary>
        /// <returns></returns>
        public MachineAPI GetMachineAPI()
        {
            return m_api;
        }
        //******************************************************************
        public void ClearMachineError()
        {
            // Needs Init, because m_api is dereferenced without a check; SetSlaveMode, SetProbing
            // and SetUnit below have the same requirement.
            m_api.ClearMachineError();
        }

        /// <summary>
        /// Force Monitor Update Machine Counter (X, Y, Z, A, B, C ...)
        /// </summary>
        public void ForceUpdatingCounter()
        {
            // Does nothing before Init.
            if (m_api != null)
            {
                m_api.ForceUpdatingCounter();
            }
        }
        public void SetSlaveMode(bool slaveMode)
        {
            m_api.SetSlaveMode(slaveMode);
        }

        public void SetProbing(uint numHits, double rangeCheck)
        {
            m_api.SetProbing(numHits, rangeCheck);
        }

        public void SetUnit(MeasurementUnits unit)
        {
            m_api.SetUnit(unit);
        }
        /// <summary>
        /// Description:
        ///     Check the variable usage in specified block range..
        /// </summary>
        /// <param name="startBlock">
        ///     Observed block start position
        /// </param>
        /// <param name="endBlock">
        ///     Observed block end position
        ///     if endBlock = -1, retrieve till the end of program.
        /// </param>
        /// <returns>
        ///     Out of range variable in (block#, variable#) format.
        /// </returns>
        public VariableNumberCheck CheckVariableRanges(int startBlock, int endBlock)
        {
            return m_api.CheckVariableRanges(startBlock, endBlock);
        }

        /// <summary>
        /// Obtain current counter reading.  Counter inlcudes A B C X Y Z in machine coordinate system.
        /// </summary>
        /// <param name="axes"></param>
        /// <returns></returns>
        public bool GetCounters(ref MachineAxes axes)
        {
            bool ret = false;
            if (m_api != null && m_api.IsConnected())
            {
                // Only after a successful read on a mill-turn machine is the controller's axis
                // offset subtracted from X. Example: raw X 250 with offset 40 gives 210.
                // CovertCoordsForDisplayCounter adds the offset back for machine-coordinate
                // display. If the offset read fails, offset stays 0 and X is unchanged.
                if (m_api.GetCounters(out axes) == ErrorCode.ok)
                {
                    double offset = 0;
                    if (isMillTurn())
                    {
                        GetAxisOffset(out offset);
                        axes.X -= offset;
                    }
                    ret = true;
                }
            }
            return ret;
        }
        public ErrorCode GetUnit(ref MeasurementUnits unit)
        {
            //*******************************************************************************/
            //读取数据的过程中出现异常 一直GetUnit的时候出现连接不上的问题 把判定放置在此处
            //*******************************************************************************/
            if (m_api != null && m_api.IsConnected())
            {
                // Preset to INCH before the call; the backend call may overwrite it.
                unit = MeasurementUnits.Inch;
                return m_api.GetUnit(MonitorReport.DEFAULT_REPORT, out unit);
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        /// <summary>
        ///  Return the current tool pocket number.  If either the index is out of range
        /// </summary>
        /// <param name="toolPocket"></param>
        /// <returns></returns>
        public ErrorCode GetCurrentTool(ref int toolPocket)
        {
            if (m_api != null && m_api.IsConnected())
            {
                // Preset to -1 before the call; the backend call may overwrite it.
                toolPocket = -1;
                return m_api.GetCurrentTool(MonitorReport.DEFAULT_REPORT, out toolPocket);
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        /// <summary>
        /// Get the Tool Offset from CNC.
        /// </summary>
        public bool GetToolOffset(eToolTableType tableType, ref Utilities.SupportInterface.ToolOffsetData tofsData)
        {
            // Starts false, unlike the write helpers below, which start true; a disconnected read
            // therefore reports failure.
            bool bRes = false;
            if (m_api != null && m_api.IsConnected())
            {
                bRes = m_api.GetToolOffset(MonitorReport.DEFAULT_REPORT, tableType, ref tofsData) == ErrorCode.ok ? true : false;
            }
            return bRes;
        }

        public bool GetAxisOffset(out double axisOffset)
        {
            // axisOffset is 0 whenever the read is skipped because the controller is not
            // connected.
            axisOffset = 0;
            bool bRes = false;
            if (m_api != null && m_api.IsConnected())
            {
                bRes = m_api.GetAxisOffset(out axisOffset, false) == ErrorCode.ok ? true : false;
            }

            return bRes;
        }
        /// <summary>
        /// For Machine Synchronization
        /// Obtain the name of the program that the machine is going to execute
        /// Only called when trasfer from DCM to DNC mode
        /// </summary>
        /// <param name="programName"></param>
        /// <returns></returns>
        public ErrorCode CheckExecuteProgramForSlaveMode(ref string programName)
        {
            if (m_api != null && m_api.IsConnected())
            {
                ErrorCode ret = ErrorCode.ok;
                // Cleared before the call, so a disconnected path leaves the caller's string
                // untouched while a connected one starts from empty.
                programName = string.Empty;
                ret = m_api.CheckExecuteProgramForSlaveMode(MonitorReport.DEFAULT_REPORT, out programName);
                Bugout.WriteFile(DebugLevels.Debug, "<Read DCM program name> The program name in DCM mode is {0}, ret={1}",
                    programName, ret);
                return ret;
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        /// <summary>
        /// For Machine Synchronization
        /// Called after monitor thread starts and after each program ends
        /// 
        /// 机床端有时候无法识别何时是DNC　何时是OP模式，在OP模式下只会向ID60PokeValue发送确认的命令
        /// DNC则发送NC端支持的几种属性
        /// 目前ID60的属性有:
        ///  +    0   表示状态正常，为OP模式         
        ///  +    1   为机床端已经有程序，等待透传命令 （Roll Out状态）
        ///  +    5   开始透传状态　　DNC送出程序　机床在透传状态 
        ///  +    6   透传完毕状态　　机床是透传完毕后　自动转向0状态(OP模式)
        ///  + -1    为DCM状态         
        /// !!!
        /// 机床实际编程中，并不能够符合此顺序， 目前的1状态并不符合此文档
        /// 
        /// Check whether monitor thread is ready for processing commands.
        /// </summary>       
        public ErrorCode ChangeSlaveStateVariableValue(SlaveState state)
        {
            if (m_api != null && m_api.IsConnected())
            {
                ErrorCode ret = ErrorCode.ok;

                ret = m_api.ChangeSlaveStateVariableValue(MonitorReport.DEFAULT_REPORT, state);
                Bugout.WriteFile(DebugLevels.Debug, "<Read DCM State Variable> The DCM State is {0}, ret={1}",
                    state.ToString(), ret);
                return ret;
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        public ErrorCode GetMachineWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (m_api != null && m_api.IsConnected())
            {
                ErrorCode ret = ErrorCode.ok;
                // The counter pseudo-code stands for machine coordinates, so the result is all
                // zeros and nothing is read from the controller. Otherwise the offset is read and
                // the work-offset shift is added axis by axis; for example G54 X100 with shift X2
                // gives X102. A failed offset read returns without adding the shift.
                if (gcode == GlobalConstParameters.ConstCounter)
                {
                    axes.ZeroAll();
                }
                else
                {
                    ret = m_api.GetWorkOffset(MonitorReport.DEFAULT_REPORT, gcode, out axes);

                    if (ret == ErrorCode.ok)
                    {
                        MachineAxes boneyardAxes = new MachineAxes();
                        ret = m_api.GetWorkOffsetShift(MonitorReport.DEFAULT_REPORT, out boneyardAxes);
                        axes = axes + boneyardAxes;
                    }
                }
                return ret;
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        public ErrorCode GetMachineWorkOffsetShift(ref MachineAxes axes)
        {
            if (m_api != null && m_api.IsConnected())
            {
                return m_api.GetWorkOffsetShift(MonitorReport.DEFAULT_REPORT, out axes);
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        /// <summary>
        /// Same as GetMachineWorkOffset except that the work-offset shift is not added.
        /// </summary>
        public ErrorCode GetWorkOffsetAxes(string gcode, ref MachineAxes axes)
        {
            if (m_api != null && m_api.IsConnected())
            {
                ErrorCode ret = ErrorCode.ok;
                if (gcode == GlobalConstParameters.ConstCounter)
                {
                    axes.ZeroAll();
                }
                else
                {
                    ret = m_api.GetWorkOffset(MonitorReport.DEFAULT_REPORT, gcode, out axes);
                }
                return ret;
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        public WorkOffsets GetWorkOffset(string gCode)
        {
            WorkOffsets offsets = new WorkOffsets();
            offsets.gName = gCode;
            MachineAxes workAxes = new MachineAxes();

            // The PCD machine-coordinate name is renamed to the counter name and keeps a default
            // MachineAxes. Any other name reads offset plus shift with the error code discarded,
            // so after a failed read the returned axes are whatever GetMachineWorkOffset left.
            if (offsets.gName != StringRes.PCD_MACHINE_COORDS)
            {
                GetMachineWorkOffset(gCode, ref workAxes);
            }
            else
            {
                offsets.gName = GlobalConstParameters.ConstCounter;

            }

            workAxes.CopyTo(ref offsets.gAxes);


            return offsets;
        }

        public bool UpdateToolOffset(eToolTableType tableType, ToolOffsetType tofsType, Utilities.SupportInterface.ToolOffsetData tofsData)
        {
            // Starts true, so when the controller is not connected nothing is written and true is
            // returned; only a connected call that fails yields false.
            bool bRes = true;
            if (m_api != null && m_api.IsConnected())
            {
                bRes = m_api.UpdateToolOffset(MonitorReport.DEFAULT_REPORT, tableType, tofsType, tofsData) == ErrorCode.ok ? true : false;
            }
            return bRes;
        }

        public bool WriteMacroVariable(short address, double value)
        {
            // Same pattern as UpdateToolOffset: when disconnected, nothing is sent and true is
            // returned. WriteMacroVariableBlock behaves the same way.
            bool bRes = true;
            if (m_api != null && m_api.IsConnected())
            {
                bRes = m_api.WriteMacroVariable(MonitorReport.DEFAULT_REPORT, address, value) == ErrorCode.ok ? true : false;
            }
            return bRes;
        }

        public bool WriteMacroVariableBlock(ArrayList varList)
        {
            bool bRes = true;
            if (m_api != null && m_api.IsConnected())
            {
                bRes = m_api.WriteMacroVariableBlock(MonitorReport.DEFAULT_REPORT, varList) == ErrorCode.ok ? true : false;
            }
            return bRes;
        }

        public bool ReadMacroVariable(short address, ref double value)
        {
            bool bRes = true;
            if (m_api != null && m_api.IsConnected())
            {
                // The address is sent as its decimal string. The reply is parsed with Double.Parse
                // under the current culture and throws on text that does not parse. When
                // disconnected, value is untouched and true is returned.
                string straddr = address.ToString();
                string strvalue = string.Empty;
                bRes = m_api.ReadMacroVariable(MonitorReport.DEFAULT_REPORT, straddr, ref strvalue) == ErrorCode.ok ? true : false;
                if (bRes) value = Double.Parse(strvalue);
            }
            return bRes;
        }
        public bool ReadMacroVariableBlock(short start, short end, ref double[] value)
        {
            bool bRes = true;
            if (m_api != null && m_api.IsConnected())
            {
                // When disconnected, value is untouched and true is returned, as in the
                // single-variable read.
                bRes = m_api.ReadMacroVariableBlock(MonitorReport.DEFAULT_REPORT, start, end, ref value) == ErrorCode.ok ? true : false;
            }
            return bRes;
        }

        /// <summary>
        /// Update work off set GCode to new values.
        /// </summary>
        /// <param name="gcode"></param>
        /// <param name="axes"></param>
        /// <returns></returns>
        public ErrorCode SetMachineWorkOffset(string gcode, Utilities.Kinematics.MachineAxes axes)
        {
            if (m_api != null && m_api.IsConnected())
            {
                return m_api.SetWorkOffset(MonitorReport.DEFAULT_REPORT, gcode, axes);
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        /// <summary>
        /// Set G68 val1, val2(center), val3(angle)
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="majorVal"></param>
        /// <param name="minorVal"></param>
        /// <param name="rotationVal"></param>
        /// <returns></returns>
        public ErrorCode SetG68(int plane, double majorVal, double minorVal, double rotationVal)
        {
            if (m_api != null && m_api.IsConnected())
            {
                return m_api.SetG68(MonitorReport.DEFAULT_REPORT, plane, majorVal, minorVal, rotationVal);
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }

        public bool ExitMonitor()
        {
            bool bRes = false;
            // Needs Init. Returns true only when the backend reports ERR_NONE; SuspendMonitor
            // below follows the same rule.
            if (m_api.ExitMonitor(MonitorReport.DEFAULT_REPORT) == ErrorCode.ok)
            {

                bRes = true;
            }
            return bRes;
        }

        public bool SuspendMonitor()
        {
            bool bRes = false;
            if (m_api.SuspendMonitor(MonitorReport.DEFAULT_REPORT) == ErrorCode.ok)
            {

                bRes = true;
            }
            return bRes;
        }

        public bool IsMonitorRunning()
        {
            // Needs Init. m_api_MachineErrorReport relies on this result to decide whether to kill
            // the monitor before reporting.
            return m_api.IsMonitorRunning();
        }

        public bool CheckSlaveMonitorRunning()
        {
            //Name monitor is obtained in Constructor
            return m_api.IsSlaveMonitorRunning();
        }

        public bool IsConnected()
        {
            return (m_api != null && m_api.IsConnected());
        }

        public bool SentryError()
        {
            return (m_api != null && m_api.SentryError());
        }

        public void EndExecutionThread()
        {
            if (m_api != null)
            {
                m_api.EndExecutionThread();
            }
        }

        public void CleanMachine()
        {
            if (m_api != null)
            {
                m_api.CleanMachineObject();
            }

            // The console message is written even when m_api is null.
            Console.WriteLine("Clean command Queue illegally.");

        }
        public void InitMonitor()
        {
            //Name monitor is obtained in Constructor
            if (m_api != null)
            {
                // Does nothing before Init.
                m_api.ResetMonitor();
            }
        }
        public bool IsProbing
        {
            get
            {
                return (m_api != null && m_api.IsProbing());
            }
        }
        public bool KillMonitor()
        {
            // KillMonitor, LoadMonitor and WriteCurrentPocketToMonitor return true without doing
            // anything when m_api is null.
            if (m_api != null)
            {
                return m_api.KillMonitor();
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Load Monitor File into CNC
        /// </summary>
        /// <returns></returns>
        public bool LoadMonitor()
        {
            if (m_api != null)
            {
                return m_api.LoadMonitor();
            }
            else
            {
                return true;
            }
        }
        public bool WriteCurrentPocketToMonitor(ushort pocketNumber)
        {
            if (m_api != null)
            {
                return m_api.WriteCurrentPocketToMonitor(pocketNumber);
            }
            else
            {
                return true;
            }
        }
        //******************************************************************
        public AxisDef[] Axes
        {
            // Returns the live array from the definition, not a copy.
            get { return m_axisFieldList; }
        }
        public AxisDef[] DefinedAxes
        {
            get { return m_machinedef.Axes; }
            // Replaces only the definition's array. m_axisFieldList and the active model keep the
            // old array until InitWithMachineDefinition runs again.
            set { m_machinedef.Axes = value; }
        }

        public string MonitorProgram
        {
            get
            {
                // Text form of the definition's MonitorMacro, produced by its ToString.
                return m_machinedef.MonitorMacro.ToString();
            }
        }
        public MachineAxesEnum MachineDominantAxis
        {
            get { return m_machinedef.DominantRotaryTableAxis; }
            set { m_machinedef.DominantRotaryTableAxis = value; }
        }

        public ePivotType PivotType
        {
            get { return m_machinedef.PivotType; }
        }

        public MeasurementFace ProbeDirection
        {
            // Changing the direction does not recompute the primary angle or pivot offset;
            // DeterminePrimaryAngle reads it only when called.
            get { return m_machinedef.ProbeDirection; }
            set { m_machinedef.ProbeDirection = value; }
        }

        /// <summary>
        /// Calculate the angle between the current probe orientation and the aixs
        ///	rotAxis		- [in] axis of interest: where (1,0,0) = AXIS_ID_A; (0,1,0)=
        ///						AXIS_ID_B, and (0,0,1)=AXIS_ID_C.
        /// majorAngle	- [out] angle along the X,Y, or Z axis in degrees
        /// minorAngle	- [out] angle along the other rotary axis (the one not specified
        ///						by AXIS) in degrees
        /// 比如望求A轴与机床坐标A轴的夹角
        /// majorAngle是Wrist关于A的夹角角度
        /// minorAngle是wrist关于B的夹角 major angle一般为0 minor angle是RT的夹角
        /// </summary>
        /// <param name="rotAxis"></param>
        /// <param name="majorAngle"></param>
        /// <param name="minorAngle"></param>
        /// <returns></returns>
        public bool AngleBetween(MachineAxesEnum rotAxis, ref double majorAngle, ref double minorAngle)
        {
            // rotAxis must name a table or wrist axis of the active model.
            // GetRotaryAxisFromMachine returns null otherwise, and the KinematicsType test below
            // then throws. A wrist uses the tip manager's current wrist vector, and a table uses
            // its calibrated RotationIJK.
            TipManager tipMgr = Core.TipManager;

            //获取当前工作坐标系轴的轴线方向
            RotaryAxisData rotAxisData = GetRotaryAxisFromMachine(rotAxis);
            double[] workAxisVector;
            if (rotAxisData.AxisDef.KinematicsType == AxisType.wrist)
            {
                workAxisVector = tipMgr.WristAxisVector;
            }
            else if (rotAxisData.AxisDef.KinematicsType == AxisType.rotary_table)
            {
                workAxisVector = rotAxisData.AxisDef.RotationIJK;
            }
            else
            {
                // Axes that are neither table nor wrist return false with both angles unchanged.
                return false;
            }

            //比较旋转方向
            double[] vContrastDirection = new double[3];

            // Each case compares the work axis vector with the nominal unit vector of rotAxis in
            // two planes and takes the sign from one component. For A, majorAngle uses plane index
            // 2 and the sign of Y, and minorAngle uses plane index 1 and the sign of Z. Example:
            // if AngleBetween2D gives 5 and the vector's Y is negative, majorAngle becomes -5.
            switch (rotAxis)
            {
                case MachineAxesEnum.A:
                    {
                        vContrastDirection[0] = 1;
                        vContrastDirection[1] = 0;
                        vContrastDirection[2] = 0;

                        //*******************************************************************
                        //有可能夹角没影响　但是最低补偿的线性轴运动方向相反了　
                        //　　这时最低补偿量的运动数据是错的　　所以还是加此判定好些呢
                        //*******************************************************************/
                        majorAngle = NCMath.AngleBetween2D(2, workAxisVector, vContrastDirection);
                        if (workAxisVector[1] < 0)
                        {
                            majorAngle *= -1;
                        }
                        //旋转轴不是主旋转轴在B的方向的那条线上
                        minorAngle = NCMath.AngleBetween2D(1, workAxisVector, vContrastDirection);
                        //注意在监控模型中有时候逆时针表现为-90度　有时候表现为270度 在此做统一处理
                        if (workAxisVector[2] < 0)
                        {
                            minorAngle *= -1;
                        }
                    }
                    break;
                // B follows the same scheme: the major angle uses plane index 0 with the sign of
                // Z, and the minor angle uses plane index 2 with the sign of X.
                case MachineAxesEnum.B:
                    {
                        vContrastDirection[1] = 1;
                        vContrastDirection[2] = 0;
                        vContrastDirection[0] = 0;

                        majorAngle = NCMath.AngleBetween2D(0, workAxisVector, vContrastDirection);
                        if (workAxisVector[2] < 0)
                        {
                            majorAngle *= -1;
                        }
                        minorAngle = NCMath.AngleBetween2D(2, workAxisVector, vContrastDirection);
                        if (workAxisVector[0] < 0)
                        {
                            minorAngle *= -1;
                        }
                    }
                    break;
                // C follows the same scheme: the major angle uses plane index 1 with the sign of
                // X, and the minor angle uses plane index 0 with the sign of Y.
                case MachineAxesEnum.C:
                    {
                        vContrastDirection[2] = 1;
                        vContrastDirection[0] = 0;
                        vContrastDirection[1] = 0;

                        majorAngle = NCMath.AngleBetween2D(1, workAxisVector, vContrastDirection);
                        if (workAxisVector[0] < 0)
                        {
                            majorAngle *= -1;
                        }
                        minorAngle = NCMath.AngleBetween2D(0, workAxisVector, vContrastDirection);
                        if (workAxisVector[1] < 0)
                        {
                            minorAngle *= -1;
                        }
                    }
                    break;
            }
            return true;


        }

        /// <summary>
        /// Calculate the xyz offset btw the RT and the table.
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public bool TableOffset(ref double[] offset)
        {
            // Sorts enabled tables by whether they map to MachineDominantAxis. With exactly two,
            // offset is the non-dominant pivot minus the dominant one; for example, dominant
            // (0,0,0) and other (10,0,-50) give (10,0,-50). Any other count returns false and
            // leaves offset untouched. offset must already have three elements.
            AxisDef dom = new AxisDef();
            AxisDef nondom = new AxisDef();

            int tableCnt = 0;
            foreach (AxisDef @ref in m_axisFieldList)
            {
                if ((@ref != null) && @ref.AxisEnabled && @ref.KinematicsType == AxisType.rotary_table)
                {
                    if (@ref.MaptoNCGAxisID == this.MachineDominantAxis)
                        dom = @ref;
                    else
                        nondom = @ref;
                    ++tableCnt;
                }
            }

            if (tableCnt != 2)
                return false;

            offset[0] = nondom.PivotXYZ[0] - dom.PivotXYZ[0];
            offset[1] = nondom.PivotXYZ[1] - dom.PivotXYZ[1];
            offset[2] = nondom.PivotXYZ[2] - dom.PivotXYZ[2];

            return true;
        }

        public bool IsRotaryAxisEnabled(MachineAxesEnum ax)
        {
            // True if any entry with this ID is enabled, linear IDs included; a disabled entry
            // with the same ID does not stop the search.
            foreach (AxisDef myAxis in m_axisFieldList)
            {
                //*******************************************************************************
                //获取所需要的Table数据 如果启用就给出是否启用
                //*******************************************************************************
                if (myAxis.MaptoNCGAxisID == ax && myAxis.AxisEnabled == true)
                {
                    return true;
                }
            }
            return false;
        }

        public bool isMillTurn()
        {
            return m_isMillTurn;
        }

        public void CheckMillTurn()
        {
            // A machine counts as mill-turn with at least one enabled table and exactly one
            // enabled wrist. One table plus one wrist qualifies; one table plus two wrists, or a
            // wrist alone, does not. The flag is only recomputed when this method is called.
            int rotaryWristNum = 0;
            int rotaryTableNum = 0;

            foreach (AxisDef axis in m_axisFieldList)
            {
                if (axis.AxisEnabled && axis.KinematicsType == AxisType.rotary_table)
                    rotaryTableNum++;

                if (axis.AxisEnabled && axis.KinematicsType == AxisType.wrist)
                    rotaryWristNum++;
            }
            m_isMillTurn = rotaryTableNum >= 1 && rotaryWristNum == 1;
        }

        public AxisDef GetMachineAxis(MachineAxesEnum ax)
        {
            // Returns the first entry with the ID whether enabled or not, or null when none
            // exists.
            AxisDef retA = null;
            foreach (AxisDef myAxis in m_axisFieldList)
            {
                if (myAxis.MaptoNCGAxisID == ax)
                {
                    retA = myAxis;
                    break;
                }
            }
            return retA;
        }
        //******************************************************************
        //******************************************************************
        #region calculation for pcd
        /// <summary>
        /// 计算primary角度
        /// </summary>
        protected void DeterminePrimaryAngle()
        {
            // Resets the angle and offset first, so a machine that is not mill-turn ends with both
            // at zero.
            m_primaryAngle = 0;
            m_pivotOffset[0] = 0;
            m_pivotOffset[1] = 0;
            m_pivotOffset[2] = 0;

            if (isMillTurn())
            {
                RotaryDirection rotDirection = RotaryDirection.POSTIVITE;
                this.GetWristAxisRotDirection(ref rotDirection);//获取Wrist的方向

                Bugout.WriteFile(DebugLevels.Debug,
                    "[Machine Manager] Wrist Axis rotary direction is {0}, Probe direction is {1}",
                    rotDirection.ToString(), this.ProbeDirection.ToString());
                Console.WriteLine("[Machine Manager] Wrist Axis rotary direction is {0}, Probe direction is {1}",
                    rotDirection.ToString(), this.ProbeDirection.ToString());
                // Y-facing probes give ±90, and X-facing probes give the opposite sign for the
                // same wrist direction. -Z gives 180 in either direction, and +Z or any other face
                // gives 0. Example: a -Y probe with a POSTIVITE wrist gives -90, a -X probe with
                // the same wrist gives 90.
                switch (this.ProbeDirection)
                {
                    case MeasurementFace.YPlus:
                    case MeasurementFace.YMinus:
                        {
                            if (rotDirection == RotaryDirection.POSTIVITE)
                            {
                                m_primaryAngle = -90;
                            }
                            else
                            {
                                m_primaryAngle = 90;
                            }
                        }
                        break;
                    case MeasurementFace.XPlus:
                    case MeasurementFace.XMinus:
                        {
                            if (rotDirection == RotaryDirection.POSTIVITE)
                            {
                                m_primaryAngle = 90;
                            }
                            else
                            {
                                m_primaryAngle = -90;
                            }
                        }
                        break;
                    case MeasurementFace.ZMinus:
                        {
                            m_primaryAngle = 180;
                        }
                        break;
                    default:
                        {
                            m_primaryAngle = 0;
                        }
                        break;
                }
                Bugout.WriteFile(DebugLevels.Debug, "[Machine Manager] primary angle : {0}", m_primaryAngle);

                // The pivot offset is the nominal wrist vector at the primary angle, normalized
                // and scaled by PivotDistance. Example: a unit vector (0,-1,0) with PivotDistance
                // 120 gives (0,-120,0). A zero PivotDistance replaces it with a fresh zero array.
                GetNominalMillturnWristVector(m_primaryAngle, ref m_pivotOffset);
                NCMath.normalize(3, ref m_pivotOffset);
                if (PivotDistance != 0)
                {
                    NCMath.dscale(3, PivotDistance, ref m_pivotOffset);
                }
                else
                {
                    m_pivotOffset = new double[3];
                }
                Bugout.WriteFile(DebugLevels.Debug,
                    "[Machine Manager] Pivot Distance Offset : ({0})", m_pivotOffset);
                Console.WriteLine("[Machine Manager] Pivot Distance Offset : ({0}, {1}, {2})", m_pivotOffset[0], m_pivotOffset[1], m_pivotOffset[2]);

            }
        }
        #endregion

        #region Coordinate conversion for display counter
        /// <summary>
        /// Coverts input angles and point to counter readings at pivot.
        /// </summary>
        /// <param name="rawMachine">MachineAxes used in GetCounter(): It's Tool tip counter raw data reported from monitor, i.e. Nutool is not included.</param>
        /// <param name="eCoord">Coordinate system for displaying, machine or work axis</param>
        /// <param name="eDisp">Tool tip, end of tools or pivot </param>
        /// <param name="workOffset"> w 在Turret中被赋为0 </param>
        /// <param name="tipObj"></param>
        /// <param name="outAxes">Output cncAxes calculated from rawMachine and workOffset</param>
        /// <returns>     返回当前的CNC坐标系</returns>
        public bool CovertCoordsForDisplayCounter(MachineAxes rawMachine, eCoordinateType eCoord, CounterDisplayMode eDisp, Utilities.Kinematics.MachineAxes workOffset, TipObject tipObj, ref MachineAxes outAxes)
        {
            // Called with a null target, so it only refreshes m_partTransform. The refresh must
            // come before the CS_PART branch, which reads that field directly.
            Transform partTransform = null;
            //求测量平面　也就是工件测量平面
            GetPartTransform(rawMachine.ABC, workOffset, ref partTransform);
            //根据选择值获取点相应与刀尖点的偏移量
            double adjustVal = 0;
            double[] adjustPoint = new double[3];

            #region 实际的计算点位置 其主要目的是往里面加偏移量
            // PIVOT takes the raw XYZ with no tip length. CENTER and TIP first shift the raw point
            // by the wrist pivot offset, then use the tip's center or end length. Any other mode
            // leaves adjustPoint at zero.
            switch (eDisp)
            {
                case CounterDisplayMode.CDM_PIVOT:
                    {
                        rawMachine.XYZ.CopyTo(adjustPoint, 0);
                    }
                    break;
                case CounterDisplayMode.CDM_CENTER:
                    {
                        if (tipObj != null)
                        {
                            adjustVal = tipObj.TipLengthCenter;
                        }
                        this.AdjustPointCncToPivot(rawMachine.ABC, rawMachine.XYZ, ref adjustPoint);
                    }
                    break;
                case CounterDisplayMode.ProbeTipCenter:
                    {
                        if (tipObj != null)
                        {
                            adjustVal = tipObj.TipLengthEnd;
                        }
                        this.AdjustPointCncToPivot(rawMachine.ABC, rawMachine.XYZ, ref adjustPoint);
                    }
                    break;
            }
            #endregion
            //刀位加值
            if (tipObj != null)
            {
                // With a wrist, the tip length is applied against the probe vector derived from
                // the current wrist angles (negative scale). Without one, it is applied along the
                // tip's fixed TipDirection (positive scale). In PIVOT mode adjustVal stays 0.
                if (NumWrists > 0)
                {
                    double[] doublepart = new double[3];
                    GetCurrentProbeVector(rawMachine.ABC, ref doublepart);
                    //减去相对应的偏移量
                    NCMath.delta(adjustPoint, (-1) * adjustVal, doublepart, ref adjustPoint);
                }
                else
                {
                    NCMath.delta(adjustPoint, adjustVal, tipObj.TipDirection, ref adjustPoint);
                }
            }
            // Only XYZ has been adjusted; ABC and UVW pass through from the raw reading.
            outAxes.XYZ = adjustPoint;
            outAxes.ABC = rawMachine.ABC;
            outAxes.UVW = rawMachine.UVW;
            // Coordinate types other than the three below return the adjusted machine values
            // unchanged.
            switch (eCoord)
            {
                case eCoordinateType.Machine:
                    {
                        double offset;
                        // Adds back the axis offset that GetCounters subtracts on mill-turn
                        // machines. It is read on every call and is 0 when disconnected. Example:
                        // counter X 210 with offset 40 shows 250.
                        GetAxisOffset(out offset);
                        outAxes.X += offset;
                    }
                    break;
                // Subtracts the whole work offset on every axis; for example, X 250 with work X
                // 100 shows 150 and C 45 with work C 45 shows 0.
                case eCoordinateType.WorkOffset:
                    {
                        //各值减去工作坐标系的原点
                        outAxes = outAxes - workOffset;
                    }
                    break;
                case eCoordinateType.Part:
                    {
                        //通过相关的变换矩阵获取在各个轴在变换后的部件坐标系的数值
                        m_partTransform.aaforw(true, outAxes.XYZ, ref adjustPoint);
                        // XYZ now holds the point mapped by aaforw through the part frame rebuilt
                        // at the start of this method.
                        outAxes.XYZ = adjustPoint;

                        //由于变换矩阵只是处理空间的向量无法处理旋转角度的变换　所以各个角度自动按照趋势变换 无需变换矩阵的处理

                        outAxes.A -= workOffset.A;
                        // Rotary values are not transformed by the frame; each is reduced by the
                        // work offset's angle, so C 120 with work C 30 shows 90.
                        outAxes.B -= workOffset.B;
                        outAxes.C -= workOffset.C;
                    }
                    break;
            }
            // Returns true on every path; a false result from GetPartTransform does not reach the
            // caller.
            return true;
        }

        /// <summary>
        /// 此函数返回的是探头方向的单位坐标
        /// 用于获取Machine Coordinate System下的探头方向
        /// </summary>
        /// <param name="abc"></param>
        /// <param name="vector"></param>
        private void GetCurrentProbeVector(double[] abc, ref double[] vector)
        {
            // Rebuilds the vector from the tip manager's probe direction offset and rotates it by
            // the current angle of each filled wrist slot, using sign -1 when IsRotInClockWise is
            // true. It then reverses and normalizes the vector. Example: a B wrist at 30 degrees
            // with POSTIVITE direction rotates by -30 about B before the reversal.
            vector = new double[3];

            TipManager tipMgr = Core.TipManager;

            //Tip调整偏移量
            tipMgr.GetProbeDirectionOffset(ref vector);

            //Wrist的轴号
            MachineAxesEnum[] wristAxises = new MachineAxesEnum[3];
            GetWristAxes(ref wristAxises);

            for (int index = 0; index < wristAxises.Length; ++index)
            {
                MachineAxesEnum wristAxis = wristAxises[index];

                //没有Wrist轴时跳过
                if (wristAxis == MachineAxesEnum.NONE) continue;
                //获取wrist轴的索引
                int wristRef = (int)wristAxis - (int)MachineAxesEnum.A;

                double dAngle = abc[wristRef];
                // Goes through Core.MachineManager rather than this instance, so the direction
                // comes from whichever manager Core holds.
                int wristDirection = Core.MachineManager.IsRotInClockWise(wristAxis) ? -1 : 1;
                NCMath.RotateVector2D(wristRef, vector, dAngle * wristDirection, ref vector);//结果为　测量方向　
            }

            // Reversing after the rotations gives the same direction as reversing first, since
            // rotation is linear.
            NCMath.dscale(3, -1, ref vector);//取探头的方向
            NCMath.normalize(3, ref vector);

        }

        /// <summary>
        /// for Adjust Points from pivot to Machine Coordinate System
        /// On mill-turn calculating rotation coordinate systems origin.
        /// If the machine is a wristhead machine and the points will be used to calculate an axis, 
        /// adjustment from the wrist zero to the wrist pivot will occur before any work point adjust-
        /// ment is applied.  If work point adjustment is on, that will be used for the shift.  
        /// </summary>
        /// <param name="angles"></param>
        /// <param name="inPoint"></param>
        /// <param name="outPoint"></param>
        public void AdjustPointCncToPivot(double[] angles, double[] inPoint, ref double[] outPoint)
        {

            // Copies first so outPoint always holds the input even when no shift applies; outPoint
            // needs at least three elements.
            inPoint.CopyTo(outPoint, 0);

            // The shift applies only when the active model has a wrist and the definition's pivot
            // type is WRISTING. Example: a pivot offset of (0,0,150) that FormatValue leaves
            // unchanged turns (10,20,30) into (10,20,180).
            if (NumWrists > 0 && PivotType == ePivotType.WRISTING)
            {
                outPoint[0] = outPoint[0] + Core.GlobalManager.FormatValue(m_pivotOffset[0], ConvertType.TO_MACHINE);
                outPoint[1] = outPoint[1] + Core.GlobalManager.FormatValue(m_pivotOffset[1], ConvertType.TO_MACHINE);
                outPoint[2] = outPoint[2] + Core.GlobalManager.FormatValue(m_pivotOffset[2], ConvertType.TO_MACHINE);
                Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointCncToPivot inPoint = {0}", inPoint);
                Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointCncToPivot Pivot offset = {0}", m_pivotOffset);
                Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointCncToPivot outPoint = {0}", outPoint);
            }
        }

        /// <summary>
        /// 在每次呼叫monitorrepory 更改Machine Point数据的过程中 都要求执行此方法
        /// </summary>
        /// <param name="angles"></param>
        /// <param name="inPoint"></param>
        /// <param name="outPoint"></param>
        public void AdjustPointPivotToCnc(double[] angles, double[] inPoint, ref double[] outPoint)
        {
            // Inverse of AdjustPointCncToPivot under the same condition, so a point passed through
            // both returns to its starting value.
            inPoint.CopyTo(outPoint, 0);

            if (NumWrists > 0 && PivotType == ePivotType.WRISTING)
            {
                outPoint[0] = inPoint[0] - Core.GlobalManager.FormatValue(m_pivotOffset[0], ConvertType.TO_MACHINE);
                outPoint[1] = inPoint[1] - Core.GlobalManager.FormatValue(m_pivotOffset[1], ConvertType.TO_MACHINE);
                outPoint[2] = inPoint[2] - Core.GlobalManager.FormatValue(m_pivotOffset[2], ConvertType.TO_MACHINE);
                Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointPivotToCnc inPoint = {0}", inPoint);
                Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointPivotToCnc Pivot offset = {0}", m_pivotOffset);
            }



            Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointPivotToCnc outPoint = {0}", outPoint);
            Bugout.WriteFile(DebugLevels.Debug2,
        "AdjustPointPivotToCnc angles = {0}", angles);
        }

        /// <summary>
        /// calculation for work point in active model
        /// </summary>
        /// <param name="zeroCoords"></param> 
        /// <param name="workOffset"></param>
        /// <param name="isPoint"></param>
        /// <param name="cncCoords"></param>
        /// <returns></returns>
        public bool ConvertZeroToCNC(MachineAxes zeroCoords, MachineAxes workOffset,
                                        bool isPoint, ref MachineAxes cncCoords)
        {
            // Uses the active model for the saved spindle, so the result depends on that spindle's
            // calibrated pivots.
            return GetActiveModel().ConvertZeroToCNC(zeroCoords, workOffset, isPoint, ref cncCoords);
        }

        /// <summary>
        /// Obtain new tranform for the given angles and work offset in work coordinates.
        /// </summary>
        /// <param name="rotaryAngles"> In CNC Machine coordinate </param>
        /// <param name="workOffset"></param>
        /// <param name="xform"></param>
        /// <returns></returns>
        public bool GetPartTransform(double[] rotaryAngles, MachineAxes workOffset, ref Transform xform)
        {
            bool ret = true;
            int idx = 0;
            // Cache check: walks up to three entries of the active model's axis list starting at
            // index 3. idx reaches 3 only if every checked XYZ offset, the mapped rotary or linear
            // offset and the matching angle are unchanged.
            List<AxisDef> axisOrdList = GetActiveModel().KinematicsAxes;

            //Check to see if we have the same transform coming back.
            for (idx = 0; idx < 3; ++idx)
            {
                // The loop also stops once idx + 4 reaches the list count. For example, with 6
                // entries it ends at idx 2 and the rebuild path runs.
                if (workOffset.XYZ[idx] != m_workOffset.XYZ[idx] ||
                    idx + 3 + 1 >= axisOrdList.Count)
                {
                    break;
                }
                else
                {
                    AxisDef axisObj = axisOrdList[idx + 3];
                    // Disabled or unspecified entries skip the comparisons and count as unchanged.
                    if (axisObj.AxisEnabled && axisObj.KinematicsType != AxisType.none)
                    {
                        int refAxis = (int)axisObj.MaptoNCGAxisID - (int)MachineAxesEnum.A;
                        //是旋转轴
                        if (refAxis >= 0)
                        {
                            if (workOffset.ABC[refAxis] != m_workOffset.ABC[refAxis])
                            {
                                break;
                            }
                        }
                        else//直线轴
                        {
                            // Linear entries compare the UVW offset, and the same index is then
                            // used against rotaryAngles and m_currentAngles below.
                            refAxis = (int)axisObj.MaptoNCGAxisID - (int)MachineAxesEnum.U;

                            if (workOffset.UVW[refAxis] != m_workOffset.UVW[refAxis])
                            {
                                break;
                            }
                        }

                        if (rotaryAngles[refAxis] != m_currentAngles[refAxis])
                        {
                            break;
                        }
                    }
                }
            }
            // The cache is updated before the decision, so the next call compares against these
            // inputs even when this call rebuilds.
            rotaryAngles.CopyTo(m_currentAngles, 0);
            workOffset.CopyTo(ref m_workOffset);

            //if everything is the same, we do not need update
            if (!m_forceUpdatePartTransform && idx == 3)
            {
                // Cached path: the stored transform is copied only when the caller passed a
                // target. CovertCoordsForDisplayCounter passes null and reads m_partTransform
                // itself.
                if (xform != null)
                {
                    m_partTransform.CopyTo(ref xform);
                }

                return true;
            }
            else
            {
                Console.WriteLine("Change angles " + rotaryAngles[1].ToString() + " " + rotaryAngles[2].ToString());
            }


            double[] relativeAngles = new double[3];

            //     . Calculate the difference for use by transformation matrix.
            for (idx = 0; idx < 3; ++idx)
            {
                // Example: a rotary C of 120 with a work offset C of 30 gives a relative angle of
                // 90.
                relativeAngles[idx] = rotaryAngles[idx] - workOffset.ABC[idx];
            }


            //product-specific adjustments.  First, initialize if there are no
            //wrist axis.  Second, account for primary angle that
            //might be implicitly applied to reported axis by Monitor.
            if (NumRotationAxes < 1)
            {
                // Without rotary axes, the part frame is the work XYZ origin with reset axes.
                m_partTransform.Reset();
                m_partTransform.SetOrigin(workOffset.XYZ);
            }
            else if (isMillTurn())
            {
                // The table index selects the rotation plane; on the opposite spindle without a
                // table axis, GetTableAxisIndex yields 2, so the rotation is about Z.
                int tableIdx = GetTableAxisIndex();
                double[] x = new double[3];
                double[] y = new double[3];
                double[] z = new double[3];

                x[0] = 1;
                y[1] = 1;
                z[2] = 1;
                //Always return Machine angle at ZERO for a table axis.
                double tableAngle = relativeAngles[tableIdx];
                RotaryDirection tableDirection = (RotaryDirection)(-1);
                GetTableAxisRotDirection(ref tableDirection);

                // A POSTIVITE table direction flips the sign. Example: a relative C of 90 becomes
                // -90, so X and Y are rotated by -90 about Z and Z, the rotation axis, is left as
                // it is.
                if (tableDirection == RotaryDirection.POSTIVITE)
                {
                    tableAngle *= -1.0;
                }

                if (tableIdx != 0)
                {
                    NCMath.RotateVector2D(tableIdx, x, tableAngle, ref x);
                }

                if (tableIdx != 1)
                {
                    NCMath.RotateVector2D(tableIdx, y, tableAngle, ref y);
                }

                if (tableIdx != 2)
                {
                    NCMath.RotateVector2D(tableIdx, z, tableAngle, ref z);
                }

                double[] advPivotOrigin = new double[3];
                double[] rotatedWorkPivot = new double[3];


                // Only the first enabled table's pivot is used, even when the model has two
                // tables.
                List<AxisDef> allAxisList = GetActiveModel().KinematicsAxes;
                for (int i = 0; i < allAxisList.Count; i++)
                {
                    AxisDef myAxis = allAxisList[i];
                    if (myAxis.AxisEnabled && myAxis.KinematicsType == AxisType.rotary_table)
                    {
                        myAxis.PivotXYZ.CopyTo(rotatedWorkPivot, 0);
                        break;
                    }

                }
                //四轴铣削机床需要把其他轴的枢轴点经过旋转后计算出当前的原点位置*************/
                NCMath.RotatePoint2D(tableIdx, rotatedWorkPivot, workOffset.XYZ, tableAngle, ref advPivotOrigin);


                // The frame is the origin obtained by rotating about the first table's pivot,
                // together with the rotated unit axes.
                m_partTransform.Set(advPivotOrigin, x, y, z);
            }
            else if (NumWrists < 1)
            {
                //***********************************************************************/
                //No wrist with at least one table etc... 
                //初始先将枢轴点方向取为Machine Coordinates中的VCS量并且将其角度变换为当前的角度
                //***********************************************************************/
                double[] PivotOrigin = new double[3];
                // Tables without a wrist: the unit X, Y and Z directions and a zero origin are
                // each carried through the active model's ConvertZeroToCNC at the relative angles,
                // the directions as vectors and the origin as a point.
                MachineAxes Origin = new MachineAxes(PivotOrigin[0], PivotOrigin[1], PivotOrigin[2],
                                relativeAngles[0], relativeAngles[1], relativeAngles[2],
                                0, 0, 0);
                MachineAxes X = new MachineAxes(1, 0, 0, relativeAngles[0], relativeAngles[1], relativeAngles[2],
                                0, 0, 0);
                MachineAxes Y = new MachineAxes(0, 1, 0, relativeAngles[0], relativeAngles[1], relativeAngles[2],
                                0, 0, 0);
                MachineAxes Z = new MachineAxes(0, 0, 1, relativeAngles[0], relativeAngles[1], relativeAngles[2],
                                0, 0, 0);
                MachineAxes rotatedX = new MachineAxes();
                MachineAxes rotatedY = new MachineAxes();
                MachineAxes rotatedZ = new MachineAxes();
                MachineAxes rotatedOrigin = new MachineAxes();


                ConvertZeroToCNC(X, workOffset, false, ref rotatedX);
                ConvertZeroToCNC(Y, workOffset, false, ref rotatedY);
                ConvertZeroToCNC(Z, workOffset, false, ref rotatedZ);
                ConvertZeroToCNC(Origin, workOffset, true/*y input is Point. */, ref rotatedOrigin);//Since Table has Offset, calculate Origin.

                //This line is true for a probing cycle that has a CNC work offset shift 
                //from master as G5X only (not including G54.1Px). Otherwise, shift is a 
                //work offset -set something and that can be ignored here. 

                rotatedOrigin.X += workOffset.X;
                rotatedOrigin.Y += workOffset.Y;
                rotatedOrigin.Z += workOffset.Z;

                // The frame is set from the shifted origin and the converted direction vectors.
                m_partTransform.Set(rotatedOrigin.XYZ, rotatedX.XYZ, rotatedY.XYZ, rotatedZ.XYZ);
            }
            else
            {
                // Machines with a wrist that are not mill-turn return false and keep the previous
                // m_partTransform. That transform is still copied out below, and the force flag is
                // still cleared.
                ret = false;
            }
            if (xform != null)
            {
                m_partTransform.CopyTo(ref xform);
            }

            m_forceUpdatePartTransform = false;

            return ret;
        }
        #endregion // for Coordinate conversion for display counter

        //******************************************************************
        //******************************************************************
        /// <summary>
        /// Get rotary axis from Machine (not active model) via axis name, i.e A, B, C.
        /// </summary>
        /// <param name="axType"></param>
        /// <returns></returns>
        public RotaryAxisData GetRotaryAxisFromMachine(MachineAxesEnum axType)
        {
            // Searches the list from GetRotaryAxesFromMachine, which is built from the active
            // model's table axes and then its wrist axes. Returns the first entry with the given
            // ID, or null when none matches.
            RotaryAxisData axisData = null;
            List<RotaryAxisData> axesList;
            if (GetRotaryAxesFromMachine(out axesList))
            {
                for (int i = 0; i < axesList.Count; i++)
                {
                    if (axesList[i].AxisDef.MaptoNCGAxisID == axType)
                    {
                        axisData = axesList[i];
                        break;
                    }
                }
            }
            return axisData;
        }

        public int GetWristAxesFromMachine(out List<RotaryAxisData> axesList)
        {
            // Returns the number of wrist entries; axesList is always a new list and is empty when
            // there are none.
            axesList = new List<RotaryAxisData>();
            RotaryAxisData axisDataTemp = null;
            List<RotaryAxisData> axesListTemp;
            if (GetRotaryAxesFromMachine(out axesListTemp))
            {
                for (int i = 0; i < axesListTemp.Count; i++)
                {
                    axisDataTemp = axesListTemp[i];
                    if (axisDataTemp.AxisDef.KinematicsType == AxisType.wrist)
                    {
                        axesList.Add(axisDataTemp);
                    }
                }
            }
            return axesList.Count;
        }

        public bool GetRotaryAxes(IEnumerable<AxisDef> axesList, out List<RotaryAxisData> rotAxesList)
        {
            bool ret = false;
            // The output lists tables first, then wrists, each wrapped in a new RotaryAxisData
            // taken from the active model. Returns true when at least one was found.
            rotAxesList = new List<RotaryAxisData>();
            KinematicsModel activeModel = GetActiveModel();
            List<AxisDef> rotaryAxis;
            activeModel.GetKinematicAxisby(AxisType.rotary_table, out rotaryAxis);
            foreach (AxisDef axis in rotaryAxis)
            {
                RotaryAxisData axisData = new RotaryAxisData(axis);
                rotAxesList.Add(axisData);
            }

            activeModel.GetKinematicAxisby(AxisType.wrist, out rotaryAxis);
            foreach (AxisDef axis in rotaryAxis)
            {
                RotaryAxisData axisData = new RotaryAxisData(axis);
                rotAxesList.Add(axisData);
            }

            if (rotAxesList.Count > 0)
            {
                ret = true;
            }
            return ret;
        }

        public bool GetRotaryAxesFromMachine(out List<RotaryAxisData> rotAxesList)
        {
            return GetRotaryAxes(m_axisFieldList, out rotAxesList);
        }
      
        /// <summary>
        /// Get the list of active rotary axes (i.e A, B, C ).
        /// </summary>
        /// <param name="rotAxesList">List of rotary axes (i.e. Table & Wrist orders from Machine.Axes)</param>
        /// <returns></returns>
        public bool GetActiveRotaryAxes(out List<RotaryAxisData> rotAxesList)
        {
            KinematicsModel activeModel = GetActiveModel();
            return GetRotaryAxes(activeModel.KinematicsAxes, out rotAxesList);
        }

        public bool GetDominatAxis(out AxisDef dominatAxis)
        {
            return GetActiveModel().GetDominatAxis(out dominatAxis);
        }

        public bool GetTheOtherTable(MachineAxesEnum tableAxis, out MachineAxesEnum theOtherTable)
        {
            // theOtherTable is preset to C before the model lookup; the model's return value
            // decides whether a match was found.
            theOtherTable = MachineAxesEnum.C;
            return GetActiveModel().GetOtherTableAxis(tableAxis, ref theOtherTable);
        }

        /// <summary>
        /// Get distance left from current counter to TRGP command issued point.
        /// </summary>
        /// <param name="axes"></param>
        /// <returns></returns>
        public ErrorCode GetRemainDistance(out MachineAxes axes)
        {
            // axes is a new MachineAxes on every path, and both a disconnected controller and a
            // failed read give ERR_INTERNAL.
            axes = new MachineAxes();
            if (m_api != null && m_api.IsConnected())
            {
                if (m_api.GetRemainDistance(out axes))
                {
                    return ErrorCode.ok;
                }
                else
                {
                    return ErrorCode.ERR_INTERNAL;
                }
            }
            else
            {
                return ErrorCode.ERR_INTERNAL;
            }
        }
        /// <summary>
        /// Get the serial number of the current machine.
        /// </summary>
        /// <param name="serialnumber"></param>
        /// <returns></returns>
        public ErrorCode GetMachineSerialNumber(out string serialnumber)
        {
            // serialnumber is empty unless a connected read fills it; only the disconnected case
            // is logged.
            serialnumber = string.Empty;

            if (m_api != null && m_api.IsConnected())
            {
                if (m_api.GetMachineSerialNumber(out serialnumber))
                {
                    return ErrorCode.ok;
                }
                else
                {
                    return ErrorCode.ERR_INTERNAL;
                }
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug, "GetMachineSerialNumber = false when check if (m_api != null && m_api.IsConnected())");

                return ErrorCode.ERR_INTERNAL;
            }
        }

        public bool IsWristCalibrated(eSpindleType curSpindle)
        {
            //***********************************************************************************
            //NCG在Wrist计算的过程中使用的是 RotateVector中获取的唯一的方向值 (就是查询完Wrist轴线方向之后还会以此计算wristMatrix)
            //***********************************************************************************
            bool status = false;
            AxisDef axisWrist;
            // True only when the active model has a primary wrist and the wrist file has an entry
            // for that axis and the given spindle.
            if (GetActiveModel().GetPrimaryWristAxis(out axisWrist))
            {
                WristCalDataProvider calData = new WristCalDataProvider();
                if (calData.LoadFile())
                {
                    status = calData.GetWrist(axisWrist.MaptoNCGAxisID, curSpindle) != null;
                }
            }
            return status;
        }

        public bool GetRotaryAxisCalibrationData(out List<RotaryAxisCalData> rtCalData)
        {
            // Wrist lookups use matchSpindle, which swaps main and opposite when the current tip
            // does not match the saved spindle. Table lookups always use the saved spindle.
            rtCalData = new List<RotaryAxisCalData>();
            List<RotaryAxisData> rotaryAxises;
            eSpindleType saveSpindle = Core.GlobalManager.SaveSpindleType;
            eSpindleType matchSpindle = saveSpindle;
            TipManager tipManager = Core.TipManager;
            if (tipManager != null)
            {
                if (!tipManager.IsTipMatchSpindle())
                {
                    matchSpindle = Core.GlobalManager.SaveSpindleType == eSpindleType.Main ? eSpindleType.Sub : eSpindleType.Main;
                }
            }

            // One entry is added per active rotary axis whether or not its file loaded; a failed
            // load leaves _calibratedTime at the DateTime default.
            if (GetActiveRotaryAxes(out rotaryAxises))
            {
                for (int i = 0; i < rotaryAxises.Count; i++)
                {
                    RotaryAxisData data = rotaryAxises[i];
                    DateTime dt;
                    RotaryAxisCalData calData = new RotaryAxisCalData();
                    calData._axisData = data;

                    //Table
                    if (data.AxisDef.KinematicsType == AxisType.rotary_table)
                    {
                        TableCalDataProvider tableCalData = new TableCalDataProvider();
                        if (tableCalData.LoadFile())
                        {
                            // get calibration time
                            tableCalData.GetTableCalibrationTime(data.AxisName, saveSpindle, out dt);
                            calData._calibratedTime = dt;

                            // get pivot point and rotation vector
                            double[] center = new double[3];
                            double[] vector = new double[3];
                            bool isAllSuccess = tableCalData.GetRotateCenter(data.AxisDef.MaptoNCGAxisID, saveSpindle, ref center);

                            Bugout.WriteFile(DebugLevels.Debug,
                                "GetRotaryAxisCalibrationData, AxisID={0}, Spindle={1}, PivotXYZ={2}",
                                data.AxisDef.MaptoNCGAxisID.ToString(), saveSpindle.ToString(), String.Format("({0},{1},{2})", center[0], center[1], center[2]));

                            isAllSuccess &= tableCalData.GetRotateVector(data.AxisDef.MaptoNCGAxisID, saveSpindle, ref vector);
                            // When both reads succeed, the table branch writes the loaded pivot
                            // and vector into the axis data, the active model, the matching
                            // m_axisFieldList entry (same group and ID) and MachineActiveModel.
                            // Calling this method therefore changes model geometry as well as
                            // reporting times.
                            if (isAllSuccess)
                            {
                                calData._axisData.AxisDef.PivotXYZ = center;
                                calData._axisData.AxisDef.RotationIJK = vector;

                                //update myAxis using the tip type when loading rotary axis cal data
                                GetActiveModel().UpdateRotaryPivot(data.AxisDef.MaptoNCGAxisID, center, vector);


                                foreach (AxisDef axis in m_axisFieldList)
                                {
                                    if (data.AxisDef.GroupedPart == axis.GroupedPart &&
                                        axis.MaptoNCGAxisID == data.AxisDef.MaptoNCGAxisID)
                                    {
                                        axis.PivotXYZ = center;
                                        axis.RotationIJK = vector;
                                        break;
                                    }
                                }

                                MachineActiveModel.UpdateModel(data.AxisDef);
                            }

                        }
                    }
                    //WRIST
                    else if (data.AxisDef.KinematicsType == AxisType.wrist)
                    {
                        WristCalDataProvider wristCalData = new WristCalDataProvider();
                        if (wristCalData.LoadFile())
                        {
                            WristHeadWrist wristDef = wristCalData.GetWrist(data.AxisName, matchSpindle);
                            if (wristDef != null)
                            {
                                calData._calibratedTime = wristDef.CalibrationTime;
                            }
                        }
                    }
                    rtCalData.Add(calData);
                }
            }

            // Returns true on every path; callers learn about missing data only from
            // _calibratedTime.
            return true;  // ready for false updateing ad calibration time, default as current time
        }

        public bool IsAllRotaryAxisCalibrated()
        {
            // True only when every entry's time is later than DateTime_InitCalibration; an empty
            // list leaves status false. Through GetRotaryAxisCalibrationData it also reloads table
            // calibration into the models.
            bool status = false;
            List<RotaryAxisCalData> rtCalDatas;
            GetRotaryAxisCalibrationData(out rtCalDatas);
            for (int i = 0; i < rtCalDatas.Count; i++)
            {
                RotaryAxisCalData calData = rtCalDatas[i];
                status = calData._calibratedTime.CompareTo(GlobalConstParameters.DateTime_InitCalibration) > 0;
                if (!status)
                {
                    break;
                }
            }

            return status;
        }

        public bool GetMotionSpeed(out double rotaryMoveSpeed, out double axisMoveSpeed, out double probingSpeed)
        {
            // Each speed is converted with FormatValue to machine units. Without a definition all
            // three stay 0 and false is returned.
            rotaryMoveSpeed = axisMoveSpeed = probingSpeed = 0;
            if (m_machinedef != null)
            {
                rotaryMoveSpeed = Core.GlobalManager.FormatValue(m_machinedef.RotarySpeed, ConvertType.TO_MACHINE);
                axisMoveSpeed = Core.GlobalManager.FormatValue(m_machinedef.TraverseSpeed, ConvertType.TO_MACHINE);
                probingSpeed = Core.GlobalManager.FormatValue(m_machinedef.ProbingSpeed, ConvertType.TO_MACHINE);
                return true;
            }
            return false;
        }

        public bool CheckTheVariableAddressCanbeUsed(int address)
        {
            // Both ranges include their end, so each spans its length plus one address, and the
            // result is true when the address lies outside both. Example: VariablesBase 500,
            // VariablesLength 100, SettingsBase 900, SettingsLength 50 give false for 600, true
            // for 650 and false for 950.
            bool conditionRIGHT1 = (VariablesBase <= address) && (address <= VariablesBase + VariablesLength);
            bool conditionRIGHT2 = (SettingsBase <= address) && (address <= SettingsBase + SettingsLength);
            bool conditionERROR = !(conditionRIGHT1 || conditionRIGHT2);
            return conditionERROR;
        }

        /// <summary>
        /// Return the reference to the active environment, the model is created by kinematics only.
        /// </summary>
        /// <returns></returns>
        public KinematicsModel GetActiveModel()
        {
            //避免由于系统错误导致OD Tap无法工作
            if (MachineActiveModel.CurrentSpindle == eSpindleType.None ||
                Core.GlobalManager.SaveSpindleType != MachineActiveModel.CurrentSpindle)
            {
                //update active spindle data to CNC
                //only when this part program contains opposite spindle data, we will send spindle data to cnc
                if (m_api != null && ProgramsManager.GetCurrentProgram().HasSpindle)
                {
                    // The saved spindle type is sent to the controller when the model's current
                    // spindle is NONE or differs from the saved one, but only when m_api exists
                    // and the current program has spindle data. Every member that calls
                    // GetActiveModel can trigger this write.
                    m_api.SetActiveSpindleType(Core.GlobalManager.SaveSpindleType);
                }
            }
            // Returns the per-spindle model for the saved type; MachineActiveModel must exist, so
            // Init must have run.
            return MachineActiveModel.GetActiveModel(Core.GlobalManager.SaveSpindleType);
        }
        /// <summary>
        /// 强制把有对置主轴的数据写到CNC
        /// </summary>
        public void SetSpindleType()
        {
            if (m_api != null)
            {
                // Sends the saved type without the checks GetActiveModel makes.
                m_api.SetActiveSpindleType(Core.GlobalManager.SaveSpindleType);
            }
        }

        /// <summary>
        /// Get existed axis vector
        /// </summary>
        /// <returns></returns>
        public List<AxisDef> GetAllAvailableAxis()
        {
            // Returns a new list of enabled entries in definition order; the entries are the
            // definition's own objects, so changing one changes the definition.
            List<AxisDef> availableAxisList = new List<AxisDef>();
            foreach (AxisDef ax in m_axisFieldList)
            {
                if (ax.AxisEnabled == true)
                    availableAxisList.Add(ax);
            }
            return availableAxisList;
        }

        public string GetRTDisplayName()
        {
            List<AxisDef> axList = GetActiveModel().KinematicsAxes;
            string displayName = string.Empty;
            // Scans from index 3 and keeps the display name of the last enabled C table; returns
            // an empty string when there is none.
            for (int i = 3; i < axList.ToArray().Length; i++)
            {
                AxisDef myAxis = axList[i];
                if (myAxis.AxisEnabled == true && myAxis.KinematicsType == AxisType.rotary_table
                    && myAxis.MaptoNCGAxisID == MachineAxesEnum.C)
                {
                    displayName = myAxis.DisplayedName;
                }
            }
            return displayName;
        }
        public AxisDef GetWristAxis()
        {
            // Same search as GetWristAxis(ref), but returns the first enabled wrist object, or
            // null, instead of its ID.
            foreach (AxisDef ax in m_axisFieldList)
            {
                if (ax.AxisEnabled == true && ax.KinematicsType == AxisType.wrist)
                {
                    return ax;
                }
            }
            return null;
        }

        /// <summary>
        /// add for send active spindle data to monitor after one spindle use of opposite spindle was locked
        /// </summary>
        /// <param name="spindle"></param>
        public void WriteActiveSpindleToMonitor(eSpindleType spindle)
        {
            if (m_api != null)
            {
                m_api.WriteActiveSpindleToMonitor(spindle);
            }
        }

        /// <summary>
        /// read current machine spindle data from monitor, active or inactive spindle
        /// </summary>
        /// <returns></returns>
        public eSpindleType GetMachineSpindle()
        {
            if (m_api != null)
            {
                return m_api.GetMachineSpindle();
            }

            // Falls back to SPINDLE_MAIN before Init.
            return eSpindleType.Main;
        }

        //add for failsafe
        public double GetCurrentStrokeEndPosition()
        {
            // Returns 0 before Init; IsInStrokeEndRange compares this value with the expected
            // position.
            double position = 0;
            if (m_api != null)
            {
                m_api.GetCurrentStrokeEndPosition(out position);
            }

            return position;
        }

        //add for failsafe
        public double GetExpectedStrokeEndPosition()
        {
            double position = 0;
            if (m_api != null)
            {
                m_api.GetExpectedStrokeEndPosition(out position);
            }

            return position;
        }

        public bool HasLowerTurret
        {
            get
            {
                AxisDef axis = null;
                // True if any entry, enabled or not, belongs to the lower-turret group.
                return SearchMachineAxis(eConnectType.LowerTurret, out axis);
            }
        }

        public bool SearchMachineAxis(eConnectType cnnType, out AxisDef kAxis, MachineAxesEnum axType = MachineAxesEnum.NONE)
        {
            // Returns the first entry in the group or, when axType is given, the first in that
            // group with that ID. AxisEnabled is not checked, and kAxis is null when nothing
            // matches.
            bool hasValid = false;
            kAxis = null;
            foreach (AxisDef axis in m_axisFieldList)
            {
                if (axis.GroupedPart == cnnType)
                {
                    if (axType == MachineAxesEnum.NONE)
                    {
                        hasValid = true;
                        kAxis = axis;
                        break;
                    }
                    else if (axis.MaptoNCGAxisID == axType)
                    {
                        hasValid = true;
                        kAxis = axis;
                        break;
                    }
                }
            }

            return hasValid;
        }


        //****************************************************************
        //PCD related
        //****************************************************************
        /// <summary>
        /// get value for monitor status
        /// </summary>
        /// <param name="arrayVal"></param>
        /// <returns></returns>
        public bool GetPCDMonitorStatus(ref ArrayList arrayVal)
        {
            // False before Init or when the backend reports an error.
            return m_api != null && m_api.GetPCDMonitorStatus(MonitorReport.DEFAULT_REPORT, ref arrayVal) == ErrorCode.ok;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pcdmonitor"></param>
        /// <returns></returns>
        public bool LoadPCDSetting(ref PCDMonitor pcdmonitor)
        {
            // Copies the PCD monitor settings from the definition onto pcdmonitor. pcdmonitor
            // keeps its own values for blank paths and for status variables that are missing or
            // not above 100.
            if ((pcdmonitor != null) && (m_machinedef != null))
            {
                string path = m_machinedef.PCDMonitorSettings.SourceDataDirectory;
                if (!string.IsNullOrEmpty(path))
                {
                    pcdmonitor.SourceDataPath = path;
                }

                path = m_machinedef.PCDMonitorSettings.SourceFileName;
                if (!string.IsNullOrEmpty(path))
                {
                    pcdmonitor.SourceFileName = path;
                }

                // Example: "120" sets the variable, while "90" and "abc" (parsed as -1) leave
                // pcdmonitor's current value.
                int value = -1;
                if (!int.TryParse(m_machinedef.PCDMonitorSettings.MeasurementStatusVariable, out value))
                {
                    value = -1;
                }
                //*******************************************************************************
                //不管是什么变量 变量的范围必须大于100（属于非运转状态时才能用的变量)
                //*******************************************************************************
                if (value > 100)
                {
                    pcdmonitor.MeasurementVariable = value;
                }

                if (!int.TryParse(m_machinedef.PCDMonitorSettings.CollectStatusVariable, out value))
                {
                    value = -1;
                }

                if (value > 100)
                {
                    pcdmonitor.CollectStatusVariable = value;
                }

                // Default journal and request folders sit under NCGUtility's base path. A
                // configured folder is used only when it is non-empty, already exists and differs
                // from that default; otherwise the default is assigned.
                string pathJournal = Utilities.NCGUtility.HexagonPath + GlobalResource.ConstantDef.PCD_DATACENTER_NC_MONITOR_JOURNAL_FOLDER;
                string pathReq = Utilities.NCGUtility.HexagonPath + GlobalResource.ConstantDef.PCD_DATACENTER_NC_MONITOR_REQUEST_FOLDER;

                path = m_machinedef.PCDMonitorSettings.JournalSubDirectory;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path) && path != pathJournal)
                {
                    pcdmonitor.JournalPath = path;
                }
                else
                {
                    pcdmonitor.JournalPath = pathJournal;
                }

                path = m_machinedef.PCDMonitorSettings.RequestSubDirectory;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path) && path != pathReq)
                {
                    pcdmonitor.RequestPath = path;
                }
                else
                {
                    pcdmonitor.RequestPath = pathReq;
                }

                // Returns true once both objects exist, even if every setting fell back to a
                // default.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Write mcr file to the CNC
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="filename"></param>
        /// <param name="bOverwrite"></param>
        /// <returns></returns>
        public bool UploadMacroProgram(string filepath, string filename, bool bOverwrite)
        {
            // ret starts at ERR_NONE, so with no m_api the method returns true without uploading.
            Utilities.ErrorCode ret = Utilities.ErrorCode.ok;
            if (m_api != null)
            {
                ret = m_api.UploadMacroProgram(filepath, filename, bOverwrite);
            }
            return ret == Utilities.ErrorCode.ok;
        }
        //******************************************************************
        //Failsafe functions
        //******************************************************************
        /// <summary>
        /// function for failsafe, not real stroke end
        /// return:  true if the program is in the stroke end range or in non-process moving status, else false
        /// </summary>
        /// <returns></returns>
        public bool IsInStrokeEndRange()
        {
            //***********************************************************
            //检查当前对置轴的行程是否正常 注意此并不检查主轴的行程
            //***********************************************************
            if (NCGUtility.OEM == eOEMType.OEM_TYPE_SHANGHAI_DRARAZO_CNC)
            {
                // The stroke check runs only for one OEM type while the sub spindle is in use;
                // every other case returns true. The current and expected end positions must agree
                // within NCMath's closeness test.
                if (Core.GlobalManager.IsSubSpindle)
                {
                    double strokeEndPos = GetCurrentStrokeEndPosition();
                    double currentStrokeEndPosition = GetExpectedStrokeEndPosition();
                    return NCMath.CheckDoubleClosetoSame(currentStrokeEndPosition, strokeEndPos);
                }
            }
            return true;
        }

        /// <summary>
        /// return the degree index of the given rotary axis.
        /// </summary>
        /// <param name="axisType"></param>
        /// <param name="degreeIndex"></param>
        public void GetRotaryAxisDegreeIndex(MachineAxesEnum axisType, out int degreeIndex)
        {
            // degreeIndex stays 0 before Init.
            degreeIndex = 0;
            if (m_api != null)
            {
                m_api.GetRotaryAxisDegreeIndex(axisType, out degreeIndex);
            }
        }

        /// <summary>
        /// clear used variables
        /// </summary>
        public void ZeroUsedVariables()
        {
            if (m_api != null)
            {
                m_api.ZeroControlVariables();
            }
        }

        public bool GetActiveWorkOffset(out string workno)
        {
            // workno is empty unless the backend fills it; the result is false before Init or on a
            // backend error.
            workno = string.Empty;
            return m_api != null && m_api.GetCurrentWorkOffset(MonitorReport.DEFAULT_REPORT, out workno) == ErrorCode.ok;
        }
        //****************************************************************
        #endregion
    }
}
