/*
 * Implements the controller interface over an HSSB link by wrapping Focas1 library calls: macro
 * variables, PMC ranges, parameters, tool and work offsets, status, alarms and program download.
 * Most methods get a handle from currentHandle() or GetCtrlrLibHandle, make the library call, log
 * any nonzero return through Bugout and hand the raw return code back. Many calls sit in a loop of
 * at most 10 attempts that sleeps 100 ms after each -1 return; any other value is passed to
 * ExamineFocasReturn and ends the loop. Controller values are integers with an implied decimal
 * count, and conversion to and from double relies on the inherited m_Dec_Fig_In, m_Dec_Fig_In_T,
 * m_axesMap and m_sysInfoMaxAxis.
 */
using System;
using System.Threading;
using FocasAPI.Fwlib32_HSSB;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Focas {
    internal class Focas_HSSB : FocasInterface, IFocasInterfaceHSSB, IFocasCommonFunctions {
        public Focas_HSSB() {
        }

        /// <summary>
        /// Passes needDRO straight to the FocasInterface constructor.
        /// </summary>
        public Focas_HSSB(bool needDRO) : base(needDRO) { }

        /// <summary>
        /// Runs on the finalizer thread at a time the garbage collector chooses, so the controller
        /// connection is dropped when this object is collected, not when it goes out of scope.
        /// </summary>
        ~Focas_HSSB() {
            Disconnect();
        }

        #region override methods

        /// <summary>
        /// Returns true only when the read returns 0 and FanucToDouble succeeds on the mantissa and
        /// decimal count. If all 10 attempts return -1, rv stays -1, the failure is logged and val
        /// is left untouched.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val) {
            bool ret = false;
            short rv = -1;
            ushort callHandle;
            GetCtrlrLibHandle(out callHandle);
            // A zero handle means none could be obtained, so the method fails before any library
            // call.
            if (callHandle == 0) {
                return false;
            }
            ODBM odbM = new ODBM();
            odbM.dec_val = 0;
            odbM.mcr_val = 0;
            short length = 10;

            // Up to 10 attempts with 100 ms pauses, about one second in all. Only -1 causes a
            // retry; any other code, success or error, goes to ExamineFocasReturn once and ends
            // the loop.
            for(int i = 0; i < 10; i++) {
                rv = Focas1.cnc_rdmacro(callHandle, macNumber, length, odbM);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_rdmacro");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv == 0) {
                // The result of FanucToDouble becomes the return value, so a failed conversion
                // also returns false even though the read succeeded.
                ret = FanucToDouble(odbM.mcr_val, odbM.dec_val, ref val);
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdmacro> is failed. Error Code: " + rv);
            }
            return ret;
        }

        /// <summary>
        /// Converts the double into a mantissa and decimal count before asking for a handle, so a
        /// failed conversion returns false without touching the controller.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval) {
            long val = 0;
            short dec = 0;
            bool ret = DoubleToFanuc(dval, ref val, ref dec);
            if (!ret) {
                return false;
            }
            short length = 10;
            short rv = -1;
            ushort callHandle;
            GetCtrlrLibHandle(out callHandle);
            if (callHandle == 0) {
                return false;
            }
            for (int i = 0; i < 10; i++) {
                // The long mantissa is cast to int, which keeps only its low 32 bits, so the
                // converted value must fit in an int to reach the controller unchanged.
                rv = Focas1.cnc_wrmacro(callHandle, macNumber, length, (int)val, dec);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_wrmacro");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrmacro> is failed. Error Code: " + rv);
            }

            // Logged on every call that gets this far, whether or not the write succeeded.
            Bugout.WriteFile(DebugLevels.Debug2, String.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, rv));

            // This returns true only when the conversion worked and the write returned 0; rv is
            // also logged.
            return ret && rv == 0;
        }

        /// <summary>
        /// data must hold at least count elements; the controller byte range is start_no through
        /// start_no + item size * count - 1.
        /// </summary>
        public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data) {
            currentHandle();
            bool ret = false;
            // The end is a byte address: with start_no 100 and count 4 of 2-byte items the range
            // ends at 107.
            ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // The buffer length is 8 plus the data bytes: 4 items of 2 bytes give 8 + 8 = 16.
            ushort length = (ushort)(8 + PmcDataTypeSize[data_type] * count);
            IODBPMC2 pmc = new IODBPMC2();
            ushort callHandle;
            GetCtrlrLibHandle(out callHandle);
            if (callHandle == 0) {
                return false;
            }

            ushort no = (ushort)start_no;
            // A single call with no retry loop; any nonzero rv leaves data unchanged and returns
            // false.
            short rv = Focas1.pmc_rdpmcrng(callHandle, adr_type, data_type, no, end_no, length, pmc);
            if (rv == 0) {
                for (int i = 0; i < count; i++) {
                    // Values are taken out of ldata at data_type's size.
                    data[i] = PmcRangeItem(pmc.ldata, data_type, i);
                }
                ret = true;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<pmc_rdpmcrng> is failed. Error Code: " + rv);
            }
            return ret;
        }

        internal override short CncStartDownload() {
            // The first and second download sequences both map to the same three calls:
            // CncDwnstart1, CncDownload1 and CncDwnend1.
            return CncDwnstart1();
        }

        internal override short CncDownload(ref int n, char[] lf) {
            return CncDownload1(ref n, lf);
        }

        internal override short CncEndDownload() {
            return CncDwnend1();
        }

        internal override short CncStartDownload2(string path) {
            // Starts the same download as CncStartDownload.
            return CncDwnstart1();
        }

        internal override short CncDownload2(ref int n, char[] lf) {
            return CncDownload1(ref n, lf);
        }

        internal override short CncEndDownload2() {
            return CncDwnend1();
        }

        internal override short AllocatesLibraryHandle(out ushort handle) {
            // Handle allocation goes through CncAllclibhndl so its error codes get the same
            // logging.
            return CncAllclibhndl(out handle);
        }

        /// <summary>
        /// Logs a specific message for the HSSB, busy and handle errors and a generic one for any
        /// other nonzero code, then returns rv unchanged. Retrying while the code is EW_BUSY, as
        /// the log message advises, is left to the caller.
        /// </summary>
        public short CncAllclibhndl(out ushort handle) {
            short rv = Focas1.cnc_allclibhndl(out handle);
            switch (rv) {
                case Focas1.EW_HSSB:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl>: Communication error on HSSB. " +
                        "Check the power supply of CNC, HSSB I/F board, HSSB connection cable.");
                    break;
                case Focas1.EW_BUSY:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl>: Initialization between MMC function and CNC/PMC is in progress " +
                                                      "Retry this function until the initialization completes.  ");
                    break;
                case Focas1.EW_HANDLE:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl>: Allocation of handle number is failed.");
                    break;
                case Focas1.EW_OK:
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl> is failed. Error Code: " + rv);
                    break;
            }
            return rv;
        }

        /// <summary>
        /// An already-freed handle gets its own log message but is still returned as EW_HANDLE, so
        /// callers see it as a nonzero code.
        /// </summary>
        public short CncFreelibhndl(ushort handle) {
            short rv = 0;
            rv = Focas1.cnc_freelibhndl(handle);
            switch (rv) {
                case Focas1.EW_HANDLE:
                    {
                        Bugout.WriteFile(DebugLevels.Debug2,
                            "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.");
                        break;
                    }
                case Focas1.EW_OK:
                    {
                        break;
                    }
                default: {
                        Bugout.WriteFile(DebugLevels.Debug2, "<cnc_freelibhndl> is failed. Error Code: " + rv);
                        break;
                    }
            }
            return rv;
        }

        /// <summary>
        /// Every nonzero attempt is logged inside the loop, so a run of -1 returns writes up to 10
        /// log lines before the final failure line.
        /// </summary>
        public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo) {
            ushort cHandle = currentHandle();
            short rv = 0;
            ODBSYS odbSys = new ODBSYS();
            for (int i = 0; i < 10; i++) {
                rv = Focas1.cnc_sysinfo(cHandle, odbSys);
                if (rv != 0) {
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_sysinfo> is failed. Error Code: " + rv);
                }
                if (rv != -1) {
                    ExamineFocasReturn(cHandle, false, rv, "cnc_rdtofs");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv == 0) {
                // The fixed-size char arrays become strings as they are, with no trimming.
                cncType = new string(odbSys.cnc_type);
                mtType = new string(odbSys.mt_type);
                axes = new string(odbSys.axes);
                maxAxis = odbSys.max_axis;
                addInfo = odbSys.addinfo;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_sysinfo> is failed. Error Code: " + rv);
                // On failure every string output is a single space rather than null or empty, and
                // the numeric outputs are 0.
                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return rv;
        }

        public short CncReset() {
            short rv = Focas1.cnc_reset(currentHandle());
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_reset> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncRewindF() {
            short rv = Focas1.cnc_rewind(currentHandle());
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rewind> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut) {
            // decFigIn and decFigOut are filled by the library, so the caller must supply arrays
            // large enough for it.
            short rv = Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_getfigure> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncModal(short type, short block, out byte g_data) {
            ushort callHandle = currentHandle();
            // g_data is 0 whenever the call fails.
            g_data = 0;
            ODBMDL_1 odbM = new ODBMDL_1();
            short rv = Focas1.cnc_modal(callHandle, type, block, odbM);
            if (rv == 0) {
                g_data = odbM.g_data;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_modal> is failed. Error Code: " + rv);
            }
            return rv;
        }

        /// <summary>
        /// axes must hold at least 8 elements. a is passed by reference and may be updated by the
        /// library.
        /// </summary>
        public short CncRdaxisname(ref short a, ref string[] axes) {
            ushort callHandle = currentHandle();
            ODBAXISNAME odbAxes = new ODBAXISNAME();
            short rv = Focas1.cnc_rdaxisname(callHandle, ref a, odbAxes);
            if (rv == 0) {
                // Each name byte becomes a one-character string. All eight slots are written on
                // success even when a reports fewer axes.
                axes[0] = ((char)odbAxes.data1.name).ToString();
                axes[1] = ((char)odbAxes.data2.name).ToString();
                axes[2] = ((char)odbAxes.data3.name).ToString();
                axes[3] = ((char)odbAxes.data4.name).ToString();
                axes[4] = ((char)odbAxes.data5.name).ToString();
                axes[5] = ((char)odbAxes.data6.name).ToString();
                axes[6] = ((char)odbAxes.data7.name).ToString();
                axes[7] = ((char)odbAxes.data8.name).ToString();
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdaxisname> is failed. Error Code: " + rv);
            }
            return rv;
        }

        /// <summary>
        /// Shared by both program-number readers. mdata goes to the main number and data to the
        /// running number, and both are 0 on failure.
        /// </summary>
        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum) {
            mainprgNum = 0;
            runningprgNum = 0;
            ushort callHandle = currentHandle();
            ODBPRO odbP = new ODBPRO();
            short rv;
            rv = Focas1.cnc_rdprgnum(callHandle, odbP);
            if (rv == 0) {
                mainprgNum = odbP.mdata;
                runningprgNum = odbP.data;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdprgnum> is failed. Error Code: " + rv);
            }
            return rv;
        }

        /// <summary>
        /// Reads both numbers and returns only the running one.
        /// </summary>
        public short CncRdRunningprgnum(out int progNum) {
            int mainNum;
            return CncReadProgramNum(out mainNum, out progNum);
        }

        /// <summary>
        /// Reads both numbers and returns only the main one.
        /// </summary>
        public short CncRdprgnum(ref int progNum) {
            int runningNum;
            return CncReadProgramNum(out progNum, out runningNum);
        }

        /// <summary>
        /// state is a new object in every case, so on failure the caller gets all-zero fields,
        /// never null. dummy is never copied.
        /// </summary>
        public short CncStatinfo(out FocasODBST state) {
            ushort callHandle = currentHandle();
            state = new FocasODBST();
            ODBST odbS = new ODBST();
            short rv;
            if ((rv = Focas1.cnc_statinfo(callHandle, odbS)) == 0) {
                state.aut = odbS.aut;
                state.run = odbS.run;
                state.alarm = odbS.alarm;
                state.edit = odbS.edit;
                state.emergency = odbS.emergency;
                state.motion = odbS.motion;
                state.mstb = odbS.mstb;
                state.tmmode = odbS.tmmode;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_statinfo> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncRdtofs(short toolNum, short b, short c, out double dim) {
            ushort callHandle = currentHandle();

            dim = 0;
            ODBTOFS odbTofs = new ODBTOFS();

            short rv = 0;
            for (int i = 0; i < 10; i++) {
                rv = Focas1.cnc_rdtofs(callHandle, toolNum, b, c, odbTofs);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_rdtofs");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv == 0) {
                // The raw integer is scaled by the first tool decimal count only: data 12345 with
                // 3 decimals gives 12.345.
                dim = odbTofs.data / Math.Pow(10.0, m_Dec_Fig_In_T[0]);
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdtofs> is failed. Error Code: " + rv);
            }

            return rv;
        }

        /// <summary>
        /// Tool numbers outside 1 to 200 return -1 at once, with no library call and no log entry.
        /// </summary>
        public short CncWrtofs(short toolNum, short b, short c, double dim) {
            ushort callHandle = currentHandle();

            short rv = -1;

            if (toolNum < 1 || toolNum > 200) {
                return rv;
            }

            int value = 0;

            // The double is turned into the controller's integer form by ConvDouble2Fanuc before
            // the write loop.
            ConvDouble2Fanuc(dim, ref value);

            for (int i = 0; i < 10; i++) {
                rv = Focas1.cnc_wrtofs(callHandle, toolNum, b, c, value);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_wrtofs");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrtofs> is failed. Error Code: " + rv);
            }
            
            return rv;
        }

        public short CncRdtofsinfo(out short use_no, out short ofs_type) {
            ushort callHandle = currentHandle();
            // Both outputs stay 0 when the call fails.
            use_no = ofs_type = 0;
            ODBTLINF odbTlinf = new ODBTLINF();
            short rv;
            if ((rv = Focas1.cnc_rdtofsinfo(callHandle, odbTlinf)) == 0) {
                use_no = odbTlinf.use_no;
                ofs_type = odbTlinf.ofs_type;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdtofsinfo> is failed. Error Code: " + rv);
            }
            return rv;
        }

        /// <summary>
        /// values must hold at least 9 elements; all nine are set to 0 first, so slots with no
        /// mapped axis read as 0.
        /// </summary>
        public short CncRdzofs(short offNum, ref double[] values) {
            ushort callHandle = currentHandle();
            IODBZOFS zOfsVals = new IODBZOFS();
            short type = 0x24;
            short rv = 0;

            int i = 0;
            for (; i < 9; i++) {
                values[i] = 0.0;
            }
            for (i = 0; i < 10; i++) {
                // The -1 axis argument requests the offset for every axis in one call.
                rv = Focas1.cnc_rdzofs(callHandle, offNum, -1, type, zOfsVals);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_rdzofs");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdzofs> is failed. Error Code: " + rv);
            }

            // i reaches 10 only when every attempt returned -1, because any other code breaks the
            // loop; values then stay all zero.
            if (i == 10) {
                // limit to 10 attempts
                return rv;
            }
            for (i = 0; i < 9; i++) {
                // m_axesMap[i] is a 1-based controller axis for output slot i; 0 or a number above
                // m_sysInfoMaxAxis leaves the slot at 0. With m_axesMap[2] = 3, data[2] = -1500
                // and 3 decimals, values[2] becomes -1.5.
                if (m_axesMap[i] != 0 && m_axesMap[i] <= m_sysInfoMaxAxis) {
                    values[i] = zOfsVals.data[m_axesMap[i] - 1] / Math.Pow(10.0, m_Dec_Fig_In[m_axesMap[i] - 1]);
                }
            }

            return rv;
        }

        /// <summary>
        /// values must hold at least 9 elements; each goes to its axis through the axis mapping
        /// the read uses, scaled by that axis's decimal setting.
        /// </summary>
        public short CncWrzofs(short offNum, double[] values) {
            ushort callHandle = currentHandle();

            IODBZOFS zOfsVals = new IODBZOFS();

            short type = 0x24;

            short rv = -1;

            zOfsVals.datano = offNum;
            zOfsVals.type = 9;
            int i = 0;
            // Only mapped slots are written into the record, so an unmapped input value never
            // reaches the controller.
            for (; i < 9; i++) {
                // Values are rounded to nearest, halves away from zero; 1.2345 with 3 decimals
                // becomes 1235 and -1.2345 becomes -1235.
                if (m_axesMap[i] != 0 && m_axesMap[i] <= m_sysInfoMaxAxis) {
                    zOfsVals.data[m_axesMap[i] - 1] = (int)Math.Round(values[i] * Math.Pow(10.0, m_Dec_Fig_In[m_axesMap[i] - 1]), MidpointRounding.AwayFromZero);
                }
            }
            for (i = 0; i < 10; i++) {
                // The whole record is written in one call, so every axis offset in it is sent
                // together.
                rv = Focas1.cnc_wrzofs(callHandle, type, zOfsVals);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_wrzofs");
                    break;
                }
                Thread.Sleep(100);
            }
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrzofs> is failed. Error Code: " + rv);
            }
            return rv;
        }

        /// <summary>
        /// Fills value[0] through value[Length - 1] with the parameter for axes 1 through Length. A
        /// null or empty array returns EW_DATA without calling the library.
        /// </summary>
        public short CncRdParam(short addr, ref int[] value) {
            ushort callHandle = currentHandle();
            if (value == null || value.Length == 0) {
                return Focas1.EW_DATA;
            }
            IODBPSD_2 param = new IODBPSD_2();
            short type = 12;
            short rv = 0;
            for (int j = 0; j < 10; j++) {
                for (short i = 1; i <= value.Length; i++) {
                    rv = Focas1.cnc_rdparam(callHandle, addr, i, type, param);
                    // Any error stops the pass; a -1 restarts the whole pass, so earlier elements
                    // are read again.
                    if (rv != 0) {
                        break;
                    }
                    value[i - 1] = param.rdata.prm_val;
                }
                // After a non-retry error the elements read before it are already stored and the
                // rest keep their old values. This overload logs nothing on failure.
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_rdparam");
                    break;
                }
                Thread.Sleep(100);
            }
            return rv;
        }

        public short CncRdParam(short addr, ref double value) {
            ushort callHandle = currentHandle();
            value = 0.0;
            IODBPSD_1 param = new IODBPSD_1();
            short type = 12;
            short rv = 0;
            for (int i = 0; i < 10; i++) {
                rv = Focas1.cnc_rdparam(callHandle, addr, -1, type, param);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_rdparam");
                    break;
                }
                Thread.Sleep(100);
            }

            if (rv == 0) {
                // Scaled by the first axis decimal count: ldata 2500 with 3 decimals gives 2.5.
                value = param.ldata / Math.Pow(10.0, m_Dec_Fig_In[0]);
            }
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdparam> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncRdParam(short addr, ref int value) {
            ushort callHandle = currentHandle();
            value = 0;
            IODBPSD_1 param = new IODBPSD_1();
            short type = 12;
            short rv = 0;
            for (int i = 0; i < 10; i++) {
                rv = Focas1.cnc_rdparam(callHandle, addr, -1, type, param);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_rdparam");
                    break;
                }
                Thread.Sleep(100);
            }
            if (rv == 0) {
                // The raw integer is returned with no decimal scaling, unlike the double overload.
                value = param.ldata;
            }
            else {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdparam> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncWrParam(short addr, double value) {
            ushort callHandle = currentHandle();
            int val = 0;
            // The double is converted with the same helper as the tool offset write before it goes
            // into the parameter record.
            ConvDouble2Fanuc(value, ref val);
            IODBPSD_1 param = new IODBPSD_1();
            short length = 12;
            param.ldata = val;
            param.datano = addr;
            // The -1 type writes the parameter as one value for all axes, the same form the
            // single-value reads request.
            param.type = -1;
            short rv = 0;
            for (int i = 0; i < 10; i++) {
                rv = Focas1.cnc_wrparam(callHandle, length, param);
                if (rv != -1) {
                    ExamineFocasReturn(callHandle, false, rv, "cnc_wrparam");
                    break;
                }
                Thread.Sleep(100);
            }
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrparam> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncRdzofsinfo(out short exWorkOffsetNumber) {
            short rv = Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdzofsinfo> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncAlarm(ref ushort bufData) {
            ushort callHandle = currentHandle();
            ODBALM odbAlm = new ODBALM();
            short rv = Focas1.cnc_alarm(callHandle, odbAlm);

            // On a handle error, RefreshHandle is called and the alarm read is tried once more.
            if (rv == Focas1.EW_HANDLE) {
                RefreshHandle(callHandle);
                rv = Focas1.cnc_alarm(callHandle, odbAlm);
            }

            // bufData is copied even when the call fails, so it then holds whatever the record
            // contains.
            bufData = odbAlm.data;

            if (rv != 0) {
                ExamineFocasReturn(callHandle, false, rv, "");
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_alarm> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncGetdtailerr(ref short err_dtno, ref short err_no) {
            ushort callHandle = currentHandle();
            ODBERR odbErr = new ODBERR();
            short rv = Focas1.cnc_getdtailerr(callHandle, odbErr);
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_getdtailerr> is failed. Error Code: " + rv);
            }
            // Both outputs are copied from the record whether or not the call succeeded.
            err_dtno = odbErr.err_dtno;
            err_no = odbErr.err_no;
            return rv;
        }

        public short CncSearch(short progNumber) {
            short rv = Focas1.cnc_search(currentHandle(), progNumber);
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_search> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncDelete(short progNumber) {
            short rv = Focas1.cnc_delete(currentHandle(), progNumber);
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_delete> is failed. Error Code: " + rv);
            }
            return rv;
        }

        /// <summary>
        /// n is narrowed to short, so counts above 32767 do not reach the library intact; n itself
        /// is never changed.
        /// </summary>
        public short CncDownload1(ref int n, char[] lf) {
            ushort callHandle = currentHandle();
            short numBytes = (short)n;
            short rv = Focas1.cnc_download(callHandle, lf, numBytes);
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_download> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncDwnstart1() {
            short rv = Focas1.cnc_dwnstart(currentHandle());
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_dwnstart> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncDwnend1() {
            short rv = Focas1.cnc_dwnend(currentHandle());
            if (rv != 0) {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_dwnend> is failed. Error Code: " + rv);
            }
            return rv;
        }

        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory) {
            currentDirectory = "One Directory";
            return 0;
        }
        
        #endregion
    }
}
