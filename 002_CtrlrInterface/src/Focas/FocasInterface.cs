/*
 * Implements the shared FOCAS side of a machine interface: connection and per-thread library
 * handles, positions and work offsets held in macro variables, tool offsets, machine settings,
 * monitor-program checks and program download. Connect must run first: it allocates the first
 * handle, reads axis names and decimal figures, and may start the DRO thread. Every later call
 * obtains the calling thread's handle through GetCtrlrLibHandle, which allocates one on demand and
 * records it in the parallel m_threadID/m_handle tables; ReleaseCtrlrLibHandle and
 * ReleaseAllHandles undo that. Controller calls go through FocasCommon, while subclasses supply
 * handle allocation, PMC reads and the download primitives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CtrlrInterface.Interfaces;
using Utilities.LogFileOutput;
using Utilities.Kinematics;
using Utilities;
using Utilities.EventArgs;
using Utilities.MachineObject;
using Utilities.SupportInterface;

namespace CtrlrInterface.Focas
{
    public abstract class FocasInterface : BaseMachine
    {
        #region Const
        /// <summary>
        /// Library return codes compared in this class: EW_OK (0) is success, EW_BUFFER means a
        /// download call must be retried, EW_OVRFLOW ends a line write, EW_DATA either triggers a
        /// detail-error read or counts as program-not-found, and EW_SOCKET and EW_HANDLE get
        /// special handling in ExamineFocasReturn.
        /// </summary>
        protected const short EW_BUSY = -1;
        protected const short EW_HANDLE = -8;
        protected const short EW_HSSB = -9;
        protected const short EW_NODLL = -15;
        protected const short EW_SOCKET = -16;
        protected const short EW_OK = 0;        
        protected const short EW_BUFFER = 10;         
        protected const short EW_OVRFLOW = 8;
        protected const short EW_DATA = 5;
        protected const short EW_PROT = 7;
        protected const short EW_REJECT = 13;
        protected const short EW_ALARM = 15;
        protected const short EW_FUNC = 1;

        /// <summary>
        /// Used as a millisecond count: the pause between handle allocation attempts and the
        /// Destroy join timeout.
        /// </summary>
        protected const int MAX_SAMPLES = 500;
        /// <summary>
        /// A number of allocation attempts, not seconds: with the 500 ms pause after each failure,
        /// a failing allocation gives up after three tries, about 1.5 s.
        /// </summary>
        protected const int FOCAS_CONNECT_TIMEOUT = 3;
        protected const int FOCAS_READ_BUSY_TIMEOUT = 1;
        /// <summary>
        /// Offset type codes passed to CncRdtofs and CncWrtofs; ConvertFanucTypeCode maps
        /// ToolOffsetType values onto them.
        /// </summary>
        protected const short WEAR_RADIUS_CODE = 0;
        protected const short GEO_RADIUS_CODE = 1;
        protected const short WEAR_LENGTH_CODE = 2;
        protected const short GEO_LENGTH_CODE = 3;
        protected const int ActiveBlock = 0;//実行中のブロック番号
        #endregion

        #region Dec_Fig_XXX
        /// <summary>
        /// Populated in Connect by CncGetfigure(0); the _T pair is filled by CncGetfigure(1), and
        /// entry 0 of m_Dec_Fig_In_T is the power of ten used by ConvDouble2Fanuc.
        /// </summary>
        protected Int16[] m_Dec_Fig_In = new Int16[32];    //指令値の小数点桁数配列(入力軸分)
        protected Int16[] m_Dec_Fig_Out = new Int16[32];   //指令値の小数点桁数配列(出力軸分)
        protected Int16[] m_Dec_Fig_In_T = new Int16[1];   /*指令値の小数点桁数配列(入力軸分:工具データ用) */
        protected Int16[] m_Dec_Fig_Out_T = new Int16[1];  /*指令値の小数点桁数配列(出力軸分:工具データ用)*/
        #endregion

        #region private

        /// <summary>
        /// Set in Connect to the first m_controlAxisNum names returned by GetAxisMap; stays empty
        /// if that read fails.
        /// </summary>
        protected List<string> m_controlAxisNames = new List<string>();
        protected Int16 m_MaxValidFigs;/*軸データの数(小数点部の桁数が16進数で入っているので4のはず)*/
        protected Int16 m_MaxValidFigs_T;/*1つのオフセットデータの数(小数点部の桁数が16進数で入っているので4のはず) */
        protected Int16 m_controlAxisNum = 0;
        /// <summary>
        /// Maximum axis count reported by CncSysinfo, stored during GetMachineSettings.
        /// </summary>
        protected int m_sysInfoMaxAxis;

        /// <summary>
        /// When false, Connect returns right after reading the decimal figures without calling
        /// InitDROThread; set through the bool constructor.
        /// </summary>
        protected bool m_needDROLoop = true;

        #region thread handles
        /// <summary>
        /// Per-thread handle table: entry i pairs m_threadID[i] with m_handle[i], and only the
        /// first m_numHandles entries are valid. MAXHANDLES must not exceed the array size of 40,
        /// since GetCtrlrLibHandle stops allocating once the count reaches it. When Connect runs
        /// with an empty table its handle lands in entry 0, and releasing entry 0 marks the
        /// interface disconnected.
        /// </summary>
        protected int MAXHANDLES = 40;
        protected int[] m_threadID = new int[40];
        protected UInt16[] m_handle = new UInt16[40]; /*ctrlrlib library handle */
        protected int m_numHandles; // handles being used
        #endregion
        #endregion

        /// <summary>
        /// Program number of the placeholder program that UploadMacroProgram loads and selects
        /// while the file's programs are deleted and rewritten.
        /// </summary>
        public const Int16 DummyProg = 7999;

        protected string m_controlPath = String.Empty;
        public string ControlPath { get { return m_controlPath; } set { m_controlPath = value; }}
        

        #region abstract method
        /// <summary>
        /// Download primitives supplied by the subclass; the ...2 variants take a control path and
        /// are used when UploadMacroProgram receives a non-empty controlPath. Each returns a
        /// library code, and EW_BUFFER means the same call is retried.
        /// </summary>
        internal abstract Int16 CncStartDownload();
        internal abstract Int16 CncDownload(ref int n, Char[] lf);
        internal abstract Int16 CncEndDownload();
        internal abstract Int16 CncStartDownload2(string path);
        internal abstract Int16 CncDownload2(ref int n, Char[] lf);
        internal abstract Int16 CncEndDownload2();
        /// <summary>
        /// Allocates one library handle; Connect and GetCtrlrLibHandle record it against the
        /// calling thread's id when the code is EW_OK.
        /// </summary>
        internal abstract Int16 AllocatesLibraryHandle(out UInt16 handle);
        /// <summary>
        /// CheckProbeSeated and CheckDoneButton call this with data_type 0 and count 1 and test a
        /// single bit of data[0].
        /// </summary>
        public abstract bool ReadPMC(Int16 adr_type, Int16 data_type, Int16 start_no, long count, ref int[] data);
        #endregion

        protected virtual void define_NC_API_StatInfo()
        {}

        public FocasInterface()
            : base()
        {
            Init();
        }

        public FocasInterface(bool needDRO)
            : base()
        {
            Init();
            m_needDROLoop = needDRO;
        }

        /// <summary>
        /// Shared by both constructors: enables manual point support and resets the DRO thread and
        /// the address fields that Connect fills later.
        /// </summary>
        private void Init()
        {
            m_supportManualPoint = true;
            DROThread = null;
            m_ipaddr = "";
            m_iport = 0;

            Bugout.WriteFile(DebugLevels.Debug2, "Constructing a CFocas object");

        }

        public override void ClearMachineError()
        {
            m_machineError = ErrorCode.ok;
        }

        //------------------------------------------
        public override bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            // Moves one of X, Y or Z by writing a full XYZ target into the interactive macro
            // block; the speed is set first, and a failure there aborts before anything is read.
            bool bres = true;
            MMToUnits(ref value);
            bres = SetMoveSpeed(speed);
            if (!bres)
            {
                return false;
            }

            // The two axes not being moved keep their present positions, read from macro 5020 plus
            // each axis map entry; those values are already in control units and are written back
            // unconverted. E.g. moving Y to 50 mm reads X and Z and writes X, 50 (converted), Z.
            int baseaddress = 5020;
            double x_value = 0.0;
            double y_value = 0.0;
            double z_value = 0.0;

            if (axisId == MachineAxesEnum.X)
            {
                x_value = value;
                bres = false;
                if (ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.Y)]), ref y_value)
                    && ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.Z)]), ref z_value))
                {
                    bres = true;
                }
            }
            else if (axisId == MachineAxesEnum.Y)
            {
                y_value = value;
                bres = false;
                if (ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.X)]), ref x_value)
                    && ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.Z)]), ref z_value))
                {
                    bres = true;
                }
            }
            else if (axisId == MachineAxesEnum.Z)
            {
                z_value = value;
                bres = false;
                if (ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.X)]), ref x_value)
                    && ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.Y)]), ref y_value))
                {
                    bres = true;
                }
            }
            else
                return false;

            if (!bres)
                return false;

            bres = false;

            Bugout.WriteFile(DebugLevels.Debug2, String.Format("MoveAxis {0},{1},{2}", x_value, y_value, z_value));

            // The coordinates go to base+8..+10 before the command value 26 goes to base+7; the &&
            // chain stops at the first failed write, so the command is never written after a
            // partial target.
            if (WriteMacroVariableDbl((Int16)(m_InteractiveVariablesBase + 8), x_value)
                && WriteMacroVariableDbl((Int16)(m_InteractiveVariablesBase + 9), y_value)
                && WriteMacroVariableDbl((Int16)(m_InteractiveVariablesBase + 10), z_value)
                && WriteMacroVariable((Int16)(m_InteractiveVariablesBase + 7), 26.0))
            {
                bres = true;
            }
            return bres;
        }

        /// <summary>
        /// Maps a work offset code to a zero-based index: when GetOffsetNumber reports bP, p is
        /// taken as the P number and gives p+5 (P1 is 6, P48 is 53); otherwise p is the G number
        /// minus 54, so G54..G59 give 0..5.
        /// </summary>
        protected Int16 GetOffsetIndex(string gcode)
        {
            bool bP = false;
            Int16 p = 0;
            Int16 offsetNum = 0;
            GetOffsetNumber(gcode, ref bP, ref p);
            if (bP)
            {
                offsetNum = Convert.ToInt16(p + 6 - 1);
            } 
            else 
            {
                offsetNum = Convert.ToInt16((int)p - 54);
            }

            return offsetNum;
        }

        protected int GetOffsetBase(string gcode)
        {
            // Turns the index into the macro base that SetWorkOffset adds each axis map entry to:
            // 0..5 use 5220 plus 20 per offset (G55 gives 5240), 6..53 the first extended block at
            // MaxNumberOfAxis per offset, and 54..305 the second block, still counted from index
            // 6. Any other index leaves 0, which SetWorkOffset treats as failure.
            int macroAddrOfs = 0;
            Int16 offsetNum = GetOffsetIndex(gcode);

            if (0 <= offsetNum && offsetNum < 6)
            {
                macroAddrOfs = 5220 + 20 * offsetNum;
            }
            else if (6 <= offsetNum && offsetNum < 54)
            {
                macroAddrOfs = FocasUtility.WOAddressExt1 + FocasUtility.MaxNumberOfAxis * (offsetNum - 6);
            }
            else if (54 <= offsetNum && offsetNum <= 305)
            {
                macroAddrOfs = FocasUtility.WOAddressExt2 + FocasUtility.MaxNumberOfAxis * (offsetNum - 6);
            }

            return macroAddrOfs;
        }

        public override bool GetActiveWorkOffset(ref string gcode)
        {
            if (!m_bConnected)
                return false;

            bool bres = false;

            // Macro 4014 holds the active offset as a number; only an exact 54.1 needs the P
            // number from macro 4130, giving e.g. "G54.1P12", while 56.0 becomes "G56". gcode
            // keeps its old text when a read fails.
            int baseaddr = 4014;
            int gNumAddr = 4130;
            double gNum = 0.0;
            int pNum = 0;

            if ((bres = ReadMacroVariableDbl((Int16)baseaddr, ref gNum)) == true)
            {
                if (gNum == 54.1)
                {
                    if ((bres = ReadMacroVariable((short)(gNumAddr), ref pNum)) == true)
                    {
                        gcode = string.Format("G54.1P{0}", pNum);
                    }
                }
                else
                {
                    gcode = string.Format("G{0}", (int)gNum);
                }
            }

            return bres;
        }

        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            // A code that maps to no known offset block yields base 0 and fails here before any
            // write.
            int macroAddrOfs = GetOffsetBase(gcode);

            if (macroAddrOfs < 1)
                return false;

            double x;
            double y;
            double z;

            // A value at or below -1e6 means leave this axis unchanged, and axes with map entry 0
            // are skipped. X, Y, Z are converted from millimetres; A, B, C are written as given.
            // The first failed write returns false, with earlier axes already written.
            if (axes.X > -1e+06 && m_axesMap[(int)(MachineAxesEnum.X)] > 0)
            {
                x = axes.X;
                MMToUnits(ref x);
                if (!WriteMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.X)]), x))
                {
                    return false;
                }
            }

            if (axes.Y > -1e+06 && m_axesMap[(int)(MachineAxesEnum.Y)] > 0)
            {
                y = axes.Y;
                MMToUnits(ref y);
                if (!WriteMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.Y)]), y))
                {
                    return false;
                }
            }

            if (axes.Z > -1e+06 && m_axesMap[(int)(MachineAxesEnum.Z)] > 0)
            {
                z = axes.Z;
                MMToUnits(ref z);
                if (!WriteMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.Z)]), z))
                {
                    return false;
                }
            }

            if (axes.A > -1e+06 && m_axesMap[(int)(MachineAxesEnum.A)] > 0)
            {
                double a = axes.A;
                if (!WriteMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.A)]), a))
                {
                    return false;
                }
            }

            if (axes.B > -1e+06 && m_axesMap[(int)(MachineAxesEnum.B)] > 0)
            {
                double b = axes.B;
                if (!WriteMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.B)]), b))
                {
                    return false;
                }
            }

            if (axes.C > -1e+06 && m_axesMap[(int)(MachineAxesEnum.C)] > 0)
            {
                double c = axes.C;
                if (!WriteMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.C)]), c))
                {
                    return false;
                }
            }

            return true;
        }


        
        public override R<List<string>> GetToolSummary(ref int toolNumber)
        {
            // Lists offset numbers 1..n as strings, where n is the value GetToolOffsetNumber
            // leaves in toolNumber: n = 3 gives "1","2","3", and n = 0 an empty list.
            bool bres = GetToolOffsetNumber(ref toolNumber);
            return bres ? R.Success(Enumerable.Range(1, toolNumber).Select(c => c.ToString()).ToList()) : R.Fail<List<string>>("[FocasInterface] GetToolOffsetNumber Failure");
        }

        public override bool GetCurrentTool(ref int pocketNumber)
        {
            if (!m_bConnected)
                return false;

            // Macro 4120 is the default source; a MachineDef ToolNumAddr that parses as an integer
            // replaces it, while an unparsable one is logged and the default kept.
            int baseaddr = 4120;

            MachineDef mDef = MachineAPI.MachineDef;
            if (mDef != null)
            {
                bool b;
                int val = NCConvert.StringToInt(mDef.ToolNumAddr, out b);
                if (b)
                {
                    baseaddr = val;
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.Debug2, string.Format("Get Current Tool : Tool number Addr Paser error {0}", mDef.ToolNumAddr));
                }
            }

            int val2 = 0;
            // ReadMacroVariable rounds the double to an integer; pocketNumber is written only on
            // success, though the log shows val2 either way.
            bool bres = ReadMacroVariable((Int16)(baseaddr), ref val2);
            if (bres)
            {
                pocketNumber = val2;
            }

            Bugout.WriteFile(DebugLevels.Debug2, string.Format("Get Current Tool and is returning pocket number {0}", val2));

            return bres;
        }

        protected Int16 GetMachineType()
        {
            // Only logs the controller description; the return is the CncSysinfo code, or -1 when
            // no handle could be obtained.
            Int16 rv = -1;
            string dummy1, dummy2, err_mttype;
            Int32 ctrlAxNum, maxAx, max_path;
            UInt16 h;

            GetCtrlrLibHandle(out h);

            if (h == 0)
            {
                return rv;
            }

            rv = FocasCommon.CncSysinfo(out dummy1, out dummy2, out err_mttype, out maxAx, out max_path);

            if (rv == 0)
            {
                err_mttype = err_mttype.TrimStart(' ');
                err_mttype = err_mttype.TrimEnd(' ');
                bool b;
                ctrlAxNum = NCConvert.StringToInt(err_mttype, out b);
                Bugout.WriteFile(DebugLevels.Debug2, String.Format("This machine type is {0}{1}. It has {2} axes and now controlled {3} axes",
                                                               dummy1, dummy2, maxAx, ctrlAxNum));
            }
            return rv;          
        }


        public override bool Connect(string cstr, string venderCode = "", string userPwd = "")
        {
            bool success = false;
            // cstr is "address:port" or "address port", since spaces become colons; with no
            // separator fixed defaults are used, and a port that doesn't parse returns false
            // before m_bConnected is assigned.
            cstr = cstr.Replace(' ', ':');
            bool bres;

            int ind = cstr.IndexOf(':');
            if (ind < 0)
            {
                m_ipaddr = "10.129.1.1";
                m_iport = 8193;
            }
            else
            {
                m_ipaddr = cstr.Substring(0, ind);
                m_iport = NCConvert.StringToInt(cstr.Substring(ind + 1), out bres);
                if (!bres)
                    return false;
            }

            try
            {
                Bugout.WriteFile(DebugLevels.Debug2, "Connect to IP " + m_ipaddr + "Port: " + m_iport.ToString());
                Int16 rv = -1;

                // Up to FOCAS_CONNECT_TIMEOUT allocation attempts, 500 ms apart; after one
                // allocation succeeds the loop always breaks, so a failure in the setup steps that
                // follow is not retried.
                for (int i = 0; i < FOCAS_CONNECT_TIMEOUT; i++)
                {
                    UInt16 h = 0;

                    rv = AllocatesLibraryHandle(out h);

                    if (rv == EW_OK)
                    {
                        // Recording the handle against this thread lets later GetCtrlrLibHandle
                        // calls on the same thread reuse it instead of allocating another.
                        m_threadID[m_numHandles] = Thread.CurrentThread.ManagedThreadId;
                        m_handle[m_numHandles] = h;
                        Bugout.WriteFile(DebugLevels.Debug2, String.Format("Connect created index {0} handle {1} threadid {2}",
                                            m_numHandles, m_handle[m_numHandles], m_threadID[m_numHandles]));
                        m_numHandles++;
                        Bugout.WriteFile(DebugLevels.Debug, "##### In Connect numHandles++ to " + m_numHandles.ToString() + " for thread " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + System.Threading.Thread.CurrentThread.Name);

                        if (m_sentryValue == 0)
                        {
                            // The sentry value is local time as seconds since midnight, written
                            // only while it is 0: at 13:05:07 it is 3600*13 + 60*5 + 7 = 47107.
                            // Exactly midnight maps to 1 so 0 keeps meaning unset, and a failed
                            // write resets it to 0 so the next Connect tries again.
                            m_sentryValue = 3600 * System.DateTime.Now.Hour +
                                60 * System.DateTime.Now.Minute + System.DateTime.Now.Second;
                            if (m_sentryValue == 0)
                            {
                                m_sentryValue = 1;
                            }
                            if (!WriteMacroVariable((Int16)(m_PersistedSettingsBase + 14),
                                                    m_sentryValue))
                            {
                                Bugout.WriteFile(DebugLevels.Debug, "Writing Sentry Value failed");
                                m_sentryValue = 0;
                            }
                        }

                        Bugout.WriteFile(DebugLevels.Debug2, "CncAllclibhndl3 returned handle in Connect " + h.ToString());

                        // GetMachineType only logs; the axis names read next are kept only when
                        // GetAxisMap succeeds, cut to the reported count.
                        GetMachineType();

                        string[] axisNames = new string[32];
                        Int16 axisNum = 0;
                        if (GetAxisMap(ref axisNum, ref axisNames))
                        {
                            m_controlAxisNum = axisNum;
                            m_controlAxisNames = axisNames.ToList().Take(axisNum).ToList();
                        }

                        // Both CncGetfigure calls fill the decimal-figure arrays, but only the
                        // second call's code decides success; a non-OK code from either goes to
                        // ExamineFocasReturn, which may free the handle.
                        rv = FocasCommon.CncGetfigure(0, out m_MaxValidFigs, m_Dec_Fig_In, m_Dec_Fig_Out); //本来は小数点桁数の配列を返す
                        ExamineFocasReturn(h, false, rv, "cnc_getfigure(0)");
                        Bugout.WriteFile(DebugLevels.Debug2, "m_maxValidFigs " + m_MaxValidFigs.ToString());

                        rv = FocasCommon.CncGetfigure(1, out m_MaxValidFigs_T, m_Dec_Fig_In_T, m_Dec_Fig_Out_T); //本来は小数点桁数の配列を返す
                        ExamineFocasReturn(h, false, rv, "cnc_getfigure(1)");

                        if (rv == EW_OK)
                        {
                            success = true;
                        }

                        // Without the DRO loop the figure read decides the result; otherwise
                        // InitDROThread's result replaces it.
                        if (!m_needDROLoop)
                        {
                            break;
                        }

                        success = InitDROThread();

                        break;
                    }
                    else
                    {
                        Thread.Sleep(MAX_SAMPLES);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception leaves success false, so m_bConnected ends false.
                Bugout.WriteException(e);
                Bugout.CreateException(e);
            }

            return m_bConnected = success;
        }


        public override bool Disconnect()
        {
            bool success = false;

            try
            {
                Bugout.WriteFile(DebugLevels.Debug2, "Disconnect");

                // abort read data loop thread
                if(DROThread != null)
                {
                    // Unlike Destroy, the DRO thread is aborted rather than awaited, then every
                    // handle in the table is freed, the DRO thread's included.
                    DROThread.Abort();
                    m_DROEventHandle = IntPtr.Zero;
                }
                success = ReleaseAllHandles();
            }
            catch (Exception e)
            {
                Bugout.WriteException(e);
                Bugout.CreateException(e);
            }

            return success;
        }


        public override bool Destroy()
        {
            if (DROThread != null && DROThread.IsAlive)
            {
                // Sets the interval field to -1 and waits at most 500 ms for the DRO thread; the
                // handles are freed afterwards whether or not the thread has ended.
                m_lInterval = -1;
                DROThread.Join(MAX_SAMPLES);
            }

            return ReleaseAllHandles();
        }



        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!m_bConnected)
                return false;

            Bugout.WriteFile(DebugLevels.Debug2, String.Format("CFocas GetWorkOffset {0}", gcode));

            // axes is replaced up front, so every later return hands back a freshly constructed
            // MachineAxes unless reads fill it.
            axes = new MachineAxes();

            if (CheckIsMachineWorkOffsetQuery(gcode)) //機械座標系のオフセットなら0をセットしTRUEを返す []
            {
                Bugout.WriteFile(DebugLevels.Debug2, String.Format("All 0 value returned for machine work offset Query"));
                return true;
            }

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "GetCtrlrLibHandle returned 0!!!");
                return false;
            }

            // Checked after the handle: the code must start with 'G' and be at least three
            // characters, so "G54" passes while null or "54" fail.
            if (gcode == null || gcode.Length < 3 || gcode.IndexOf('G') != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "gcode wasn't valid");
                return false;
            }


            bool bres = false;

            Int16 offsetNum = GetOffsetIndex(gcode);
            Bugout.WriteFile(DebugLevels.Debug2, "offset Number is " + offsetNum.ToString());

            double dernm = 0;
            double derx = 0;
            double dery = 0;

            // Based on the desired work offset we need to adjust the
            // macro address to look at
            int macroAddrOfs = 0;

            // Index ranges from GetOffsetIndex: 0..5 for G54..G59, 6..53 for G54.1 P1..P48,
            // 54..305 for P49..P300. The second extended block is also offset from index 6, so P49
            // (index 54) lands at WOAddressExt2 + 48 * MaxNumberOfAxis.
            if (offsetNum >= 0 && offsetNum < 6)
            {
                macroAddrOfs = FocasUtility.WOAddress + FocasUtility.MaxNumberOfAxis * offsetNum;
            }
            else if (offsetNum >= 6 && offsetNum < 54)
            {
                macroAddrOfs = FocasUtility.WOAddressExt1 + FocasUtility.MaxNumberOfAxis * (offsetNum - 6);
            }
            else if (offsetNum >= 54 && offsetNum <= 305)
            {
                macroAddrOfs = FocasUtility.WOAddressExt2 + FocasUtility.MaxNumberOfAxis * (offsetNum - 6);
            }
            else
            {
                //should not happen
                return false;
            }

            // X, Y and Z are read as a chain: each read needs the previous one to succeed, and
            // with X unmapped bres stays false so Y and Z are skipped. The three are converted to
            // millimetres and stored only when all succeed.
            if (m_axesMap[(int)(MachineAxesEnum.X)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.X)]), ref derx);
            }

            if (m_axesMap[(int)(MachineAxesEnum.Y)] != 0 && bres)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.Y)]), ref dery);
            }

            if (m_axesMap[(int)(MachineAxesEnum.Z)] != 0 && bres)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.Z)]), ref dernm);
            }

            if (bres)
            {
                UnitsToMM(ref derx);
                UnitsToMM(ref dery);
                UnitsToMM(ref dernm);
                Bugout.WriteFile(DebugLevels.Debug2, "X after UnitsToMM is " + derx.ToString());
                Bugout.WriteFile(DebugLevels.Debug2, "Y after UnitsToMM is " + dery.ToString());
                Bugout.WriteFile(DebugLevels.Debug2, "Z after UnitsToMM is " + dernm.ToString());
            
                axes = new MachineAxes(derx, dery, dernm);
            }

            // The remaining axes are read regardless of the XYZ result; U, V, W are converted to
            // millimetres while A, B, C are kept as read. bres is overwritten by each attempted
            // read, so the return reports the last read attempted.
            if (m_axesMap[(int)(MachineAxesEnum.U)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.U)]), ref derx);
                if (bres)
                {
                    UnitsToMM(ref derx);
                    axes.U = derx;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.V)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.V)]), ref derx);
                if (bres)
                {
                    UnitsToMM(ref derx);
                    axes.V = derx;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.W)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.W)]), ref derx);
                if (bres)
                {
                    UnitsToMM(ref derx);
                    axes.W = derx;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.A)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.A)]), ref derx);
                if (bres)
                {
                    axes.A = derx;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.B)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.B)]), ref derx);
                if (bres)
                {
                    axes.B = derx;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.C)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(macroAddrOfs + m_axesMap[(int)(MachineAxesEnum.C)]), ref derx);
                if (bres)
                {
                    axes.C = derx;
                }
            }

            Bugout.WriteFile(DebugLevels.Debug2, string.Format("WorkOffset {0} ret {1} WorkOffset {2} {3} {4}", gcode, bres, derx, dery, dernm));

            return bres;
        }


        public override bool SetActiveWorkOffset(string gcode)
        {
            bool success = false;
            bool isConv = false;
            double num = 54.1;
            int cnvp2no = 0;

            // Parses the request into a number and a P value: "g54.1 p12" becomes 54.1 and 12,
            // "G55" becomes 55 and 0. For G54.1 the text minus "G54.1" and 'P' must convert to an
            // integer, otherwise the call returns false.
            gcode = gcode.ToUpper();

            if (gcode.IndexOf("G54.1") != -1)
            {
                cnvp2no = NCConvert.StringToInt(gcode.Replace("G54.1", "")
                                                                            .Replace('P', ' ')
                                                                            .Trim()
                                                                            , out isConv);
                if (!isConv)
                {
                    return false;
                }
            }
            else
            {
                num = NCConvert.StringToDouble(gcode.Substring(1).Trim(), ref isConv);
                if (!isConv)
                    return false;
            }

            Bugout.WriteFile(DebugLevels.Debug2, "before TESTBUSY check in Active Work offset");

            // As in MoveAxis, the arguments go to base+8 and base+9 before the command value 30
            // goes to base+7, and each write happens only if the previous one succeeded.
            success = WriteMacroVariableDbl((Int16)(m_InteractiveVariablesBase + 8), num);
            if (success)
            {
                success = WriteMacroVariableDbl((Int16)(m_InteractiveVariablesBase + 9), cnvp2no);
            }
            if (success)
            {
                success = WriteMacroVariable((Int16)(m_InteractiveVariablesBase + 7), 30.0);
            }

            Bugout.WriteFile(DebugLevels.Debug2, string.Format("Active Work offset Request: G{0} P{1}", num, cnvp2no));

            return success;
        }


        protected virtual bool GetActiveWorkOffset(ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }

            // Each axis offset is machine coordinate minus work coordinate, read from the
            // MacCoordAddress and WorkCoordAddress macro blocks plus the axis map entry; e.g.
            // machine X 150 and work X 25 give 125. bres takes the work-coordinate read's result.
            int MacCoordAddr = FocasUtility.MacCoordAddress;
            int WorkCoordAddr = FocasUtility.WorkCoordAddress;
            double MacCoord = 0.0;
            double WorkCoord = 0.0;

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            bool bres = false;

            if (m_axesMap[(int)(MachineAxesEnum.X)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.X)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.X)]), ref WorkCoord);
                UnitsToMM(ref MacCoord);
                UnitsToMM(ref WorkCoord);
                if (bres)
                {
                    axes.X = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.Y)] != 0 && bres)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.Y)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.Y)]), ref WorkCoord);
                UnitsToMM(ref MacCoord);
                UnitsToMM(ref WorkCoord);
                if (bres)
                {
                    axes.Y = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.Z)] != 0 && bres)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.Z)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.Z)]), ref WorkCoord);
                UnitsToMM(ref MacCoord);
                UnitsToMM(ref WorkCoord);
                if (bres)
                {
                    axes.Z = MacCoord - WorkCoord;
                }
            }

            // Mapped X, Y and Z must succeed or the whole call fails; from A onward a failed read
            // only leaves that field unchanged and the call still returns true.
            if (!bres)
            {
                return false;
            }

            // A, B and C differences are taken without unit conversion; U, V and W are converted
            // like X, Y, Z.
            if (m_axesMap[(int)(MachineAxesEnum.A)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.A)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.A)]), ref WorkCoord);
                if (bres)
                {
                    axes.A = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.B)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.B)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.B)]), ref WorkCoord);
                if (bres)
                {
                    axes.B = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.C)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.C)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.C)]), ref WorkCoord);
                if (bres)
                {
                    axes.C = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.U)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.U)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.U)]), ref WorkCoord);
                UnitsToMM(ref MacCoord);
                UnitsToMM(ref WorkCoord);
                if (bres)
                {
                    axes.U = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.V)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.V)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.V)]), ref WorkCoord);
                UnitsToMM(ref MacCoord);
                UnitsToMM(ref WorkCoord);
                if (bres)
                {
                    axes.V = MacCoord - WorkCoord;
                }
            }

            if (m_axesMap[(int)(MachineAxesEnum.W)] != 0)
            {
                bres = ReadMacroVariableDbl((Int16)(MacCoordAddr + m_axesMap[(int)(MachineAxesEnum.W)]), ref MacCoord);
                bres = ReadMacroVariableDbl((Int16)(WorkCoordAddr + m_axesMap[(int)(MachineAxesEnum.W)]), ref WorkCoord);
                UnitsToMM(ref MacCoord);
                UnitsToMM(ref WorkCoord);
                if (bres)
                {
                    axes.W = MacCoord - WorkCoord;
                }
            }

            return true;
        }


        public override bool GetUnit(ref MeasurementUnit unit)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "GetUnit");

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            bool bres = false;
            Int16 rv = -1;

            byte mdal;
            // CncModal(5, 0) yields a modal byte whose bit 0 picks the unit: set means
            // millimetres, clear means inches. Both unit and m_droUnit are replaced on success; on
            // failure neither changes.
            if ((rv = FocasCommon.CncModal(5, 0, out mdal)) == EW_OK)
            {
                UInt16 mask = 1;
                m_droUnit = unit = new MeasurementUnit(MeasurementUnits.mm, 1.0);
                if ((mdal & mask) == 0)
                {
                    m_droUnit = unit = new MeasurementUnit(MeasurementUnits.Inch, 1.0);
                }
                bres = true;
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_modal");
            }

            Bugout.WriteFile(DebugLevels.Debug2, string.Format("GetUnit {0}", unit.unit));
            return bres;
        }

        /// <summary>
        /// Scale factor multiplied in after unit conversion when reading tool offsets and divided
        /// out before writing; 1.0 leaves values unscaled, and subclasses may return a different
        /// factor per unit.
        /// </summary>
        protected virtual double GetDecimalPosition(MeasurementUnits unit)
        {
            return 1.0;
        }

        private bool GetToolOffset(UInt16 pocketNumber, ToolOffsetType type, ref double value)
        {
            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Debug2, "CFocas GetToolOffset");

            bool bres = false;
            // Offset numbers rejected by ToolNumberOK return false without a controller call.
            if (!ToolNumberOK(pocketNumber))
            {
                return false;
            }

           Int16 rv = ConvertFanucTypeCode(type);
           if (FocasCommon.CncRdtofs((Int16)pocketNumber, rv, 8, out value) == EW_OK)
            {
                UnitsToMM(ref value);
                double digit = GetDecimalPosition(m_droUnit.unit);
                value = value * digit;
                bres = true;
            }
            return bres;
        }

        private Int16 ConvertFanucTypeCode(ToolOffsetType type)
        {
            Int16 rv = 0;
            switch (type)
            {
                // Types without a case, such as All, fall through to 0, the same code as wear
                // radius.
                case ToolOffsetType.WearRadius: rv = WEAR_RADIUS_CODE; break;
                case ToolOffsetType.GeoRadius: rv = GEO_RADIUS_CODE; break;
                case ToolOffsetType.WearLength: rv = WEAR_LENGTH_CODE; break;
                case ToolOffsetType.GeoLength: rv = GEO_LENGTH_CODE; break;
            }
            return rv;
        }

        public override bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            bool result = false;

            // The concrete data class decides how many values are read: type A reads wear radius,
            // B wear and geometry radius, C all four. tableType is not consulted. For B and C
            // every read is attempted even after one fails, and the result is true only if all
            // succeed; any other class returns false.
            if (tofsData is FanucToolOffsetTypeA)
            {
                double wearRadius = 0.0;
                result = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearRadius, ref wearRadius);
                (tofsData as FanucToolOffsetTypeA).WearRadius = wearRadius;
            }
            else if (tofsData is FanucToolOffsetTypeB)
            {
                double geomRadius = 0.0;
                double wearRadius = 0.0;
                bool tStat = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearRadius, ref wearRadius);
                bool gStat = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoRadius, ref geomRadius);
                FanucToolOffsetTypeB tofsdat = tofsData as FanucToolOffsetTypeB;
                tofsdat.WearRadius = wearRadius;
                tofsdat.GeomRadius = geomRadius;

                result = tStat && gStat;
            }
            else if (tofsData is FanucToolOffsetTypeC)
            {
                FanucToolOffsetTypeC tofsdat = tofsData as FanucToolOffsetTypeC;
                double geomLength = 0.0, wearLength = 0.0, geomRadius = 0.0, wearRadius = 0.0;
                bool tStat = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoLength, ref geomLength);
                bool tStat2 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearLength, ref wearLength);
                bool tStat3 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoRadius, ref geomRadius);
                bool tStat4 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearRadius, ref wearRadius);
                tofsdat.GeomLength = geomLength;
                tofsdat.WearLength = wearLength;
                tofsdat.GeomRadius = geomRadius;
                tofsdat.WearRadius = wearRadius;
                return tStat && tStat2 && tStat3 && tStat4;
            }

            return result;
        }

        private double ToFanucValue(double offsetValue)
        {
            // Millimetres to control units, then divided by the scale factor: the inverse of the
            // read path in GetToolOffset, so a value read and written back is unchanged.
            MMToUnits(ref offsetValue);
            double digit = GetDecimalPosition(m_droUnit.unit);
            offsetValue /= digit;
            return offsetValue;
        }

        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData tofsData)
        {
            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Debug2, "CFocas SetToolOffset");

            bool bres = false;
            Int16 rc = -1;

            if (!ToolNumberOK(tofsData.toolOffsetNumber))
            {
                return false;
            }


            // With type All the data class decides which codes are written, A one, B two, C four;
            // rc holds the last write's code, and a class outside A, B, C leaves rc at -1 so the
            // call returns false.
            if (type == ToolOffsetType.All)
            {
                if (tofsData is FanucToolOffsetTypeA)
                {
                    FanucToolOffsetTypeA tofs = tofsData as FanucToolOffsetTypeA;
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, WEAR_RADIUS_CODE, 
                                                    8, ToFanucValue(tofs.WearRadius));
                }
                else if (tofsData is FanucToolOffsetTypeB)
                {
                    FanucToolOffsetTypeB tofs = tofsData as FanucToolOffsetTypeB;
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, WEAR_RADIUS_CODE, 
                                                    8, ToFanucValue(tofs.WearRadius));
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, GEO_RADIUS_CODE,
                                                    8, ToFanucValue(tofs.GeomRadius));
                }
                else if (tofsData is FanucToolOffsetTypeC)
                {
                    FanucToolOffsetTypeC tofs = tofsData as FanucToolOffsetTypeC;
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, WEAR_RADIUS_CODE,
                                                8, ToFanucValue(tofs.WearRadius));
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, GEO_RADIUS_CODE,
                                                8, ToFanucValue(tofs.GeomRadius));
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, WEAR_LENGTH_CODE,
                                                8, ToFanucValue(tofs.WearLength));
                    rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, GEO_LENGTH_CODE, 
                                                8, ToFanucValue(tofs.GeomLength));
                }
            }
            else
            {
                // Any single type writes tofsData.Value, converted by ToFanucValue, to the code
                // ConvertFanucTypeCode gives.
                double writeValue = ToFanucValue(tofsData.Value);
                Int16 fcodeType = ConvertFanucTypeCode(type);
                rc = FocasCommon.CncWrtofs((Int16)tofsData.toolOffsetNumber, fcodeType, 8, writeValue);
            }

            if (rc == EW_OK)
            {
                bres = true;
            }

            Bugout.WriteFile(DebugLevels.Debug2, string.Format("SetToolOffset {0}, type is {1},value is {2}", 
                            tofsData.toolOffsetNumber, type.ToString(), tofsData.Value));

            return bres;
        }

        public bool ReadParameter(Int16 addr, ref int[] values)
        {
            // Any nonzero library code counts as failure.
            if (FocasCommon.CncRdParam(addr, ref values) != 0)
            {
                return false;
            }

            return true;
        }
        
        public bool GetAxisMap(ref Int16 numAxes, ref string[] axisNames)
        {
            bool bres = false;
            Int16 rv = 0;
            // Asks for up to 8 axis names; on success numAxes receives whatever value axes holds
            // after the call. A failure goes through ExamineFocasReturn, which may free this
            // thread's handle.
            short axes = 8;
            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }
            if ((rv = FocasCommon.CncRdaxisname(ref axes, ref axisNames)) == EW_OK)
            {
                bres = true;
                numAxes = axes;
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_rdaxisname");
            }

            return bres;
        }


        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            // Fills sysInfo in a fixed order: work offset count, tool offset info, unit, rotary
            // table centres, G code system, optional shift axis, mechanical unit type and system
            // info. A failed unit, parameter or sysinfo read returns false at once, leaving
            // sysInfo partly filled; exgNumber, tool, unit and CNC fields are assigned only at the
            // end.
            bool bres = false;
            Int16 rv = 0;
            MachineDef mDef = MachineAPI.MachineDef;
            ArrayList list = new ArrayList();

            list.Clear();
            list.Add("G54");
            list.Add("G55");
            list.Add("G56");
            list.Add("G57");
            list.Add("G58");
            list.Add("G59");

            Int16 exgNum = 0;
            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
                return false;

            if ((rv = FocasCommon.CncRdzofsinfo(out exgNum)) == EW_OK)
            {
                // Subtracting 7 turns the reported count into the number of G54.1 P offsets listed
                // and stored: 55 gives 48, and 307 gives 300.
                exgNum -= 7;
                for (int loop = 1; loop <= exgNum; loop++)
                {
                    list.Add("G54.1 P" + loop.ToString());
                }
                bres = true;
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_rdzofsinfo");
                // Without a count the extended offsets are probed by reading G54.1P300, then
                // G54.1P48; if neither read works exgNum stays 0. These probes go through
                // GetWorkOffset and so need m_bConnected.
                string testCmd = "G54.1P300"; 
                MachineAxes testAxes = new MachineAxes();
                if (GetWorkOffset(testCmd, ref testAxes))
                {
                    exgNum = 300;
                }
                else
                {
                    testCmd = "G54.1P48";
                    if (GetWorkOffset(testCmd, ref testAxes))
                    {
                        exgNum = 48;
                    }
                }
            }

            MemoryType memoryType = MemoryType.A;
            Int16 typeNum = 0;
            
            Bugout.WriteFile(DebugLevels.Debug2, "GetMachineSettings FocasCommon.CncRdtofsinfo");
            if ((rv = FocasCommon.CncRdtofsinfo(out m_toolMaxNumber, out typeNum)) == EW_OK)
            {
                // Codes 0, 1 and 2 pick memory type A, B and C; code 10 defers to
                // GetMemoryOffsetTypeWhenMillingAndTurningBothOn, and any other code keeps A.
                switch (typeNum)  //本来はtypeNumにA(0), B(1), C(2)が入る。
                {
                    case 0:
                        memoryType = MemoryType.A;
                        break;
                    case 1:
                        memoryType = MemoryType.B;
                        break;
                    case 2:
                        memoryType = MemoryType.C;
                        break;
                }

                Bugout.WriteFile(DebugLevels.Debug2, String.Format("GetMachineSettings FocasCommon.CncRdtofsinfo m_toolMaxNumber {0} typeNum {1}", m_toolMaxNumber, typeNum));

                // the logic below checks for Milling&Turning Offset Type. Apparently only returned by Focas 2
                Int16 MTOffset = 10;
                if (typeNum == MTOffset)
                {
                    GetMemoryOffsetTypeWhenMillingAndTurningBothOn(ref memoryType);
                    Bugout.WriteFile(DebugLevels.Debug2, string.Format("GetMachineSettings new type {0}", memoryType));
                }

                m_memoryType = memoryType;

                // A mismatch with the MachineDef memory type is only logged; the controller's type
                // is kept.
                if (mDef != null)
                {
                    int pNum = -1;
                    GetCurrentTool(ref pNum);
                    if (mDef.ToolOffsetMemoryType != memoryType)
                    {
                        Bugout.WriteFile(DebugLevels.Debug2, "NCGage.dat tool offset memory type setting mismatch with machine control ");
                    }
                }


                Bugout.WriteFile(DebugLevels.Debug2, String.Format("tool offset memory type is {0} tool offset number is {1}", memoryType, typeNum));
                bres = true;
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_tofsinfo");
            }

            MeasurementUnit unit = new MeasurementUnit();

            if (!GetUnit(ref unit))
            {
                return false;
            }

            m_droUnit = unit;

            // The result is not checked; when a parameter read fails, sysInfo.RotationSettings
            // keeps its previous value.
            ReadRotTableCenter(ref sysInfo);

            int val = 0;
            if ((rv = FocasCommon.CncRdParam(3401, ref val)) != EW_OK)
            {
                return false;
            }

            // Bits 6 and 7 of parameter 3401 (mask 192) pick the G code system: 64 gives B, 128
            // gives C, and 0 or both bits set give A. E.g. 0x45 masks to 64, so B.
            int val2 = val & 192;
            switch (val2)
            {
                case 64: sysInfo.gSystemType = eGSystemType.B; break;
                case 128: sysInfo.gSystemType = eGSystemType.C; break;
                default: sysInfo.gSystemType = eGSystemType.A; break;
            }
            Bugout.WriteFile(DebugLevels.Debug, "Read Parameter #3401 = {0} and G code system value is {1}, type is {2} ", val, val2, sysInfo.gSystemType);

            double shiftAxisValue = 0.0;
            Int16 shiftAxisPara = 0;
            // The shift axis parameter is read only for that controller type with the option
            // enabled and a positive parameter number; the value is divided by 1000 and negated,
            // so 2500 becomes -2.5.
            if (mDef != null && mDef.CtrlrType == tagControllerType.fanuc0iPlus && mDef.UseShiftAxis && mDef.ShiftAxisParameter > 0)
            {
                shiftAxisPara = (Int16)mDef.ShiftAxisParameter;
                if ((rv = FocasCommon.CncRdParam(shiftAxisPara, ref shiftAxisValue)) != EW_OK)
                {
                    return false;
                }

                shiftAxisValue = -1.0 * (shiftAxisValue / 1000.0);
                sysInfo.shiftAxisValue = shiftAxisValue;
            }

            int val4 = 0;
            if ((rv = FocasCommon.CncRdParam(19680, ref val4)) != EW_OK)
            {
                return false;
            }
            // The raw parameter value is cast straight to the enum, so a number with no named
            // member is kept as is.
            sysInfo.machineType = (eMechanicalUnitType)val4;
            Bugout.WriteFile(DebugLevels.Debug, "Read Parameter #19680 = {0} and MechanicalUnitType is {1} ", val4, sysInfo.machineType.ToString());

            string dummy1, dummy2, err_mttype;
            Int32 dmy3, ctrlAxNum;
            if ((rv = FocasCommon.CncSysinfo(out dummy1, out dummy2, out err_mttype, out m_sysInfoMaxAxis, out dmy3)) != EW_OK)
            {
                ExamineFocasReturn(h, false, rv, "cnc_sysinfo");
                return false;
            }

            // The controlled-axis count arrives as space-padded text; if it doesn't parse as an
            // integer the call fails.
            err_mttype = err_mttype.TrimStart(' ');
            err_mttype = err_mttype.TrimEnd(' ');
            bool b;
            ctrlAxNum = NCConvert.StringToInt(err_mttype, out b);
            Bugout.WriteFile(DebugLevels.Debug2, String.Format("This machine type is {0}{1}. It has {2} axes and now controlled {3} axes",
                                                               dummy1, dummy2, m_sysInfoMaxAxis, ctrlAxNum));
            if (!b)
            {
                return false;
            }

            sysInfo.exgNumber = exgNum;
            sysInfo.toolOffsetnumber = (int)m_toolMaxNumber;
            sysInfo.toolOffsetMemoryType = memoryType;
            sysInfo.unit = unit.unit;
            sysInfo.cnctype = "fanuc" + dummy1;
            sysInfo.mttype = dummy2;
            sysInfo.max_axis = m_sysInfoMaxAxis;
            sysInfo.control_axes = ctrlAxNum;
            // Bit 1 of the fifth CncSysinfo output sets is_iSeries: 3 gives true, 1 gives false.
            sysInfo.is_iSeries = (dmy3 & 0x2) == 0x2 ? true : false;
            sysInfo.directory = GetDirectory();

            Bugout.WriteFile(DebugLevels.Debug2, string.Format("ex work offset number is {0}", exgNum));

            // Returns true when the work offset info read or the tool offset info read succeeded,
            // given that every later step passed.
            return bres;
        }


        protected override bool ReadRotTableCenter(ref MachineSysInfo sysInfo)
        {
            // Assuming all are Rotary for now when the axis map has been set
            // the rotary axisis are the last one in the list
            double val = 0;
            // Parameters 19700..19702 fill the X centres and 19703..19705 the Y centres in that
            // order; the first failed read returns false before sysInfo is touched, so settings
            // are replaced only when all six succeed.
            double[] rotCntrX = new double[] { 0, 0, 0 };
            double[] rotCntrY = new double[] { 0, 0, 0 };

            if (FocasCommon.CncRdParam(19700, ref val) != EW_OK)
            {
                return false;
            }
            rotCntrX[0] = val;

            if (FocasCommon.CncRdParam(19701, ref val) != EW_OK)
            {
                return false;
            }
            rotCntrX[1] = val;

            if (FocasCommon.CncRdParam(19702, ref val) != EW_OK)
            {
                return false;
            }
            rotCntrX[2] = val;

            if (FocasCommon.CncRdParam(19703, ref val) != EW_OK)
            {
                return false;
            }
            rotCntrY[0] = val;

            if (FocasCommon.CncRdParam(19704, ref val) != EW_OK)
            {
                return false;
            }
            rotCntrY[1] = val;

            if (FocasCommon.CncRdParam(19705, ref val) != EW_OK)
            {
                return false;
            }
            rotCntrY[2] = val;

            sysInfo.RotationSettings = new RotationSettings(true, rotCntrX, rotCntrY);
            sysInfo.RotationSettings.ReadOKFromController = true;
            return true;
        }

        protected string GetDirectory()
        {
            // Keeps "No Directory" when the read throws; the library code is not checked, so
            // whatever the call leaves in directory is returned.
            string directory = "No Directory";

            try
            {
                FocasCommon.CncRdpdfcurdir(1, ref directory);
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug2, e.Message);
                Bugout.CreateException(e);
            }

            return directory;
        }


        public virtual bool CheckAndDeleteMonitor()
        {
            // The monitor program is passed as both arguments, so no other program is reselected
            // after the search.
            R rese = CheckAndDeleteProgNum(m_monitorMacro, m_monitorMacro);
            return rese.IsSuccess;
        }

        public virtual R CheckAndDeleteProgNum(int progNum, int mainProgNum)
        {
            bool bres = false;
            UInt16 h = 0;
            Int16 rv = 0;
            // CncSearch selects progNum, and the finally block reselects mainProgNum when it
            // differs and is nonzero, even if the search throws. A search returning EW_DATA counts
            // as nothing to delete and succeeds; a delete returning EW_DATA is not logged but
            // still yields a failure.
            Int16 _progNum = (Int16)progNum;

            GetCtrlrLibHandle(out h);
            if (h > 0)
            {
                try
                {
                    rv = FocasCommon.CncSearch(_progNum);
                }
                finally
                {
                    if (mainProgNum != progNum && mainProgNum != 0)
                    {
                        FocasCommon.CncSearch((short)mainProgNum);
                    }
                }
                if (rv == EW_OK)
                {
                    rv = FocasCommon.CncDelete(_progNum);
                    if (rv != EW_OK && rv != EW_DATA)
                    {
                        ExamineFocasReturn(h, false, rv, "cnc_delete");
                    }
                }
                else
                {
                    if (rv == EW_DATA)
                    {
                        bres = true;
                        return R.Success();
                    }
                    else
                    {
                        ExamineFocasReturn(h, false, rv, "cnc_search");
                    }
                }
            }
            if (rv == EW_OK)
            {
                bres = true;
            }
            else
            {
                // On failure this thread's handle is freed, so the next controller call from it
                // allocates a new one.
                if (h > 0)
                {
                    ReleaseCtrlrLibHandle(h);
                }
            }
            return (!bres) ? R.Fail(string.Format("ERROR: CheckAndDeleteProgNum rv={0}", rv)) : R.Success();
        }

        public virtual bool StartDownload(ref Int16 pStatus, bool isUseDownLoad2 = false, string controlPath = "")
        {
            bool bres = false;
            UInt16 h = 0;
            Int16 rv = 0;
            
            // Opens a session (the 2 variant with controlPath), then sends a single newline,
            // retrying every 100 ms while the call reports EW_BUFFER. pStatus gets the last
            // library code, and any failure frees the thread's handle. Without a handle the call
            // returns false with pStatus 0.
            GetCtrlrLibHandle(out h);
            if (h > 0)
            {
                if (isUseDownLoad2)
                {
                    rv = CncStartDownload2(controlPath);
                }
                else
                {
                    rv = CncStartDownload();
                }
                if (rv == EW_OK)
                {
                    Char[] lf = new Char[1] { '\n' };
                    int cnt = 1;

                    while (true)
                    {
                        if (isUseDownLoad2)
                        {
                            rv = CncDownload2(ref cnt, lf);
                        }
                        else
                        {
                            rv = CncDownload(ref cnt, lf);
                        }
                        if (rv != EW_BUFFER)
                            break;

                        Thread.Sleep(100);
                    }
                }
                else
                {
                    ExamineFocasReturn(h, false, rv, "cnc_dwnstart3");
                }

                if (rv == EW_OK)
                {
                    bres = true;
                }
                else
                {
                    if (h > 0)
                    {
                        ReleaseCtrlrLibHandle(h);
                    }
                }

            }

            pStatus = rv;
            return bres;
        }

        internal virtual bool EndDownload(ref Int16 pStatus, bool isUseDownLoad2 = false)
        {
            bool bres = false;
            Int16 rv = 0;
            // Sends the closing '%' character, retrying at once while EW_BUFFER, then ends the
            // session even if that write failed. The end code replaces rv only when the '%' write
            // succeeded, so the first failure is the one reported.
            Char[] lf = new Char[1] { '%' };
            int cnt = 1;
            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            do
            {
                if (isUseDownLoad2)
                {
                    rv = CncDownload2(ref cnt, lf);
                }
                else
                {
                    rv = CncDownload(ref cnt, lf);//wait while result is EW_BUFFER
                }
            } while (rv == EW_BUFFER);

            if (rv != EW_OK)
            {
                ExamineFocasReturn(h, false, rv, "cnc_download3");
            }

            Int16 rv2 = 0;
            if (isUseDownLoad2)
            {
                rv2 = CncEndDownload2();
            }
            else
            {
                rv2 = CncEndDownload();
            }

            if (rv == EW_OK)
            {
                rv = rv2;
            }

            if (rv == EW_DATA)
            {
                short row = 0;
                short err_no = 0;
                FocasCommon.CncGetdtailerr(ref row, ref err_no);
            }
            if (rv == EW_OK)
            {
                bres = true;
            }
            // The handle is freed on every path once a handle was obtained, so a later download on
            // this thread starts with a new handle.
            if (h > 0)
            {
                ReleaseCtrlrLibHandle(h);
            }
            pStatus = rv;

            return bres;
        }

        internal virtual bool WriteDownloadLine(string line, ref int pcount, ref Int16 status, bool isUseDownLoad2 = false)
        {
            bool bres = false;
            int remaining = 0;

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h > 0)
            {
                // Sends line plus a newline in chunks of at most 1024 characters; a 2500-character
                // line becomes 2501 characters sent as 1024, 1024 and 453. After EW_OK the front
                // is trimmed by whatever numwrite holds on return; EW_BUFFER waits 100 ms and
                // resends the same chunk; any other code ends the loop.
                Char[] wline = new Char[1024];
                string wstr = line + "\n";
                remaining = line.Length + 1;
                int numwrite = 0;
                Int16 rv = 0;
                while (remaining > 0)
                {
                    numwrite = Math.Min(remaining, wline.Length);
                    wstr.CopyTo(0, wline, 0, numwrite);

                    if (isUseDownLoad2)
                    {
                        rv = CncDownload2(ref numwrite, wline);
                    }
                    else
                    {
                        rv = CncDownload(ref numwrite, wline);
                    }
                    if (rv == EW_BUFFER)//Buffer overflow
                    {
                        Thread.Sleep(100);
                        {
                            Console.WriteLine("rv=" + rv.ToString() + "..Buffer error waiting in CtrlrInterface.Focas.FocasInterface.WriteDownloadLine(string, ref int)");
                            Bugout.WriteFile(DebugLevels.Debug2, "rv=" + rv.ToString() + "..Buffer error waiting in CtrlrInterface.Focas.FocasInterface.WriteDownloadLine(string, ref int)");
                        }
                    }
					else if (rv == EW_OVRFLOW)
					{
						break;
					}
					else if (rv == EW_OK)
					{
						wstr = wstr.Remove(0, numwrite);
                        remaining -= numwrite;
                    }
					else if (rv == EW_DATA)
					{
                        Int16 row = 0, err_no = 0;
                        FocasCommon.CncGetdtailerr(ref row, ref err_no);
                        break;
                    }
					else
					{
						break;
                    }

                }
                if (rv == EW_OK)
                {
                    bres = true;
                }
                else
                {
                    // Failure closes the session through EndDownload, and status then carries
                    // EndDownload's code instead of the write's.
                    const string Sep = "..error in CtrlrInterface.Focas.FocasInterface.WriteDownloadLine(string, ref int)";
                    string _v = "rv=" + rv.ToString() + Sep; ;
                    {
                        Console.WriteLine(_v);
                        Bugout.WriteFile(DebugLevels.Debug2, _v);
                    }

                    Int16 rv_dmy = 0;
                    EndDownload(ref rv_dmy, isUseDownLoad2);
                    rv = rv_dmy;
                }
                status = rv;
            }
            // pcount counts the line characters sent: the full length on success, and 2500 - 1477
            // = 1023 after only the first 1024 of 2501 characters went through.
            pcount = line.Length - remaining;
            return bres;
        }

        internal virtual bool GetCtrlrLibHandle(out UInt16 handle)
        {
            // Returns the calling thread's recorded handle if there is one; otherwise allocates
            // with up to three attempts 500 ms apart and records the result against the thread id.
            // A full table, three failed attempts or an exception return false.
            bool bres = false;
            handle = 0;

            try
            {
                UInt16 h = currentHandle();
                if (h > 0)
                {
                    handle = h;
                    return true;
                }
                if (m_numHandles == MAXHANDLES)
                {
                    Bugout.WriteFile(DebugLevels.Debug, "##### GetCtrlrLibHandle error, out of handles!!! for thread " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + " " + System.Threading.Thread.CurrentThread.Name);
                    return false;
                }

                Bugout.WriteFile(DebugLevels.Debug2, string.Format("Connect to IP:{0} Port:{1}", m_ipaddr, m_iport));

                for (int i = 0; i < FOCAS_CONNECT_TIMEOUT; i++)
                {
                    h = 0;
                    Int16 rv = AllocatesLibraryHandle(out h);
                    handle = h;
                    if (rv == EW_OK)
                    {
                        m_threadID[m_numHandles] = Thread.CurrentThread.ManagedThreadId;
                        m_handle[m_numHandles] = h;
                        Bugout.WriteFile(DebugLevels.Debug2, String.Format("GetCtrlrLibHandle created index {0} handle {1} threadid {2}",
                                                                     m_numHandles, m_handle[m_numHandles], m_threadID[m_numHandles]));
                        m_numHandles++;
                        Bugout.WriteFile(DebugLevels.Debug, "##### in GetCtrlrLibHandle numHandles++ to " + m_numHandles.ToString() + " for thread " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + System.Threading.Thread.CurrentThread.Name);

                        Bugout.WriteFile(DebugLevels.Debug2, "CncAllclibhndl3 returned handle in GetCtrlrLibHandle " + h.ToString());
                        Console.WriteLine("Handle (" + handle.ToString() + ") is acquired.");

                        bres = true;
                        break;
                    }
                    else
                    {
                        Thread.Sleep(MAX_SAMPLES);
                    }
                }
            }
            catch (Exception e)
            {
                Bugout.WriteException(e);
                Bugout.CreateException(e);
            }

            return bres;
        }

        // We can arrive 0 as input for handle (arise ctrlrlib error)
        // We should also prepare the case where the thread was terminated without calling ctrlrlib cnc_freelibhndl
        internal virtual bool ReleaseCtrlrLibHandle(UInt16 h)
        {
            bool bres = false;
            bool bDisconnect = false;

            if (h == 0)
            {
                Bugout.WriteFile(DebugLevels.Debug, "##### ReleaseCtrlrLibHandle Did nothing because handle is 0!!!");
                return bres;
            }

            // The library free comes before the table update, and its result only adds a log line;
            // the method returns true for any nonzero handle, found in the table or not.
            Int16 rv = FocasCommon.CncFreelibhndl(h);

            // remove from list
            int ind = 0;
            // Entries after the found one shift down a place: with [h1, h2, h3], releasing h2
            // leaves [h1, h3] and a count of 2.
            for (ind = 0; ind < m_numHandles; ind++)
                if (m_handle[ind] == h)
                    break;
            if (ind < m_numHandles)
            {
                if (ind == 0)
                {
                    bDisconnect = true;
                }
                int th = m_threadID[ind];
                Bugout.WriteFile(DebugLevels.Debug2, string.Format("ReleaseCtrlrLibHandle index {0} handle {1} threadid {2}", ind, m_handle[ind], m_threadID[ind]));
                for (; ind < m_numHandles - 1; ind++)
                {
                    m_handle[ind] = m_handle[ind + 1];
                    m_threadID[ind] = m_threadID[ind + 1];
                }
                m_numHandles--;
                Bugout.WriteFile(DebugLevels.Debug, "##### In ReleaseCtrlrLibHandle numHandles-- to " + m_numHandles.ToString() + " for thread " + th.ToString());
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug2, String.Format("##### ReleaseCtrlrLibHandle didn't find handle {0}", h));
            }

            
            bres = true;
            if (rv != EW_OK)
            {
                Bugout.WriteFile(DebugLevels.Debug, "##### in ReleaseCtrlrLibHandle cnc_freelibhndl failed, Thread was terminated???");
            }

            if (bDisconnect)
            {
                m_bConnected = false;
            }

            return bres;
        }

        internal virtual void ReleaseCtrlrLibHandleForCurrentThread()
        {
            // Frees only the calling thread's handle; nothing happens when the thread has none.
            UInt16 h = currentHandle();
            if (h > 0)
            {
                Bugout.WriteFile(DebugLevels.Debug, "ReleaseCtrlrLibHandleForCurrentThread called for handle " + h.ToString());
                ReleaseCtrlrLibHandle(h);
            }
        }

        protected void RefreshHandle(UInt16 handle)
        {
        }

        internal virtual UInt16 currentHandle()
        {
            // Linear search of the valid entries by managed thread id; the first match wins, and 0
            // means this thread holds no handle.
            int i = 0;
            for (i = 0; i < m_numHandles; i++)
            {
                if (m_threadID[i] == Thread.CurrentThread.ManagedThreadId)
                {
                    return m_handle[i];
                }
            }
            return 0;
        }

        internal virtual bool ReleaseAllHandles()
        {
            bool bres = true;

            // Frees every thread's handle, including the aborted DRO thread's. A copy is walked
            // because ReleaseCtrlrLibHandle removes the entry and shifts the table.
            foreach (UInt16 h in m_handle.Take(m_numHandles).ToArray())
                ReleaseCtrlrLibHandle(h);
            // Returns true and marks the interface disconnected even when the table was already
            // empty.
            m_bConnected = false;

            return bres;
        }

        protected void ExamineFocasReturn(UInt16 h, bool tryReconnect, Int16 rv, string theCall)
        {
            // Logs any non-OK code, then: EW_OK clears the machine error; EW_SOCKET marks the
            // interface disconnected and either reconnects to the saved address and port or frees
            // h; EW_HANDLE records an invalid-handle error and frees h when nonzero. Other codes
            // leave m_machineError as it was. Every call in this class passes tryReconnect false.
            if (rv != EW_OK)
            {
                Bugout.WriteFocasReturn(rv, theCall);
            }

            if (rv == EW_OK)
            {
                m_machineError = ErrorCode.ok;
            } 
            else if (rv == EW_SOCKET)
            {
                m_machineError = ErrorCode.interface_disconnected;
                m_bConnected = false;
                if (tryReconnect)
                {
                    Disconnect();
                    string connStr = m_ipaddr + ":" + m_iport;
                    Connect(connStr);
                } 
                else
                {
                    ReleaseCtrlrLibHandle(h);
                }
            }
            else if (rv == EW_HANDLE)
            {
                m_machineError = ErrorCode.invalid_interfaceHandle;
                if (h > 0)
                {
                    ReleaseCtrlrLibHandle(h);
                }
            }
        }

        protected bool DoubleToFanuc(double dval, ref long mcr_val, ref Int16 dec_val)
        {
            // Splits a value into an integer mantissa and a count of decimal places, dropping
            // trailing zeros. For 12.5: Log10 truncates to 1, base10 is 1.25, mcr_val 12500000
            // trims to 125 while dec_val rises to 6, and 7 - 6 gives 1, so 125 with 1 place.
            int sign = 1;
            if (dval < 0.0)
            {
                sign = -1;
                dval *= -1.0;
            }

            dec_val = (Int16)Math.Log10(dval);
            double pow10 = Math.Pow(10.0, dec_val);
            double base10 = dval / pow10;
            mcr_val = (long)(1e+07 * base10 + 0.5);
            while (mcr_val > 0 && mcr_val % 10 == 0)
            {
                mcr_val = mcr_val / 10;
                dec_val = Convert.ToInt16(dec_val + 1);
            }
            mcr_val *= sign;

            dec_val = Convert.ToInt16(dec_val - 7);
            dec_val = Convert.ToInt16(dec_val * -1);
            // More than 8 places are rounded away: 1.23e-7 yields mantissa 123 with 9 places,
            // which becomes 12 with 8.
            while (dec_val > 8)
            {
                dec_val = Convert.ToInt16(dec_val - 1);
                mcr_val = (mcr_val + 5) / 10;
            }

            return true;
        }

        protected bool FanucToDouble(long mcr_val, Int16 dec_val, ref double dblVal)
        {
            // Inverse of DoubleToFanuc: 125 with 1 place gives 12.5.
            double ret = mcr_val * Math.Pow(10.0, (double)-dec_val);
            dblVal = ret;
            return true;
        }

        protected void FanucToString(long mcr_val, Int16 dec_val, ref string str)
        {

            // Scales the mantissa to a whole number first (positive places divide by 10, negative
            // multiply), then emits its low two bytes as characters, lowest first, and a third
            // character from whatever remains; 0x030201 with 0 places yields characters with codes
            // 1, 2, 3.
            while (dec_val > 0)
            {
                mcr_val = mcr_val / Convert.ToInt64(10);
                dec_val -= Convert.ToInt16(1);
            }

            while (dec_val < 0)
            {
                mcr_val = Convert.ToInt64(10) * mcr_val;
                dec_val += Convert.ToInt16(1);
            }

            str = Convert.ToChar(mcr_val % Convert.ToInt64(0x100)).ToString();
            mcr_val = mcr_val / Convert.ToInt64(0x100);

            str = string.Format("{0}{1}", str, Convert.ToChar(mcr_val % Convert.ToInt64(0x100)));
            mcr_val = mcr_val / Convert.ToInt64(0x100);

            str = string.Format("{0}{1}", str, Convert.ToChar(mcr_val));
        }

        protected bool StringToFanuc(string instring, ref long pmcr_val, ref Int16 pdec_val)
        {
            bool b;
            // Accepts integer text only; the decimal count is always 0.
            pmcr_val = NCConvert.StringToInt(instring, out b);
            pdec_val = 0;
            return b;
        }

        protected void ConvDouble2Fanuc(double pval, ref int pbuf)
        {
            // Scales by ten to the first tool figure count and adds 0.5 before truncating: 1.25
            // with 1 gives 12.5 + 0.5, so 13.
            pbuf = (int)(pval * Math.Pow(10, m_Dec_Fig_In_T[0]) + 0.5);
        }

        protected double frexp(double val, ref int p)
        {
            // Halves until the magnitude is at most 1, counting halvings: 10 gives 0.625 with p =
            // 4, and a value with magnitude up to 1 comes back unchanged with p = 0.
            double v = val;
            p = 0;

            while (Math.Abs(v) > 1)
            {
                v /= 2;
                p += 1;
            }
            return v;
        }
        
        //----------------------------------------------------------------

        public override bool isSlaveMonitorRunning()
        {
            // Needs a connection and a handle; the running program number must then pass
            // isSlaveApplicationRunning before the mode check below.
            bool bres = false;

            if (!m_bConnected)
            {
                return bres;
            }

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning false, bad handle");
                return bres;
            }

            bres = true;

            int currently_running_prog;
            Int16 rv = FocasCommon.CncRdRunningprgnum(out currently_running_prog);
            if (rv == EW_OK)
            {
                Bugout.WriteFile(DebugLevels.Debug, "Running Program Number is {0}", (double)currently_running_prog);
                if (!isSlaveApplicationRunning(currently_running_prog))
                {
                    Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>isSlaveApplicationRunning false, Slave monitor program is not current main program");
                    bres = false;
                }
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<CncRdRunningprgnum> --- Failed");
                ExamineFocasReturn(h, false, rv, "cnc_rdprgnum");
                bres = false;
            }
            if (!bres)
            {
                return bres;
            }




            // The state check runs only once the program check has passed. Memory or MDI mode in
            // start, hold or stop then returns true.
            FocasODBST statinfo;
            if ((rv = FocasCommon.CncStatinfo(out statinfo)) == EW_OK)
            {
                if (statinfo.aut == StatInfo_Param.Param_Aut_Memory)
                {
                    if (statinfo.run == StatInfo_Param.Param_run_Start || statinfo.run == StatInfo_Param.Param_run_Hold || statinfo.run == StatInfo_Param.Param_run_Stop)
                    {
                        Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning true in Memory mode!!!");
                        bres = true;
                        return bres;
                    }
                }
                if (statinfo.aut == StatInfo_Param.Param_Aut_MDI)
                {
                    if (statinfo.run == StatInfo_Param.Param_run_Start || statinfo.run == StatInfo_Param.Param_run_Hold || statinfo.run == StatInfo_Param.Param_run_Stop)
                    {
                        Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning true in MDI mode!!!");
                        bres = true;
                        return bres;
                    }
                }
                bres = false;
                Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning false in non-MDI or Memory Mode, aut " + statinfo.aut.ToString() + " run " + statinfo.run.ToString());
            }
            else
            {
                // oh dear, can't determine whether a program is running
                bres = false;
                ExamineFocasReturn(h, false, rv, "cnc_statinfo");
            }
            return bres;
        }




        public override bool LoadMonitorProgram()
        {
            return false;
        }

        public override bool IsMonitorRunning()
        {
            // Slave mode short-circuits to true without contacting the control.
            if (m_slaveMode)
            {
                return true;
            }

            bool bres = false;
            if (!m_bConnected)
            {
                return bres;
            }

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning false, bad handle");
                return bres;
            }

            // Unlike isSlaveMonitorRunning, this compares the selected main program with
            // m_monitorMacro and accepts only Memory mode with run state Start, Hold or Stop; MDI
            // gives false.
            int val = 0;
            Int16 rv = FocasCommon.CncRdprgnum(ref val);
            if (rv == EW_OK)
            {
                if (val != m_monitorMacro)
                {
                    Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning false, Program other than Monitor is current main program");
                    return bres;
                }

                FocasODBST statinfo;
                if ((rv = FocasCommon.CncStatinfo(out statinfo)) == EW_OK)
                {
                    if (statinfo.aut == StatInfo_Param.Param_Aut_Memory)
                    {
                        if (statinfo.run == StatInfo_Param.Param_run_Start || statinfo.run == StatInfo_Param.Param_run_Hold || statinfo.run == StatInfo_Param.Param_run_Stop)
                        {
                            Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning true!!!");
                            bres = true;
                            return bres;
                        }
                    }
                    Bugout.WriteFile(DebugLevels.Debug, "<FocasInterface>IsMonitorRunning false, aut " + statinfo.aut.ToString() + " run " + statinfo.run.ToString());
                }
                else
                {
                    ExamineFocasReturn(h, false, rv, "cnc_statinfo");
                }
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_rdprgnum");
            }
            return bres;
        }

        public override bool CheckMonitorProgram()
        {
            if (m_slaveMode)
            {
                return true;
            }

            // Checks only that the main program is the monitor macro, not whether it runs; without
            // a handle the result is false.
            bool bres = false;

            UInt16 h;
            GetCtrlrLibHandle(out h);

            Int16 rv = 0;

            if (h > 0)
            {
                int val = 0;
                rv = FocasCommon.CncRdprgnum(ref val);
                if (rv == EW_OK)
                {
                    int currentProgram = val;
                    Bugout.WriteFile(DebugLevels.Debug2, string.Format("current running main program number is {0}", currentProgram));
                    if (currentProgram == m_monitorMacro)
                    {
                        bres = true;
                    }
                }
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_rdprgnum");
            }

            return bres;
        }


        public override bool ResetCnc()
        {
            if (!m_bConnected || m_slaveMode)
            {
                return false;
            }
            bool success = false;
            Int16 rv = EW_HANDLE;

            UInt16 h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            m_lastMoveSpeed = -100;
            m_lastMeasureSpeed = -100;

            // Success needs the reset and, 200 ms later, the rewind; a failed rewind is not passed
            // to ExamineFocasReturn.
            rv = FocasCommon.CncReset();
            if (rv == EW_OK)
            {
                Thread.Sleep(200);
                if (FocasCommon.CncRewindF() == EW_OK)
                {
                    success = true;
                }

                Bugout.WriteFile(DebugLevels.Debug2, "Cnc is reset.");
            }
            else
            {
                ExamineFocasReturn(h, false, rv, "cnc_reset");
            }

            return success;
        }

        /// <summary>
        /// Item i of a PMC range reply, whose data area holds the items of data_type packed back to
        /// back (1, 2 or 4 bytes each) under the reply's 32-bit view ldata. For example, byte items 0
        /// to 3 all lie in ldata[0], lowest byte first. Bytes read unsigned, words and longs signed.
        /// </summary>
        protected int PmcRangeItem(int[] ldata, short data_type, int i)
        {
            int size = (int)PmcDataTypeSize[data_type];
            // For word items (size 2), item 3 starts at byte 6, so it is ldata[1] shifted right by
            // 16; the cast to short then keeps its sign.
            int item = ldata[i * size / 4] >> (8 * (i * size % 4));
            return size == 1 ? (byte)item : size == 2 ? (short)item : item;
        }

        protected bool DecodePMC(string stg, ref Int16 id, ref Int16 addr, ref Int16 bitnum, ref bool bhilo)
        {
            // Parses strings like "X0012.3H": the first letter picks the area id (G 0, F 1, Y 2, X
            // 3), then come the address, a '.', a bit digit 0..7 and an H or L polarity, here
            // giving id 3, addr 12, bitnum 3, bhilo true. Letters are case-insensitive, and spaces
            // after the area letter and after the bit digit are trimmed.
            bool bres = false;

            string _stg = stg.ToUpper();

            if (_stg.Length > 0)
            {
                switch (_stg[0])
                {
                    case 'G':
                        id = 0;
                        bres = true;
                        break;
                    case 'F':
                        id = 1;
                        bres = true;
                        break;
                    case 'Y':
                        id = 2;
                        bres = true;
                        break;
                    case 'X':
                        id = 3;
                        bres = true;
                        break;
                    default:
                        break;
                }
                if (bres)
                {
                    _stg = _stg.Remove(0, 1).TrimStart();

                    string[] s1 = new string[2];
                    s1 = _stg.Split('.');

                    addr = NCConvert.StringToShort(s1[0], ref bres);

                    if (!bres)
                        return false;

                    string bit = s1[1];
                    if ('0' <= bit[0] && bit[0] < '8')
                    {
                        bitnum = NCConvert.StringToShort(bit[0].ToString(), ref bres);

                        if (!bres)
                            return false;

                        bit = bit.Remove(0, 1).TrimStart();
                        if (bit[0] == 'H')
                        {
                            bhilo = true;
                            bres = true;
                        }
                        else if (bit[0] == 'L')
                        {
                            bhilo = false;
                            bres = true;
                        }
                    }
                }
            }

            return bres;
        }


        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            bool res = false;
            Int16 id = 0;
            Int16 addr = 0;
            Int16 bitnum = 0;
            bool bhilo = false;
            bool bval = true;

            // Needs at least 7 characters; the PMC read runs under the shared gMutex, released in
            // finally. With an H suffix a set bit means not seated; L inverts that, so a set bit
            // means seated. seated changes only when the read succeeds.
            string pStr = ProbeBitString;
            if (pStr != null && pStr.Length >= 7)
            {
                CtrlrInterface.Interfaces.BaseMachine.gMutex.WaitOne();
                try
                {
                if (DecodePMC(ProbeBitString, ref id, ref addr, ref bitnum, ref bhilo))
                {
                    int[] data = new int[5];
                    res = ReadPMC(id, 0, addr, 1, ref data);

                    if (res)
                    {
                        if (((data[0] >> bitnum) & 1) == 1) 
                        {
                            bval = false;
                        }
                        else 
                        {
                            bval = true;
                        }

                        if (!bhilo)
                        {
                            bval = !bval;
                        }

                        seated = bval;
                    }
                }
                }
                finally
                {
                    CtrlrInterface.Interfaces.BaseMachine.gMutex.ReleaseMutex();
                }
            }

            return res;
        }


        public override bool ReadPosition(ref MachineAxes axes)
        {
            bool success = false;

            // Reads each mapped axis from macro 5020 plus its map entry, stopping at the first
            // failure so later axes stay 0; with X unmapped success stays false and no axis is
            // read. X, Y, Z and U, V, W are converted to millimetres, A, B, C are not, and axes is
            // replaced even on failure.
            int baseaddress = 5020;
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            double a = 0.0;
            double b = 0.0;
            double c = 0.0;
            double u = 0.0;
            double v = 0.0;
            double w = 0.0;

            if (m_axesMap[(int)(MachineAxesEnum.X)] != 0)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.X)]), ref x);
            }
            if (m_axesMap[(int)(MachineAxesEnum.Y)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.Y)]), ref y);
            }
            if (m_axesMap[(int)(MachineAxesEnum.Z)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.Z)]), ref z);
            }
            if (m_axesMap[(int)(MachineAxesEnum.A)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.A)]), ref a);
            }
            if (m_axesMap[(int)(MachineAxesEnum.B)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.B)]), ref b);
            }
            if (m_axesMap[(int)(MachineAxesEnum.C)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.C)]), ref c);
            }
            if (m_axesMap[(int)(MachineAxesEnum.U)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.U)]), ref u);
                UnitsToMM(ref u);
            }
            if (m_axesMap[(int)(MachineAxesEnum.V)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.V)]), ref v);
                UnitsToMM(ref v);
            }
            if (m_axesMap[(int)(MachineAxesEnum.W)] != 0 && success)
            {
                success = ReadMacroVariableDbl((Int16)(baseaddress + m_axesMap[(int)(MachineAxesEnum.W)]), ref w);
                UnitsToMM(ref w);
            }

            UnitsToMM(ref x);
            UnitsToMM(ref y);
            UnitsToMM(ref z);
            axes = new MachineAxes(x, y, z, a, b, c, u, v, w);

            return success;
        }


        public override bool ReadRemainDistance(ref MachineAxes axes)
        {
            axes = new MachineAxes(-222.0, 3.14159, -69);
            return true;
        }


        public override void DoDRO()
        {
            // The handle is allocated on the DRO thread itself before the loop, so calls made
            // during DROLoop on this thread reuse it; afterwards only this thread's handle is
            // freed.
            UInt16 h;
            if (!GetCtrlrLibHandle(out h))
            {
                Console.WriteLine("Failed to get DRO Thread Fanuc Lib Handle \n");
                return;
            }

            DROLoop();

            ReleaseCtrlrLibHandleForCurrentThread();
        }

        protected bool CheckDoneButton(ref bool pbDone)
        {
            bool bres = false;
            Int16 id = 0;
            Int16 addr = 0;
            Int16 bitnum = 0;
            bool bhilo = false;
            bool bval = false;
            // Same decoding and locking as CheckProbeSeated with the opposite polarity: with H a
            // set bit means done, with L a clear bit means done. pbDone changes only when the read
            // succeeds.
            string _p = DONEBUTTON;

            if (_p.Length >= 7)
            {
                CtrlrInterface.Interfaces.BaseMachine.gMutex.WaitOne();
                try
                {
                if (DecodePMC(_p, ref id, ref addr, ref bitnum, ref bhilo))
                {
                    int[] data = new int[5];

                    bres = ReadPMC(id, 0, addr, 1, ref data);

                    if (bres)
                    {
                        if (((data[0] >> bitnum) & 1) != 0)
                        {
                            bval = true;
                        }
                        else
                        {
                            bval = false;
                        }

                        if (!bhilo)
                        {
                            bval = !bval;
                        }

                        pbDone = bval;
                    }
                }
                }
                finally
                {
                    CtrlrInterface.Interfaces.BaseMachine.gMutex.ReleaseMutex();
                }
            }

            return bres;
        }

        protected bool put_ProbeBitString(string pbitstr)
        {
            m_ProbeBitString = pbitstr;
            Bugout.WriteFile(DebugLevels.Debug2, "put_ProbeBitString string=" + m_ProbeBitString);
            return true;
        }


        internal virtual bool CncRewind()
        {
            // Refused while disconnected or in slave mode; a failed rewind goes to
            // ExamineFocasReturn, which may free the handle.
            if (!m_bConnected || m_slaveMode)
            {
                return false;
            }
            bool success = false;

            UInt16 h;
            GetCtrlrLibHandle(out h);

            if (h > 0)
            {
                Int16 rv = FocasCommon.CncRewindF();
                if (rv == EW_OK)
                {
                    success = true;
                }
                else
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rewind");
                }
            }

            return success;
        }

        protected IFocasCommonFunctions FocasCommon
        {
            get
            {
                // Controller calls go through this object viewed as IFocasCommonFunctions; the as
                // cast yields null when a subclass does not implement it, and any FocasCommon call
                // would then throw NullReferenceException.
                return this as IFocasCommonFunctions;
            }
        }

        public override bool GetMachineSerialNumber(out string serialnumber)
        {
          serialnumber = "SimTest123456";
          return true;
        }

        public override bool GetMachineState(ref MachineState state)
        {
            bool bres = false;

            try
            {
                UInt16 h;

                GetCtrlrLibHandle(out h);
                if (h > 0)
                {
                    FocasODBST sts;

                    // aut codes 0 and 2 both map to MDI, 1 to Automatic, 3 Jog, 4 Handle, 5 Tape;
                    // run codes 0..4 map to NoStart, Stop, Hold, AutoRun and MSTR. Unlisted codes
                    // leave that field as it was, and DetermineMachineState derives the overall
                    // state afterwards.
                    Int16 rv = FocasCommon.CncStatinfo(out sts);
                    if (rv == EW_OK)
                    {
                        bres = true;
                    }
                    else
                    {
                        ExamineFocasReturn(h, false, rv, "cnc_statinfo");
                        return false;
                    }

                    // The mode and run fields are mapped only when cnc_statinfo succeeded.
                    switch (sts.aut)
                    {
                        case 0: 
                            state.operationMode = eMachineOperationMode.MDI;
                            break;
                        case 1: 
                            state.operationMode = eMachineOperationMode.Automatic;
                            break;
                        case 2: 
                            state.operationMode = eMachineOperationMode.MDI;
                            break;
                        case 3: 
                            state.operationMode = eMachineOperationMode.Jog;
                            break;
                        case 4: 
                            state.operationMode = eMachineOperationMode.Handle;
                            break;
                        case 5: 
                            state.operationMode = eMachineOperationMode.Tape;
                            break;
                    }

                    switch (sts.run)
                    {
                        case 0: 
                            state.runningStatus = eRunningStatus.NoStart;
                            break;
                        case 1: 
                            state.runningStatus = eRunningStatus.Stop;
                            break;
                        case 2: 
                            state.runningStatus = eRunningStatus.Hold;
                            break;
                        case 3: 
                            state.runningStatus = eRunningStatus.AutoRun;
                            break;
                        case 4:
                            state.runningStatus = eRunningStatus.MSTR;
                            break;
                    }
                    state.DetermineMachineState();
                }

                // Without a handle the call returns false and state is untouched.
                bres = (h > 0);
            }
            catch (Exception exception)
            {
                Bugout.CreateException(exception);
                bres = false;
            }

            return bres;
        }

        public override bool GetCNCProgramStatus(ref CNCProgram programObj)
        {
            bool bres = false;
            try
            {
                UInt16 h;
                GetCtrlrLibHandle(out h);

                int val = 0;
                int val2 = 0;

                // The running and main program numbers are read separately; a failed read leaves
                // that field unchanged and is only logged, and the method still returns true
                // unless an exception occurs.
                Int16 rv = FocasCommon.CncRdRunningprgnum(out val);
                if (rv == EW_OK)
                {
                    programObj.RunningProgram = val.ToString();
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "<CncRdRunningprgnum> --- Failed");
                    ExamineFocasReturn(h, false, rv, "cnc_rdprgnum");
                }

                rv = FocasCommon.CncRdprgnum(ref val2);
                if (rv == EW_OK)
                {
                    programObj.MainProgram = val2.ToString();
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "<CncRdMainprgnum> --- Failed");
                    ExamineFocasReturn(h, false, rv, "cnc_rdprgnum");
                }

                bres = true;
            }
            catch (Exception exception)
            {
                Bugout.CreateException(exception);
                bres = false;
            }
            return bres;
        }

        public override bool GetWorkOffsetStatus(ref CNCWorkoffset workoffset)
        {
            bool bres = false;
            try
            {
                string buf = String.Empty;

                bres = GetActiveWorkOffset(ref buf);
                if (bres)
                {
                    workoffset.CurrentWorkoffset = buf;
                }
            }
            catch (Exception exception)
            {
                Bugout.CreateException(exception);
                bres = false;
            }
            return bres;
        }

        public override bool GetCurrentToolStatus(ref Utilities.MachineObject.CNCToolInfo ti)
        {
            bool bres = false;
            try
            {
                int val = 0;

                bres = GetCurrentTool(ref val);
                if (bres)
                {
                    ti.PocketNo = val.ToString();
                }
            }
            catch (Exception exception)
            {
                Bugout.CreateException(exception);
                bres = false;
            }
            return bres;
        }

        public virtual bool GetMemoryOffsetTypeWhenMillingAndTurningBothOn(ref MemoryType memoryType)
        {
            // Hook for controls that report offset type code 10 in GetMachineSettings; here it
            // sets A and returns false, a result GetMachineSettings does not check.
            memoryType = MemoryType.A;
            return false;
        }

        public string TrimComment(string cmdLine)
        {
            // Cuts a trailing parenthesised comment: "1234(MAIN)" gives "1234"; text not ending in
            // ')' comes back as is.
            if (cmdLine.EndsWith(")"))
            {
                int index = cmdLine.IndexOf('(');
                return cmdLine.Substring(0, index);
            }
            return cmdLine;
        }

        public bool ReadPrgNum(ref int mainProgramNum)
        {
            bool bres = false;

            Int16 rv = FocasCommon.CncRdprgnum(ref mainProgramNum);
            if (rv != EW_OK)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<CncRdRunningprgnum> --- Failed");
            }

            return bres;
        }

        public bool isMonitorPrg(int mainProgramNum)
        {
            // With m_monitorMacro 0 this is always false, even for program 0.
            return m_monitorMacro != 0 && mainProgramNum == m_monitorMacro;
        }

        public void SelectMonitorMacro()
        {
            // Selects the monitor program by search; the library code is not checked.
            if (m_monitorMacro != 0)
            {
                FocasCommon.CncSearch((short)m_monitorMacro);
            }
        }

        private string dummyProg()
        {
            // Text of the placeholder: a program numbered DummyProg with a single comment line,
            // between % markers.
            return string.Format("%O{0}\n(NCGage Temp Program)\n%", DummyProg);
        }

        public override R UploadMacroProgram(string filepath, string filename, string controlPath, bool overwrite)
        {
            int mainProgramNum = 0;

            // Logged without a message box: this runs on the monitor's watcher thread, where a modal box blocks the upload.
            Bugout.WriteFile(DebugLevels.Debug2, "<UploadMacroProgram> --- Start", false);

            // The selected main program is read first; a failure is only logged, and if
            // mainProgramNum is left at 0 the placeholder path below is taken.
            Int16 rv = FocasCommon.CncRdprgnum(ref mainProgramNum);
            Bugout.WriteFile(DebugLevels.Debug2, string.Format("<CncRdRunningprgnum> --- MainProgramNum {0}", mainProgramNum), false);

            if (rv != EW_OK)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<CncRdRunningprgnum> --- Failed", true);
            }

            string path = System.IO.Path.Combine(filepath, filename);

            // Program numbers come from trimmed lines starting with "O"; "O1234 (MAIN)" gives
            // 1234. A line that doesn't convert ends the scan, keeping the numbers found before
            // it.
            List<string> list = System.IO.File.ReadAllLines(path).Select(c => c.Trim()).ToList();
            List<int> programNumbers = new List<int>();

            try
            {
                foreach (string item in list)
                {
                    if (item.StartsWith("O"))
                    {
                        int value = Convert.ToInt32(TrimComment(item.Substring(1)));
                        programNumbers.Add(value);
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
                Bugout.WriteFile(DebugLevels.Debug2, ex.Message, true);
            }

            if (programNumbers.Count == 0)
            {
                return R.Fail("ERROR:UploadMacroProgram. There are no program in " + path);
            }

            // A non-empty controlPath selects the ...2 download calls.
            bool isUseDownLoad2 = !string.IsNullOrEmpty(controlPath);

            R rese = R.Success();

            // When the selected main program is among those being replaced, or none is selected, a
            // placeholder is loaded first so that it, not a program under replacement, is selected
            // during deletion. E.g. main 1000 with file O1000, O1001: delete any old 7999, upload
            // it, delete 1000 and 1001 reselecting 7999, upload the file, then delete 7999
            // reselecting 1000.
            if (programNumbers.Any(c => c == mainProgramNum) || mainProgramNum == 0)
            {
                // With no main program the file's first program is the one reselected at the end.
                mainProgramNum = mainProgramNum > 0 ? mainProgramNum : programNumbers[0];
                rese = CheckAndDeleteProgNum(DummyProg, mainProgramNum);
                Bugout.WriteFile(DebugLevels.Debug2, string.Format("UploadMacroProgram Delete Dummy {0} {1}", rese.IsSuccess, rese.ErrorMessage), false);

                rese = UploadMacroProgram(dummyProg(), controlPath, isUseDownLoad2);
                Bugout.WriteFile(DebugLevels.Debug2, string.Format("UploadMacroProgram Dummy {0} {1}", rese.IsSuccess, rese.ErrorMessage), false);

                programNumbers.ForEach(p =>
                {
                    rese = CheckAndDeleteProgNum(p, DummyProg);
                    Bugout.WriteFile(DebugLevels.Debug2, string.Format("CheckAndDeleteProgNum MainProgram {0} {1}", rese.IsSuccess, rese.ErrorMessage), false);
                });

                rese = UploadMacroProgram(System.IO.File.ReadAllText(path), controlPath, isUseDownLoad2);
                Bugout.WriteFile(DebugLevels.Debug2, string.Format("UploadMacroProgram MainProgram {0} {1}", rese.IsSuccess, rese.ErrorMessage), false);

                rese = CheckAndDeleteProgNum(DummyProg, mainProgramNum);
                Bugout.WriteFile(DebugLevels.Debug2, string.Format("CheckAndDeleteProgNum Dummy {0} {1}", rese.IsSuccess, rese.ErrorMessage), false);
            }
            else
            {
                // Otherwise each program is deleted with the current main program reselected after
                // each search, then the file is uploaded.
                programNumbers.ForEach(p =>
                {
                    rese = CheckAndDeleteProgNum(p, mainProgramNum);
                    Bugout.WriteFile(DebugLevels.Debug2, string.Format("CheckAndDeleteProgNum MainProgram {0} {1}", rese.IsSuccess, rese.ErrorMessage), true);
                });

                rese = UploadMacroProgram(System.IO.File.ReadAllText(path), controlPath, isUseDownLoad2);
                Bugout.WriteFile(DebugLevels.Debug2, string.Format("UploadMacroProgram MainProgram {0} {1}", rese.IsSuccess, rese.ErrorMessage), true);
            }

            // Only the last step's result is returned; the results of earlier steps are logged.
            return rese;
        }

        private R UploadMacroProgram(string lines, string controlPath, bool isUseDownLoad2)
        {
            Int16 pStatus = 0;

            // Runs one download session: start, write the whole text in a single WriteDownloadLine
            // call, then EndDownload in finally on every path after a successful start. A failed
            // EndDownload is only logged and doesn't change the returned result.
            if (StartDownload(ref pStatus, isUseDownLoad2, controlPath))
            {
                if (pStatus != 0)
                {
                    return R.Fail(string.Format("ERROR:StartDownload rv={0}", pStatus));
                }
                try
                {
                    int num = 0;
                    if (!WriteDownloadLine(lines, ref num, ref pStatus, isUseDownLoad2))
                    {
                        Bugout.WriteFile(DebugLevels.Debug2, "UploadMacroProgram Break", true);
                        return R.Fail(string.Format("ERROR:WriteDownloadLine rv={0}", pStatus));
                    }
                }
                catch (Exception ex2)
                {
                    Bugout.CreateException(ex2);
                    Bugout.WriteException(ex2);
                    Bugout.WriteFile(DebugLevels.Debug2, "File Download failure " + ex2.ToString(), true);
                    return R.Fail("ERROR:UploadMacroProgram " + ex2.Message);
                }
                finally
                {
                    if (!EndDownload(ref pStatus, isUseDownLoad2))
                    {
                        Bugout.WriteFile(DebugLevels.Debug2, string.Format("ERROR:EndDownload rv={0}", pStatus), true);
                    }
                }
            }
            else
            {
                return R.Fail(string.Format("ERROR:StartDownload rv={0}", pStatus));
            }

            return R.Success();
        }

        protected bool ReadMacroVariable(Int16 macNumber, ref int val)
        {
            double val2 = 0.0;
            bool result = ReadMacroVariableDbl(macNumber, ref val2);
            // Rounds half away from zero: 2.5 gives 3, -2.5 gives -3, 2.4 gives 2.
            val = (int)(val2 + ((val2 < 0.0) ? (-0.5) : 0.5));
            return result;
        }

        #region private class
        /// <summary>
        /// Mode and run codes compared against the cnc_statinfo aut and run fields in the monitor
        /// checks; they are instance fields, so the values in StatInfo_Param can be changed per
        /// object.
        /// </summary>
        public class NC_API_StatInfo//Local implementation
        {
            public int Param_Aut_Memory = 1;
            public int Param_Aut_MDI = 0;
            public int Param_run_Reset = 0;
            public int Param_run_Stop = 1;
            public int Param_run_Hold = 2;
            public int Param_run_Start = 3;
        };
        #endregion
        protected NC_API_StatInfo StatInfo_Param = new NC_API_StatInfo();
    }
}
