/*
 * Adapts the FOCAS Ethernet library calls in FocasAPI.Fwlib32_16_18_e.Focas1 to the hooks and
 * interfaces of FocasInterface for one controller series. Each method takes a library handle from
 * currentHandle or GetCtrlrLibHandle, makes the call, logs any result other than EW_OK through
 * Bugout and usually returns the raw FOCAS code. Many calls retry up to ten times, 100 ms apart,
 * and hand the final code to ExamineFocasReturn. Numeric values are scaled between controller
 * integers and doubles with the inherited decimal-figure arrays m_Dec_Fig_In and m_Dec_Fig_In_T.
 * Per-axis arrays go through m_axesMap and m_sysInfoMaxAxis. Program download is a start call,
 * repeated data calls, then an end call.
 */
using System;
 
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Focas
{
    public class Focas16 : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions
    {
        public Focas16() : base() { }
        /// <summary>
        /// Both constructors only forward to the base; needDRO is passed through unchanged.
        /// </summary>
        public Focas16(bool needDRO) : base(needDRO) { }
        /// <summary>
        /// The finalizer calls Disconnect when the object is collected, so a connection still open
        /// at that point is closed on the finalizer thread.
        /// </summary>
        ~Focas16() { Disconnect(); }

        /// <summary>
        /// Fills StatInfo_Param with the automatic-mode and run-state codes for this series;
        /// Param_run_Reset is set to -1 rather than to a run code like the others.
        /// </summary>
        protected override void define_NC_API_StatInfo()
        {
            StatInfo_Param = new NC_API_StatInfo();
            StatInfo_Param.Param_Aut_MDI = 0;
            StatInfo_Param.Param_Aut_Memory = 1;
            StatInfo_Param.Param_run_Reset = -1;
            StatInfo_Param.Param_run_Stop = 4;
            StatInfo_Param.Param_run_Hold = 3;
            StatInfo_Param.Param_run_Start = 2;
        }

        #region Macro Variable support

        /// <summary>
        /// Reads one macro variable as a double. Returns false with val untouched if no handle is
        /// available or the read fails. Otherwise val comes from FanucToDouble applied to the
        /// mantissa mcr_val and the decimal count dec_val.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool rv = false;
            short focasReturn = -1;
            ushort focasHandle;

            // To get the macro variable values, first get a handle to the CNC
            GetCtrlrLibHandle(out focasHandle);
            // A handle of 0 is taken to mean no connection, so nothing is sent to the controller.
            if (focasHandle == 0) return false;

            // Both value fields are zeroed so the structure holds no stale numbers if the library
            // does not fill it.
            FocasAPI.Fwlib32_16_18_e.ODBM cncMacro = new FocasAPI.Fwlib32_16_18_e.ODBM();
            cncMacro.dec_val = 0;
            cncMacro.mcr_val = 0;

            // The maximum length of ODBM is 10bytes, two of those are for the ODBM header definition and decimal point locus
            short length = 10;

            // Unlike the busy-retry loops further down, this loop repeats only while the call
            // returns -1. That gives up to ten attempts, roughly one second in the worst case.
            for (int counter = 0; counter < 10; counter++)
            {
                focasReturn = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdmacro(focasHandle, macNumber, length, cncMacro);
                if (focasReturn != -1)
                {
                    // Any code other than -1 ends the loop, whether it is success or another
                    // error, and is passed once to ExamineFocasReturn. If all ten attempts return
                    // -1, ExamineFocasReturn is never called and -1 reaches the log line below.
                    ExamineFocasReturn(focasHandle, false, focasReturn, "cnc_rdmacro"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            // The conversion runs only on EW_OK, so on any failure the method returns false and
            // the caller's val keeps its old value.
            if (focasReturn == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                rv = FanucToDouble(cncMacro.mcr_val, cncMacro.dec_val, ref val);
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdmacro> is failed. Error Code: " + focasReturn.ToString(), false);

            return rv;
        }

        /// <summary>
        /// Converts the double to a Fanuc mantissa and decimal count before touching the
        /// controller, so a value DoubleToFanuc rejects returns false without any call. The result
        /// is true only when both the conversion and the final cnc_wrmacro code are EW_OK.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            long realIntVal = 0;
            short realDecPoint = 0;
            bool rv = DoubleToFanuc(dval, ref realIntVal, ref realDecPoint);
            if (!rv) return false;

            short length = 10;
            short focasReturn = -1;
            ushort focasHandle;

            // To write the macro variable value, first get a handle to the CNC
            GetCtrlrLibHandle(out focasHandle);
            if (focasHandle == 0) return false;

            // Same retry rule as the read: only -1 is retried, and any other code ends the loop
            // after ExamineFocasReturn.
            for (int counter = 0; counter < 10; counter++)
            {
                focasReturn = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_wrmacro(focasHandle, macNumber, length, (int)realIntVal, realDecPoint);
                if (focasReturn != -1)
                {
                    ExamineFocasReturn(focasHandle, false, focasReturn, "cnc_wrmacro"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_wrmacro> is failed. Error Code: " + focasReturn.ToString(), false);

            // This trace line is written for every attempt that got a handle, success or not. Its
            // rv field shows the raw FOCAS code, not the boolean result.
            Bugout.WriteFile(DebugLevels.Debug, string.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, focasReturn), false);
            return rv && focasReturn == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK;
        }

        #endregion



        #region PMC support
        /// <summary>
        /// Reads count consecutive PMC items of one data type into data, one item per entry. data
        /// must already hold at least count elements. Returns false with data untouched when no
        /// handle is available or pmc_rdpmcrng fails.
        /// </summary>
        public override bool ReadPMC(short adr_type, short data_type, short start_no, Int64 count, ref int[] data)
        {
            currentHandle();
            bool bRv = false;
            // The end byte address is inclusive. For example, start_no 100 with count 4 of 2-byte
            // items reads addresses 100 to 107.
            ushort tEnd = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // The buffer length is 8 plus the data bytes; with 2-byte items and count 4 it is 8 +
            // 8 = 16.
            ushort length = (ushort)(8 + (PmcDataTypeSize[data_type] * count));
            FocasAPI.Fwlib32_16_18_e.IODBPMC2 tIodbpmc = new FocasAPI.Fwlib32_16_18_e.IODBPMC2();
            ushort tCtrlrLibHandle;
            GetCtrlrLibHandle(out tCtrlrLibHandle);
            if (tCtrlrLibHandle == 0) return false;

            ushort tStart = (ushort)start_no;
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.pmc_rdpmcrng(tCtrlrLibHandle, adr_type, data_type, tStart, tEnd, length, tIodbpmc);
            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                // PmcRangeItem picks item Count out of the returned ldata buffer according to
                // data_type.
                for (int Count = 0; Count < count; Count++)
                    data[Count] = PmcRangeItem(tIodbpmc.ldata, data_type, Count);
                bRv = true;
            }
            else
                Bugout.WriteFile(DebugLevels.Debug, "<pmc_rdpmcrng> is failed. Error Code: " + rv.ToString(), false);
            return bRv;
        }
        #endregion


        #region Private (CTRLRLIBFOCAS)
        /// <summary>
        /// Maps the base class's two download sequences onto library calls. The first uses the 3
        /// variant with a start argument of 0. The second uses the 4 variant and passes the target
        /// path. Within a sequence, callers must call start, then the data call as often as needed,
        /// then end.
        /// </summary>
        internal override short CncStartDownload()
        {
            return this.CncDwnstart3(0);
        }
        internal override short CncDownload(ref int n, char[] lf)
        {
            return this.CncDownload3(ref n, lf);
        }
        internal override short CncEndDownload()
        {
            return this.CncDwnend3();
        }
        internal override short CncStartDownload2(string path)
        {
            return this.CncDwnstart4(0, path);
        }
        internal override short CncDownload2(ref int n, char[] lf)
        {
            return this.CncDownload4(ref n, lf);
        }
        internal override short CncEndDownload2()
        {
            return this.CncDwnend4();
        }
        #endregion


        #region Private (CTRLRLIBFOCAS)
        /// <summary>
        /// Opens the Ethernet connection from the stored m_ipaddr and m_iport. The port is cast to
        /// ushort, and the FOCAS code and handle from CncAllclibhndl3 are returned unchanged.
        /// </summary>
        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            short returnCode;
            returnCode = this.CncAllclibhndl3(m_ipaddr, (ushort)m_iport, out handle);
            return returnCode;
        }


        public short CncAllclibhndl3(string ipaddr, ushort port, out ushort handle)
        {
            // The third argument, 3, is the timeout value handed to cnc_allclibhndl3.
            short result = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_allclibhndl3(ipaddr, port, 3, out handle);
            // Codes -16, -8 and -15 get their own log text, any other non-zero code is logged with
            // its number, and 0 logs nothing. The result is returned as it came from the library
            // in every case.
            switch (result)
            {
                case -16:
                    Bugout.WriteFile(DebugLevels.Debug, "<cnc_allclibhndl3>: Socket communication error, Check the power supply of CNC, Ethernet I/F board, Ethernet connection cable.", false);
                    break;
                case -8:
                    Bugout.WriteFile(DebugLevels.Debug, "<cnc_allclibhndl3>: Allocation of handle number is failed.", false);
                    break;
                case -15:
                    Bugout.WriteFile(DebugLevels.Debug, "<cnc_allclibhndl3>: There is no DLL file for each CNC series. ", false);
                    break;
                default:
                    if (result != 0)
                        Bugout.WriteFile(DebugLevels.Debug, "<cnc_allclibhndl3> is failed. Error Code: " + result.ToString(), false);
                    break;
            }
            return result;
        }

        public short CncFreelibhndl(ushort handle)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_freelibhndl(handle);
            // A -8 result is logged as an already-freed handle but still returned to the caller as
            // -8, not treated as success.
            switch (rv)
            {
                case -8:
                    Bugout.WriteFile(DebugLevels.Debug, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.", false);
                    break;
                case FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK:
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.Debug, "<cnc_freelibhndl> is failed. Error Code: " + rv.ToString(), false);
                    break;
            }

            return rv;
        }
        /// <summary>
        /// Reads the controller's system information into strings and numbers. Every out parameter
        /// is assigned on all paths. On failure the three strings are each a single space and both
        /// numbers are 0.
        /// </summary>
        public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
        {
            ushort handle = currentHandle();
            short rv = 0;
            FocasAPI.Fwlib32_16_18_e.ODBSYS sys = new FocasAPI.Fwlib32_16_18_e.ODBSYS();
            // Only EW_BUSY is retried here. Every non-OK attempt is logged inside the loop, so a
            // busy controller can produce up to ten log lines plus one more after the loop.
            for (int Counter = 0; Counter < 10; Counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_sysinfo(handle, sys);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                    Bugout.WriteFile(DebugLevels.Debug, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString(), false);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdtofs"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                // Each string takes every char of the fixed-size arrays in ODBSYS, as new
                // string(char[]) copies the whole array.
                cncType = new string(sys.cnc_type);
                mtType = new string(sys.mt_type);
                axes = new string(sys.axes);
                maxAxis = sys.max_axis;
                addInfo = sys.addinfo;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString(), false);
                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return rv;
        }
        /// <summary>
        /// CncReset and CncRewindF make a single call with no retry, log a non-EW_OK code and
        /// return it.
        /// </summary>
        public short CncReset()
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_reset(currentHandle());
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_reset> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncRewindF()
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rewind(currentHandle());
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rewind> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// decFigIn and decFigOut are passed straight to the library, so the caller must supply
        /// arrays large enough for it to fill.
        /// </summary>
        public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_getfigure> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// g_data is 0 unless cnc_modal returns EW_OK.
        /// </summary>
        public short CncModal(short type, short block, out byte g_data)
        {
            ushort handle = currentHandle();
            g_data = 0;
            FocasAPI.Fwlib32_16_18_e.ODBMDL_1 mdl = new FocasAPI.Fwlib32_16_18_e.ODBMDL_1();
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_modal(handle, type, block, mdl);
            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                g_data = mdl.g_data;
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_modal> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// a is passed by reference to cnc_rdaxisname. On EW_OK all eight entries of axes are
        /// written whatever a holds, so axes must have at least eight elements. Each entry is the
        /// axis name byte cast to a char.
        /// </summary>
        public short CncRdaxisname(ref short a, ref string[] axes)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_16_18_e.ODBAXISNAME axisName = new FocasAPI.Fwlib32_16_18_e.ODBAXISNAME();
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdaxisname(handle, ref a, axisName);
            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                axes[0] = ((char)axisName.data1.name).ToString();
                axes[1] = ((char)axisName.data2.name).ToString();
                axes[2] = ((char)axisName.data3.name).ToString();
                axes[3] = ((char)axisName.data4.name).ToString();
                axes[4] = ((char)axisName.data5.name).ToString();
                axes[5] = ((char)axisName.data6.name).ToString();
                axes[6] = ((char)axisName.data7.name).ToString();
                axes[7] = ((char)axisName.data8.name).ToString();
            }
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdaxisname> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// Reads both program numbers in one call: mdata becomes the main program number and data
        /// the running one. Both stay 0 on failure.
        /// </summary>
        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
        {
            mainprgNum = 0;
            runningprgNum = 0;
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_16_18_e.ODBPRO pro = new FocasAPI.Fwlib32_16_18_e.ODBPRO();
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdprgnum(handle, pro);
            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                mainprgNum = pro.mdata;
                runningprgNum = pro.data;
            }
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdprgnum> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// CncRdprgnum and CncRdRunningprgnum each keep one of the two numbers from
        /// CncReadProgramNum and discard the other.
        /// </summary>
        public short CncRdprgnum(ref int progNum)
        {
            int dummy;
            return this.CncReadProgramNum(out progNum, out dummy);
        }
        public short CncRdRunningprgnum(out int progNum)
        {
            int dummy;
            return this.CncReadProgramNum(out dummy, out progNum);
        }
        /// <summary>
        /// state is always a new FocasODBST; its fields are copied from ODBST only on EW_OK and
        /// otherwise keep their defaults.
        /// </summary>
        public short CncStatinfo(out FocasODBST state)
        {
            ushort handle = currentHandle();
            state = new FocasODBST();
            FocasAPI.Fwlib32_16_18_e.ODBST st = new FocasAPI.Fwlib32_16_18_e.ODBST();
            short result;
            if ((result = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_statinfo(handle, st)) == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                state.aut = st.aut;
                state.run = st.run;
                state.alarm = st.alarm;
                state.edit = st.edit;
                state.emergency = st.emergency;
                state.motion = st.motion;
                state.mstb = st.mstb;
                state.tmmode = st.tmmode;
            }
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_statinfo> is failed. Error Code: " + result.ToString(), false);
            return result;
        }
        /// <summary>
        /// Reads one tool offset and scales it by the first entry of m_Dec_Fig_In_T. For example,
        /// data 12345 with 3 decimal figures gives 12.345. dim stays 0.0 on failure, and the call
        /// is retried while busy.
        /// </summary>
        public short CncRdtofs(short toolNum, short b, short c, out double dim)
        {
            ushort handle = currentHandle();
            dim = 0.0;
            FocasAPI.Fwlib32_16_18_e.ODBTOFS tOfs = new FocasAPI.Fwlib32_16_18_e.ODBTOFS();

            short rv = 0;
            for (int Counter = 0; Counter < 10; Counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdtofs(handle, toolNum, b, c, tOfs);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdtofs"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                dim = (double)tOfs.data / Math.Pow(10.0, (double)m_Dec_Fig_In_T[0]);
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdtofs> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncWrtofs(short toolNum, short b, short c, double dim)
        {
            ushort handle = currentHandle();
            short rv = -1;
            int fanucValue = 0;
            // Tool numbers outside 1 to 200 return -1 without contacting the controller.
            if (toolNum < 1 || toolNum > 200) return rv;

            // ConvDouble2Fanuc produces the integer sent to cnc_wrtofs; no other scaling is done
            // in this method.
            ConvDouble2Fanuc(dim, ref fanucValue);

            for (int counter = 0; counter < 10; counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_wrtofs(handle, toolNum, b, c, fanucValue);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_wrtofs"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_wrtofs> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// Both outputs start at 0 and are overwritten only when cnc_rdtofsinfo returns EW_OK.
        /// </summary>
        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort handle = currentHandle();
            int useNo = 0;
            int ofsType = 0;
            use_no = (short)useNo;
            ofs_type = (short)ofsType;
            FocasAPI.Fwlib32_16_18_e.ODBTLINF tLinf = new FocasAPI.Fwlib32_16_18_e.ODBTLINF();
            short rv;
            if ((rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdtofsinfo(handle, tLinf)) == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                use_no = (short)tLinf.use_no;
                ofs_type = (short)tLinf.ofs_type;
            }
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdtofsinfo> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// values must hold at least 9 entries, and all nine are zeroed first. The offset is read
        /// for all axes in one call (axis -1) and retried while busy. Each local index i is then
        /// filled from controller slot m_axesMap[i] - 1.
        /// </summary>
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_16_18_e.IODBZOFS rZofs = new FocasAPI.Fwlib32_16_18_e.IODBZOFS();
            short length = 36;
            short rv = 0;
            int Counter = 0;
            for (Counter = 0; Counter < 9; Counter++)
                values[Counter] = 0.0;
            for (Counter = 0; Counter < 10; Counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdzofs(handle, offNum, -1 /*all the axes*/, length, rZofs);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdzofs"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdzofs> is failed. Error Code: " + rv.ToString(), false);
            // Counter reaches 10 only when all ten attempts returned EW_BUSY; in that case the
            // zeroed values are returned unchanged.
            if (Counter == 10)
                return rv;
            for (Counter = 0; Counter < 9; Counter++)
            {
                // m_axesMap holds 1-based controller axes; 0 or a number above m_sysInfoMaxAxis
                // leaves that entry at 0. For example, with m_axesMap[2] = 3, data[2] = -25000 and
                // m_Dec_Fig_In[2] = 4, values[2] becomes -2.5.
                if (m_axesMap[Counter] != 0 && m_axesMap[Counter] <= m_sysInfoMaxAxis)
                    values[Counter] = (double)rZofs.data[((int)m_axesMap[Counter] - 1)] / Math.Pow(10.0, (double)m_Dec_Fig_In[((int)m_axesMap[Counter] - 1)]);
            }
            return rv;
        }
        /// <summary>
        /// values must hold at least 9 entries. As in the read, index i is written to its
        /// controller slot through m_axesMap.
        /// </summary>
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_16_18_e.IODBZOFS wZofs = new FocasAPI.Fwlib32_16_18_e.IODBZOFS();
            short length = 36;
            short rv = -1;
            wZofs.datano = offNum;
            wZofs.type = 9;
            int Dount = 0;

            for (Dount = 0; Dount < 9; Dount++)
                if (m_axesMap[Dount] != 0 && m_axesMap[Dount] <= m_sysInfoMaxAxis)
                    wZofs.data[((int)m_axesMap[Dount] - 1)] = (int)Math.Round(values[Dount] * Math.Pow(10.0, (double)m_Dec_Fig_In[((int)m_axesMap[Dount] - 1)]), MidpointRounding.AwayFromZero);

            // Retried while busy; the last code, OK or not, goes to ExamineFocasReturn and is
            // returned.
            for (Dount = 0; Dount < 10; Dount++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_wrzofs(handle, length, wZofs);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_wrzofs"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_wrzofs> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// Reads one parameter per axis into value, using axis numbers 1 to value.Length. A null or
        /// empty array returns 5 without any call.
        /// </summary>
        public short CncRdParam(short addr, ref int[] value)
        {
            ushort handle = currentHandle();
            if (value == null || value.Length == 0) return 5;
            FocasAPI.Fwlib32_16_18_e.IODBPSD_2 rPsdP = new FocasAPI.Fwlib32_16_18_e.IODBPSD_2();
            short length = (short)(4 + 8);
            short rv = 0;
            for (int Counter = 0; Counter < 10; Counter++)
            {
                // The sweep stops at the first non-OK read. Entries already read keep their
                // values, and the rest keep what the caller put there.
                for (short Dount = 1; Dount <= value.Length; Dount++)
                {
                    rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdparam(handle, addr, Dount, length, rPsdP);
                    if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                        break;
                    value[Dount - 1] = rPsdP.rdata.prm_val;
                }
                // A busy failure repeats the whole sweep from axis 1, up to ten times. This
                // overload writes no log line on failure; the last code is returned.
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdparam"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            return rv;
        }
        /// <summary>
        /// Reads a whole-parameter value (axis -1) and scales it by the first entry of
        /// m_Dec_Fig_In. For example, ldata 1500 with 3 figures gives 1.5. value is 0.0 on failure.
        /// </summary>
        public short CncRdParam(short addr, ref double value)
        {
            ushort handle = currentHandle();
            value = 0.0;
            FocasAPI.Fwlib32_16_18_e.IODBPSD_1 rPsdD = new FocasAPI.Fwlib32_16_18_e.IODBPSD_1();
            short length = (short)(4 + 8);
            short rv = 0;
            for (int Counter = 0; Counter < 10; Counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdparam(handle, addr, -1, length, rPsdD);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdparam"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                value = (double)rPsdD.ldata / (double)Math.Pow(10.0, (double)m_Dec_Fig_In[0]);
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdparam> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// Same call as the double overload, but ldata is returned unscaled; value is 0 on failure.
        /// </summary>
        public short CncRdParam(short addr, ref int value)
        {
            ushort handle = currentHandle();
            value = 0;
            FocasAPI.Fwlib32_16_18_e.IODBPSD_1 rPsdD = new FocasAPI.Fwlib32_16_18_e.IODBPSD_1();
            short length = (short)(4 + 8);
            short rv = 0;
            for (int Counter = 0; Counter < 10; Counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdparam(handle, addr, -1, length, rPsdD);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdparam"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv == FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                value = rPsdD.ldata;
            else
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdparam> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// Writes a whole-parameter value (type -1) at datano addr. The integer comes from
        /// ConvDouble2Fanuc, and the write is retried while busy.
        /// </summary>
        public short CncWrParam(short addr, double value)
        {
            ushort handle = currentHandle();
            int wValue = 0;
            ConvDouble2Fanuc(value, ref wValue);
            FocasAPI.Fwlib32_16_18_e.IODBPSD_1 wPsdD = new FocasAPI.Fwlib32_16_18_e.IODBPSD_1();
            short length = (short)(4 + 8);
            wPsdD.ldata = wValue;
            wPsdD.datano = addr;
            wPsdD.type = -1;
            short rv = 0;
            for (int Counter = 0; Counter < 10; Counter++)
            {
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_wrparam(handle, length, wPsdD);
                if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_wrparam"); // -1 is a communication error. We want to retry
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_wrparam> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// One call with no retry; exWorkOffsetNumber is whatever the library writes, even on
        /// failure.
        /// </summary>
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_rdzofsinfo> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncAlarm(ref ushort bufData)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_16_18_e.ODBALM alm = new FocasAPI.Fwlib32_16_18_e.ODBALM();
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_alarm(handle, alm);
            // A -8 result means the handle is no longer valid. The handle is refreshed and the
            // call is repeated once. The retry uses the handle value read after the refresh.
            if (rv == -8)
            {
                RefreshHandle(handle);
                handle = currentHandle();
                rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_alarm(handle, alm);
            }
            // bufData is copied from alm.data even when both attempts failed, so callers should
            // check the return code before trusting it.
            bufData = alm.data;
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
            {
                // ExamineFocasReturn is called here with an empty function name, and with the
                // handle used for the last attempt.
                ExamineFocasReturn(handle, false, rv, "");
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_alarm> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_16_18_e.ODBERR pErr = new FocasAPI.Fwlib32_16_18_e.ODBERR();
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_getdtailerr(handle, pErr);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_getdtailerr> is failed. Error Code: " + rv.ToString(), false);
            // Both outputs are copied from ODBERR whether or not cnc_getdtailerr succeeded.
            err_dtno = pErr.err_dtno;
            err_no = pErr.err_no;
            return rv;
        }
        /// <summary>
        /// CncSearch and CncDelete make a single call on the current handle, with no retry, and
        /// return its code.
        /// </summary>
        public short CncSearch(short progNumber)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_search(currentHandle(), progNumber);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_search> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncDelete(short progNumber)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_delete(currentHandle(), progNumber);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_delete> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// n is passed through by reference, so whatever the library writes to it reaches the
        /// caller; the data calls of both sequences work this way.
        /// </summary>
        public short CncDownload3(ref int n, char[] lf)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_download3(currentHandle(), ref n, lf);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_download3> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// a is passed straight to cnc_dwnstart3; the first download sequence always passes 0.
        /// </summary>
        public short CncDwnstart3(short a)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_dwnstart3(currentHandle(), a);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_dwnstart3> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncDwnend3()
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_dwnend3(currentHandle());
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_dwnend3> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncDownload4(ref int n, char[] lf)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_download4(currentHandle(), ref n, lf);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_download4> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        /// <summary>
        /// uploadDir is passed straight to cnc_dwnstart4 as the target path, and a is passed
        /// through as given.
        /// </summary>
        public short CncDwnstart4(short a, string uploadDir)
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_dwnstart4(currentHandle(), a, uploadDir);
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_dwnstart4> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncDwnend4()
        {
            short rv = FocasAPI.Fwlib32_16_18_e.Focas1.cnc_dwnend4(currentHandle());
            if (rv != FocasAPI.Fwlib32_16_18_e.Focas1.EW_OK)
                Bugout.WriteFile(DebugLevels.Debug, "<cnc_dwnend4> is failed. Error Code: " + rv.ToString(), false);
            return rv;
        }
        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
        {
            currentDirectory = "One Directory";
            return 0;
        }
        #endregion
    }
}
