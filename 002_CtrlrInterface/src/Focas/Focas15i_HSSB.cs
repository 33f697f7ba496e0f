/*
 * Wraps the 15i HSSB build of the FANUC FOCAS library for the rest of the controller interface,
 * exposing macro, PMC, tool offset, work offset, parameter, program and status operations. Each
 * wrapper takes a library handle from the FocasInterface base (GetCtrlrLibHandle or
 * currentHandle), calls one Focas1 function, logs non-OK results to the gage log and returns the
 * library's code. Many wrappers retry up to ten times, 100 ms apart, while the call returns -1,
 * and pass the first other result to ExamineFocasReturn. Raw integers are scaled with the base's
 * decimal-figure arrays and mapped to axes through m_axesMap and m_sysInfoMaxAxis.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Binds the base class operations to the 15i HSSB entry points. Handle state, decimal figures
    /// and the axis map are all read from FocasInterface fields rather than kept here.
    /// </summary>
    internal class Focas15i_HSSB : FocasInterface, IFocasInterfaceHSSB, IFocasCommonFunctions
    {
        public Focas15i_HSSB() : base() { }
        /// <summary>
        /// needDRO goes to the base constructor unchanged; nothing in this class reads it.
        /// </summary>
        public Focas15i_HSSB(bool needDRO ) : base( needDRO ) { }

        /// <summary>
        /// The finalizer calls Disconnect, so teardown also runs on the finalizer thread at a time
        /// chosen by the garbage collector.
        /// </summary>
        ~Focas15i_HSSB()
        {
            Disconnect();
        }

        /// <summary>
        /// Replaces StatInfo_Param with a new instance holding this controller's codes for the
        /// automatic modes and run states named by its fields. The numbers are specific to this
        /// controller type.
        /// </summary>
        protected override void define_NC_API_StatInfo()
        {
            StatInfo_Param = new FocasInterface.NC_API_StatInfo();
            StatInfo_Param.Param_Aut_MDI = 1;
            StatInfo_Param.Param_Aut_Memory = 3;
            StatInfo_Param.Param_run_Reset = 8;
            StatInfo_Param.Param_run_Stop = 0;
            StatInfo_Param.Param_run_Hold = 1;
            StatInfo_Param.Param_run_Start = 2;
        }

        #region Feature Implementation

        #region MacroVariable

        /// <summary>
        /// Gets a handle, retries cnc_rdmacro while it returns -1, and on EW_OK returns the
        /// FanucToDouble result built from mcr_val and dec_val. On any other outcome it logs and
        /// returns false, leaving val as the caller passed it.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool ok = false;
            short rc = -1;
            ushort libraryHandle;
            GetCtrlrLibHandle(out libraryHandle);

            // A zero handle makes the method return false at once, with no library call and no log
            // entry.
            if (libraryHandle == 0)
                return false;

            FocasAPI.Fwlib32_15i_HSSB.ODBM odbm = new FocasAPI.Fwlib32_15i_HSSB.ODBM();
            // Both fields are zeroed before the call, so the record starts blank on every read.
            odbm.dec_val = 0;
            odbm.mcr_val = 0;
            short type = 10; //10 is macro


            // With ten attempts the wait tops out near one second plus call time. If all ten
            // return -1, rc stays -1, ExamineFocasReturn is never called, and the failure branch
            // below logs -1.
            for (int i = 0; i < 10; ++i)
            {
                rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdmacro(libraryHandle, macNumber, type, odbm);
                if (rc != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rc, "cnc_rdmacro");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                ok = FanucToDouble(odbm.mcr_val, odbm.dec_val, ref val);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdmacro> is failed. Error Code: " + rc.ToString(), false);
            }

            return ok;
        }

        /// <summary>
        /// Writes a macro variable from a double. Returns false when DoubleToFanuc fails or when
        /// the controller reports an error, which is also logged.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            long val = 0;
            short dec = 0;

            // DoubleToFanuc splits dval into an integer mantissa in val and a decimal-place count
            // in dec, which are what cnc_wrmacro takes.
            bool ok = DoubleToFanuc(dval, ref val, ref dec);
            if (ok == false)
                return false;

            short type = 10; //10 is macro
            short rc = -1;
            ushort libraryHandle;
            GetCtrlrLibHandle(out libraryHandle);

            if (libraryHandle == 0)
                return false;

            // Same retry pattern as the read: loop only while the call returns -1, and the first
            // other code is examined and ends the loop.
            for (int i = 0; i < 10; ++i)
            {
                rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_wrmacro(libraryHandle, macNumber, type, (int)val, dec);
                if (rc != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rc, "cnc_wrmacro");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            // ok only changes here, so the result is true exactly when conversion succeeded and
            // the controller returned EW_OK.
            if (rc != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_wrmacro> is failed. Error Code: " + rc.ToString(), false);
                ok = false;
            }

            // This trace line is written for successes and failures alike, carrying the raw return
            // code.
            Bugout.WriteFile(DebugLevels.GageLogFile, String.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, rc), false);

            return ok;
        }

        #endregion

        #region ReadPMC        

        /// <summary>
        /// Reads count consecutive PMC items starting at start_no into data, which must hold at
        /// least count entries. Every item is taken out of ldata at data_type's size.
        /// </summary>
        public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data)
        {
            // The returned handle is discarded. The handle given to the library comes from
            // GetCtrlrLibHandle below.
            currentHandle();
            bool ok = false;

            // end_no is an inclusive byte address. For example, start_no 100 and count 4 of
            // 2-byte items read addresses 100 to 107. The ushort cast wraps if start_no is
            // negative or the sum exceeds 65535.
            ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // Buffer length passed to pmc_rdpmcrng is 8 plus the data bytes, e.g. count 4 of
            // 2-byte items gives 16.
            ushort ln = (ushort)(8 + PmcDataTypeSize[data_type] * count);

            FocasAPI.Fwlib32_15i_HSSB.IODBPMC2 iodbpmc2 = new FocasAPI.Fwlib32_15i_HSSB.IODBPMC2();
            ushort libraryHandle;
            GetCtrlrLibHandle(out libraryHandle);
            if (libraryHandle == 0)
                return false;

            ushort startno = (ushort)start_no;
            // Unlike most wrappers here, the range read is attempted once with no retry on -1.
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.pmc_rdpmcrng(libraryHandle, adr_type, data_type, startno, end_no, ln, iodbpmc2);
            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                // Each item is unpacked from ldata by PmcRangeItem at data_type's size. If data is
                // shorter than count, this indexing throws.
                for (int n = 0; n < count; n++)
                {
                    data[n] = PmcRangeItem(iodbpmc2.ldata, data_type, n);
                }
                ok = true;
            }
            else
            {
                // On failure data is left untouched and the method returns false.
                Bugout.WriteFile(DebugLevels.GageLogFile, "<pmc_rdpmcrng> is failed. Error Code: " + rc.ToString(), false);
            }

            return ok;
        }
        #endregion

        #region NCDownload

        /// <summary>
        /// Start, chunk and end are the three steps of a program download, and callers are expected
        /// to use them in that order.
        /// </summary>
        internal override short CncStartDownload()
        {
            return CncDwnstart1();
        }
        internal override short CncDownload(ref int n, char[] lf)
        {
            return CncDownload1(ref n, lf);
        }
        internal override short CncEndDownload()
        {
            return CncDwnend1();
        }
        /// <summary>
        /// path is not used. Both the plain and the path forms reach the same cnc_dwnstart,
        /// cnc_download and cnc_dwnend calls.
        /// </summary>
        internal override short CncStartDownload2(string path)
        {
            return CncDwnstart1();
        }
        internal override short CncDownload2(ref int n, char[] lf)
        {
            return CncDownload1(ref n, lf);
        }
        internal override short CncEndDownload2()
        {
            return CncDwnend1();
        }

        #endregion

        #region Focas API Mapping

        /// <summary>
        /// Handle allocation for the base goes through CncAllclibhndl so the return code gets its
        /// specific log message.
        /// </summary>
        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            return CncAllclibhndl(out handle);
        }

        /// <summary>
        /// Known codes -9, -8 and -1 each log their own message, 0 logs nothing, and any other code
        /// logs a generic line. The code is returned unchanged. This method does not retry on -1
        /// even though that message asks for a retry, so the caller decides whether to call again.
        /// </summary>
        public short CncAllclibhndl(out ushort handle)
        {
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_allclibhndl(out handle);
            switch (rc)
            {
                case -9:
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_allclibhndl>: Communication error on HSSB. Check the power supply of CNC, HSSB I/F board, HSSB connection cable.", false);
                    break;
                case -8:
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_allclibhndl>: Allocation of handle number is failed.", false);
                    break;
                case -1:
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_allclibhndl>: Initialization between MMC function and CNC/PMC is in progress Retry this function until the initialization completes.  ", false);
                    break;
                case 0:  // OK = 0
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_allclibhndl> is failed. Error Code: " + rc.ToString(), false);
                    break;
            }
            return rc;
        }

        /// <summary>
        /// -8 is logged as an already-freed handle, 0 is silent and other codes get a generic
        /// message. The raw code is returned in every case.
        /// </summary>
        public short CncFreelibhndl(ushort handle)
        {
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_freelibhndl(handle);
            switch (rc)
            {
                case -8:
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.", false);
                    break;
                case 0:
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_freelibhndl> is failed. Error Code: " + rc.ToString(), false);
                    break;
            }

            return rc;
        }

        /// <summary>
        /// Reads system information with the usual -1 retry. Each non-OK attempt is logged inside
        /// the loop and the final failure is logged again after it. On failure every out value is
        /// still assigned: single-space strings and zero counts.
        /// </summary>
        public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
        {
            ushort libraryHandle = currentHandle();
            short rc = 0;
            FocasAPI.Fwlib32_15i_HSSB.ODBSYS sysInfo = new FocasAPI.Fwlib32_15i_HSSB.ODBSYS();

            for (int i = 0; i < 10; ++i)
            {
                rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_sysinfo(libraryHandle, sysInfo);

                if (rc != FocasAPI.Constants.FocasValues.EW_OK)
                {
                    Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_sysinfo> is failed. Error Code: " + rc.ToString(), false);
                }

                if (rc != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rc, "cnc_sysinfo");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                // The char arrays from the record become strings as they are, with no trimming.
                cncType = new string(sysInfo.cnc_type);
                mtType = new string(sysInfo.mt_type);
                axes = new string(sysInfo.axes);
                maxAxis = sysInfo.max_axis;
                addInfo = sysInfo.addinfo;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_sysinfo> is failed. Error Code: " + rc.ToString(), false);

                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }

            return rc;
        }

        /// <summary>
        /// Single call with no retry. A non-OK result is logged and returned.
        /// </summary>
        public short CncReset()
        {
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_reset(currentHandle());
            if (rc != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_reset> is failed. Error Code: " + rc.ToString(), false);
            }
            return rc;
        }

        /// <summary>
        /// Single call with no retry, using the handle currentHandle returns at call time.
        /// </summary>
        public short CncRewindF()
        {
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rewind(currentHandle());
            if (rc != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rewind> is failed. Error Code: " + rc.ToString(), false);
            }
            return rc;
        }

        /// <summary>
        /// decFigIn and decFigOut are caller-supplied arrays that the library fills, so they must
        /// be large enough for what the controller returns for opt.
        /// </summary>
        public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut)
        {
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            if (rc != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_getfigure> is failed. Error Code: " + rc.ToString(), false);
            }
            return rc;
        }

        /// <summary>
        /// g_data is zeroed before the call, so a failed read yields 0 rather than an unassigned
        /// value.
        /// </summary>
        public short CncModal(short type, short block, out byte g_data)
        {
            ushort handle = currentHandle();

            g_data = 0;

            FocasAPI.Fwlib32_15i_HSSB.ODBMDL_1 odbmdl_1 = new FocasAPI.Fwlib32_15i_HSSB.ODBMDL_1();
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_modal(handle, type, block, odbmdl_1);
            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                g_data = odbmdl_1.g_data;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_modal> is failed. Error Code: " + rc.ToString(), false);
            }

            return rc;
        }

        /// <summary>
        /// a goes to the library by ref. On EW_OK, axes receives the first eight axis names as
        /// one-character strings, so it needs at least 8 elements. On failure axes is not touched.
        /// </summary>
        public short CncRdaxisname(ref short a, ref string[] axes)
        {
            ushort libraryHandle = currentHandle();

            FocasAPI.Fwlib32_15i_HSSB.ODBAXISNAME odbaxisname = new FocasAPI.Fwlib32_15i_HSSB.ODBAXISNAME();
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdaxisname(libraryHandle, ref a, odbaxisname);
            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                // Each name byte is cast straight to char, so a byte value maps to the character
                // with the same code.
                axes[0] = ((char)odbaxisname.data1.name).ToString();
                axes[1] = ((char)odbaxisname.data2.name).ToString();
                axes[2] = ((char)odbaxisname.data3.name).ToString();
                axes[3] = ((char)odbaxisname.data4.name).ToString();
                axes[4] = ((char)odbaxisname.data5.name).ToString();
                axes[5] = ((char)odbaxisname.data6.name).ToString();
                axes[6] = ((char)odbaxisname.data7.name).ToString();
                axes[7] = ((char)odbaxisname.data8.name).ToString();
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdaxisname> is failed. Error Code: " + rc.ToString(), false);
            }

            return rc;
        }

        /// <summary>
        /// One cnc_rdprgnum call feeds both public readers: mdata is returned as the main program
        /// number and data as the running one. Both are 0 when the call fails.
        /// </summary>
        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
        {
            mainprgNum = 0;
            runningprgNum = 0;

            ushort libraryHandle = currentHandle();
            FocasAPI.Fwlib32_15i_HSSB.ODBPRO prog = new FocasAPI.Fwlib32_15i_HSSB.ODBPRO();
            short rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdprgnum(libraryHandle, prog);
            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                mainprgNum = prog.mdata;
                runningprgNum = prog.data;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdprgnum> is failed. Error Code: " + rc.ToString(), false);
            }
            return rc;
        }
        /// <summary>
        /// Discards the main program number and returns only the running one.
        /// </summary>
        public short CncRdRunningprgnum(out int progNum)
        {
            int main; return CncReadProgramNum(out main, out progNum);
        }
        /// <summary>
        /// Discards the running program number. progNum is ref but always overwritten by the
        /// helper.
        /// </summary>
        public short CncRdprgnum(ref int progNum)
        {
            int running; return CncReadProgramNum(out progNum, out running);
        }

        /// <summary>
        /// state is created before the call, so on failure the caller still gets a default
        /// FocasODBST. On success seven status fields are copied across one by one.
        /// </summary>
        public short CncStatinfo(out FocasODBST state)
        {
            ushort handle = currentHandle();

            state = new FocasODBST();

            FocasAPI.Fwlib32_15i_HSSB.ODBST odbst = new FocasAPI.Fwlib32_15i_HSSB.ODBST();
            short rc;
            if ((rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_statinfo(handle, odbst)) == FocasAPI.Constants.FocasValues.EW_OK)
            {
                state.aut = odbst.aut;
                state.run = odbst.run;
                state.alarm = odbst.alarm;
                state.edit = odbst.edit;
                state.emergency = odbst.emergency;
                state.motion = odbst.motion;
                state.mstb = odbst.mstb;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_statinfo> is failed. Error Code: " + rc.ToString(), false);
            }
            return rc;
        }


        /// <summary>
        /// Reads one tool offset with the -1 retry and scales the raw integer by the first tool
        /// decimal-figure entry. For example, raw 12345 with 3 figures gives 12.345. The same entry
        /// is used for every tool and offset type.
        /// </summary>
        public short CncRdtofs(short toolNum, short b, short c, out double dim)
        {
            ushort libraryHandle = currentHandle();

            // dim starts at 0.0, so failures return zero alongside the error code.
            dim = 0.0;
            FocasAPI.Fwlib32_15i_HSSB.ODBTOFS odbtofs = new FocasAPI.Fwlib32_15i_HSSB.ODBTOFS();
            short rc = 0;

            for (int i = 0; i < 10; ++i)
            {
                rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdtofs(libraryHandle, toolNum, b, c, odbtofs);

                if (rc != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rc, "cnc_rdtofs");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rc == FocasAPI.Constants.FocasValues.EW_OK)
            {
                dim = odbtofs.data / Math.Pow(10, m_Dec_Fig_In_T[0]);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdtofs> is failed. Error Code: " + rc.ToString(), false);
            }

            return rc;
        }

        /// <summary>
        /// Writes one tool offset after converting dim to the controller's integer form with
        /// ConvDouble2Fanuc, using the usual -1 retry.
        /// </summary>
        public short CncWrtofs(short toolNum, short b, short c, double dim)
        {
            ushort libraryHandle = currentHandle();
            short rc = -1;
            int data = 0;

            // Tool numbers outside 1 to 200 return -1 immediately, with no library call and no log
            // entry.
            if (toolNum < 1 || toolNum > 200)
                return rc;

            ConvDouble2Fanuc(dim, ref data);

            for (int i = 0; i < 10; ++i)
            {
                rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_wrtofs(libraryHandle, toolNum, b, c, data);

                if (rc != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rc, "cnc_wrtofs");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rc != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_wrtofs> is failed. Error Code: " + rc.ToString(), false);
            }

            return rc;
        }

        /// <summary>
        /// Both outputs stay 0 when the info read fails, because only the locals are set on
        /// success.
        /// </summary>
        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort libraryHandle;
            short rc;
            short curcupoffset = 0;
            short curOffsetType = 0;
            libraryHandle = currentHandle();

            FocasAPI.Fwlib32_15i_HSSB.ODBTLINF tloffsetcupinfo = new FocasAPI.Fwlib32_15i_HSSB.ODBTLINF();
            if ((rc = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdtofsinfo(libraryHandle, tloffsetcupinfo)) == FocasAPI.Constants.FocasValues.EW_OK)
            {
                curcupoffset = tloffsetcupinfo.use_no;
                curOffsetType = tloffsetcupinfo.ofs_type;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdtofsinfo> is failed. Error Code: " + rc.ToString(), false);
            }

            ofs_type = curOffsetType;
            use_no = curcupoffset;
            return rc;
        }

        /// <summary>
        /// Reads one work offset for all axes, then fills values slot by slot through the axis map.
        /// values must hold at least 9 entries.
        /// </summary>
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort libraryHandle = currentHandle();

            FocasAPI.Fwlib32_15i_HSSB.IODBZOFS zero_offset = new FocasAPI.Fwlib32_15i_HSSB.IODBZOFS();
            short type = 44;
            short rv = 0;
            int idx;

            // The slots are cleared first, so unmapped axes and failed reads report 0.
            for (idx = 0; idx < 9; idx++)
            {
                values[idx] = 0;
            }

            for (idx = 0; idx < 10; idx++)
            {
                rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdzofs(libraryHandle, offNum, -1, type, zero_offset);

                if (rv != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rv, "cnc_rdzofs");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdzofs> is failed. Error Code: " + rv.ToString(), false);
            }

            // idx reaches 10 only when all ten attempts returned -1. The method then returns with
            // values still zeroed.
            if (idx == 10)
                return rv;

            // Fanuc assumption: # of axis = # of Decimal Values      
            for (idx = 0; idx < 9; idx++)
            {
                // m_axesMap[idx] is a 1-based controller axis, and 0 means the slot is unmapped.
                // Axes above m_sysInfoMaxAxis are skipped. For example, m_axesMap[2] = 3 with 4
                // figures for axis 3 turns raw 25000 into values[2] = 2.5.
                if (m_axesMap[idx] != 0 && m_axesMap[idx] <= m_sysInfoMaxAxis)
                {
                    values[idx] = zero_offset.data[m_axesMap[idx] - 1] / Math.Pow(10, m_Dec_Fig_In[m_axesMap[idx] - 1]);
                }
            }

            return rv;
        }

        /// <summary>
        /// Writes all 9 slots through the axis map that CncRdzofs uses, so values are in the same
        /// order as the read returns them.
        /// </summary>
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort libraryHandle = currentHandle();
            short length = 44;
            short rv = -1;

            FocasAPI.Fwlib32_15i_HSSB.IODBZOFS zero_offset = new FocasAPI.Fwlib32_15i_HSSB.IODBZOFS();
            // The record is addressed by offNum. type and length are fixed values for this
            // controller's work-offset write.
            zero_offset.type = 9;
            zero_offset.datano = offNum;

            for (int idx = 0; idx < 9; idx++)
            {
                // Values are rounded to nearest, e.g. 1.2346 at 3 decimals gives 1235 and -1.2346
                // gives -1235.
                if (m_axesMap[idx] != 0 && m_axesMap[idx] <= m_sysInfoMaxAxis)
                {
                    zero_offset.data[m_axesMap[idx] - 1] = (int)Math.Round(values[idx] * Math.Pow(10, m_Dec_Fig_In[m_axesMap[idx] - 1]), MidpointRounding.AwayFromZero);
                }
            }

            // The whole record is sent in one cnc_wrzofs call, retried while it returns -1.
            for (int idx = 0; idx < 10; idx++)
            {
                rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_wrzofs(libraryHandle, length, zero_offset);

                if (rv != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rv, "cnc_wrzofs");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_wrzofs> is failed. Error Code: " + rv.ToString(), false);
            }

            return rv;
        }

        /// <summary>
        /// Reads parameter addr for axes 1 to value.Length into value. It returns 5 without calling
        /// the library when value is null or empty.
        /// </summary>
        public short CncRdParam(short addr, ref int[] value)
        {
            ushort libraryHandle = currentHandle();

            if (value == null || value.Length == 0)
                return 5;

            FocasAPI.Fwlib32_15i_HSSB.IODBPSD_2 iodbpsd_2 = new FocasAPI.Fwlib32_15i_HSSB.IODBPSD_2();
            short length = 12;
            short rv = 0;

            for(int tmpI = 0; tmpI < 10; ++tmpI)
            {
                // The pass stops at the first non-OK axis, so entries before it keep their new
                // values and later ones keep old values.
                for (short axisNumber = 1; axisNumber <= value.Length; ++axisNumber)
                {
                    rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdparam(libraryHandle, addr, axisNumber, length, iodbpsd_2);
                    if (rv != FocasAPI.Constants.FocasValues.EW_OK)
                        break;
                    value[axisNumber - 1] = iodbpsd_2.rdata.prm_val;
                }

                // A -1 on the last call repeats the whole axis pass, not just the failing axis.
                // This overload logs nothing on failure beyond what ExamineFocasReturn does.
                if (rv != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rv, "cnc_rdparam");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            return rv;
        }

        /// <summary>
        /// Reads a non-axis parameter (axis -1) and scales it by the first decimal-figure entry.
        /// For example, raw 1500 with 3 figures gives 1.5. value is 0 on failure.
        /// </summary>
        public short CncRdParam(short addr, ref double value)
        {
            ushort libraryHandle = currentHandle();
            value = 0;

            FocasAPI.Fwlib32_15i_HSSB.IODBPSD_1 iodbpsd_1 = new FocasAPI.Fwlib32_15i_HSSB.IODBPSD_1();
            short length = 12;
            short axisNumber = -1;
            short rv = 0;

            for (int i = 0; i < 10; ++i)
            {
                rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdparam(libraryHandle, addr, axisNumber, length, iodbpsd_1);
                if (rv != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rv, "cnc_rdparam");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rv == FocasAPI.Constants.FocasValues.EW_OK)
            {
                value = iodbpsd_1.ldata / Math.Pow(10, m_Dec_Fig_In[0]);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdparam> is failed. Error Code: " + rv.ToString(), false);
            }

            return rv;
        }

        /// <summary>
        /// Same read as the double overload, but it returns the raw ldata integer with no scaling.
        /// </summary>
        public short CncRdParam(short addr, ref int value)
        {
            ushort libraryHandle = currentHandle();
            value = 0;

            FocasAPI.Fwlib32_15i_HSSB.IODBPSD_1 iodbpsd_1 = new FocasAPI.Fwlib32_15i_HSSB.IODBPSD_1();
            short length = 12;
            short axisNumber = -1;
            short rv = 0;

            for (int tmpI = 0; tmpI < 10; ++tmpI)
            {
                rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdparam(libraryHandle, addr, axisNumber, length, iodbpsd_1);
                if (rv != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rv, "cnc_rdparam");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rv == FocasAPI.Constants.FocasValues.EW_OK)
            {
                value = iodbpsd_1.ldata;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdparam> is failed. Error Code: " + rv.ToString(), false);
            }

            return rv;
        }

        /// <summary>
        /// Converts value with ConvDouble2Fanuc and writes it as a single non-axis parameter record
        /// (type -1) at addr, retrying while the call returns -1.
        /// </summary>
        public short CncWrParam(short addr, double value)
        {
            ushort libraryHandle = currentHandle();
            int val = 0;
            ConvDouble2Fanuc(value, ref val);

            FocasAPI.Fwlib32_15i_HSSB.IODBPSD_1 iodbpsd_1 = new FocasAPI.Fwlib32_15i_HSSB.IODBPSD_1();
            short length = 12;
            iodbpsd_1.ldata = val;
            iodbpsd_1.datano = addr;
            iodbpsd_1.type = -1;

            short rv = 0;
            for (int i = 0; i < 10; ++i)
            {
                rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_wrparam(libraryHandle, length, iodbpsd_1);
                if (rv != -1)
                {
                    ExamineFocasReturn(libraryHandle, false, rv, "cnc_wrparam");
                    break;
                }
                else
                    System.Threading.Thread.Sleep(100);
            }

            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_wrparam> is failed. Error Code: " + rv.ToString(), false);
            }

            return rv;
        }

        /// <summary>
        /// Single call with no retry. exWorkOffsetNumber comes straight from the library.
        /// </summary>
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_rdzofsinfo> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Reads alarm state once, and again after RefreshHandle if the first call returns -8.
        /// </summary>
        public short CncAlarm(ref ushort bufData)
        {
            ushort libraryHandle = currentHandle();
            FocasAPI.Fwlib32_15i_HSSB.ODBALM alarm = new FocasAPI.Fwlib32_15i_HSSB.ODBALM();
            short ret = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_alarm(libraryHandle, alarm);
            if (ret == -8)
            {
                // Handle reached max emergency data capacity, so we need to refresh the handle.
                // After refreshing, we need to execute the same command again.
                RefreshHandle(libraryHandle);
                ret = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_alarm(libraryHandle, alarm);
            }
            // bufData is copied from the record even when the call failed, so it then holds
            // whatever the record contained.
            bufData = alarm.data;
            if (ret != FocasAPI.Constants.FocasValues.EW_OK)
            {
                // The empty function name means ExamineFocasReturn gets no label for this call.
                ExamineFocasReturn(libraryHandle, false, ret, "");
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_alarm> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Both outputs are copied from the error record whether or not the call succeeded. A
        /// failure is only logged.
        /// </summary>
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort libraryHandle = currentHandle();
            FocasAPI.Fwlib32_15i_HSSB.ODBERR error = new FocasAPI.Fwlib32_15i_HSSB.ODBERR();
            short rt = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_getdtailerr(libraryHandle, error);
            if (rt != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_getdtailerr> is failed. Error Code: " + rt.ToString(), false);
            }

            err_dtno = error.err_dtno;
            err_no = error.err_no;

            return rt;
        }

        /// <summary>
        /// Single call with no retry. progNumber is passed through unchanged.
        /// </summary>
        public short CncSearch(short progNumber)
        {
            short rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_search(currentHandle(), progNumber);
            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_search> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Single call with no retry. The return code tells the caller whether the program was
        /// removed.
        /// </summary>
        public short CncDelete(short progNumber)
        {
            short rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_delete(currentHandle(), progNumber); 
            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_delete> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// n is ref but only read: it becomes the short length for cnc_download, and lf is passed
        /// as given.
        /// </summary>
        public short CncDownload1(ref int n, char[] lf)
        {
            ushort libraryHandle = currentHandle();
            short length = (short)n;
            short rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_download(libraryHandle, lf, length);
            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_download> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Opens a download. CncDownload1 chunks and then CncDwnend1 are expected to follow on the
        /// same handle.
        /// </summary>
        public short CncDwnstart1()
        {
            short rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_dwnstart(currentHandle());
            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_dwnstart> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Closes the download opened by CncDwnstart1, and the controller's result code is
        /// returned.
        /// </summary>
        public short CncDwnend1()
        {
            short rv = FocasAPI.Fwlib32_15i_HSSB.Focas1.cnc_dwnend(currentHandle());
            if (rv != FocasAPI.Constants.FocasValues.EW_OK)
            {
                Bugout.WriteFile(DebugLevels.GageLogFile, "<cnc_dwnend> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Makes no library call: dir_kind is not read, currentDirectory is always set to the fixed
        /// text below, and the result is always EW_OK.
        /// </summary>
        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
        {
            currentDirectory = "One Directory";
            return FocasAPI.Constants.FocasValues.EW_OK;
        }
        #endregion

        #endregion
    }
}
