/*
 * Keeps the program-wide settings in one object: units, speeds, pre-hit and search distances, snap
 * values, tolerance table, number formats, counter layouts, the work-face alignment map, and
 * window, exit and password options. Init must run first, because it fixes the measurement unit
 * from the machine definition and resets the defaults. LoadSetup reads the root-level sections of
 * the XML setup file, gated by version numbers, and then calls Load for the shared Settings part.
 * Load ends by rescaling lengths from the file's unit to the machine unit. SaveSetupFile and Save
 * write the same layout back, and the Format and Adjust methods convert values for display.
 */
namespace NCLiteCore {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Windows.Forms;
    using CtrlrInterface;
    using GlobalResource;
    using Utilities.Kinematics;
    using Utilities.LogFileOutput;
    using NCLiteCore.MathRoutines;
    using Utilities;
    using Utilities.EventArgs;

    /// <summary>
    /// Single settings object: Init fills its fields, LoadSetup or Load overwrite them, and the
    /// rest of the program reads them through properties. Most setters store the value as given,
    /// without any range check.
    /// </summary>
    public class GlobalManager {
        /// <summary>
        /// Written as the Version attribute of the Settings element. Load and LoadSetup compare the
        /// version read back against fixed thresholds to decide which attributes and sections
        /// exist, so any new field read from the file should be gated on a threshold above the
        /// previous value.
        /// </summary>
        static public int SetupVersion = 22;
        //2019-06-25, V22 delete unused mtol and ptol
        //2019-06-25, V21 delete unused _operatorName st
        //2016-12-02, V20 featureName changed
        //2016-12-02, V19 delete unused _report header 
        //2016-12-02, V18 delete unused feature setting variable
        //2016-12-02, V17 delete unused feature dictionary
        //2016-12-02, V16 delete unused info field         //2009-09-08, V15 macro path standardized
        //2009-09-04, V14 LORVELIO bug fixed
        //2007-11-12, V13 counter coordinate change
        //2007-08-02, V12 SOLLETIX spindle probe switch macro remove.
        //2005-01-27, V11 - check timing for sphere prehit, make sure there are 3in value
        //2004-08-13, V10 - add starup location
        //2004-08-12, V09 - add h10 position and subh10 position
        //2004-08-11, V08 - add upper and lower key image state.
        //2004-08-10, V07 - jog feed rate.
        //2004-08-10, V06 - manual measure rotating slow and fast, separately configurable.
        //2004-08-10, V05 - backswing, auto angle M&H and tip setup, probe move speed.
        //2004-08-09, V04 - add two scales information from machine def
        //2004-03-22, V03 - add feed back to setup, move import and export to uninstall folder
        //2003-09-29, V02 - Re-arrange machine coordinates.
        //2002-07-29, V01 - Machine work plane definition by customer.
        public delegate void ShowMessageDialogEvent(MessageArgs arg);
        /// <summary>
        /// Raised by ShowMessage with a MessageArgs wrapping the text; when no handler is attached
        /// the message is dropped without any output.
        /// </summary>
        public ShowMessageDialogEvent g_eventMessageDialog;

        //for global file
        private Utilities.MeasurementUnits _measurementUnit;
        /// <summary>
        /// Unit in which the length values held here are currently expressed. SwitchUnits compares
        /// it with _measurementUnit, rescales the lengths when the two differ, and then sets them
        /// equal again.
        /// </summary>
        private Utilities.MeasurementUnits _lastMeasurementUnit;
        /// <summary>
        /// Copied from the machine definition in Init, exposed through ReportUnit, and written to
        /// Settings by Save as the ReportUnit attribute.
        /// </summary>
        private Utilities.MeasurementUnits _reportUnit;
        private Utilities.MeasurementMode _measurementMode;
        internal bool _isDirty; // flag to determine whether or not a global file is dirty.

        //unsave value
        private double _searchAngleDistance = 100.0;
        private double _searchDistance = 30.0;
        /// <summary>
        /// Saved and loaded together with TouchDeviationRange; Load reads both only when the file
        /// version is above 6.
        /// </summary>
        private UInt32 _TouchNumber = 1;
        private double _TouchDeviationRange = 0.1;
        /// <summary>
        /// Traverse speed. Init takes it from the machine definition, OverrideTheSpeedByMachineDef
        /// replaces it from the live machine before every Save, and SwitchUnits rescales it on a
        /// unit change.
        /// </summary>
        private double _TraverseFeedRate = 2500.0;
        private double _RotationSpeed = 1000.0;
        private double _ProbingFeedRate = 350.0;
        private double _FindingFeedRate = 250.0; //measure rotation, slow speed.
        /// <summary>
        /// Exposed as MeasureRotationSpeed. Only a program load reads it, falling back to 100.0
        /// when the attribute is absent.
        /// </summary>
        private double _SlowRotarySpeed = 100.0;
        /// <summary>
        /// The pre-hit values are lengths, so SwitchUnits rescales _PreHit and _SpherePreHit
        /// together with the tolerances; _AnglePreHit is never rescaled.
        /// </summary>
        private double _PreHit = 5;
        private double _SpherePreHit = 3.0;
        private double _AnglePreHit = 2.0;
        /// <summary>
        /// Init replaces both snap defaults with OEM-dependent values, so these initialisers only
        /// matter before Init runs.
        /// </summary>
        private double _SnapValue = 0.002;
        private double _SnapAngleValue = 0.1;
        /// <summary>
        /// Tolerance table of 20 entries. InitializeToleranceMap fills it, and Save and Load loop
        /// over exactly 20 indices, so the map must never be shorter than that.
        /// </summary>
        private ToleranceDef[] _tolMap;
        private double _PlusTol = 0.1;
        private double _MinusTol = -0.1;
        private double _PlusTolAngle = 0.1;
        private double _MinusTolAngle = -0.1;
        /// <summary>
        /// Format strings passed to double.ToString. DecimalPlaces and Load rebuild the position,
        /// angle and high-resolution formats as "F" plus the number of places, so 3 places gives
        /// "F3".
        /// </summary>
        private string _positionFormat = "F4";
        private string _highResFormat = "F4";
        /// <summary>
        /// _vectorFormat and _angleFormat4 are never reassigned in this class, so vector and
        /// HIGH_RES_ANGLE output keeps four decimals whatever DecimalPlaces is set to.
        /// </summary>
        private string _vectorFormat = "F4";
        private string _angleFormat = "F4";
        private string _angleFormat4 = "F4";
        /// <summary>
        /// Length limit rescaled by SwitchUnits; it is not among the attributes Save writes.
        /// </summary>
        private double _searchLimit = 100.0;
        private int _decimalPlaces = 4;
        private Char m_decimalPointChar = '.'; // used if we ever find a locale with a non-standard decimal point character
        private string _ReportPath;
        private string _statPath;
        private OutputFormat _statFileFormat;
        private AutoSaveType _reportSaveType = AutoSaveType.TimeStamp;
        private AutoSaveType _statSaveType = AutoSaveType.TimeStamp;
        /// <summary>
        /// Backing arrays for LastMovePosition and LastCommandedAngles. The properties copy data in
        /// and out, so callers never hold a reference to these arrays.
        /// </summary>
        private double[] _commandedPosition = new double[3];
        private double[] _commandedAngles = new double[3];
        private Utilities.eSpindleType _spindleType;
        #region Counter Parameter
        private Utilities.CounterDisplayMode _machine = CounterDisplayMode.NoToolLength;
        private Utilities.CounterDisplayMode _workoffset;
        /// <summary>
        /// Holds three default entries from initCounterSetup, one per coordinate type. LoadSetup
        /// replaces the array with one sized to the valid, de-duplicated entries found in the file.
        /// </summary>
        private Utilities.structCounterSetup[] m_counterSetup = new Utilities.structCounterSetup[3];
        /// <summary>
        /// Holds three default views (machine, work offset and dual) from initCounterSetup.
        /// LoadSetup rebuilds this array and pads it back to those three views when the file lists
        /// fewer.
        /// </summary>
        private Utilities.structCounterView[] m_counterView = new Utilities.structCounterView[3];
        #endregion
        private WorkOffsets _ActiveWorkOffset;
        /// <summary>
        /// Seven face-to-alignment entries, one per MeasurementFace including FirstAlignFace. The
        /// orientation methods change each entry's Align in place, and LoadSetup changes its Face,
        /// instead of replacing entries.
        /// </summary>
        private WorkFaceDef[] m_WorkFaceIconMap = new WorkFaceDef[7];
        private WorkFaceForMachine m_optionformachine;
        private bool m_monitorStart;
        private Point m_startupLocation;//timercallback do not verify the correctness of the location, so we can not directly use User32.GetCursorPos
        #region Screen
        private FormWindowState m_windowState;
        private Size m_windowSize;
        /// <summary>
        /// Window permissions default to allowed. Init may turn minimizing off for one OEM type,
        /// and LoadSetup overwrites these flags from ScreenSetup in newer files.
        /// </summary>
        private bool m_bResizeAllowed = true;
        private bool m_bMoveAllowed = true;
        private bool m_bMinimizeAllowed = true;
        private bool m_bTopMost;
        private bool m_bMaximizeBoxEnabled;
        private bool m_bHelpMode;
        #endregion
        private eExitBehavior m_eOnExit;
        private string m_executeFile;
        #region Password
        private bool m_isPwdProtected;
        /// <summary>
        /// Saved to and loaded from the EncryptedPwd attribute exactly as held; no code in this
        /// class transforms the text.
        /// </summary>
        private string m_pwdlowerstring = string.Empty;
        #endregion
        #region OEM setting framwork
        /// <summary>
        /// Only read through DefaultFace. Nothing in the class assigns it, and SetDefaultFace
        /// leaves it untouched.
        /// </summary>
        private MeasurementFace m_defaultface = MeasurementFace.ZPlus;
        #endregion

        /// <summary>
        /// For one OEM type, report saving stays on TimeStamp while statistics switch to
        /// AutoSaveType.Ask; every other type keeps both on the field defaults.
        /// </summary>
        public GlobalManager() {
            if (NCGUtility.OEM == eOEMType.eIxvavex) {
                _reportSaveType = AutoSaveType.TimeStamp;
                _statSaveType = AutoSaveType.Ask;
            }
        }

        /// <summary>
        /// Must run before LoadSetup. It sets the measurement unit from the machine definition and
        /// makes the last-used and report units match, so a later Load rescales file values into
        /// this unit. It also resets the speeds, tolerance map, save folders, work-face map and
        /// counter layouts, overwriting anything loaded earlier.
        /// </summary>
        public void Init() {
            Bugout.WriteFile(DebugLevels.Debug, "in core, m_decimalPointChar is " + m_decimalPointChar);

            MachineDef machineDef = MachineAPI.MachineDef;

            _measurementUnit = machineDef.Unit;
            _lastMeasurementUnit = machineDef.Unit;
            _reportUnit = machineDef.Unit;

            _measurementMode = MeasurementMode.FreeRun;

            _searchDistance = 30.0;
            // FormatValue with LIMIT_TO_POSITION multiplies by NCGUtility.INCHTOMM when
            // Core.GlobalManager's unit is Inch, and returns the speed unchanged otherwise.
            _TraverseFeedRate = Core.GlobalManager.FormatValue(machineDef.TraverseSpeed, ConvertType.SizePos);
            _RotationSpeed = Core.GlobalManager.FormatValue(machineDef.RotarySpeed, ConvertType.SizePos);
            // Both the finding rate and the probing rate start from the machine's probing speed.
            _FindingFeedRate = _ProbingFeedRate = Core.GlobalManager.FormatValue(machineDef.ProbingSpeed, ConvertType.SizePos);
            _PreHit = 5.0;
            _SpherePreHit = 3.0;
            this.MachineName = machineDef.MachineName;
            this.Department = machineDef.Department;
            this.Location = machineDef.Location;
            this.Inventory = machineDef.Inventory;
            this.CostNumber = machineDef.CostNumber;
            this.SerialNumber = machineDef.SerialNumber;

            // Gives all 20 tolerance entries their ids and a band of plus and minus 0.01, reusing
            // the array if it already exists.
            InitializeToleranceMap();
            m_monitorStart = false;

            // The report and statistics folders are rebuilt under the public documents path on
            // every call; Load may replace them later with the paths stored in the file.
            _ReportPath = NCGUtility.PublicDocPath + ConstantDef.PCD_REPORT_FOLDER;
            _statPath = NCGUtility.PublicDocPath + ConstantDef.PCD_STATISTICS_FOLDER;

            // Every face starts with its natural alignment, which is the standard layout. The
            // first-alignment entry changes only when FirstAlignFace itself is passed to
            // SetupWorkFaceOrientation, because ReverseFace never returns it.
            m_WorkFaceIconMap[0] = new WorkFaceDef(MeasurementFace.XPlus, FaceAlign.Right);
            m_WorkFaceIconMap[1] = new WorkFaceDef(MeasurementFace.XMinus, FaceAlign.Left);
            m_WorkFaceIconMap[2] = new WorkFaceDef(MeasurementFace.YMinus, FaceAlign.Back);
            m_WorkFaceIconMap[3] = new WorkFaceDef(MeasurementFace.YPlus, FaceAlign.Front);
            m_WorkFaceIconMap[4] = new WorkFaceDef(MeasurementFace.ZPlus, FaceAlign.Top);
            m_WorkFaceIconMap[5] = new WorkFaceDef(MeasurementFace.ZMinus, FaceAlign.Bottom);
            m_WorkFaceIconMap[6] = new WorkFaceDef(MeasurementFace.FirstAlignFace, FaceAlign.FirstAlign);

            // The counter layouts are reset here as well, so any layout loaded earlier is lost if
            // Init runs again.
            initCounterSetup();

            // One OEM type uses 0.0001 for both length and angle snapping; all other types use
            // 0.002 and 0.1.
            _SnapValue = NCGUtility.OEM == eOEMType.eLorvelio ? 0.0001 : 0.002;
            _SnapAngleValue = NCGUtility.OEM == eOEMType.eLorvelio ? 0.0001 : 0.1;

            // OEM-specific window rules: one type disables the maximize box, and another disallows
            // minimizing.
            m_bMaximizeBoxEnabled = NCGUtility.OEM == eOEMType.eLorvelio ? false : true;
            m_bMinimizeAllowed = NCGUtility.OEM == eOEMType.Zenlelio ? false : true;
        }

        /// <summary>
        /// Builds the default counter layout: three coordinate types, each mapped to a display
        /// mode, and three views, each with a left and a right coordinate. With 2x2 counter
        /// support, the machine and work-offset views put the two dual slots on top and MCS and WPS
        /// underneath; without it they show WCS beside MCS. The dual view always shows WCS and MCS.
        /// </summary>
        private void initCounterSetup() {
            Utilities.structCounterSetup obj = new Utilities.structCounterSetup();
            obj.coordType = eCoordinateType.Machine;
            obj.dispMode = CounterDisplayMode.NoToolLength;
            this.m_counterSetup[0] = obj;

            obj = new Utilities.structCounterSetup();
            obj.coordType = eCoordinateType.WorkOffset;
            obj.dispMode = CounterDisplayMode.AlwaysToolLength;
            this.m_counterSetup[1] = obj;

            obj = new Utilities.structCounterSetup();
            obj.coordType = eCoordinateType.FIXTURE;
            obj.dispMode = CounterDisplayMode.WorkOffset;
            this.m_counterSetup[2] = obj;

            Utilities.structCounterView view = new Utilities.structCounterView();
            view.counterView = eView.VIEW_MACHINE;
            if (GlobalUtility.IsTwoByTwoCoordinateCounterSupported()) {
                view.leftCoord = eCoordinateType.DUAL_LEFT_TOP;
                view.rightCoord = eCoordinateType.DUAL_RIGHT_TOP;
                view.bottomleftCoord = eCoordinateType.Machine; ;
                view.bottomrightCoord = eCoordinateType.WPS;
            } else {
                view.leftCoord = eCoordinateType.WorkOffset;
                view.rightCoord = eCoordinateType.Machine;
            }
            m_counterView[0] = view;
            view = new Utilities.structCounterView();
            view.counterView = eView.VIEW_WORKOFFSET;
            if (GlobalUtility.IsTwoByTwoCoordinateCounterSupported()) {
                view.leftCoord = eCoordinateType.DUAL_LEFT_TOP;
                view.rightCoord = eCoordinateType.DUAL_RIGHT_TOP;
                view.bottomleftCoord = eCoordinateType.Machine;
                view.bottomrightCoord = eCoordinateType.WPS;
            } else {
                view.leftCoord = eCoordinateType.WorkOffset;
                view.rightCoord = eCoordinateType.Machine;
            }
            m_counterView[1] = view;
            view = new Utilities.structCounterView();
            view.counterView = eView.VIEW_DUAL;
            view.leftCoord = eCoordinateType.WorkOffset;
            view.rightCoord = eCoordinateType.Machine;
            m_counterView[2] = view;
        }

        /// <summary>
        /// Scans the array for the view whose counterView equals ev. If nothing matches, the loop
        /// finishes on the last element and that entry is returned; a new default view comes back
        /// only when the array is empty.
        /// </summary>
        public structCounterView get_CounterView(Utilities.eView ev) {
            structCounterView obj = new structCounterView();
            for (int i = 0; i < m_counterView.Length; i++) {
                obj = m_counterView[i];
                if (ev == obj.counterView) break;
            }
            return obj;
        }

        /// <summary>
        /// DUAL_LEFT_TOP has no setup entry of its own, so it is looked up as WCS and shares that
        /// display mode. Any type without a matching entry falls back to MachineWithOutTool.
        /// </summary>
        public CounterDisplayMode get_CoordDispMode(Utilities.eCoordinateType ect) {
            CounterDisplayMode dispMode = CounterDisplayMode.NoToolLength;
            if (ect == eCoordinateType.DUAL_LEFT_TOP)
                ect = eCoordinateType.WorkOffset;
            for (int i = 0; i < this.m_counterSetup.Length; i++) {
                structCounterSetup obj = this.m_counterSetup[i];
                if (obj.coordType == ect) {
                    dispMode = obj.dispMode;
                    break;
                }
            }

            return dispMode;
        }

        /// <summary>
        /// Fills pos[0..2] with the probe tip position in machine coordinates: the axis counters
        /// plus the current orientation tip's offset. It returns false without touching pos when
        /// the machine is disconnected. The counters are written before the tip checks, so when the
        /// tip manager or the tip is missing, pos already holds the counters without the offset.
        /// pos needs at least three elements.
        /// </summary>
        public bool GetCurrentTipPosInMachineCoord(ref double[] pos) {
            MachineManager machineManager = Core.MachineManager;
            if (!machineManager.IsConnected()) {
                return false;
            }

            MachineAxes machineAxes = new MachineAxes();
            machineManager.GetCounters(ref machineAxes);
            pos[0] = machineAxes.X;
            pos[1] = machineAxes.Y;
            pos[2] = machineAxes.Z;

            TipManager tipManager = Core.TipManager;
            if (tipManager == null) {
                return false;
            }

            TipObject tipobj = tipManager.GetCurrentOrientationTip();
            if (tipobj == null) {
                return false;
            }
            double[] tipVec = new double[3];
            // A calibrated tip uses its measured offset; any other tip uses the nominal offset.
            if (tipobj.IsCalibrated) {
                tipVec = tipobj.Probe_Offset_Measured;
            } else {
                tipVec = tipobj.Probe_Offset_Nominal;
            }
            // Example: counters (100, 50, 20) and an offset of (0, 0, -150) give (100, 50, -130).
            pos[0] += tipVec[0];
            pos[1] += tipVec[1];
            pos[2] += tipVec[2];
            return true;
        }

        /// <summary>
        /// Seeds LastMovePosition from the current tip position. GetCurrentTipPosInMachineCoord
        /// leaves the array alone when the machine is disconnected, so in that case every axis
        /// stays at -1e20.
        /// </summary>
        public void InitLastCommandPostion() {
            double[] pos = new double[] { -1e+20, -1e+20, -1e+20 };
            Core.GlobalManager.GetCurrentTipPosInMachineCoord(ref pos);
            Core.GlobalManager.LastMovePosition = pos;

            Bugout.WriteFile(DebugLevels.Debug, string.Format("Init LastCommandedPosition:{0} {1} {2}", Core.GlobalManager.LastMovePosition[0],
                                                                                                               Core.GlobalManager.LastMovePosition[1],
                                                                                                               Core.GlobalManager.LastMovePosition[2]));
        }

        /// <summary>
        /// Returns the alignment the map currently assigns to a face; a face not found in the map
        /// gives TopAlign.
        /// </summary>
        public FaceAlign GetWorkFaceAlign(MeasurementFace face) {
            FaceAlign align = FaceAlign.Top;
            foreach (WorkFaceDef workFace in m_WorkFaceIconMap) {
                if (workFace.Face == face) {
                    align = workFace.Align;
                    break;
                }
            }
            return align;
        }

        /// <summary>
        /// Returns a unit vector along the face's axis: X for left and right, Y for front and back,
        /// Z for top and bottom. Its sign comes from the alignment test and from where the face
        /// sits in the MeasurementFace order relative to LeftXneg. Any other face, such as
        /// FirstAlignFace, yields the zero vector.
        /// </summary>
        private double[] GetVector(MeasurementFace face, FaceAlign ori) {
            double[] vec = new double[3];
            double y = 1.0;
            if ((ori != FaceAlign.Top) ||
                (ori != FaceAlign.Right) ||
                (ori != FaceAlign.Back)) {//negative
                y = -1.0;
            }
            if ((face == MeasurementFace.XMinus) || (face == MeasurementFace.XPlus)) {
                int i = ((int)face >= (int)MeasurementFace.XMinus) ? -1 : 1;
                vec = new double[3] { y * i, 0.0, 0.0 };
            } else if ((face == MeasurementFace.YPlus) || (face == MeasurementFace.YMinus)) {
                int i = ((int)face >= (int)MeasurementFace.XMinus) ? -1 : 1;
                vec = new double[3] { 0.0, y * i, 0.0 };
            } else if ((face == MeasurementFace.ZMinus) || (face == MeasurementFace.ZPlus)) {
                int i = ((int)face >= (int)MeasurementFace.XMinus) ? -1 : 1;
                vec = new double[3] { 0.0, 0.0, y * i };
            }

            return vec;
        }

        /// <summary>
        /// Treats the three chosen faces as axis directions and tests whether the cross product of
        /// the right and front vectors points the same way as the top vector. A positive dot
        /// product returns true; zero, which occurs when any vector is zero, or a negative value
        /// returns false.
        /// </summary>
        public bool IsRightHandCoordinate(MeasurementFace oriTop, MeasurementFace oriFront, MeasurementFace oriRight) {
            double[] rightPlane = GetVector(oriRight, FaceAlign.Right);
            double[] frontPlane = GetVector(oriFront, FaceAlign.Front);
            double[] topPlane = GetVector(oriTop, FaceAlign.Top);
            double[] temppPln = new double[3];

            NCMath.cross(rightPlane, frontPlane, ref temppPln);
            if (NCMath.dot(3, topPlane, temppPln) > 0.0) {
                return true;
            } else {
                return false;
            }
        }
        /// <summary>
        /// Get work place align
        /// </summary>
        /// <param name="oriTop"></param>
        /// <param name="oriFront"></param>
        /// <param name="oriRight"></param>
        public void GetWorkFaceOrientation(out MeasurementFace oriTop, out MeasurementFace oriFront, out MeasurementFace oriRight) {
            // The standard layout is the fallback for any role that no map entry holds. When
            // several entries share a role, the last one in map order wins.
            oriTop = MeasurementFace.ZPlus;
            oriFront = MeasurementFace.YPlus;
            oriRight = MeasurementFace.XPlus;
            foreach (WorkFaceDef workFace in m_WorkFaceIconMap) {
                if (workFace.Align == FaceAlign.Top) {
                    oriTop = workFace.Face;
                } else if (workFace.Align == FaceAlign.Front) {
                    oriFront = workFace.Face;
                } else if (workFace.Align == FaceAlign.Right) {
                    oriRight = workFace.Face;
                }
            }
        }

        /// <summary>
        /// Set up work plance orientation
        /// </summary>
        /// <param name="oriTop"></param>
        /// <param name="oriFront"></param>
        /// <param name="oriRight"></param>
        public void SetupWorkFaceOrientation(MeasurementFace oriTop, MeasurementFace oriFront, MeasurementFace oriRight) {
            // Walks the map in its fixed order. Each matched face takes its role, and its opposite
            // face takes the opposite role. Example for the non-standard preset (top BackYneg,
            // front LeftXneg, right TopZpos): LeftXneg becomes FrontAlign and RightXpos BackAlign,
            // BackYneg becomes TopAlign and FrontYpos BottomAlign, and TopZpos becomes RightAlign
            // and BottomZneg LeftAlign. A face passed for two roles takes only the first of top,
            // front and right.
            foreach (WorkFaceDef workFace in m_WorkFaceIconMap) {
                if (workFace.Face == oriTop) {
                    workFace.Align = FaceAlign.Top;
                    MeasurementFace targetFace = ReverseFace(workFace.Face);
                    SetFaceAlign(targetFace, FaceAlign.Bottom);
                } else if (workFace.Face == oriFront) {
                    workFace.Align = FaceAlign.Front;
                    MeasurementFace targetFace = ReverseFace(workFace.Face);
                    SetFaceAlign(targetFace, FaceAlign.Back);
                } else if (workFace.Face == oriRight) {
                    workFace.Align = FaceAlign.Right;
                    MeasurementFace targetFace = ReverseFace(workFace.Face);
                    SetFaceAlign(targetFace, FaceAlign.Left);
                }
            }
        }

        /// <summary>
        /// Returns the opposite face on the same axis. FirstAlignFace or any other value has no
        /// opposite and maps to TopZpos.
        /// </summary>
        public MeasurementFace ReverseFace(MeasurementFace face) {
            MeasurementFace rev = MeasurementFace.ZPlus;
            switch (face) {
                case MeasurementFace.XPlus:
                    rev = MeasurementFace.XMinus;
                    break;
                case MeasurementFace.XMinus:
                    rev = MeasurementFace.XPlus;
                    break;
                case MeasurementFace.YPlus:
                    rev = MeasurementFace.YMinus;
                    break;
                case MeasurementFace.YMinus:
                    rev = MeasurementFace.YPlus;
                    break;
                case MeasurementFace.ZPlus:
                    rev = MeasurementFace.ZMinus;
                    break;
                case MeasurementFace.ZMinus:
                    rev = MeasurementFace.ZPlus;
                    break;
            }
            return rev;
        }

        /// <summary>
        /// Sets the alignment of the first entry that holds targetFace; when no entry holds it,
        /// nothing changes.
        /// </summary>
        private void SetFaceAlign(MeasurementFace targetFace, FaceAlign align) {
            foreach (WorkFaceDef workFace in m_WorkFaceIconMap) {
                if (workFace.Face == targetFace) {
                    workFace.Align = align;
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Stores a copy of wko only when it differs from the active offset. Before copying, any
        /// axis below -1e6 is replaced with 0.0, so a value such as -1e20 is stored as zero. These
        /// replacements change the caller's wko object itself.
        /// </summary>
        public void ChangeActiveWorkOffset(WorkOffsets wko) {
            if (!wko.Equals(this._ActiveWorkOffset)) {
                if (wko.gAxes.X < -1.0e+6) {
                    wko.gAxes.X = 0.0;
                }
                if (wko.gAxes.Y < -1.0e+6) {
                    wko.gAxes.Y = 0.0;
                }
                if (wko.gAxes.Z < -1.0e+6) {
                    wko.gAxes.Z = 0.0;
                }
                wko.CopyTo(ref this._ActiveWorkOffset);
            }
        }

        public void ShowMessage(string msg) {
            if (g_eventMessageDialog != null) {
                MessageArgs e = new MessageArgs(msg);
                g_eventMessageDialog(e);
            }
        }

        /// <summary>
        /// Rescales every stored length from _lastMeasurementUnit to _measurementUnit by one factor
        /// derived from NCGUtility.INCHTOMM, inverted when the old unit was MM. Angles, rotation
        /// and finding speeds, snap values and the tolerance map are left as they are. Setting the
        /// last unit equal to the current one at the end makes a repeated call change nothing.
        /// </summary>
        private void SwitchUnits() {
            if (this._measurementUnit != this._lastMeasurementUnit) {
                double fa = NCGUtility.INCHTOMM;
                if (this._lastMeasurementUnit == MeasurementUnits.mm) {
                    fa = 1.0 / fa;
                }

                this._PlusTol = this._PlusTol * fa;
                this._MinusTol = this._MinusTol * fa;
                this._TraverseFeedRate = this._TraverseFeedRate * fa;
                this._PreHit = this._PreHit * fa;
                this._SpherePreHit = this._SpherePreHit * fa;
                this._searchLimit = this._searchLimit * fa;
                this._searchDistance = this._searchDistance * fa;
            }
            this._lastMeasurementUnit = this._measurementUnit;
        }

        /// <summary>
        /// Picks the machine counter's mode for MachinePosition and the work-offset counter's mode
        /// for any other offset type, then returns that mode's localized name; a mode not listed
        /// gives an empty string.
        /// </summary>
        public string GetCounterDisplayModeName(OffsetType type) {
            string displayModeName = "";
            switch (type == OffsetType.machine ? this._machine : this._workoffset) {
                case CounterDisplayMode.AlwaysToolLength:
                    displayModeName = StringRes.PCD_TOOLEND;
                    break;
                case CounterDisplayMode.NoToolLength:
                    displayModeName = StringRes.PCD_NOTOOL;
                    break;
                case CounterDisplayMode.WorkOffset:
                    displayModeName = StringRes.PCD_TIPCENTER;
                    break;
            }
            return displayModeName;
        }

        /// <summary>
        /// Choosing Std or the other named preset rewrites the work-face map through
        /// SetupWorkFaceOrientation. Customized and any other value only record the option and
        /// leave the map as it was, for LoadSetup or the caller to fill.
        /// </summary>
        public WorkFaceForMachine WorkFaceForMachineOption {
            get {
                return m_optionformachine;
            }
            set {
                m_optionformachine = value;
                switch (value) {
                    case WorkFaceForMachine.Std:
                        SetupWorkFaceOrientation(MeasurementFace.ZPlus, MeasurementFace.YPlus, MeasurementFace.XPlus);
                        break;
                    case WorkFaceForMachine.PCDS:
                        SetupWorkFaceOrientation(MeasurementFace.YMinus, MeasurementFace.XMinus, MeasurementFace.ZPlus);
                        break;
                }
            }
        }

        /// <summary>
        /// Setting 3 makes the position, angle and high-resolution formats "F3", so 1.23456 is
        /// shown as 1.235. The vector and HIGH_RES_ANGLE formats are not affected.
        /// </summary>
        public int DecimalPlaces {
            get {
                return _decimalPlaces;
            }
            set {
                this._decimalPlaces = value;
                this._positionFormat = "F" + DecimalPlaces;
                this._angleFormat = "F" + DecimalPlaces; //degrees are same as increments.
                this._highResFormat = "F" + DecimalPlaces;
            }
        }

        /// <summary>
        /// Read from the calling thread on every access; FormatString uses this culture's decimal
        /// separator when trimming.
        /// </summary>
        public CultureInfo CurrentCulture {
            get {
                return Thread.CurrentThread.CurrentCulture;
            }
        }

        public CultureInfo CurrentUICulture {
            get {
                return Thread.CurrentThread.CurrentUICulture;
            }
        }

        public Utilities.CounterDisplayMode MachineCounterMode {
            get {
                return _machine;
            }
            set {
                _machine = value;
            }
        }

        public Utilities.CounterDisplayMode WorkoffsetCounterMode {
            get {
                return _workoffset;
            }
            set {
                _workoffset = value;
            }
        }

        /// <summary>
        /// Read-only view of _isDirty. Only SetDirty sets the flag, and nothing in this class
        /// clears it.
        /// </summary>
        public bool IsDirtyFile {
            get {
                return _isDirty;
            }
        }

        /// <summary>
        /// The getter returns a fresh three-element copy. The setter copies the given array into
        /// the stored one, so the array must not have more than three elements (Array.CopyTo throws
        /// otherwise), and a shorter array leaves the remaining axes unchanged.
        /// </summary>
        public double[] LastMovePosition {
            get {
                double[] temp = new double[3];
                this._commandedPosition.CopyTo(temp, 0);
                return temp;
            }
            set {
                value.CopyTo(this._commandedPosition, 0);
            }
        }

        /// <summary>
        /// Follows the same copy-in, copy-out rule as LastMovePosition.
        /// </summary>
        public double[] LastCommandedAngles {
            get {
                double[] temp = new double[3];
                this._commandedAngles.CopyTo(temp, 0);
                return temp;
            }
            set {
                value.CopyTo(this._commandedAngles, 0);
            }
        }

        public double PlusTol {
            get {
                return _PlusTol;
            }
            set {
                _PlusTol = value;
            }
        }

        public double MinusTol {
            get {
                return _MinusTol;
            }
            set {
                _MinusTol = value;
            }
        }

        public double PlusTolAngle {
            get {
                return _PlusTolAngle;
            }
            set {
                _PlusTolAngle = value;
            }
        }

        public double MinusTolAngle {
            get {
                return _MinusTolAngle;
            }
            set {
                _MinusTolAngle = value;
            }
        }

        public MeasurementUnits ReportUnit {
            get {
                return _reportUnit;
            }
            set {
                _reportUnit = value;
            }
        }

        /// <summary>
        /// this measurement unit is load from machine def and not save in global or setup.
        /// </summary>
        public Utilities.MeasurementUnits MeasurementUnit {
            get {
                return _measurementUnit;
            }
        }

        public MeasurementMode MeasMode {
            get {
                return _measurementMode;
            }
            set {
                _measurementMode = value;
            }
        }

        private bool _isLearnUseValueOnScreen;
        public bool IsLearnUseValueOnScreen {
            get {
                return _isLearnUseValueOnScreen;
            }
            set {
                _isLearnUseValueOnScreen = value;
            }
        }

        public double TouchDeviationRange {
            get {
                return _TouchDeviationRange;
            }
            set {
                _TouchDeviationRange = value;
            }
        }

        public UInt32 TouchNumber {
            get {
                return _TouchNumber;
            }
            set {
                _TouchNumber = value;
            }
        }

        public double TraverseFeedRate {
            get {
                return _TraverseFeedRate;
            }
            set {
                _TraverseFeedRate = value;
            }
        }

        public double RotationSpeed {
            get {
                return _RotationSpeed;
            }
            set {
                _RotationSpeed = value;
            }
        }

        public double MeasureRotationSpeed {
            get {
                return _SlowRotarySpeed;
            }
            set {
                _SlowRotarySpeed = value;
            }
        }

        /// <summary>
        /// The finding rate starts equal to the probing speed in Init and is replaced by the
        /// machine's finding speed before every Save.
        /// </summary>
        public double FindingFeedRate {
            get {
                return _FindingFeedRate;
            }
            set {
                _FindingFeedRate = value;
            }
        }

        public double PreHit {
            get {
                return _PreHit;
            }
            set {
                _PreHit = value;
            }
        }

        public double SpherePreHit {
            get {
                return _SpherePreHit;
            }
            set {
                _SpherePreHit = value;
            }
        }

        public double PreHitAngle {
            get {
                return _AnglePreHit;
            }
            set {
                _AnglePreHit = value;
            }
        }

        public double SearchDistance {
            get {
                return _searchDistance;
            }
            set {
                _searchDistance = value;
            }
        }

        public double SearchAngleDistance {
            get {
                return _searchAngleDistance;
            }
            set {
                _searchAngleDistance = value;
            }
        }

        public double SnapValue {
            get {
                return _SnapValue;
            }
            set {
                _SnapValue = value;
            }
        }

        public double SearchLimit {
            get {
                return _searchLimit;
            }
            set {
                _searchLimit = value;
            }
        }
        public double SnapAngleValue {
            get {
                return _SnapAngleValue;
            }
            set {
                _SnapAngleValue = value;
            }
        }

        public void SetDefaultFace(TipObject tip) {
            // DO NOTHING for saftey reason, NCG3 design only allow limited face selection.
            return;
        }

        /// <summary>
        /// Always TopZpos, because m_defaultface is never assigned after its initialiser.
        /// </summary>
        public MeasurementFace DefaultFace {
            get {
                return m_defaultface;
            }
        }

        /// <summary>
        /// The getter returns a copy, or a new default WorkOffsets when none has been set, so
        /// changing the result does not affect the active offset.
        /// </summary>
        public WorkOffsets ActiveWorkOffset {
            get {
                WorkOffsets dummy = new WorkOffsets();
                if (this._ActiveWorkOffset != null) {
                    this._ActiveWorkOffset.CopyTo(ref dummy);
                }
                return dummy;
            }
            set {
                value.CopyTo(ref this._ActiveWorkOffset);
            }
        }


        public AutoSaveType AutoSaveTypeStat {
            get {
                return _statSaveType;
            }
            set {
                _statSaveType = value;
            }
        }

        public string StatSavePath {
            get {
                return _statPath;
            }
            set {
                _statPath = value;
            }
        }

        public AutoSaveType AutoSaveTypeReport {
            get {
                return _reportSaveType;
            }
            set {
                _reportSaveType = value;
            }
        }

        public string ReportPath {
            get {
                return _ReportPath;
            }
            set {
                _ReportPath = value;
            }
        }

        /// <summary>
        /// Auto-save is offered at every licence function level except LEARN.
        /// </summary>
        public bool AutoSaveAvailable {
            get {
                if (NCGUtility.FunctionLevel == LicensePack.LEARN) {
                    return false;
                }
                return true;
            }
        }

        public bool IsMonitorStart {
            get { return m_monitorStart; }
            set { m_monitorStart = value; }
        }

        public FormWindowState NcGageWindowState {
            get { return this.m_windowState; }
            set { this.m_windowState = value; }
        }

        public System.Drawing.Size NcGageWindowSize {
            get { return this.m_windowSize; }
            set { this.m_windowSize = value; }
        }

        #region Screen
        public bool ScreenResizeAllowed {
            get { return this.m_bResizeAllowed; }
            set { this.m_bResizeAllowed = value; }
        }

        public bool ScreenMoveAllowed {
            get { return this.m_bMoveAllowed; }
            set { this.m_bMoveAllowed = value; }
        }

        public bool ScreenMinimizeAllowed {
            get { return this.m_bMinimizeAllowed; }
            set { this.m_bMinimizeAllowed = value; }
        }

        public bool ScreenTopMost {
            get { return this.m_bTopMost; }
            set { this.m_bTopMost = value; }
        }

        public bool HelpMode {
            get { return this.m_bHelpMode; }
            set { this.m_bHelpMode = value; }
        }

        public bool MaximizeBoxEnabled {
            get { return this.m_bMaximizeBoxEnabled; }
            set { this.m_bMaximizeBoxEnabled = value; }
        }

        /// <summary>
        /// Saved as an attribute of the Setup root; LoadSetup reads it only from files whose
        /// version is above 10.
        /// </summary>
        public Point StartupLocation {
            get { return this.m_startupLocation; }
            set { this.m_startupLocation = value; }
        }
        #endregion

        public eExitBehavior ExitOption {
            get { return this.m_eOnExit; }
            set { this.m_eOnExit = value; }
        }

        public string ExecutableFile {
            get { return this.m_executeFile; }
            set { this.m_executeFile = value; }
        }

        #region Password
        public bool IsPwdProtected {
            get { return this.m_isPwdProtected; }
            set { this.m_isPwdProtected = value; }
        }

        public string PwdString {
            get { return this.m_pwdlowerstring; }
            set { this.m_pwdlowerstring = value; }
        }
        #endregion

        #region Counter Parameter
        /// <summary>
        /// The getter returns the stored array itself, so editing its elements changes the settings
        /// directly. The setter copies into a new array sized to the value, so the length may
        /// differ from three.
        /// </summary>
        public Utilities.structCounterSetup[] CounterSetupParam {
            get { return this.m_counterSetup; }
            set {
                this.m_counterSetup = new Utilities.structCounterSetup[value.Length];
                value.CopyTo(this.m_counterSetup, 0);
            }
        }

        /// <summary>
        /// The getter returns the stored array itself. The setter copies into the existing array,
        /// so the value must not be longer than that array, and a shorter value leaves the trailing
        /// views as they were.
        /// </summary>
        public Utilities.structCounterView[] CounterViewParam {
            get { return this.m_counterView; }
            set { value.CopyTo(this.m_counterView, 0); }
        }
        #endregion

        public eSpindleType SaveSpindleType {
            get { return _spindleType; }
            set { this._spindleType = value;  }
        }

        /// <summary>
        /// True only for the Slave spindle; Master or any other value counts as the main spindle.
        /// </summary>
        public bool IsSubSpindle {
            get { return _spindleType == eSpindleType.Sub; }
        }

        public OutputFormat StatFileFormat {
            get { return _statFileFormat; }
            set { _statFileFormat = value; }
        }

        #region "Machine Def"
        /// <summary>
        /// Machine identity fields copied from the machine definition in Init; none of them are
        /// written to the setup file.
        /// </summary>
        public string MachineName {
            get;
            set;
        }

        public string Department {
            get;
            set;
        }

        public string Location {
            get;
            set;
        }

        public string Inventory {
            get;
            set;
        }

        public string CostNumber {
            get;
            set;
        }
        public string SerialNumber {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Writes the whole setup file. The Setup root gets the window attributes and the screen,
        /// exit, password, counter display and counter view sections, and Save then adds the
        /// Settings element and the sections that go with it. The existing file is deleted before
        /// the new one is created, so an exception after the delete leaves no setup file on disk.
        /// </summary>
        public void SaveSetupFile(string setupFile) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;

            XmlDeclaration declare = xmlDoc.CreateXmlDeclaration("1.0", System.Text.UnicodeEncoding.Unicode.EncodingName, "yes");
            xmlDoc.AppendChild(declare);

            XmlComment comment = xmlDoc.CreateComment("NC Gage Setup Data.");
            xmlDoc.AppendChild(comment);

            XmlNode root = xmlDoc.CreateNode(XmlNodeType.Element, "Setup", "");
            xmlDoc.AppendChild(root);

            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)root, "Name", setupFile, true);
            //2004-08-10, V10
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)root, "StartupLocation", m_startupLocation, true);
            //2004-08-17, V11
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)root, "WindowState", this.m_windowState.ToString(), true);
            // Window size is written only for a normal window, and LoadSetup reads it back only in
            // the same case.
            if (this.m_windowState == FormWindowState.Normal) {
                //2005-09-26
                XMLUtilities.AddAttribute(xmlDoc, (XmlElement)root, "WindowSize", this.m_windowSize, true);
            }

            // TopMost is written only for one OEM type, matching the OEM check on loading.
            if (NCGUtility.OEM == eOEMType.eLorvelio) {
                XMLUtilities.AddAttribute(xmlDoc, (XmlElement)root, "TopMost", this.m_bTopMost, true);
            }

            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)root, "HelpMode", this.m_bHelpMode, true);
            {
                // Screen permissions go into a child section, while window state, size, TopMost
                // and HelpMode stay attributes of the root.
                XmlElement node = xmlDoc.CreateElement("ScreenSetup");
                root.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "MoveAllowed", this.m_bMoveAllowed, true);
                XMLUtilities.AddAttribute(xmlDoc, node, "ResizeAllowed", this.m_bResizeAllowed, true);
                XMLUtilities.AddAttribute(xmlDoc, node, "MinimizeAllowed", this.m_bMinimizeAllowed, true);
                XMLUtilities.AddAttribute(xmlDoc, node, "MaximizeBoxEnabled", this.m_bMaximizeBoxEnabled, true);
            }
            {
                XmlElement node = xmlDoc.CreateElement("ExitOption");
                root.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "OnExit", this.m_eOnExit.ToString(), true);
                // The execute target is stored only when the exit behaviour is Execute, and
                // LoadSetup reads it only then.
                if (this.m_eOnExit == eExitBehavior.ExecuteFile) {
                    XMLUtilities.AddAttribute(xmlDoc, node, "ExecuteTarget", this.m_executeFile, true);
                }
            }
            {
                XmlElement node = xmlDoc.CreateElement("PasswordSetup");
                root.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "IsOn", this.m_isPwdProtected, true);
                XMLUtilities.AddAttribute(xmlDoc, node, "EncryptedPwd", this.m_pwdlowerstring, true);
            }
            //2004-08-03, V04
            {
                // Each entry becomes a Coordinate_i element under a Count attribute, which is the
                // form LoadSetup expects.
                XmlElement node = xmlDoc.CreateElement("CounterDisplaySetup");
                root.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "Count", this.m_counterSetup.Length, true);
                for (int i = 0; i < this.m_counterSetup.Length; i++) {
                    structCounterSetup obj = this.m_counterSetup[i];
                    string str = string.Format("Coordinate_{0}", i);
                    XmlElement node1 = xmlDoc.CreateElement(str);
                    XMLUtilities.AddAttribute(xmlDoc, node1, "Value", obj.coordType.ToString(), true);
                    XMLUtilities.AddAttribute(xmlDoc, node1, "DisplayMode", obj.dispMode.ToString(), true);
                    node.AppendChild(node1);
                }
            }
            //2007-11-12, V13
            {
                XmlElement node = xmlDoc.CreateElement("CounterViewSetup");
                root.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "Count", this.m_counterView.Length, true);
                for (int i = 0; i < this.m_counterView.Length; i++) {
                    structCounterView obj = this.m_counterView[i];
                    string str = string.Format("CounterView_{0}", i);
                    XmlElement node1 = xmlDoc.CreateElement(str);
                    XMLUtilities.AddAttribute(xmlDoc, node1, "Value", obj.counterView.ToString(), true);
                    XMLUtilities.AddAttribute(xmlDoc, node1, "LeftCoordinate", obj.leftCoord.ToString(), true);
                    XMLUtilities.AddAttribute(xmlDoc, node1, "RightCoordinate", obj.rightCoord.ToString(), true);
                    // Bottom coordinates are written only for the machine and work-offset views,
                    // and only when the 2x2 counter is supported.
                    if (GlobalUtility.IsTwoByTwoCoordinateCounterSupported()) {
                        if ((obj.counterView == Utilities.eView.VIEW_MACHINE) || (obj.counterView == Utilities.eView.VIEW_WORKOFFSET)) {
                            XMLUtilities.AddAttribute(xmlDoc, node1, "BottomLeftCoordinate", obj.bottomleftCoord.ToString(), true);
                            XMLUtilities.AddAttribute(xmlDoc, node1, "BottomRightCoordinate", obj.bottomrightCoord.ToString(), true);
                        }
                    }
                    node.AppendChild(node1);
                }
            }

            // Appends Settings and its sibling sections under the same root, after the root-level
            // sections written above.
            Save(xmlDoc, root, false);

            // File.Delete does nothing when the file is missing, and FileMode.Create would
            // truncate an existing file anyway.
            File.Delete(setupFile);
            FileStream xmlFileStream = new FileStream(setupFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            xmlDoc.Save(xmlFileStream);
            xmlFileStream.Close();
        }

        /// <summary>
        /// Saves to the fixed setup file in the local user folder. LoadLastSetup reads the same
        /// path inside the same InvariantCultureContext scope.
        /// </summary>
        public void SaveDefaultSetupFile() {
            using(new Utilities.InvariantCultureContext()) {
                string setupFile = NCGUtility.LocalUserPath + ConstantDef.PCD_SETUP_FILE;
                this.SaveSetupFile(setupFile);
            }
        }

        /// <summary>
        /// Replaces the traverse, rotation and finding speeds with the values the machine manager
        /// reports, discarding any values set earlier through the properties.
        /// </summary>
        public void OverrideTheSpeedByMachineDef() {
            MachineManager machManager = Core.MachineManager;
            double rotationSpeed = 0.0;
            double traverseSpeed = 0.0;
            double findingSpeed = 0.0;
            machManager.GetMotionSpeed(out rotationSpeed, out traverseSpeed, out findingSpeed);
            _TraverseFeedRate = traverseSpeed;
            _RotationSpeed = rotationSpeed;
            _FindingFeedRate = findingSpeed;
        }

        /// <summary>
        /// The wording depends on the OEM type. Master gets the first or main spindle label, and
        /// any other type gets the second or sub spindle label.
        /// </summary>
        public string GetCurrentSpindleString() {
            string s = "";
            if (NCGUtility.OEM == eOEMType.eLorvelio) {
                s = (this.SaveSpindleType == eSpindleType.Main) ? StringRes.PCD_FIRST : StringRes.PCD_SECOND;
            } else {
                s = (this.SaveSpindleType == eSpindleType.Main) ? StringRes.PCD_MAIN_SPINDLE : StringRes.PCD_SUB_SPINDLE;
            }
            return s;
        }

        /// <summary>
        /// Writes the Settings element and its sibling sections under xmlParent. The speeds are
        /// refreshed from the machine first, so the file holds the machine's current values. With
        /// bSaveWithPrg true the tolerance map is left out, which matches Load reading it only when
        /// not loading from a program.
        /// </summary>
        public void Save(XmlDocument xmlDoc, XmlNode xmlParent, bool bSaveWithPrg) {
            OverrideTheSpeedByMachineDef();
            XmlElement root = xmlDoc.CreateElement("Settings");
            xmlParent.AppendChild(root);
            XMLUtilities.AddAttribute(xmlDoc, root, "Version", SetupVersion);

            XMLUtilities.AddAttribute(xmlDoc, root, "SearchDistance", this._searchDistance);


            XMLUtilities.AddAttribute(xmlDoc, root, "MeasurementUnit", UnitUtility.GetMeasurementUnitString(this._measurementUnit));

            XMLUtilities.AddAttribute(xmlDoc, root, "ReportUnit", UnitUtility.GetMeasurementUnitString(this._reportUnit));

            XMLUtilities.AddAttribute(xmlDoc, root, "DecimalPlaces", this._decimalPlaces);
            XMLUtilities.AddAttribute(xmlDoc, root, "TouchNumber", this._TouchNumber);
            XMLUtilities.AddAttribute(xmlDoc, root, "TouchDeviationRange", this._TouchDeviationRange);
            XMLUtilities.AddAttribute(xmlDoc, root, "TraverseSpeed", this._TraverseFeedRate);

            XMLUtilities.AddAttribute(xmlDoc, root, "RotationSpeed", this._RotationSpeed);
            XMLUtilities.AddAttribute(xmlDoc, root, "SlowRotarySpeed", this._FindingFeedRate);

            XMLUtilities.AddAttribute(xmlDoc, root, "PreHit", this._PreHit);
            XMLUtilities.AddAttribute(xmlDoc, root, "SpherePreHit", this._SpherePreHit);
            XMLUtilities.AddAttribute(xmlDoc, root, "PreHitAngle", this._AnglePreHit);
            // Writes a fixed 3.0, not a field value.
            XMLUtilities.AddAttribute(xmlDoc, root, "CalibrationPreHit", 3.0);

            XMLUtilities.AddAttribute(xmlDoc, root, "SnapValue", this._SnapValue);

            XMLUtilities.AddAttribute(xmlDoc, root, "SnapAngleValue", this._SnapAngleValue);

            XMLUtilities.AddAttribute(xmlDoc, root, "PlusTol", this._PlusTol);
            XMLUtilities.AddAttribute(xmlDoc, root, "MinusTol", this._MinusTol);

            XMLUtilities.AddAttribute(xmlDoc, root, "OutputFormat", this._statFileFormat.ToString());

            {
                XmlElement node = xmlDoc.CreateElement("ReportOption");
                // The report and statistics options go under xmlParent, beside Settings, which is
                // where Load looks for them.
                xmlParent.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "AutoSave", _reportSaveType.ToString());
                XMLUtilities.AddAttribute(xmlDoc, node, "SavePath", _ReportPath);
            }

            {
                XmlElement node = xmlDoc.CreateElement("StatOption");
                xmlParent.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "AutoSave", _statSaveType.ToString());
                XMLUtilities.AddAttribute(xmlDoc, node, "SavePath", _statPath);
            }

            // Writes exactly 20 items named ToleranceItem-0 to ToleranceItem-19, each with Min and
            // Max, so the map must hold at least 20 entries.
            if ((null != this._tolMap) && (false == bSaveWithPrg)) {
                XmlElement element = xmlDoc.CreateElement("ToleranceMap");
                xmlParent.AppendChild(element);

                string nodename = "ToleranceItem";
                for (int i = 0; i < 20; ++i) {
                    string itemString = nodename + "-" + i;
                    XmlElement itemelement = xmlDoc.CreateElement(itemString);
                    element.AppendChild(itemelement);
                    XMLUtilities.AddAttribute(xmlDoc, itemelement, "Min", this._tolMap[i].mTol);
                    XMLUtilities.AddAttribute(xmlDoc, itemelement, "Max", this._tolMap[i].pTol);
                }
            }
            {
                XmlElement node = xmlDoc.CreateElement("WorkFaceOrientationSetup");
                xmlParent.AppendChild(node);
                XMLUtilities.AddAttribute(xmlDoc, node, "Option", this.m_optionformachine.ToString());
                // Only a customized layout stores the map: one element per entry, named after its
                // alignment and holding its face, appended under xmlParent where LoadSetup looks
                // for it. Std and the other preset are rebuilt from the option alone on loading.
                if (this.m_optionformachine == WorkFaceForMachine.Customized) {
                    XmlElement child = xmlDoc.CreateElement("Customized");
                    xmlParent.AppendChild(child);
                    foreach (WorkFaceDef workFace in this.m_WorkFaceIconMap) {
                        XmlElement element = xmlDoc.CreateElement(workFace.Align.ToString());
                        child.AppendChild(element);
                        XMLUtilities.AddAttribute(xmlDoc, element, "WorkFace", workFace.Face.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Reads the Settings element and its sibling sections from xmlParent and returns true on
        /// success. Each field is assigned as soon as it is read, so a failure part-way leaves the
        /// earlier fields updated. Only NCGException is caught and logged here; any other
        /// exception, such as from Enum.Parse, reaches the caller.
        /// </summary>
        public bool Load(XmlDocument xmlDoc, XmlElement xmlParent, bool bLoadFromProgram) {
            bool bRet = false;

            try {
                // GlobalData element
                int version = 0;
                XmlElement element = XMLUtilities.GetElement(xmlDoc, xmlParent, "Settings");
                // A missing Version attribute counts as version 0, so every version-gated field
                // below is skipped.
                if (!XMLUtilities.GetAttribute(xmlDoc, element, "Version", out version)) {
                    version = 0;
                }
                string strTemp = string.Empty;
                XMLUtilities.GetAttribute(xmlDoc, element, "MeasurementUnit", out strTemp);
                // The file's unit becomes the last-used unit, so that SwitchUnits at the end
                // rescales the values read here into the machine's unit.
                _lastMeasurementUnit = (Utilities.MeasurementUnits)UnitUtility.GetMeasurementUnit(strTemp);
                // When this returns false, the only field already changed is _lastMeasurementUnit.
                if (bLoadFromProgram && (this._lastMeasurementUnit != this.MeasurementUnit)) {
                    return bRet;//we have to do unit different check on program loading, otherwise, it's will convert multiple time when user switch unit.
                }

                // Length attributes such as this one are read in the file's unit and converted
                // later by SwitchUnits.
                XMLUtilities.GetAttribute(xmlDoc, element, "SearchDistance", out this._searchDistance);

                // DecimalPlaces exists from version 9 on. Older files keep the current value, and
                // the formats below are rebuilt from it in both cases.
                if (version > 8) {
                    XMLUtilities.GetAttribute(xmlDoc, element, "DecimalPlaces", out this._decimalPlaces);
                }

                if (version > 17) {
                    XMLUtilities.GetAttribute(xmlDoc, element, "ReportUnit", out strTemp);
                }

                this._positionFormat = "F" + this._decimalPlaces;
                this._angleFormat = "F" + this._decimalPlaces; //degrees are same as increments.	
                this._highResFormat = "F" + this._decimalPlaces;

                if (version > 6) {
                    int tempInt = 0;
                    XMLUtilities.GetAttribute(xmlDoc, element, "TouchNumber", out tempInt);
                    this._TouchNumber = (UInt32)tempInt;
                    XMLUtilities.GetAttribute(xmlDoc, element, "TouchDeviationRange", out this._TouchDeviationRange);
                }
                // Speeds are taken only from a program. For a setup file, the machine-derived
                // speeds set by Init stay in effect. A missing rotation speed falls back to
                // 1000.0, and a missing slow rotary speed to 100.0.
                if (bLoadFromProgram) {
                    XMLUtilities.GetAttribute(xmlDoc, element, "TraverseSpeed", out this._TraverseFeedRate);
                    XMLUtilities.GetAttribute(xmlDoc, element, "ProbingSpeed", out this._ProbingFeedRate);
                    if (false == XMLUtilities.GetAttribute(xmlDoc, element, "RotationSpeed", out this._RotationSpeed)) {
                        this._RotationSpeed = 1000.0; //default value.				
                    }
                    if (false == XMLUtilities.GetAttribute(xmlDoc, element, "SlowRotarySpeed", out this._SlowRotarySpeed)) {
                        this._SlowRotarySpeed = 100.0; //default value.				
                    }
                }

                XMLUtilities.GetAttribute(xmlDoc, element, "PreHit", out this._PreHit);
                double sphereHit = 0;
                XMLUtilities.GetAttribute(xmlDoc, element, "SpherePreHit", out sphereHit);
                // Only a positive file value replaces the current sphere pre-hit, so a missing or
                // zero attribute keeps the existing value.
                if (sphereHit > 0) {
                    this._SpherePreHit = sphereHit;
                }

                if (version > 19) {
                    XMLUtilities.GetAttribute(xmlDoc, element, "PreHitAngle", out this._AnglePreHit);
                }


                double calibHit = 0;
                XMLUtilities.GetAttribute(xmlDoc, element, "CalibrationPreHit", out calibHit);
                XMLUtilities.GetAttribute(xmlDoc, element, "SnapValue", out this._SnapValue);

                XMLUtilities.GetAttribute(xmlDoc, element, "SnapAngleValue", out this._SnapAngleValue);

                XMLUtilities.GetAttribute(xmlDoc, element, "PlusTol", out this._PlusTol);
                XMLUtilities.GetAttribute(xmlDoc, element, "MinusTol", out this._MinusTol);

                // OutputFormat exists only from version 22 on; Enum.Parse throws if the text is
                // not an OutputFormat name.
                if (version > 21) {
                    string strOutput = "";
                    XMLUtilities.GetAttribute(xmlDoc, element, "OutputFormat", out strOutput);
                    _statFileFormat = (Utilities.OutputFormat)Enum.Parse(typeof(Utilities.OutputFormat), strOutput);
                }

                // Report options exist from version 3 and the report path from version 5;
                // statistics options follow from version 10.
                if (version > 2) {
                    XmlElement item = XMLUtilities.GetElement(xmlDoc, xmlParent, "ReportOption");
                    string strRepData = "";
                    XMLUtilities.GetAttribute(xmlDoc, item, "AutoSave", out strRepData);
                    this._reportSaveType = ParseUtility.StringToAutoSaveType(strRepData);
                    if (version > 4) {
                        string strSavePath = string.Empty;
                        XMLUtilities.GetAttribute(xmlDoc, item, "SavePath", out strSavePath);
                        // Stored folder paths pass through UpdateLegacyFolder, which renames older
                        // folder segments to the current ones.
                        _ReportPath = this.UpdateLegacyFolder(strSavePath);
                    }
                }

                if (version > 9) {
                    XmlElement item = XMLUtilities.GetElement(xmlDoc, xmlParent, "StatOption");
                    string strStatData = "";
                    XMLUtilities.GetAttribute(xmlDoc, item, "AutoSave", out strStatData);
                    this._statSaveType = ParseUtility.StringToAutoSaveType(strStatData);
                    string strSavePath = string.Empty;
                    XMLUtilities.GetAttribute(xmlDoc, item, "SavePath", out strSavePath);
                    _statPath = this.UpdateLegacyFolder(strSavePath);
                }

                // Tolerance entries are read only from a setup file, never from a program, and the
                // map is created with 20 entries if Init has not run.
                if ((version > 0) && (false == bLoadFromProgram)) {
                    if (null == _tolMap) {
                        _tolMap = new ToleranceDef[20];
                    }
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, xmlParent, "ToleranceMap");
                    string nodename = "ToleranceItem";
                    for (int i = 0; i < 20; ++i) {
                        string itemString = nodename + "-" + i;
                        XmlElement item = XMLUtilities.GetElement(xmlDoc, node, itemString);
                        XMLUtilities.GetAttribute(xmlDoc, item, "Min", out _tolMap[i].mTol);
                        XMLUtilities.GetAttribute(xmlDoc, item, "Max", out _tolMap[i].pTol);
                    }
                }

                // Runs last, so every length read above in the file's unit is converted into the
                // machine unit in a single step.
                SwitchUnits();

                bRet = true;
            } catch (NCGException ex) {
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
                return bRet;
            }
            return bRet;
        }

        /// <summary>
        /// Replaces the old brand segment in a path with the new one. Only when that replacement
        /// happened does it also shorten the old product folder name. Paths without the old brand
        /// are returned unchanged, and a null path throws on Contains.
        /// </summary>
        private string UpdateLegacyFolder(string folder) {
            string oldBrand = "SOLLETIX";
            string newBrand = "Contoso";
            if (folder.Contains(oldBrand)) {
                folder = folder.Replace(oldBrand, newBrand);
                string oldProduct = "PC-DMIS NC Gage";
                if (folder.Contains(oldProduct)) {
                    string newProduct = "NC Gage";
                    folder = folder.Replace(oldProduct, newProduct);
                }
            }
            return folder;
        }

        /// <summary>
        /// Reads the root-level window, counter, work-face, screen, exit and password options,
        /// gated by the Settings version or by ProgramsManager.FileVersion, and then calls Load for
        /// the shared settings. Returns false when the file or its Setup element is missing, or
        /// when any exception is thrown; the exception is logged, and fields read before the
        /// failure keep their new values.
        /// </summary>
        public bool LoadSetup(string setupFile) {
            bool bRet = false;
            FileStream fileStream = null;
            try {
                if (!File.Exists(setupFile)) {
                    return bRet;
                }
                fileStream = new FileStream(setupFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.Load(fileStream);
                // GetElementsByTagName already filters by name, so the first Setup element in
                // document order becomes the root.
                XmlNodeList nodelist = xmlDoc.GetElementsByTagName("Setup");
                XmlElement root = null;
                foreach (XmlElement element in nodelist) {
                    if (element.Name == "Setup") {
                        root = element;
                        break;
                    }
                }

                if (root == null) {
                    return bRet;
                }

                int version = 0;
                string strWindowState;
                // The version comes from the Settings child even though the sections read next
                // hang off the root, so both parts of the file share one version number.
                XmlElement element2 = XMLUtilities.GetElement(xmlDoc, root, "Settings");
                if (!XMLUtilities.GetAttribute(xmlDoc, element2, "Version", out version)) {
                    version = 0;
                }

                //--
                if (version > 10) {
                    XMLUtilities.GetAttribute(xmlDoc, root, "StartupLocation", ref m_startupLocation);
                }
                //--
                if (version > 11) {
                    XMLUtilities.GetAttribute(xmlDoc, root, "WindowState", out strWindowState);
                    // Enum.Parse throws for an unknown state name, and the outer catch then aborts
                    // the whole load.
                    this.m_windowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), strWindowState);
                    if (FormWindowState.Normal == this.m_windowState) {
                        //2005-09-26
                        XMLUtilities.GetAttribute(xmlDoc, root, "WindowSize", ref m_windowSize);
                    }
                }
                //
                if (NCGUtility.OEM == eOEMType.eLorvelio && ProgramsManager.FileVersion > 238) {
                    // TopMost and HelpMode are gated by the program file version, not by the setup
                    // version.
                    XMLUtilities.GetAttribute(xmlDoc, root, "TopMost", ref this.m_bTopMost);
                }
                //HelpMode-			
                if (ProgramsManager.FileVersion > 245) {
                    XMLUtilities.GetAttribute(xmlDoc, root, "HelpMode", ref this.m_bHelpMode);
                }
                //2004-08-03, V04
                if (version > 14) {
                    // Each counter display entry is parsed inside its own try, so a bad entry is
                    // logged and skipped while the rest still load. AddToList keeps only the first
                    // entry for each coordinate type.
                    int count = 0;
                    Utilities.structCounterSetup obj;
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, root, "CounterDisplaySetup");
                    XMLUtilities.GetAttribute(xmlDoc, node, "Count", out count);
                    List<Utilities.structCounterSetup> list = new List<Utilities.structCounterSetup>();
                    for (int i = 0; i < count; i++) {
                        try {
                            obj = new Utilities.structCounterSetup();
                            string str = string.Format("Coordinate_{0}", i);
                            XmlElement node1 = XMLUtilities.GetElement(xmlDoc, node, str);
                            XMLUtilities.GetAttribute(xmlDoc, node1, "Value", out strWindowState);
                            obj.coordType = (Utilities.eCoordinateType)Enum.Parse(typeof(Utilities.eCoordinateType), strWindowState);
                            XMLUtilities.GetAttribute(xmlDoc, node1, "DisplayMode", out strWindowState);
                            obj.dispMode = (Utilities.CounterDisplayMode)Enum.Parse(typeof(Utilities.CounterDisplayMode), strWindowState);
                            #region convert legacy setting
                            AddToList(list, obj);
                            #endregion
                        } catch (Exception ex) {
                            Bugout.CreateException(ex);
                            continue;
                        }
                    }
                    // The new array holds as many entries as survived parsing, which may be fewer
                    // than three.
                    this.m_counterSetup = new structCounterSetup[list.Count];
                    this.m_counterSetup = list.ToArray();

                    node = XMLUtilities.GetElement(xmlDoc, root, "CounterViewSetup");
                    XMLUtilities.GetAttribute(xmlDoc, node, "Count", out count);
                    List<Utilities.structCounterView> v_list = new List<Utilities.structCounterView>();
                    for (int i = 0; i < count; i++) {
                        try {
                            Utilities.structCounterView view = new Utilities.structCounterView();
                            string str = string.Format("CounterView_{0}", i);
                            XmlElement node1 = XMLUtilities.GetElement(xmlDoc, node, str);
                            XMLUtilities.GetAttribute(xmlDoc, node1, "Value", out strWindowState);
                            view.counterView = (Utilities.eView)Enum.Parse(typeof(Utilities.eView), strWindowState);
                            XMLUtilities.GetAttribute(xmlDoc, node1, "LeftCoordinate", out strWindowState);
                            view.leftCoord = (Utilities.eCoordinateType)Enum.Parse(typeof(Utilities.eCoordinateType), strWindowState);
                            XMLUtilities.GetAttribute(xmlDoc, node1, "RightCoordinate", out strWindowState);
                            view.rightCoord = (Utilities.eCoordinateType)Enum.Parse(typeof(Utilities.eCoordinateType), strWindowState);
                            // Each bottom coordinate defaults when its attribute is empty: MCS on
                            // the left and WPS on the right.
                            if (GlobalUtility.IsTwoByTwoCoordinateCounterSupported() && ProgramsManager.FileVersion > 237) {
                                if ((view.counterView == Utilities.eView.VIEW_MACHINE) || (view.counterView == Utilities.eView.VIEW_WORKOFFSET)) {
                                    XMLUtilities.GetAttribute(xmlDoc, node1, "BottomLeftCoordinate", out strWindowState);
                                    if (string.IsNullOrEmpty(strWindowState)) {
                                        view.bottomleftCoord = Utilities.eCoordinateType.Machine;
                                    } else {
                                        view.bottomleftCoord = (Utilities.eCoordinateType)Enum.Parse(typeof(Utilities.eCoordinateType), strWindowState);
                                    }
                                    XMLUtilities.GetAttribute(xmlDoc, node1, "BottomRightCoordinate", out strWindowState);
                                    if (string.IsNullOrEmpty(strWindowState)) {
                                        view.bottomrightCoord = Utilities.eCoordinateType.WPS;
                                    } else {
                                        view.bottomrightCoord = (Utilities.eCoordinateType)Enum.Parse(typeof(Utilities.eCoordinateType), strWindowState);
                                    }
                                }
                            }
                            #region convert legacy setting
                            AddToList(v_list, view);
                            #endregion
                        } catch (Exception ex) {
                            Bugout.CreateException(ex);
                            continue;
                        }
                    }
                    #region convert legacy setting
                    //make sure at least three view.
                    if (v_list.Count < 3) {
                        // Pads the list with the dual, machine and work-offset views, and
                        // AddToList never adds a view that is already present. Without 2x2
                        // support, a padded machine or work-offset view shows MCS on the left and
                        // WCS on the right.
                        structCounterView view = null;
                        if (!ContainCounterView(v_list, eView.VIEW_DUAL)) {
                            view = new structCounterView();
                            view.counterView = eView.VIEW_DUAL;
                            view.leftCoord = eCoordinateType.WorkOffset;
                            view.rightCoord = eCoordinateType.Machine;
                            AddToList(v_list, view);
                        }
                        if (!ContainCounterView(v_list, eView.VIEW_MACHINE)) {
                            view = new structCounterView();
                            view.counterView = eView.VIEW_MACHINE;
                            if (GlobalUtility.IsTwoByTwoCoordinateCounterSupported()) {
                                view.leftCoord = eCoordinateType.DUAL_LEFT_TOP;
                                view.rightCoord = eCoordinateType.DUAL_RIGHT_TOP;
                                view.bottomleftCoord = Utilities.eCoordinateType.Machine;
                                view.bottomrightCoord = Utilities.eCoordinateType.WPS;
                            } else {
                                view.leftCoord = eCoordinateType.Machine;
                                view.rightCoord = eCoordinateType.WorkOffset;
                            }
                            AddToList(v_list, view);
                        }
                        if (!ContainCounterView(v_list, eView.VIEW_WORKOFFSET)) {
                            view = new structCounterView();
                            view.counterView = eView.VIEW_WORKOFFSET;
                            if (GlobalUtility.IsTwoByTwoCoordinateCounterSupported()) {
                                view.leftCoord = eCoordinateType.DUAL_LEFT_TOP;
                                view.rightCoord = eCoordinateType.DUAL_RIGHT_TOP;
                                view.bottomleftCoord = Utilities.eCoordinateType.Machine;
                                view.bottomrightCoord = Utilities.eCoordinateType.WPS;
                            } else {
                                view.leftCoord = eCoordinateType.Machine;
                                view.rightCoord = eCoordinateType.WorkOffset;
                            }
                            AddToList(v_list, view);
                        }
                    }
                    #endregion
                    this.m_counterView = new structCounterView[v_list.Count];
                    this.m_counterView = v_list.ToArray();
                }

                //2004-08-18, V06
                if (version > 5) {
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, root, "WorkFaceOrientationSetup");
                    XMLUtilities.GetAttribute(xmlDoc, node, "Option", out strWindowState);
                    // Setting the property applies the Std or other preset to the map. For
                    // Customized, the faces are then read per alignment element.
                    this.WorkFaceForMachineOption = (WorkFaceForMachine)Enum.Parse(typeof(WorkFaceForMachine), strWindowState);
                    if (this.WorkFaceForMachineOption == WorkFaceForMachine.Customized) {
                        XmlElement element = XMLUtilities.GetElement(xmlDoc, root, "Customized");
                        foreach (WorkFaceDef workFace in this.m_WorkFaceIconMap) {
                            XmlElement item = XMLUtilities.GetElement(xmlDoc, element, workFace.Align.ToString());
                            XMLUtilities.GetAttribute(xmlDoc, item, "WorkFace", out strWindowState);
                            // Each map entry keeps its alignment and receives the face stored
                            // under that alignment's name, so the map is complete only if all
                            // seven elements exist.
                            workFace.Face = (MeasurementFace)Enum.Parse(typeof(MeasurementFace), strWindowState);
                        }
                    }
                }
                //2014-06-24 add screen mode settings
                if (version > 15) {
                    // Screen permissions exist from version 16 on; MaximizeBoxEnabled is gated
                    // separately, by the program file version.
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, root, "ScreenSetup");
                    XMLUtilities.GetAttribute(xmlDoc, node, "MoveAllowed", ref m_bMoveAllowed);
                    XMLUtilities.GetAttribute(xmlDoc, node, "ResizeAllowed", ref m_bResizeAllowed);
                    XMLUtilities.GetAttribute(xmlDoc, node, "MinimizeAllowed", ref m_bMinimizeAllowed);
                }
                //2017-03-08, new screen option added, latch screen 25 does not allow maximize.
                if (ProgramsManager.FileVersion > 243) {
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, root, "ScreenSetup");
                    XMLUtilities.GetAttribute(xmlDoc, node, "MaximizeBoxEnabled", ref m_bMaximizeBoxEnabled);
                }
                if (version > 15) {
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, root, "ExitOption");
                    // A missing ExitOption section leaves the exit behaviour as it was.
                    if (null != node) {
                        XMLUtilities.GetAttribute(xmlDoc, node, "OnExit", out strWindowState);
                        this.m_eOnExit = (eExitBehavior)Enum.Parse(typeof(eExitBehavior), strWindowState);
                        if (this.m_eOnExit == eExitBehavior.ExecuteFile) {
                            XMLUtilities.GetAttribute(xmlDoc, node, "ExecuteTarget", out this.m_executeFile);
                        }
                    }
                }
                //--
                if (version > 16) {
                    // The password section exists from version 17 on, and its stored text is taken
                    // as it is.
                    XmlElement node = XMLUtilities.GetElement(xmlDoc, root, "PasswordSetup");
                    XMLUtilities.GetAttribute(xmlDoc, node, "IsOn", ref m_isPwdProtected);
                    XMLUtilities.GetAttribute(xmlDoc, node, "EncryptedPwd", out m_pwdlowerstring);
                }
                // UI element
                this.Load(xmlDoc, root, false);

                // LoadSetup returns true here whatever Load returned; only an exception reaching
                // the catch below makes it return false.
                fileStream.Close();
                bRet = true;
            } catch (Exception ex) {
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
                bRet = false;
            } finally {
                if (fileStream != null) {
                    fileStream.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// Loads the fixed local setup file inside an InvariantCultureContext scope, the same scope
        /// SaveDefaultSetupFile writes in.
        /// </summary>
        public bool LoadLastSetup() {
            bool bRet = false;
            string setupFile = NCGUtility.LocalUserPath + ConstantDef.PCD_SETUP_FILE;
            using(new Utilities.InvariantCultureContext()) {
                bRet = LoadSetup(setupFile);
            }
            return bRet;
        }

        private bool ContainCounterView(List<Utilities.structCounterView> list, Utilities.eView viewType) {
            foreach (Utilities.structCounterView view in list) {
                if (view.counterView == viewType) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the first view of each type and drops later duplicates.
        /// </summary>
        private void AddToList(List<Utilities.structCounterView> list, Utilities.structCounterView obj) {
            if (!ContainCounterView(list, obj.counterView)) {
                list.Add(obj);
            }
        }

        /// <summary>
        /// Applies the same first-wins rule to counter setups, keyed on coordinate type.
        /// </summary>
        private void AddToList(List<Utilities.structCounterSetup> list, Utilities.structCounterSetup obj) {
            bool flag = false;
            foreach (Utilities.structCounterSetup setup in list) {
                if (setup.coordType == obj.coordType) {
                    flag = true;
                    break;
                }
            }
            if (flag != true)
                list.Add(obj);
        }

        /// <summary>
        /// Gives all 20 entries the ids TC1 to TC20 and a band of +0.01 and -0.01. An existing
        /// array is reused, so any entries beyond index 19 are left alone.
        /// </summary>
        private void InitializeToleranceMap() {
            if (null == this._tolMap) {
                this._tolMap = new ToleranceDef[20];
            }

            this._tolMap[0].id = "TC1";
            this._tolMap[0].pTol = 0.01;
            this._tolMap[0].mTol = -0.01;

            this._tolMap[1].id = "TC2";
            this._tolMap[1].pTol = 0.01;
            this._tolMap[1].mTol = -0.01;

            this._tolMap[2].id = "TC3";
            this._tolMap[2].pTol = 0.01;
            this._tolMap[2].mTol = -0.01;

            this._tolMap[3].id = "TC4";
            this._tolMap[3].pTol = 0.01;
            this._tolMap[3].mTol = -0.01;

            this._tolMap[4].id = "TC5";
            this._tolMap[4].pTol = 0.01;
            this._tolMap[4].mTol = -0.01;

            this._tolMap[5].id = "TC6";
            this._tolMap[5].pTol = 0.01;
            this._tolMap[5].mTol = -0.01;

            this._tolMap[6].id = "TC7";
            this._tolMap[6].pTol = 0.01;
            this._tolMap[6].mTol = -0.01;

            this._tolMap[7].id = "TC8";
            this._tolMap[7].pTol = 0.01;
            this._tolMap[7].mTol = -0.01;

            this._tolMap[8].id = "TC9";
            this._tolMap[8].pTol = 0.01;
            this._tolMap[8].mTol = -0.01;

            this._tolMap[9].id = "TC10";
            this._tolMap[9].pTol = 0.01;
            this._tolMap[9].mTol = -0.01;

            this._tolMap[10].id = "TC11";
            this._tolMap[10].pTol = 0.01;
            this._tolMap[10].mTol = -0.01;

            this._tolMap[11].id = "TC12";
            this._tolMap[11].pTol = 0.01;
            this._tolMap[11].mTol = -0.01;

            this._tolMap[12].id = "TC13";
            this._tolMap[12].pTol = 0.01;
            this._tolMap[12].mTol = -0.01;

            this._tolMap[13].id = "TC14";
            this._tolMap[13].pTol = 0.01;
            this._tolMap[13].mTol = -0.01;

            this._tolMap[14].id = "TC15";
            this._tolMap[14].pTol = 0.01;
            this._tolMap[14].mTol = -0.01;

            this._tolMap[15].id = "TC16";
            this._tolMap[15].pTol = 0.01;
            this._tolMap[15].mTol = -0.01;

            this._tolMap[16].id = "TC17";
            this._tolMap[16].pTol = 0.01;
            this._tolMap[16].mTol = -0.01;

            this._tolMap[17].id = "TC18";
            this._tolMap[17].pTol = 0.01;
            this._tolMap[17].mTol = -0.01;

            this._tolMap[18].id = "TC19";
            this._tolMap[18].pTol = 0.01;
            this._tolMap[18].mTol = -0.01;

            this._tolMap[19].id = "TC20";
            this._tolMap[19].pTol = 0.01;
            this._tolMap[19].mTol = -0.01;

            return;
        }

        /// <summary>
        /// Formats three values as "(x, y, z)". In MM units with trim and four decimals, (1.5, 2,
        /// 0) becomes (1.5, 2.0, 0.0) in a culture that uses '.' as the separator.
        /// </summary>
        public string XYZToString(double[] xyz, bool trim, Utilities.ConvertType type = ConvertType.SizePos) {
            return string.Format("({0}, {1}, {2})", this.FormatValue(xyz[0], trim, type),
                                                  this.FormatValue(xyz[1], trim, type),
                                                  this.FormatValue(xyz[2], trim, type));
        }

        /// <summary>
        /// Formats with the given .NET format string in the thread's culture. With trim, trailing
        /// zeros are removed and a dangling decimal separator gets one zero back, so 12.5000 gives
        /// 12.5 and 0.0000 gives 0.0.
        /// </summary>
        public string FormatString(double value, string format, bool trim) {
            string strResult = value.ToString(format);
            if (trim) {
                strResult = strResult.TrimEnd(new char[] { '0' });
                if (strResult.Length > 0 && strResult.Substring(strResult.Length - 1) == CurrentCulture.NumberFormat.NumberDecimalSeparator) {
                    strResult += "0";
                }
            }
            return strResult;
        }

        /// <summary>
        /// Tolerance values are shown trimmed, converted to the display unit, and printed with the
        /// high-resolution format.
        /// </summary>
        public string FormatToleranceValue(double value) {
	        return FormatValue(value, true, ConvertType.HighRes);
        }

        /// <summary>
        /// Returns a number, not text: AdjustInValue multiplies by NCGUtility.INCHTOMM for length
        /// types in Inch units, with no rounding.
        /// </summary>
        public double FormatValue(double value, ConvertType convType = ConvertType.SizePos) {
	        value = AdjustInValue(value, convType);
	        return value;
        }

        /// <summary>
        /// Converts the first dimension entries of location in place as lengths, so dimension must
        /// not exceed the array length.
        /// </summary>
        public void FormatValue(ref double[] location, int dimension) {
	        for(int i=0; i<dimension; i++) {
		        location[i] = AdjustInValue(location[i], ConvertType.SizePos);	
	        }
        }

        /// <summary>
        /// Chooses the conversion and format from type. LIMIT_TO_POSITION and TOLERANCE divide by
        /// NCGUtility.INCHTOMM in Inch units before formatting. DRO_DISPLAY formats the raw value
        /// with the position format. Angle and vector types are never scaled, and an unknown type
        /// gives "???".
        /// </summary>
        public string FormatValue(double value, bool trim, ConvertType type = ConvertType.SizePos) {
            string strRet = null;

            switch (type) {
            case ConvertType.SizePos:
                strRet = this.FormatString(this.AdjustOutValue(value, ConvertType.SizePos), this._positionFormat, trim);
                break;
            case ConvertType.HighRes:
                // Converts with the LIMIT_TO_POSITION factor, which AdjustOutValue applies to
                // TOLERANCE too, but prints with _highResFormat.
                strRet = this.FormatString(this.AdjustOutValue(value, ConvertType.SizePos), this._highResFormat, trim);
                break;
            case ConvertType.DRO_DISPLAY:
                strRet = this.FormatString(value, this._positionFormat, trim);
                break;
            case ConvertType.Angle:
                strRet = this.FormatAngleValue(value, trim);
                break;
            case ConvertType.Angle4:
                strRet = this.FormatString(value, this._angleFormat4, trim);
                break;
            case ConvertType.Vector:
                strRet = this.FormatVectorValue(value, trim);
                break;
            default:
                strRet = "???";
                break;
            }
            return strRet;
        }

        public string FormatVectorValue(double value, bool trim) {
            return this.FormatString(value, this._vectorFormat, trim);
        }

        public string FormatAngleValue(double value, bool trim) {
            return this.FormatString(value, this._angleFormat, trim);
        }

        public void FormatPoint(double[] xyz, bool trim, ref string strX, ref string strY, ref string strZ) {
            // Arrays shorter than three give "???" for all three parts instead of throwing.
            if (xyz.GetLength(0) < 3) {
                strX = "???";
                strY = "???";
                strZ = "???";
                return;
            }
            strX = this.FormatValue(xyz[0], trim, ConvertType.SizePos);
            strY = this.FormatValue(xyz[1], trim, ConvertType.SizePos);
            strZ = this.FormatValue(xyz[2], trim, ConvertType.SizePos);
        }

        public void FormatVector(double[] ijk, bool trim, ref string strI, ref string strJ, ref string strK) {
            if (ijk.GetLength(0) < 3) {
                strI = "???";
                strJ = "???";
                strK = "???";
                return;
            }

            strI = this.FormatVectorValue(ijk[0], trim);
            strJ = this.FormatVectorValue(ijk[1], trim);
            strK = this.FormatVectorValue(ijk[2], trim);
        }

        /// <summary>
        /// For LIMIT_TO_POSITION and TOLERANCE in Inch units, multiplies the value by
        /// NCGUtility.INCHTOMM. Angles and vectors, and every type in MM units, pass through
        /// unchanged.
        /// </summary>
        public double AdjustInValue(double value, ConvertType type) {
            double temp = 1.0;

            if (type == ConvertType.SizePos || type == ConvertType.HighRes) {
                temp = NCGUtility.INCHTOMM;
            }

            if (this._measurementUnit == MeasurementUnits.Inch) {
                value = value * temp;
            }

            return value;
        }

        /// <summary>
        /// Divides by the same factor that AdjustInValue multiplies by, so a value passed through
        /// both comes back unchanged.
        /// </summary>
        public double AdjustOutValue(double value, ConvertType type) {
            double temp = 1.0;

            if (type == ConvertType.SizePos || type == ConvertType.HighRes) {
                temp = NCGUtility.INCHTOMM;
            }

            if (this._measurementUnit == MeasurementUnits.Inch) {
                value = value / temp;
            }

            return value;
        }

        //--------------------------------------------------
        // enum usage or get/set method.
        //--------------------------------------------------

        public void SetDirty() {
            // Sets the dirty flag, which SaveTempFile checks before writing a recovery copy of the
            // program.
            _isDirty = true;
        }

        /// <summary>
        /// The getter returns the stored array itself. The setter copies only mTol and pTol and
        /// keeps the ids. It allocates a value-sized array only when none exists; otherwise the
        /// value must not be longer than the existing map.
        /// </summary>
        public ToleranceDef[] ToleranceMap {
            get {
                return this._tolMap;
            }
            set {
                if (null == this._tolMap) {
                    this._tolMap = new ToleranceDef[value.Length];
                }

                for (int i = 0; i < value.Length; i++) {
                    this._tolMap[i].mTol = value[i].mTol;
                    this._tolMap[i].pTol = value[i].pTol;
                }
            }
        }

        /// <summary>
        /// Writes the current program to the recovery path only while the dirty flag is set. Any
        /// failure is logged and reported on the console, not thrown.
        /// </summary>
        public void SaveTempFile() {
            try {
                if (_isDirty) {
                    Core.ProgramsManager.SaveProgramAs(NCGUtility.PublicDocPath + ConstantDef.CONSTANT_RECOVERY_SAVE_PATH, true);
                }
            } catch (Exception ex) {
                Bugout.WriteException(ex);
                Console.WriteLine("Create recovery file --- Failed.");
            }
        }

        /// <summary>
        /// A missing source file is only logged; an existing target file is overwritten.
        /// </summary>
        private void CheckandCopy(string fileName, string targetFile) {
            if (!File.Exists(fileName)) {
                Bugout.WriteFile(DebugLevels.Debug, fileName + " not found.");
                return;
            }
            File.Copy(fileName, targetFile, true);
        }
        /// <summary>
        /// Only one OEM type copies a spindle macro. The sub-spindle file is used for Slave and the
        /// main-spindle file for any other type, and both go to the same target path built from the
        /// machine manager.
        /// </summary>
        public void CopyMacro(eSpindleType type) {
            if (NCGUtility.OEM != eOEMType.Zenlelio) {
                return;
            }
            MachineManager mgr = Core.MachineManager;
            string targetfile = ConstantDef.EMBEDDED_INSTALL_PATH + ConstantDef.EMBEDDED_MACRO_FOLDER + mgr.MacroTargetPath;
            string path = NCGUtility.PublicDocPath + ConstantDef.PCD_MACROS_FOLDER;
            if (type == eSpindleType.Sub) {
                string subfile = path + ConstantDef.PCD_LORVELIO_SUB_SPINDLE_FILE_NAME;
                CheckandCopy(subfile, targetfile);
            } else {
                string mainfile = path + ConstantDef.PCD_LORVELIO_MAIN_SPINDLE_FILE_NAME;
                CheckandCopy(mainfile, targetfile);
            }
        }
    }

}
