/*
 * Connects the FOCAS controller interface to a 16/18-series CNC over HSSB. Each method wraps one
 * Fwlib32_16_18_HSSB library call: it fetches the connection handle, makes the call, and returns
 * the library's status code or a bool. The macro, tool offset, work offset, parameter and
 * system-info calls repeat the call up to ten times, 100 ms apart, while the library answers -1
 * (busy). They then pass the final code to ExamineFocasReturn, and any non-zero code is logged
 * through Bugout at Debug2. Scaled CNC integers become doubles through the inherited decimal-digit
 * tables m_Dec_Fig_In and m_Dec_Fig_In_T, and per-axis values are placed through the inherited
 * m_axesMap.
 */
using System;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Focas
{
    /// <summary>CNC Interface for FOCAS Version 1 and 2 using HSSB cable connections.</summary>
    /// <seealso cref="T:CtrlrInterface.Focas.FocasInterface"/>
    /// <seealso cref="T:CtrlrInterface.Focas.IFocasInterfaceHSSB"/>
    internal class Focas16_HSSB : FocasInterface, IFocasInterfaceHSSB, IFocasCommonFunctions
    {
        #region Constructors
        public Focas16_HSSB()
        { }

        /// <summary>
        /// needDRO is passed to the base class unchanged, and the parameterless constructor uses
        /// the base class's default constructor.
        /// </summary>
        public Focas16_HSSB(bool needDRO)
            : base(needDRO)
        { }

        /// <summary>
        /// Runs Disconnect when the garbage collector finalizes the object, on the finalizer thread
        /// rather than the caller's thread.
        /// </summary>
        ~Focas16_HSSB()
        {
            Disconnect();
        }
        #endregion

        #region Protected Methods
        protected override void define_NC_API_StatInfo()
        {
            // Sets the mode and run-state codes used for this controller series: run start 2, hold
            // 3 and stop 4, with -1 for the reset entry, beside the MDI and MEM mode codes.
            StatInfo_Param = new NC_API_StatInfo()
            {
                Param_Aut_MDI = 0 //0 == MDI mode
                        ,
                Param_Aut_Memory = 1 //1 = MEM mode
                        ,
                Param_run_Reset = -1,
                Param_run_Stop = 4,
                Param_run_Hold = 3,
                Param_run_Start = 2,
            };
        }

        /// <summary>Reads the macro variable as a double</summary>
        protected override bool ReadMacroVariableDbl(Int16 macNumber, ref double val)
        {
            bool rtnValue = false;
            FocasAPI.Fwlib32_16_18_HSSB.ODBM tmp_val = new FocasAPI.Fwlib32_16_18_HSSB.ODBM()
            {
                dec_val = 0
                            ,
                                mcr_val = 0
            };
            ushort cncHandle;
            short focas_ret = -1;
            GetCtrlrLibHandle(out cncHandle);
            // A handle of 0 means no library handle is held, so the method returns false before
            // any library call is made.
            if (cncHandle == 0) 
            { 
                return false; 
            }
            // 10 is passed as the buffer length for the single ODBM record that cnc_rdmacro fills.
            Int16 length = 10;
            int retrytimes;
            // -1 is the busy reply, so the read is repeated up to 10 times, 100 ms apart. Any
            // other code ends the loop once ExamineFocasReturn has seen it. If all ten tries are
            // busy, focas_ret stays -1 and the read fails after about one second of waiting.
            for (retrytimes = 0; retrytimes < 10; retrytimes++)
            {
                focas_ret =  FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdmacro(cncHandle, macNumber, length, tmp_val);
                if (focas_ret != -1)
                {
                    ExamineFocasReturn(cncHandle, false, focas_ret, "cnc_rdmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }


            // The CNC returns the value as the integer mcr_val and its decimal place count
            // dec_val. FanucToDouble combines them, and its result becomes the method's result, so
            // a failed conversion returns false even after a good read.
            if (focas_ret == 0)
            {
                rtnValue = FanucToDouble(tmp_val.mcr_val, tmp_val.dec_val, ref val);
            }
            else 
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdmacro> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            
            return rtnValue;
        }

        /// <summary>
        /// Writes a machine variable to a double value
        /// </summary>
        /// <param name="macNumber">Starting index of macro var</param>
        /// <param name="dval">value to write</param>
        /// <returns>bool value indicating success or failure</returns>
        protected override bool WriteMacroVariableDbl(Int16 macNumber, double dval)
        {
            Int64 tmp_mcr_val = 0;
            Int16 tmp_dec_val = 0;
            // Converting first means a value DoubleToFanuc rejects returns false before the handle
            // is fetched or the CNC is contacted.
            bool conversionResult = DoubleToFanuc(dval, ref tmp_mcr_val, ref tmp_dec_val);
            if (!conversionResult) 
            { 
                return false; 
            }
            // Uses the same record length and the same busy retry as ReadMacroVariableDbl.
            Int16 length = 10;
            Int16 focas_ret = -1;
            ushort cncHandle;
            GetCtrlrLibHandle(out cncHandle);
            if (cncHandle == 0) 
            {
                return false; 
            }
            for (int retrytimes = 0; retrytimes < 10; retrytimes++)
            {
                 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_wrmacro(cncHandle, macNumber, length, (Int32)tmp_mcr_val, tmp_dec_val);                    
                if (focas_ret != -1)
                {
                    ExamineFocasReturn(cncHandle, false, focas_ret, "cnc_wrmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (focas_ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrmacro> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            // Every write is logged at Debug2 with its macro number, value and return code,
            // whether it succeeded or not.
            Bugout.WriteFile(DebugLevels.Debug2, String.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, focas_ret), false);

            // True is returned only when the conversion worked and the CNC accepted the write. The
            // CNC error code itself appears only in the log.
            return conversionResult && focas_ret == 0;
        }

        public override bool ReadPMC(Int16 adr_type, Int16 data_type, Int16 start_no, Int64 count, ref Int32[] data)
        {
            currentHandle();

            bool rtnValue = false;
            // The byte range is inclusive, so count items starting at start_no end at start_no +
            // size * count - 1; e.g. start 100, count 4 of 2-byte items reads 100 through 107.
            ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // The buffer size handed to pmc_rdpmcrng is the data byte count plus 8. For example, 4
            // items of 2 bytes give 8 + 8 = 16. data_type must be a valid index into
            // PmcDataTypeSize for both this line and end_no.
            ushort size = (ushort)(8 + PmcDataTypeSize[data_type] * count);
            FocasAPI.Fwlib32_16_18_HSSB.IODBPMC2 temp_pmc = new FocasAPI.Fwlib32_16_18_HSSB.IODBPMC2();
            ushort cncHandle;
            GetCtrlrLibHandle(out cncHandle);
            if (cncHandle == 0) 
            {
                return false; 
            }
            ushort tmp_start_no = (ushort)start_no;
            // Unlike the macro calls, the PMC range is read once with no busy retry, and start_no
            // is cast to ushort for the call.
            Int16 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.pmc_rdpmcrng(cncHandle, adr_type, data_type, tmp_start_no, end_no, size, temp_pmc);

            if (focas_ret == 0)
            {                
                for (int i = 0; i < count; i++)
                {
                    // Values are taken out of ldata at data_type's size, and data must hold at
                    // least count elements.
                    data[i] = PmcRangeItem(temp_pmc.ldata, data_type, i);
                }
                rtnValue = true;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<pmc_rdpmcrng> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            return rtnValue;
        }

        /// <summary>
        /// The plain and numbered download entry points both map onto the same three library calls:
        /// cnc_dwnstart, cnc_download and cnc_dwnend.
        /// </summary>
        internal override Int16 CncStartDownload()
        {
            return CncDwnstart1();
        }

        internal override Int16 CncDownload(ref Int32 n, Char[] lf)
        {
            return CncDownload1(ref n, lf);
        }

        internal override Int16 CncEndDownload()
        {
            return CncDwnend1();
        }

        internal override Int16 CncStartDownload2(String path)
        {
            return CncDwnstart1();
        }

        internal override Int16 CncDownload2(ref Int32 n, Char[] lf)
        {
            return CncDownload1(ref n, lf);
        }

        internal override Int16 CncEndDownload2()
        {
            return CncDwnend1();
        }

        /// <summary>
        /// Handle allocation requested by the base class goes through CncAllclibhndl, so its
        /// failure reasons are logged.
        /// </summary>
        internal override Int16 AllocatesLibraryHandle(out UInt16 handle)
        {
            return CncAllclibhndl(out handle);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the library's code unchanged; the switch only chooses the log text. No retry is
        /// made here even for -1, so calling again while the CNC link is initializing is up to the
        /// caller.
        /// </summary>
        public Int16 CncAllclibhndl(out UInt16 handle)
        {
            Int16 ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_allclibhndl(out handle);
            switch (ret)
            {
                case 0:
                    break;
                case -1:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl>: Initialization between MMC function and CNC/PMC is in progress Retry this function until the initialization completes.  ", false);
                    break;
                case -8:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl>: Allocation of handle number is failed.", false);
                    break;
                case -9:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl>: Communication error on HSSB. Check the power supply of CNC, HSSB I/F board, HSSB connection cable.", false);
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_allclibhndl> is failed. Error Code: " + ret.ToString(), false);
                    break;
            }
            return ret;

        }
        /// <summary>
        /// -8 gets its own log text for a handle that was already freed, but it is still returned
        /// as a non-zero code like any other failure.
        /// </summary>
        public Int16 CncFreelibhndl(UInt16 handle)
        {
            Int16 ret;
            switch (ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_freelibhndl(handle))
            {
                case 0:
                    break;
                case -8:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.", false);
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_freelibhndl> is failed. Error Code: " + ret.ToString(), false);
                    break;
            }
            return ret;            
        }

        public Int16 CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
        {
            // Uses currentHandle with no zero check. Each non-zero try is logged inside the loop,
            // so a run of busy replies writes one line per try plus a final line after the loop.
            ushort cncHandle = currentHandle();
            Int16 tryRet = 0;
            FocasAPI.Fwlib32_16_18_HSSB.ODBSYS data = new FocasAPI.Fwlib32_16_18_HSSB.ODBSYS();
            for (Int32 retry = 0; retry < 10; retry++)
            {
                tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_sysinfo(cncHandle, data);
                if (tryRet != 0) { Bugout.WriteFile(DebugLevels.Debug2, "<cnc_sysinfo> is failed. Error Code: " + tryRet.ToString(), false); }
                if (tryRet != -1)
                {
                    // The result is handed to ExamineFocasReturn with the label passed here before
                    // the loop exits.
                    ExamineFocasReturn(cncHandle, false, tryRet, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            // On success each char array becomes a string with all of its characters and no
            // trimming. On failure each string is a single space and both numbers are 0, so
            // callers always receive non-null outputs.
            if (tryRet == 0)
            {
                cncType = new String(data.cnc_type);
                mtType  = new String(data.mt_type);
                axes = new String(data.axes); 
                maxAxis = data.max_axis;
                addInfo = data.addinfo;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_sysinfo> is failed. Error Code: " + tryRet.ToString(), false);
                cncType = new String(' ', 1);
                mtType = new String(' ', 1);
                axes = new String(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return tryRet;
        }
        /// <summary>
        /// A single call with no busy retry: the code is logged when non-zero and returned as is.
        /// </summary>
        public Int16 CncReset()
        {
            Int16 tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_reset(currentHandle());
            if (tryRet != 0) 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_reset> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }
        public Int16 CncRewindF()
        {
            // The braces after this call form a plain block with no condition, so the check inside
            // runs after every call.
            Int16 tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rewind(currentHandle());
            {
                if (tryRet != 0)
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rewind> is failed. Error Code: " + tryRet.ToString(), false);
                }
            }
            return tryRet;            
        }
        public Int16 CncGetfigure(Int16 opt, out Int16 maxValidFigs, Int16[] decFigIn, Int16[] decFigOut)
        {
            // The two arrays are passed straight to the library, which fills them; maxValidFigs
            // comes back from the same call.
            Int16 tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            {
                if (tryRet != 0)
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "<cnc_getfigure> is failed. Error Code: " + tryRet.ToString(), false);
                }
            }
            return tryRet;
        }
        public Int16 CncModal(Int16 type, Int16 block, out Byte g_data)
        {
            ushort cncHandle = currentHandle();
            // g_data is cleared first, so a failed call leaves 0 in it alongside the error code.
            g_data = 0;
            FocasAPI.Fwlib32_16_18_HSSB.ODBMDL_1 data = new FocasAPI.Fwlib32_16_18_HSSB.ODBMDL_1();
            Int16 tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_modal(cncHandle, type, block, data);
            if (tryRet == 0) 
            { 
                g_data = data.g_data; 
            }
            else 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_modal> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }
        public Int16 CncRdaxisname(ref Int16 a, ref String[] axes)
        {
            ushort cncHandle = currentHandle();
            FocasAPI.Fwlib32_16_18_HSSB.ODBAXISNAME axis_name = new FocasAPI.Fwlib32_16_18_HSSB.ODBAXISNAME();
            // a goes to cnc_rdaxisname by reference and may come back changed. On success eight
            // names are copied from data1 to data8 into axes[0] to axes[7] whatever a holds, so
            // axes needs at least eight elements. Each name is one character. On failure axes is
            // left untouched.
            Int16 tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdaxisname(cncHandle, ref a, axis_name);
            if (tryRet == 0)
            {
                axes[0] = ((char)axis_name.data1.name).ToString();
                axes[1] = ((char)axis_name.data2.name).ToString();
                axes[2] = ((char)axis_name.data3.name).ToString();
                axes[3] = ((char)axis_name.data4.name).ToString();
                axes[4] = ((char)axis_name.data5.name).ToString();
                axes[5] = ((char)axis_name.data6.name).ToString();
                axes[6] = ((char)axis_name.data7.name).ToString();
                axes[7] = ((char)axis_name.data8.name).ToString();
            }
            else 
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdaxisname> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }
        private Int16 CncReadProgramNum(out Int32 mainprgNum, out Int32 runningprgNum)
        {
            // prgNum for 18 is int, so we can use progNum directly.
            mainprgNum = 0;
            // Both outputs start at 0 and keep that value when cnc_rdprgnum fails. On success
            // mdata goes to the main program output and data to the running program output.
            runningprgNum = 0;
            ushort cncHandle = currentHandle();
            FocasAPI.Fwlib32_16_18_HSSB.ODBPRO prgdat = new FocasAPI.Fwlib32_16_18_HSSB.ODBPRO();
            Int16 tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdprgnum(cncHandle, prgdat);
            if (tryRet == 0)
            {
                mainprgNum = prgdat.mdata;
                runningprgNum = prgdat.data;
            }
            else 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdprgnum> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }

        public Int16 CncRdRunningprgnum(out Int32 progNum)
        {
            // Reads both numbers with one call and hands back only the running program number,
            // together with the call's status code.
            Int32 mainProg;
            return CncReadProgramNum(out mainProg, out progNum);
        }
        public Int16 CncRdprgnum(ref Int32 progNum)
        {
            Int32 runningProg;
            // Reads both numbers with one call and hands back only the main program number,
            // together with the call's status code.
            return CncReadProgramNum(out progNum, out runningProg);
        }

        public Int16 CncStatinfo(out FocasODBST state) 
        {
            ushort cncHandle = currentHandle();
            // state is created before the call, so on failure the caller gets a fresh FocasODBST
            // with none of the CNC fields copied. On success eight status fields are copied across
            // one by one.
            state = new FocasODBST();
            FocasAPI.Fwlib32_16_18_HSSB.ODBST tempData = new FocasAPI.Fwlib32_16_18_HSSB.ODBST();

            Int16 tryRet;
            if ((tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_statinfo(cncHandle, tempData)) == 0)
            {
                state.aut       = tempData.aut;
                state.run       = tempData.run;
                state.alarm     = tempData.alarm;
                state.edit      = tempData.edit;
                state.emergency = tempData.emergency;
                state.motion    = tempData.motion;
                state.mstb      = tempData.mstb;
                state.tmmode    = tempData.tmmode;
            }
            else 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_statinfo> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }

        public Int16 CncRdtofs(Int16 toolNum, Int16 b, Int16 c, out double dim)
        {
            ushort cncHandle = currentHandle();
            dim = 0.0;
            FocasAPI.Fwlib32_16_18_HSSB.ODBTOFS data = new FocasAPI.Fwlib32_16_18_HSSB.ODBTOFS();
            Int16 tryRet = 0;
            // Reads one tool offset with the busy retry; b and c are passed to the library
            // unchanged.
            for (int retry = 0; retry < 10; retry++)
            {
                tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdtofs(cncHandle, toolNum, (Int16)b, (Int16)c, data);
                if (tryRet != -1)
                {
                    ExamineFocasReturn(cncHandle, false, tryRet, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            // The raw integer is scaled by the first entry of m_Dec_Fig_In_T. For example, 12345
            // with 3 digits gives 12.345. dim stays 0.0 when the read fails.
            if (tryRet == 0) 
            { 
                dim = (Double)(data.data / Math.Pow(10, m_Dec_Fig_In_T[0])); 
            }
            else 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdtofs> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }
        public Int16 CncWrtofs(Int16 toolNum, Int16 b, Int16 c, double dim)
        {
            ushort cncHandle = currentHandle();
            Int16 tryRet = -1;
            // Tool numbers outside 1 to 200 return -1 at once, with no library call and no log
            // line.
            if (toolNum < 1 || toolNum > 200) 
            { 
                return tryRet; 
            }
            Int32 outDim = 0;
            // ConvDouble2Fanuc fills outDim with the integer value that is sent to the CNC.
            ConvDouble2Fanuc(dim, ref outDim);
            for (int retry = 0; retry < 10; retry++)
            {
                tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_wrtofs(cncHandle, toolNum, (Int16)b, (Int16)c, outDim);
                if (tryRet != -1)
                {
                    ExamineFocasReturn(cncHandle, false, tryRet, "cnc_wrtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (tryRet != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrtofs> is failed. Error Code: " + tryRet.ToString(), false);
            }
            return tryRet;
        }

        public Int16 CncRdtofsinfo(out Int16 use_no, out Int16 ofs_type)
        {
            ushort cncHandle = currentHandle();
            // Both outputs are 0 unless cnc_rdtofsinfo succeeds.
            use_no = ofs_type = 0;
            FocasAPI.Fwlib32_16_18_HSSB.ODBTLINF data = new FocasAPI.Fwlib32_16_18_HSSB.ODBTLINF();
            Int16 tryRet;
            if ((tryRet = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdtofsinfo(cncHandle, data)) == 0)
            {
                use_no = data.use_no; 
                ofs_type = data.ofs_type;
            }
            else 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdtofsinfo> is failed. Error Code: " + tryRet.ToString(), false); 
            }
            return tryRet;
        }

        /// <summary>Reads workpiece origin offset values</summary>
        public Int16 CncRdzofs(Int16 offNum, ref double[] values)
        {
            ushort cncHandle = currentHandle();
            FocasAPI.Fwlib32_16_18_HSSB.IODBZOFS data = new FocasAPI.Fwlib32_16_18_HSSB.IODBZOFS();
            Int16 length = 36;
            Int16 count = 0, retrytimes = 0;
            // Clears values[0] to values[8] first, so values must hold at least 9 entries, and any
            // slot with no mapped axis reads 0.
            for (int i = 0; i < 9; i++)
            {
                values[i] = 0.0;
            }

            for (retrytimes = 0; retrytimes < 10; retrytimes++)
            {
                // Axis -1 asks for all axes in one record of length 36.
                count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdzofs(cncHandle, offNum, -1, length, data);//XYZABC, ...
                if (count != -1)
                {
                    ExamineFocasReturn(cncHandle, false, count, "cnc_rdzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
             }
            if (count != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdzofs> is failed. Error Code: " + count.ToString(), false);
            }
            // retrytimes reaches 10 only when every try answered -1. In that case the zeroed
            // values are left as they are and -1 is returned.
            if (retrytimes == 10)
            {
                return (count);
            }
            // values[i] is logical slot i, and m_axesMap[i] holds the 1-based CNC axis for that
            // slot, with 0 meaning none; axes above m_sysInfoMaxAxis are skipped. For example,
            // m_axesMap[2] = 3 with 4 digits for that axis turns data.data[2] = 123456 into
            // values[2] = 12.3456.
            for (int i = 0; i < 9; i++)
            {
                if (m_axesMap[i] != 0 && m_axesMap[i] <= m_sysInfoMaxAxis)
                {
                    values[i] = (Double)(data.data[m_axesMap[i] - 1] / Math.Pow(10, m_Dec_Fig_In[m_axesMap[i] - 1]));
                }
            }
            return count;
        }

        public Int16 CncWrzofs(Int16 offNum, double[] values)
        {
            ushort cncHandle = currentHandle(); // handle is needed by focas calls
            FocasAPI.Fwlib32_16_18_HSSB.IODBZOFS data = new FocasAPI.Fwlib32_16_18_HSSB.IODBZOFS();

            // The record length 36 is the same one CncRdzofs uses for reading.
            Int16 length = 36;
            Int16 focas_ret = -1;

            data.datano = offNum;   //G5# which 3
            data.type = 9;

            // Each scaled value is rounded to the nearest unit, halves away from zero, e.g.
            // 1.23456 at 3 digits becomes 1235. Negative values round symmetrically. Each value
            // goes to its CNC axis through m_axesMap, as in the read, scaled by that axis's
            // m_Dec_Fig_In entry, and values needs at least 9 entries.
            for (int i = 0; i < 9; i++)
            {
                if (m_axesMap[i] != 0 && m_axesMap[i] <= m_sysInfoMaxAxis)
                {
                    data.data[m_axesMap[i] - 1] = (int)Math.Round(values[i] * Math.Pow(10, m_Dec_Fig_In[m_axesMap[i] - 1]), MidpointRounding.AwayFromZero);
                }
            }

            // Uses the same busy retry as the read, and the final code is returned whether or not
            // the write took effect.
            for (int retry = 0; retry < 10; retry++)
            {
                focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_wrzofs(cncHandle, length, data);
                if (focas_ret != -1)
                {
                    ExamineFocasReturn(cncHandle, false, focas_ret, "cnc_wrzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (focas_ret != 0) 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrzofs> is failed. Error Code: " + focas_ret.ToString(), false); 
            }
            return focas_ret;
        }

        /// <summary>
        /// Reads value.Length consecutive entries of parameter addr, and a null or empty array
        /// returns 5 without contacting the CNC. count is 0 only if every element was read. After
        /// an error, elements read before it keep their new values and the rest keep what the
        /// caller passed. This overload writes no Bugout line of its own.
        /// </summary>
        public Int16 CncRdParam(Int16 addr, ref Int32[] value)
        {
            ushort cncHandle = currentHandle();
            FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_2 data = new FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_2();
            Int16 length = 12;
            Int16 count = 0;
            if (value == null || value.Length == 0)
            {
                return 5;
            }
            for (int retry = 0; retry < 10; retry++)
            {
                // Parameter index counts from 1, and each element of value is read with its own
                // call. A busy or error reply stops the pass; after a busy one the whole pass is
                // repeated from index 1.
                for (Int16 index = 1; index <= value.Length; index++)
                {
                    count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdparam(cncHandle, addr, index, length, data);
                    if (count != 0)
                    {
                        break;
                    }
                    value[index - 1] = (Int32)data.rdata.prm_val;
                }
                if (count != -1)
                {
                    ExamineFocasReturn(cncHandle, false, count, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            return count;
        }

        /// <summary>
        /// Passes -1 as the axis argument and uses the busy retry. The raw value is scaled by the
        /// first axis's digit count, m_Dec_Fig_In[0]: for example, 2500 at 3 digits gives 2.5.
        /// value stays 0.0 when the read fails.
        /// </summary>
        public Int16 CncRdParam(Int16 addr, ref double value)
        {
            ushort cncHandle = currentHandle();
            value = 0.0;
            Int16 length = 12; // for read single parmaeter length should be 12, or we cannot read all the value from fanuc
            Int16 count = 0;

            FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_1 data = new FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_1();
            for (int retry = 0; retry < 10; retry++)
            {
                count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdparam(cncHandle, addr, -1, length, data);
                if (count != -1)
                {
                    ExamineFocasReturn(cncHandle, false, count, "cnc_rdparam");  
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (count == 0)
            {
                value = (Double)(data.ldata / Math.Pow(10, m_Dec_Fig_In[0]));
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdparam> is failed. Error Code: " + count.ToString(), false);
            }
            return count;
        }


        /// <summary>
        /// Makes the same call and retry as the double overload, but returns ldata unscaled, cast
        /// to Int32, and leaves value at 0 on failure.
        /// </summary>
        public Int16 CncRdParam(Int16 addr, ref Int32 value)
        {
            ushort cncHandle = currentHandle();
            value = 0;
            Int16 length = 12; // for read single parmaeter length should be 12, or we cannot read all the value from fanuc
            Int16 count = 0;

            FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_1 data = new FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_1();
            for (int retry = 0; retry < 10; retry++)
            {
                count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdparam(cncHandle, addr, -1, length, data);
                if (count != -1)
                {
                    ExamineFocasReturn(cncHandle, false, count, "cnc_rdparam");  
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (count == 0) 
            {
                value = (Int32)data.ldata; 
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdparam> is failed. Error Code: " + count.ToString(), false);
            }
            return count;
        }

        public Int16 CncWrParam(Int16 addr, double value)
        {
            ushort cncHandle = currentHandle(); 
            Int32 outVal = 0;
            // ConvDouble2Fanuc gives the integer placed in ldata. The record carries addr as its
            // number and -1 as its type, and is sent with the same busy retry as the reads.
            ConvDouble2Fanuc(value, ref outVal);
            FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_1 data = new FocasAPI.Fwlib32_16_18_HSSB.IODBPSD_1();
            Int16 length = 12; // for read single parmaeter length should be 12, or we cannot read all the value from fanuc
            data.ldata = outVal;
            data.datano = addr;
            data.type = -1;

            Int16 count = 0;
            for (int retry = 0; retry < 10; retry++)
            {
                count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_wrparam(cncHandle, length, data);
                if (count != -1)
                {
                    ExamineFocasReturn(cncHandle, false, count, "cnc_wrparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (count != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_wrparam> is failed. Error Code: " + count.ToString(), false);
            }
            return count;
        }

        public Int16 CncRdzofsinfo(out Int16 exWorkOffsetNumber)
        {
            ushort cncHandle = currentHandle();
            // A single call with no retry; exWorkOffsetNumber is whatever the library writes into
            // it.
            Int16 count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_rdzofsinfo(cncHandle, out exWorkOffsetNumber);
            if (count != 0) 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_rdzofsinfo> is failed. Error Code: " + count.ToString(), false); 
            }            
            return count; 
        }

        public Int16 CncAlarm(ref UInt16 bufData)
        {
            ushort cncHandle = currentHandle();
            FocasAPI.Fwlib32_16_18_HSSB.ODBALM alarm = new FocasAPI.Fwlib32_16_18_HSSB.ODBALM();           
            Int16 count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_alarm(cncHandle, alarm);
            // A -8 reply triggers RefreshHandle and exactly one more cnc_alarm call, using the
            // same local handle value.
            if (count == -8)
            {
                RefreshHandle(cncHandle);
                count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_alarm(cncHandle, alarm);
            }
            // bufData is copied from the record even when the call fails, so callers need the
            // return code to know whether it holds alarm data.
            bufData = alarm.data;
            if (count != 0)
            {
                ExamineFocasReturn(cncHandle, false, count, "");
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_alarm> is failed. Error Code: " + count.ToString(), false);
            }            
            return count;
        }
        public Int16 CncGetdtailerr(ref Int16 err_dtno, ref Int16 err_no)
        {
            ushort cncHandle = currentHandle();
            FocasAPI.Fwlib32_16_18_HSSB.ODBERR data = new FocasAPI.Fwlib32_16_18_HSSB.ODBERR();           
            Int16 count = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_getdtailerr(cncHandle,data);
            if (count != 0) 
            { 
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_getdtailerr> is failed. Error Code: " + count.ToString(), false); 
            }
            // Both outputs are copied whatever the call returned, so check the return code before
            // using them.
            err_dtno = data.err_dtno;
            err_no = data.err_no;          
            return count;
        }
        public Int16 CncSearch(Int16 progNumber)
        {
            // A single call with no retry; the program number is passed as given and the library's
            // code is returned.
            Int16 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_search(currentHandle(), progNumber);
            if (focas_ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_search> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            return focas_ret;
        }
        public Int16 CncDelete(Int16 progNumber)
        {
            Int16 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_delete(currentHandle(), progNumber);
            if (focas_ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_delete> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            return focas_ret;
        }
        public Int16 CncDownload1(ref Int32 n, Char[] lf)
        {
            ushort cncHandle = currentHandle();
            // n is narrowed to Int16 for the library's length argument, so the count must fit in
            // 16 bits. lf is the character block sent to the CNC.
            Int16 n1 = (Int16)(n);
            Int16 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_download(cncHandle, lf, n1);
            if (focas_ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_download> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            return focas_ret;            
        }
        public Int16 CncDwnstart1()
        {
            // Opens a download on the current handle; CncDownload1 blocks follow it, and
            // CncDwnend1 closes it.
            Int16 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_dwnstart(currentHandle());
            if (focas_ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_dwnstart> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            return focas_ret;            
        }        
        public Int16 CncDwnend1() 
        {
            Int16 focas_ret = FocasAPI.Fwlib32_16_18_HSSB.Focas1.cnc_dwnend(currentHandle());
            if (focas_ret != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "<cnc_dwnend> is failed. Error Code: " + focas_ret.ToString(), false);
            }
            return focas_ret; 
        }

        /// <summary>Wraps up cnc_rdpdfcurdir used to get the current tape directory</summary>
        /// <param name="dir_kind">Directory kind</param>
        /// <param name="currentDirectory">Current tape directory</param>
        /// <returns>Error code</returns>
        public Int16 CncRdpdfcurdir(Int16 dir_kind, ref string currentDirectory)
        {
            // Returns a fixed directory name and 0 without any library call, whatever dir_kind is.
            currentDirectory = "One Directory";
            return 0;
        }
        #endregion
    }
}
