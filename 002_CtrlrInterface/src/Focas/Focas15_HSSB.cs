/*
 * Wraps the FOCAS library for Series 15B controllers over HSSB, exposing macro variable, PMC,
 * parameter, offset, program and status calls to the FocasInterface base and its interfaces. Each
 * call takes a library handle from the base (GetCtrlrLibHandle or currentHandle), invokes one
 * Focas1 function, logs nonzero codes through Bugout and returns the raw short code, or a bool in
 * the macro and PMC paths. Many calls repeat while the library returns -1, up to ten times with a
 * 100 ms pause, then pass the first other code to ExamineFocasReturn. Offset and parameter values
 * cross the boundary as scaled integers, using the base's decimal-figure arrays and axis map.
 * Program download runs as start, one or more blocks, then end.
 */
using System;
using System.Linq;
using Utilities.LogFileOutput;
using Utilities;
using GlobalResource;
using FocasAPI.Fwlib32_15B_24AXES_HSSB;

namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Fanuc 15B-24Axes native SDK with HSSB or BNC
    /// </summary>
    internal class Focas15_HSSB : FocasInterface, IFocasInterfaceHSSB, IFocasCommonFunctions
    {
        /// <summary>
        /// Default constructor; all setup is left to the base.
        /// </summary>
        public Focas15_HSSB()
        {
        }
        /// <summary>
        /// Passes needDRO to the base constructor; nothing else is set here.
        /// </summary>
        public Focas15_HSSB(bool needDRO)
            :base(needDRO)
        {
        }
        ~Focas15_HSSB()
        {
            // Runs at finalization, so a connection still open when the object is collected is
            // closed through Disconnect; this runs on the finalizer thread.
            this.Disconnect();
        }

        #region DNC functions

        /// <summary>
        /// Reads one macro variable as a double. The handle comes from GetCtrlrLibHandle, and a
        /// zero handle returns false without contacting the controller. cnc_rdmacro is called up to
        /// ten times while it returns -1, then FanucToDouble turns the raw mantissa and decimal
        /// count into val, and its result becomes the return value.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool retVal = false;
            short ret = -1;

            //get control library handle
            ushort LibHndl;
            GetCtrlrLibHandle(out LibHndl);
            if (LibHndl == 0)
            {
                return false;
            }

            ODBM odbm = new ODBM();
            odbm.dec_val = 0;
            odbm.mcr_val = 0;

            // Buffer length given to cnc_rdmacro for ODBM; the write path passes the same value.
            short outputLen = 10;
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_rdmacro(LibHndl, macNumber, outputLen, odbm);
                // Only -1 is retried; any other code, success included, goes to ExamineFocasReturn
                // and ends the loop. Ten straight -1 results leave ret at -1 after about one
                // second of pauses, and ExamineFocasReturn is not called.
                if (ret != -1)
                {
                    ExamineFocasReturn(LibHndl, false, ret, "cnc_rdmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            // On failure val keeps whatever the caller passed in.
            if (ret == 0)
            {
                retVal = FanucToDouble(odbm.mcr_val, odbm.dec_val, ref val);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdmacro> is failed. Error Code: " + ret.ToString(), false);
            }
            return retVal;
        }
        /// <summary>
        /// Writes one macro variable. DoubleToFanuc first splits dval into a mantissa and a decimal
        /// count; if that fails nothing is sent. The same zero-handle check and -1 retry loop as
        /// the read path then run around cnc_wrmacro.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            long mcr = 0;
            short dec = 0;
            bool retVal = DoubleToFanuc(dval, ref mcr, ref dec);
            if (!retVal)
            {
                return false;
            }
            short outputLen = 10;
            short ret = -1;

            //get control library handle
            ushort LibHndl;
            GetCtrlrLibHandle(out LibHndl);
            if (LibHndl == 0)
            {
                return false;
            }

            for (int i = 0; i < 10; i++)
            {
                // The long mantissa is narrowed to int for the library call.
                ret = Focas1.cnc_wrmacro(LibHndl, macNumber, outputLen, (int)mcr, dec);
                if (ret != -1)
                {
                    ExamineFocasReturn(LibHndl, false, ret, "cnc_wrmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (ret != 0)
            {
                retVal = false;
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrmacro> is failed. Error Code: " + ret.ToString(), false);
            }
            // Logged at Error level on every call, success included, with the arguments and return
            // code.
            Bugout.WriteFile(DebugLevels.Error, string.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, ret), false);
            // The result reflects both the conversion and the cnc_wrmacro return code, so a
            // controller error returns false.
            return retVal;
        }
        /// <summary>
        /// Reads a range of PMC data into data. PmcDataTypeSize maps data_type to bytes per item,
        /// and the handle used for the library call comes from GetCtrlrLibHandle; a zero handle
        /// returns false.
        /// </summary>
        public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data)
        {
            currentHandle();
            bool returnValue = false;

            // Byte addresses are inclusive, so start 100 with count 4 of 2-byte items gives end
            // 107; values beyond the ushort range wrap when cast.
            ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // Buffer length is an 8-byte header plus the data, so 4 items of 2 bytes give 8 + 8 =
            // 16.
            ushort length = (ushort)(8 + PmcDataTypeSize[data_type] * count);//fixed size though output data size=(input size, actual size)

            IODBPMC2 buf = new IODBPMC2();

            //get control library handle
            ushort LibHndl;
            GetCtrlrLibHandle(out LibHndl);
            if (LibHndl == 0)
            {
                return false;
            }
            // The signed start number is cast to ushort to match the library's range arguments.
            ushort startNo = (ushort)start_no;
            short ret = Focas1.pmc_rdpmcrng(LibHndl, adr_type, data_type, startNo, end_no, length, buf);
            // On failure data is not touched and false is returned.
            if (ret == 0)
            {
                // Results are taken out of ldata at data_type's size, and data must hold at least
                // count elements.
                for (int i = 0; i < count; i++)
                {
                    data[i] = PmcRangeItem(buf.ldata, data_type, i);
                }
                returnValue = true;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<pmc_rdpmcrng> is failed. Error Code: " + ret.ToString(), false);
            }
            return returnValue;
        }
        /// <summary>
        /// The download overrides route both the plain and the numbered variants to the same three
        /// calls, cnc_dwnstart, cnc_download and cnc_dwnend, which are meant to run in that order.
        /// </summary>
        internal override short CncStartDownload()
        {
            return CncDwnstart1();
        }
        internal override short CncDownload(ref Int32 n, char[] lf)
        {
            return CncDownload1(ref n, lf);
        }
        internal override short CncEndDownload()
        {
            return CncDwnend1();
        }
        /// <summary>
        /// path is not used; the download starts exactly as in CncStartDownload.
        /// </summary>
        internal override short CncStartDownload2(string path)
        {
            return CncDwnstart1();
        }
        internal override short CncDownload2(ref Int32 n, char[] lf)
        {
            return CncDownload1(ref n, lf);
        }
        internal override short CncEndDownload2()
        {
            return CncDwnend1();
        }
        #endregion

        #region DNC_NC_Funcs

        /// <summary>
        /// Base hook for handle allocation, routed to CncAllclibhndl.
        /// </summary>
        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            return CncAllclibhndl(out handle);
        }
        /// <summary>
        /// Allocates a FOCAS handle. Nonzero codes are logged, with specific messages for -1, -8
        /// and -9. The code is returned unchanged so the caller decides whether to retry, and
        /// handle is whatever the library wrote.
        /// </summary>
        public short CncAllclibhndl(out ushort handle)
        {
            short ret = Focas1.cnc_allclibhndl(out handle);

            switch (ret)
            {
                case 0:
                    break;
                case -1:
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl>: Initialization between MMC function and CNC/PMC is in progress Retry this function until the initialization completes.  ", false);
                    break;
                case -8:
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl>: Allocation of handle number is failed.", false);
                    break;
                case -9:
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl>: Communication error on HSSB. Check the power supply of CNC, HSSB I/F board, HSSB connection cable.", false);
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl> is failed. Error Code: " + ret.ToString(), false);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Frees a handle. -8 is logged as already freed and is still returned to the caller.
        /// </summary>
        public short CncFreelibhndl(ushort handle)
        {
            short ret = Focas1.cnc_freelibhndl(handle);
            switch (ret)
            {
                case 0:
                    break;
                case -8:
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.", false);
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_freelibhndl> is failed. Error Code: " + ret.ToString(), false);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Reads controller identity. On success the char arrays of ODBSYS become strings. On
        /// failure each string output is a single space and the numbers are zero, so the outputs
        /// are never null.
        /// </summary>
        public short CncSysinfo(out string cncType, out string mtType, out string axes, out Int32 maxAxis, out Int32 addInfo)
        {
            ushort lib_handle = currentHandle();
            short ret = 0;
            ODBSYS sysinfo = new ODBSYS();

            //Attempt 10 times to read from CNC then we refresh the handle
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_sysinfo(lib_handle, sysinfo);
                // Each nonzero attempt is logged here, and a final failure is logged again after
                // the loop.
                if (ret != 0)
                {
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_sysinfo> is failed. Error Code: " + ret.ToString(), false);
                }
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_sysinfo");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret == 0)
            {
                cncType = new string(sysinfo.cnc_type);
                mtType = new string(sysinfo.mt_type);
                axes = new string(sysinfo.axes);
                maxAxis = (int)sysinfo.max_axis;
                addInfo = (int)sysinfo.addinfo;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_sysinfo> is failed. Error Code: " + ret.ToString(), false);

                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return ret;
        }

        /// <summary>
        /// Like the other single-shot calls below, no retry is made; the code is logged when
        /// nonzero and returned.
        /// </summary>
        public short CncReset()
        {
            short ret = Focas1.cnc_reset(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_reset> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        public short CncRewindF()
        {
            short ret = Focas1.cnc_rewind(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rewind> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// The library writes into the caller's decFigIn and decFigOut arrays, so they are not
        /// allocated here.
        /// </summary>
        public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut)
        {
            short ret = Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);

            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_getfigure> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Returns one modal code cast to byte; g_data stays 0 when the call fails.
        /// </summary>
        public short CncModal(short type, short block, out byte g_data)
        {
            ushort lib_handle = currentHandle();
            g_data = 0;
            ODBMDL_1 odbmdl = new ODBMDL_1();

            short ret = Focas1.cnc_modal(lib_handle, type, block, odbmdl);

            if (ret == 0)
            {
                g_data = (byte)odbmdl.g_data;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_modal> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// axisCount goes to the library by reference and may be changed by it. On success the
        /// eight fixed slots data1 to data8 are copied as one-character strings into axes[0] to
        /// axes[7], whatever axisCount says, so axes needs at least eight elements.
        /// </summary>
        public short CncRdaxisname(ref short axisCount, ref string[] axes)
        {
            ushort lib_handle = currentHandle();
            ODBAXISNAME odbAxis = new ODBAXISNAME();

            short ret = Focas1.cnc_rdaxisname(lib_handle, ref axisCount, odbAxis);

            if (ret == 0)
            {
                axes[0] = (Char)odbAxis.data1.name + "";
                axes[1] = (Char)odbAxis.data2.name + "";
                axes[2] = (Char)odbAxis.data3.name + "";
                axes[3] = (Char)odbAxis.data4.name + "";
                axes[4] = (Char)odbAxis.data5.name + "";
                axes[5] = (Char)odbAxis.data6.name + "";
                axes[6] = (Char)odbAxis.data7.name + "";
                axes[7] = (Char)odbAxis.data8.name + "";
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdaxisname> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Shared reader for both program-number getters: mdata feeds mainprgNum and data feeds
        /// runningprgNum. Both outputs are 0 on failure.
        /// </summary>
        private short CncReadProgramNum(out Int32 mainprgNum, out Int32 runningprgNum)
        {
            mainprgNum = 0;
            runningprgNum = 0;

            //get control library handle
            ushort LibHndl = currentHandle();

            ODBPRO prgnum = new ODBPRO();

            short ret = Focas1.cnc_rdprgnum(LibHndl, prgnum);
            if (ret == 0)
            {
                mainprgNum = prgnum.mdata;
                runningprgNum = prgnum.data;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdprgnum> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Keeps the running number from the shared reader and drops the main one.
        /// </summary>
        public short CncRdRunningprgnum(out Int32 progNum)
        {
            Int32 mainprgNum;
            return CncReadProgramNum(out mainprgNum, out progNum);
        }

        /// <summary>
        /// Keeps the main number and drops the running one.
        /// </summary>
        public short CncRdprgnum(ref Int32 progNum)
        {
            Int32 runningNum;
            return CncReadProgramNum(out progNum, out runningNum);
        }

        /// <summary>
        /// Copies the status fields one by one into the interface's own FocasODBST, each cast to
        /// sbyte. On failure state is a fresh default instance.
        /// </summary>
        public short CncStatinfo(out CtrlrInterface.Focas.FocasODBST state)
        {
            ushort lib_handle = currentHandle();
            state = new CtrlrInterface.Focas.FocasODBST();
            ODBST ps = new ODBST();
            short ret;

            ret = Focas1.cnc_statinfo(lib_handle, ps);
            if (ret == 0)
            {
                state.aut = (sbyte)ps.aut;
                state.run = (sbyte)ps.run;
                state.alarm = (sbyte)ps.alarm;
                state.edit = (sbyte)ps.edit;
                state.emergency = (sbyte)ps.emergency;
                state.motion = (sbyte)ps.motion;
                state.mstb = (sbyte)ps.mstb;
                state.tmmode = (sbyte)ps.tmmode;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_statinfo> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Reads one tool offset and scales it by the first entry of m_Dec_Fig_In_T: raw 12345 with
        /// 3 figures gives 12.345. dim stays 0 on failure.
        /// </summary>
        public short CncRdtofs(Int16 toolNum, short type, short length, out double dim)
        {
            ushort lib_handle = currentHandle();
            dim = 0;
            ODBTOFS tofInfo = new ODBTOFS();
            short ret = 0;

            //Attempt 10 times to read from CNC then we refresh the handle
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_rdtofs(lib_handle, toolNum, (short)type, (short)length, tofInfo);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret == 0)
            {
                //make sure it is for shape
                int num = m_Dec_Fig_In_T[0];
                dim = ((double)tofInfo.data) / Math.Pow(10, num);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdtofs> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Writes a tool offset. Tool numbers outside 1 to 200 return -1 before any library call.
        /// ConvDouble2Fanuc turns dim into the controller integer, then the -1 retry loop runs.
        /// </summary>
        public short CncWrtofs(Int16 toolNum, short dataType, short exWrkOffset, double dim)
        {
            ushort lib_handle = currentHandle();
            short ret = -1;//write range is 1-200
            int data = 0;
            if (toolNum < 1 || toolNum > 200)
            {
                return ret;
            }
            ConvDouble2Fanuc(dim, ref data);

            //Attempt 10 times to write data to CNC then we refresh the handle
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_wrtofs(lib_handle, toolNum, dataType, exWrkOffset, data);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_wrtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrtofs> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort LibHndl = currentHandle();
            short retVal = 0;

            ODBTLINF tlinf;
            use_no = 0;
            ofs_type = 0;

            tlinf = new ODBTLINF();

            retVal = Focas1.cnc_rdtofsinfo(LibHndl, tlinf);
            if (retVal == 0)
            {
                use_no = tlinf.use_no;
                ofs_type = tlinf.ofs_type;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdtofsinfo> is failed. Error Code: " + retVal.ToString(), false);
            }
            return retVal;
        }
        /// <summary>
        /// Reads work offset offNum for all axes (axis argument -1) and spreads the result over
        /// nine caller slots through m_axesMap.
        /// </summary>
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort lib_handle = currentHandle();
            IODBZOFS buf = new IODBZOFS();
            short os_type = 100; //fixed
            short ret = 0;

            // Slots 0 to 8 are cleared first, so values needs at least nine elements and unmapped
            // axes read as 0.
            int i = 0;
            for (; i < 9; i++)
            {
                values[i] = 0;
            }
            //Attempt 10 times to read from CNC then we refresh the handle
            for (i = 0; i < 10; i++)
            {
                //offNum represent work offset number.
                //0 is common work offset number
                //1 - 99 for M
                //1 - 320 for RTL
                //1 - 956 for T
                ret = Focas1.cnc_rdzofs(lib_handle, offNum, -1, os_type, buf);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_rdzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdzofs> is failed. Error Code: " + ret.ToString(), false);
            }

            // After ten -1 results the index is 10 and the cleared values are returned with -1.
            // Any other nonzero code falls through to the unpacking below.
            if (i == 10)
            {
                return ret;
            }

            for (i = 0; i < 9; i++)
            {
                // m_axesMap holds 1-based controller axis numbers. A 0, or a number above
                // m_sysInfoMaxAxis, leaves the slot at 0. For example, m_axesMap[2] = 3 with
                // m_Dec_Fig_In[2] = 3 and raw 50000 gives values[2] = 50.0.
                if (m_axesMap[i] != 0)
                {
                    if (m_axesMap[i] <= m_sysInfoMaxAxis)
                        values[i] = ((double)buf.data[m_axesMap[i] - 1]) / Math.Pow(10, m_Dec_Fig_In[m_axesMap[i] - 1]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes a work offset. The nine caller values are scaled into buf.data through the same
        /// axis map and decimal figures as CncRdzofs, and controller slots with no mapping keep the
        /// buffer's default.
        /// </summary>
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort lib_handle = currentHandle();
            IODBZOFS buf = new IODBZOFS();
            short os_type = 100; //fixed
            short ret = -1;

            buf.datano = offNum;
            // Type 9 is written as given here; the data slots are filled through m_axesMap, as the
            // read path does.
            buf.type = 9;//set order invalid

            for (int i = 0; i < 9; i++)
            {
                // Scaling rounds half away from zero: 12.5 with 1 figure gives 125, 2.5 with 0
                // figures gives 3, and -2.5 gives -3.
                if (m_axesMap[i] != 0 && m_axesMap[i] <= m_sysInfoMaxAxis)
                    buf.data[m_axesMap[i] - 1] = (Int32)Math.Round(values[i] * Math.Pow(10, m_Dec_Fig_In[m_axesMap[i] - 1]), MidpointRounding.AwayFromZero);
            }

            //Attempt 10 times to write to CNC then we refresh the handle
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_wrzofs(lib_handle, os_type, buf);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_wrzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrzofs> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Reads one parameter per axis, and the array length sets the axis count: a three-element
        /// array reads axes 1, 2 and 3 into value[0] to value[2]. A null or empty array returns 5
        /// without a library call. Failures are reported only through the return code and are not
        /// logged.
        /// </summary>
        public short CncRdParam(Int16 addr, ref Int32[] value)
        {
            ushort lib_handle = currentHandle();

            //the array length decides how many parameters will be read
            if (value == null || value.Length == 0)
            {
                return 5;
            }
            IODBPSD_2 buf = new IODBPSD_2();
            short buflen = 12;
            short ret = 0;

            for (int i = 0; i < 10; i++)
            {
                for (short j = 1; j <= value.Length; j++)
                {
                    ret = Focas1.cnc_rdparam(lib_handle, addr, j, buflen, buf);
                    // Any error stops the inner loop; after a -1 the whole set is read again from
                    // the first axis after the pause, and any other code is returned.
                    if (ret != 0)
                    {
                        // we may need to refresh the handle, so exit this for loop
                        // otherwise attempt 10 times
                        break;
                    }
                    value[j - 1] = buf.rdata.prm_val;
                }
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            return ret;
        }

        /// <summary>
        /// Reads a parameter with axis -1 and scales ldata by m_Dec_Fig_In[0], so 2500 with 3
        /// figures gives 2.5. value is 0 on failure.
        /// </summary>
        public short CncRdParam(Int16 addr, ref double value)
        {
            ushort lib_handle = currentHandle();
            value = 0;

            IODBPSD_1 buf = new IODBPSD_1();
            short buflen = 12;
            short ret = 0;

            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_rdparam(lib_handle, addr, (short)(-1), buflen, buf);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret == 0)
            {
                //make sure it's for shape
                int num = m_Dec_Fig_In[0];
                value = ((double)buf.ldata) / Math.Pow(10, num);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdparam> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Same read as the double overload, but ldata is returned unscaled.
        /// </summary>
        public short CncRdParam(Int16 addr, ref Int32 value)
        {
            ushort lib_handle = currentHandle();
            value = 0;

            IODBPSD_1 buf = new IODBPSD_1();
            short buflen = 12;
            short ret = 0;

            //Attempt 10 times to read from CNC then we refresh the handle
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_rdparam(lib_handle, addr, (short)(-1), buflen, buf);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret == 0)
            {
                value = buf.ldata;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdparam> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Writes a parameter. value is converted by ConvDouble2Fanuc and sent with type -1,
        /// matching the -1 axis used by the reads above.
        /// </summary>
        public short CncWrParam(short addr, double value)
        {
            ushort lib_handle = currentHandle();
            int valConv = 0;
            ConvDouble2Fanuc(value, ref valConv);
            IODBPSD_1 buf = new IODBPSD_1();
            short buflen = 12;
            buf.ldata = valConv;
            buf.datano = addr;
            buf.type = -1;
            short ret = 0;

            //Attempt 10 times to write to CNC then we refresh the handle
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_wrparam(lib_handle, buflen, buf);
                if (ret != -1)
                {
                    // no need to refresh and retry this cnc operation, otherwise attempt 10 times
                    ExamineFocasReturn(lib_handle, false, ret, "cnc_wrparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrparam> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Passes the out value straight from cnc_rdzofsinfo, with no retry.
        /// </summary>
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short ret = Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdzofsinfo> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Reads the controller's alarm data word into bufData.
        /// </summary>
        public short CncAlarm(ref UInt16 bufData)
        {
            ushort LibHndl = currentHandle();
            ODBALM buf = new ODBALM();

            short retVal = Focas1.cnc_alarm(LibHndl, buf);
            // Only -8 causes a refresh and one retry, and the retry uses the refreshed handle.
            if (retVal == -8) // not refresh in rspec
            {
                // RefreshHandle gets the old handle before currentHandle is read again for the
                // retry.
                RefreshHandle(LibHndl);
                LibHndl = currentHandle();
                retVal = Focas1.cnc_alarm(LibHndl, buf);
            }

            // bufData is copied even when both calls fail, so it can hold the buffer default.
            bufData = buf.data;

            if (retVal != 0)
            {
                // ExamineFocasReturn gets an empty function name on this path.
                ExamineFocasReturn(LibHndl, false, retVal, "");
                Bugout.WriteFile(DebugLevels.Error, "<cnc_alarm> is failed. Error Code: " + retVal.ToString(), false);
            }
            return retVal;
        }
        /// <summary>
        /// Both detail fields are copied whether or not the call succeeded.
        /// </summary>
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort LibHndl = currentHandle();

            // Get detail error
            ODBERR buf = new ODBERR();
            short retVal = Focas1.cnc_getdtailerr(LibHndl, buf);
            if (retVal != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_getdtailerr> is failed. Error Code: " + retVal.ToString(), false);
            }
            err_dtno = buf.err_dtno;
            err_no = buf.err_no;
            return retVal;
        }

        public short CncSearch(Int16 progNumber)
        {
            short ret = Focas1.cnc_search(currentHandle(), progNumber);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_search> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        public short CncDelete(Int16 progNumber)
        {
            short ret = Focas1.cnc_delete(currentHandle(), progNumber);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_delete> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Sends one block of program text. n is narrowed to short and is not updated by this
        /// method.
        /// </summary>
        public short CncDownload1(ref Int32 n, char[] lf)
        {
            ushort handle = currentHandle();
            short x = (short)n;

            short ret = Focas1.cnc_download(handle, lf, x);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_download> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        public short CncDwnstart1()
        {
            short ret = Focas1.cnc_dwnstart(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_dwnstart> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        public short CncDwnend1()
        {
            short ret = Focas1.cnc_dwnend(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_dwnend> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Returns the fixed text "One Directory" and 0 without contacting the controller; dir_kind
        /// is not used.
        /// </summary>
        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
        {
            currentDirectory = "One Directory";
            return 0;
        }

        #endregion
    }
}
