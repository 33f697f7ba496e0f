using System;
using Utilities.LogFileOutput;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Utilities;

namespace CtrlrInterface.Focas
{
    public class Focas15i : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions
    {
        /// <summary>
        /// Status code of a successful FOCAS call (EW_OK).
        /// </summary>
        private const short FocasOk = 0;

        #region Constructors


        public Focas15i() : base() { }
        public Focas15i(bool needDRO) : base(needDRO) { }

        #endregion Constructors


        #region Destructor

        /// <summary>
        /// The finalizer releases the controller connection if the object is dropped without an
        /// explicit disconnect.
        /// </summary>
        ~Focas15i()
        {
            Disconnect();
        }
        #endregion Destructor


        /// <summary>
        /// Read CNC State
        /// </summary>
        protected override void define_NC_API_StatInfo()
        {
            // These codes map the controller's mode and run values for this series; 1 and 3 are
            // the MDI and memory modes, 8 marks reset, and 0 to 2 are stop, hold and start.
            StatInfo_Param = new NC_API_StatInfo();

            StatInfo_Param.Param_Aut_MDI = 1;
            StatInfo_Param.Param_Aut_Memory = 3;
            StatInfo_Param.Param_run_Reset = 8;
            StatInfo_Param.Param_run_Stop = 0;
            StatInfo_Param.Param_run_Hold = 1;
            StatInfo_Param.Param_run_Start = 2;
            return;
        }

        /// <summary>
        /// Read macro variable.
        /// </summary>
        /// <param name="macNumber">Macro number</param>
        /// <param name="val">Macro value</param>
        /// <returns></returns>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool success = false;
            short focasReturn = -1;

            ushort handle;
            GetCtrlrLibHandle(out handle);
            if( handle == 0 )
                return false;

            FocasAPI.Fwlib32_15i.ODBM macStruct = new FocasAPI.Fwlib32_15i.ODBM();
            macStruct.dec_val = 0;	/* Decimal point */
            macStruct.mcr_val = 0;	/* Macro value */

            // Fixed byte length passed to the library for the macro record; it must match the
            // layout of ODBM for the call to fill both fields.
            short FucusLength = 10;

            // Up to ten attempts; a -1 result is treated as transient and retried after 100 ms,
            // anything else is final.
            for (int i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdmacro(handle, macNumber, FucusLength, macStruct);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdmacro");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            // Only a final FocasOk converts the value; after ten -1 results val is left as the
            // caller passed it and false is returned.
            if (focasReturn == FocasOk)
            {
                // The controller returns a scaled integer plus a decimal-place count, and
                // FanucToDouble joins them; for example mcr_val 12345 with dec_val 3 stands for
                // 12.345 if the helper divides by 10 to the dec_val power.
                success = FanucToDouble(macStruct.mcr_val, macStruct.dec_val, ref val);
            } else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdmacro> is failed. Error Code: " + focasReturn.ToString(), false);

            return success;
        }

        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            long mcr_val = 0;
            short dec_val = 0;
            // The conversion must succeed before any handle is taken, so a value DoubleToFanuc
            // rejects never reaches the controller.
            bool success = DoubleToFanuc(dval, ref mcr_val, ref dec_val);
            if (!success)
                return false;

            short FucusLength = 10;

            short focasReturn = -1;

            ushort handle;
            GetCtrlrLibHandle(out handle);
            if (handle == 0)
                return false;

            for (int i = 0; i < 10; i++)
            {
                // The mantissa is cast down to int here; a long from DoubleToFanuc that does not
                // fit in 32 bits is truncated by the cast.
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_wrmacro(handle, macNumber, FucusLength, (int)mcr_val, dec_val);
                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_wrmacro");
                    break;
                }

                Thread.Sleep(100);
            }

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrmacro> is failed. Error Code: " + focasReturn.ToString(), false);

            // This trace line is written on every call, success or not, at the Error level.
            Bugout.WriteFile(DebugLevels.Error, string.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, focasReturn), false);

            // The result is true only when the conversion worked and cnc_wrmacro returned
            // FocasOk.
            return success && focasReturn == FocasOk;
        }


        #region FocasInterface interface implementations

        public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data)
        {
            currentHandle();
            bool rtv = false;

            // The byte range is inclusive, so end_no is start_no + size * count - 1; start 100
            // with count 4 of 2-byte items reads 100 through 107. Both bounds are cast to ushort,
            // so a negative start or a sum above 65535 wraps.
            ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // The 8 bytes cover the header ahead of the data area, then one element size per item;
            // four items of a 4-byte type give 8 + 16 = 24.
            ushort length = (ushort)(8 + PmcDataTypeSize[data_type] * count);
            FocasAPI.Fwlib32_15i.IODBPMC2 buf = new FocasAPI.Fwlib32_15i.IODBPMC2();

            ushort handle;
            GetCtrlrLibHandle(out handle);
            if (handle == 0)
                return false;

            ushort uStart_no = (ushort)start_no;
            short ret = FocasAPI.Fwlib32_15i.Focas1.pmc_rdpmcrng(handle, adr_type, data_type, uStart_no, end_no, length, buf);
            if (ret == FocasOk)
            {
                // Values are taken out of ldata at data_type's size, and data must hold at least
                // count elements or the copy throws.
                for (int i = 0; i < count; i++)
                {
                    data[i] = PmcRangeItem(buf.ldata, data_type, i);
                }
                rtv = true;
            }
            else
                Bugout.WriteFile(DebugLevels.Error, "<pmc_rdpmcrng> is failed. Error Code: " + ret.ToString(), false);

            return rtv;
        }

        internal override short CncStartDownload()
        {
            // The first download path uses the "3" family of calls with type 0; start, chunk and
            // end must come from the same family.
            return CncDwnstart3(0);
        }

        internal override short CncDownload(ref int n, char[] lf)
        {
            return CncDownload3(ref n, lf);
        }

        internal override short CncEndDownload()
        {
            return CncDwnend3();
        }

        internal override short CncStartDownload2(string path)
        {
            // The second download path uses the "4" family, which also takes a target directory.
            return CncDwnstart4(0, path);
        }

        internal override short CncDownload2(ref int n, char[] lf)
        {
            return CncDownload4(ref n, lf);
        }

        internal override short CncEndDownload2()
        {
            return CncDwnend4();
        }

        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            // Port is narrowed to ushort; the fixed 3 passed to the library is its connection
            // timeout argument.
            return CncAllclibhndl3(m_ipaddr, (ushort)m_iport, out handle);
        }
        #endregion FocasInterface interface implementations


        #region Focas Wrapper functions

        /// <summary>
        /// Establish connection with CNC.
        /// To disconnect with CNC, use "cnc_freelibhndl".
        /// Be careful to avoid trying to allocate a handle when the handle is already allocated. When allocating a handle to the library already allocated, the same hanlde value as the previous one is returned.
        /// Only 1 of this Handle can be used on the same process at the same time.
        /// Allocation number is not limited. Recommended number is 10 or less.
        /// </summary>
        /// <param name="ipaddr">IP address</param>
        /// <param name="port">Port no.</param>
        /// <param name="handle">returned handle for the connected CNC</param>
        /// <returns>
        /// EW_OK : not error
        /// EW_TCPIP_NO_REASON : TCP/IP Error
        /// </returns>
        public short CncAllclibhndl3(string ipaddr, ushort port, out ushort handle)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_allclibhndl3(ipaddr, port, 3, out handle);
            if (focasReturn != FocasOk)
            {
                // -16, -15 and -8 get their own log texts so a socket fault, a missing series DLL
                // and a failed handle allocation can be told apart.
                if (focasReturn == -16)
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl3>: Socket communication error, Check the power supply of CNC, Ethernet I/F board, Ethernet connection cable.", false);
                else if (focasReturn == -15)
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl3>: There is no DLL file for each CNC series. ", false);
                else if (focasReturn == -8)
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl3>: Allocation of handle number is failed.", false);
                else
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_allclibhndl3> is failed. Error Code: " + focasReturn.ToString(), false);
            }

            return focasReturn;
        }

        /// <summary>
        /// Disconnect with CNC.
        ///This function cuts the communication route between the application and the control of CNC. Available handle count is returned.
        /// The deallocated handle number is reset immediately.
        ///If cnc_freelibhndl function is executed more than once, EW_HANDLE is returned.
        ///If cnc_freelibhndl function is not executed after other functions produced EW_SOCKET, the handle is seemingly established, but the redundant function execution wil cause problems at the data ports, which will lead to EW_SOCKET for cnc_allhndl3.
        /// </summary>
        /// <param name="handle">Library handle obtained before</param>
        /// <returns>
        /// EW_OK    : 
        /// EW_HANDLE: Library handle is invalid.
        /// </returns>
        public short CncFreelibhndl(ushort handle)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_freelibhndl(handle);

            // -8 here means the handle was already released, so it is logged with its own message
            // rather than as a generic failure.
            if (focasReturn != FocasOk && focasReturn != -8)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_freelibhndl> is failed. Error Code: " + focasReturn.ToString(), false);
            else if (focasReturn == -8)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.", false);

            return focasReturn;
        }

        /// <summary>
        /// Read CNC controller info.
        /// </summary>
        /// <param name="cncType">CNC Type</param>
        /// <param name="mtType">Machine Tool Type</param>
        /// <param name="axes">Name of Controlled Axes</param>
        /// <param name="maxAxis">Maximum # of Controlled Axes</param>
        /// <param name="addInfo">CNC Type Additional Information</param>
        /// <returns>return</returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
        {
            ushort handle = currentHandle();
            short focasReturn = 0;

            FocasAPI.Fwlib32_15i.ODBSYS sysInfo = new FocasAPI.Fwlib32_15i.ODBSYS();

            for (int i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_sysinfo(handle, sysInfo);
                if (focasReturn != FocasOk)
                    Bugout.WriteFile(DebugLevels.Error, "<cnc_sysinfo> is failed. Error Code: " + focasReturn.ToString(), false);

                // Unlike the other retry loops, every failed attempt is logged here, so a
                // controller returning -1 ten times writes ten lines plus the final one.
                if (focasReturn != -1)
                {
                    // The tag passed to ExamineFocasReturn is "cnc_rdtofs" although the call is
                    // cnc_sysinfo.
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdtofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            
            if (focasReturn == FocasOk)
            {
                cncType = new string(sysInfo.cnc_type);
                mtType = new string(sysInfo.mt_type);
                axes = new string(sysInfo.axes);
                maxAxis = sysInfo.max_axis;
                addInfo = sysInfo.addinfo;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_sysinfo> is failed. Error Code: " + focasReturn.ToString(), false);
                // On failure each text output is a single space rather than null, so callers can
                // use the strings without a null check.
                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }

            return focasReturn;
        } // end CncSysinfo

        /// <summary>
        /// Reset the CNC, reset PMC, and then automatically re-establish the network with CNC.
        /// </summary>
        /// <returns></returns>
        public short CncReset()
        {
            ushort handle = currentHandle();
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_reset(handle);

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_reset> is failed. Error Code: " + focasReturn.ToString(), false);
            return focasReturn;
        }


        /// <summary>
        /// After a BG-edit, the operator can select the operation in which the edited program is searched from the beginning.
        /// The focus of the focas library is gone to EDIT process.
        /// </summary>
        /// <returns></returns>
        public short CncRewindF()
        {
            ushort handle = currentHandle();
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rewind(handle);

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rewind> is failed. Error Code: " + focasReturn.ToString(), false);
            return focasReturn;
        }

        /// <summary>
        /// Read digit of input and output data from cnc at user task.
        /// </summary>
        /// <param name="opt">
        /// Specifies data to be read. 
        /// 0: read the data of input an output in machine
        /// 1: refer to max data number of axial data (1~5) in the array.
        /// 2: read the data of input in machining program 
        /// 3: read the data of output in machining program 
        /// 4: read the data of input in machining program
        /// </param>
        /// <param name="maxValidFigs">Maximum # of Valid Data Figures</param>
        /// <param name="decFigIn">Controlled-Axis Input Minimum Increment</param>
        /// <param name="decFigOut">Controlled-Axis Output Minimum Increment</param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut)
        {
            ushort handle = currentHandle();

            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_getfigure(handle, opt, out maxValidFigs, decFigIn, decFigOut);
            
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_getfigure> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }

        /// <summary>
        /// Read cnc calculation commands and execution conditions.
        /// Refer T & G command used at prior block from Modal Information
        /// </summary>
        /// <param name="type">
        /// Specifies an address of the data to read.
        /// g: G code
        /// </param>
        /// <param name="block">
        /// Specifies a block to be read: 0 for the data in executing block. 
        /// </param>
        /// <param name="g_data">Block data modal</param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncModal(short type, short block, out byte g_data)
        {
            FocasAPI.Fwlib32_15i.ODBMDL_1 modalStruct = new FocasAPI.Fwlib32_15i.ODBMDL_1();

            ushort handle = currentHandle();
            g_data = 0;
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_modal(handle, type, block, modalStruct);
            if (focasReturn == FocasOk)
            {
                g_data = modalStruct.g_data;
            }
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_modal> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }

        /// <summary>
        /// Read axis name.
        /// </summary>
        /// <param name="a">
        /// specifies the number of path
        /// a = 0 : Controls current path number of axis
        /// </param>
        /// <param name="axes">
        /// (With a = 0 specified) Controlled axis name 
        /// </param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncRdaxisname(ref short a, ref string[] axes)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_15i.ODBAXISNAME axisInfo = new FocasAPI.Fwlib32_15i.ODBAXISNAME();
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdaxisname(handle, ref a, axisInfo);

            if (focasReturn == FocasOk)
            {
                // Each axis name is the low part of a fixed record; axes must already hold at
                // least eight entries or this throws. Only eight slots are copied no matter how
                // many axes the controller reports.
                axes[0] = ((char)axisInfo.data1.name).ToString();
                axes[1] = ((char)axisInfo.data2.name).ToString();
                axes[2] = ((char)axisInfo.data3.name).ToString();
                axes[3] = ((char)axisInfo.data4.name).ToString();
                axes[4] = ((char)axisInfo.data5.name).ToString();
                axes[5] = ((char)axisInfo.data6.name).ToString();
                axes[6] = ((char)axisInfo.data7.name).ToString();
                axes[7] = ((char)axisInfo.data8.name).ToString();
            }
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdaxisname> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;

        } // end CncRdaxisname

        /// <summary>
        /// Read cnc program number
        /// </summary>
        /// <param name="mainprgNum">Number of machining program</param>
        /// <param name="runningprgNum">Sub program called by a main program(M98) or number of additional workpiece coordiinate system</param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
        {
            // Both outputs start at zero so a failed read never leaves them unassigned.
            mainprgNum = 0;
            runningprgNum = 0;

            ushort handle = currentHandle();
            FocasAPI.Fwlib32_15i.ODBPRO opro = new FocasAPI.Fwlib32_15i.ODBPRO();

            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdprgnum(handle, opro);
            if (focasReturn == FocasOk)
            {
                // mdata is the main program and data the one now running; the two public wrappers
                // below each keep only one of them.
                mainprgNum = opro.mdata;
                runningprgNum = opro.data;
            } else {
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdprgnum> is failed. Error Code: " + focasReturn.ToString(), false);
            }
            return focasReturn;
        }

        public short CncRdRunningprgnum(out int progNum)
        {
            int unused;
            return CncReadProgramNum(out unused, out progNum);
        }
        public short CncRdprgnum(ref int progNum)
        {
            int unused;
            return CncReadProgramNum(out progNum, out unused);
        }

        /// <summary>
        /// Read status information
        /// </summary>
        /// <param name="state">Machine state</param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncStatinfo(out FocasODBST state)
        {
            ushort handle = currentHandle();
            state = new FocasODBST();
            FocasAPI.Fwlib32_15i.ODBST stat = new FocasAPI.Fwlib32_15i.ODBST();

            short focasReturn;
            if ((focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_statinfo(handle, stat)) == FocasOk)
            {
                // Only these seven fields are copied; the other members of FocasODBST keep their
                // defaults.
                state.aut = stat.aut;
                state.run = stat.run;
                state.alarm = stat.alarm;
                state.edit = stat.edit;
                state.emergency = stat.emergency;
                state.motion = stat.motion;
                state.mstb = stat.mstb;
            }
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_statinfo> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }

        /// <summary>
        /// Read tool offset.
        /// </summary>
        /// <param name="toolNum">Tool offset number</param>
        /// <param name="b">
        /// Offset type.
        /// 0-used dimension
        /// 1-wear dimension
        /// 2:	Y-axis geometry offset 
        /// 3:	Y-axis wear offset 
        /// </param>
        /// <param name="c">Versatile input type, 0.</param>
        /// <param name="dim">Tool offset value retrieved from CNC.</param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncRdtofs(short toolNum, short b, short c, out double dim)
        {
            ushort handle = currentHandle();
            dim = 0;

            FocasAPI.Fwlib32_15i.ODBTOFS toolOfs = new FocasAPI.Fwlib32_15i.ODBTOFS();

            short focasReturn = 0;

            for (int i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdtofs(handle, toolNum, b, c, toolOfs);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdtofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn == FocasOk)
                dim = ( toolOfs.data / Math.Pow(10,  m_Dec_Fig_In_T[0]));
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdtofs> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }

        /// <summary>
        /// Write tool offset
        /// </summary>
        /// <param name="toolNum">Tool offset number</param>
        /// <param name="b">
        /// Offset type.
        /// 0-used dimension
        /// 1-wear dimension
        /// 2:	Y-axis geometry offset 
        /// 3:	Y-axis wear offset 
        /// </param>
        /// <param name="c">dummy - Versatile input type, 0</param>
        /// <param name="dim">Tool offset value to be written to CNC.</param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncWrtofs(short toolNum, short b, short c, double dim)
        {
            ushort handle = currentHandle();
            short ret = -1;
            int value = 0;

            // Tool numbers outside 1 to 200 are refused locally and return -1 without contacting
            // the controller.
            if (toolNum < 1 || toolNum > 200) // T <= 200 :check the number of tool
                return ret;

            // ConvDouble2Fanuc turns the value into the controller's scaled integer before it is
            // sent.
            ConvDouble2Fanuc(dim, ref value);

            for (int i = 0; i < 10; i++)
            {
                ret = FocasAPI.Fwlib32_15i.Focas1.cnc_wrtofs(handle, toolNum, b, c, value);

                if (ret != -1)
                {
                    ExamineFocasReturn(handle, false, ret, "cnc_wrtofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (ret != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrtofs> is failed. Error Code: " + ret.ToString(), false);

            return ret;
        }

        /// <summary>
        /// Read tool offset information.
        /// </summary>
        /// <param name="use_no">Maximum valid tool offset number</param>
        /// <param name="ofs_type">
        /// Type of tool offset value
        /// 0: Fanuc type (geometry and wear dimensions) 
        /// 1: T0-Tool type (geometry dimensions only) 
        /// 3: Y Axis Offset
        /// </param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort handle = currentHandle();

            FocasAPI.Fwlib32_15i.ODBTLINF toLinfo;

            // Both outputs are set to zero first so they are defined when the read fails.
            int tmp = 0;
            use_no = (short)tmp;
            ofs_type = (short)tmp;

            toLinfo = new FocasAPI.Fwlib32_15i.ODBTLINF();
            short focasReturn;
            if ((focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdtofsinfo(handle, toLinfo)) == FocasOk)
            {
                use_no = toLinfo.use_no;
                ofs_type = toLinfo.ofs_type;
            }
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdtofsinfo> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }
        
        /// <summary>
        /// Read workoffset
        /// </summary>
        /// <param name="offNum">work offset number</param>
        /// <param name="values">Read values</param>
        /// <returns></returns>
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort handle = currentHandle();

            FocasAPI.Fwlib32_15i.IODBZOFS zOfs = new FocasAPI.Fwlib32_15i.IODBZOFS();

            // Byte length for the work offset record, matching the nine axis values that IODBZOFS
            // carries.
            short dataLengthAxis = 44;

            short focasReturn = 0;
            int i = 0;
            // values must hold at least nine entries; they are cleared first so axes that are not
            // mapped read as zero.
            for (i = 0; i < 9; i++)
                values[i] = 0;
            
            for (i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdzofs(handle, offNum, -1, dataLengthAxis, zOfs);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdzofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdzofs> is failed. Error Code: " + focasReturn.ToString(), false);

            // The loop only reaches 10 when every try returned -1; in that case the cleared values
            // are kept. Other failures fall through and still convert whatever zOfs holds.
            if (i == 10)
                return focasReturn;

            // m_axesMap holds one-based controller axis numbers for each of the nine slots; 0 or a
            // number above the reported maximum leaves that slot at zero. A mapped value of 2
            // reads data[1] and scales it by that axis's input decimals.
            for (i = 0; i < 9; i++)
                if ((m_axesMap[i] != 0)  && (m_axesMap[i] <= m_sysInfoMaxAxis)) 
                     values[i] = (zOfs.data[m_axesMap[i] - 1] / Math.Pow(10, m_Dec_Fig_In[m_axesMap[i] - 1]));
            
             return focasReturn;
        }

        /// <summary>
        /// Write workoffset
        /// </summary>
        /// <param name="offNum">work offset number</param>
        /// <param name="values">Write values</param>
        /// <returns></returns>
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort handle = currentHandle();

            FocasAPI.Fwlib32_15i.IODBZOFS zOfs = new FocasAPI.Fwlib32_15i.IODBZOFS();
            short dataLengthAxis = 44;
            short focasReturn = -1;

            zOfs.datano = offNum;
            // Writes go out for all nine axes through the axis map used when reading, rounded
            // to nearest with halves away from zero.
            zOfs.type = 9; // 9 axes
            int i = 0;
            for (i = 0; i < 9; i++)
                if ((m_axesMap[i] != 0)  && (m_axesMap[i] <= m_sysInfoMaxAxis))
                    zOfs.data[m_axesMap[i] - 1] = (int)Math.Round(values[i] * Math.Pow(10, m_Dec_Fig_In[m_axesMap[i] - 1]), MidpointRounding.AwayFromZero);

            for (i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_wrzofs(handle, dataLengthAxis, zOfs);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_wrzofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrzofs> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }        

        /// <summary>
        /// Read Parameter value.
        /// </summary>
        /// <param name="addr">
        /// Parameter number
        /// </param>
        /// <param name="value">
        /// Parameter value
        /// </param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncRdParam(short addr, ref int[] value)
        {
            ushort handle = currentHandle();

            // A null or empty array returns EW_DATA before any call to the controller.
            if ((value == null) || (value.Length == 0))
                return FocasAPI.Fwlib32_15i.Focas1.EW_DATA;

            FocasAPI.Fwlib32_15i.IODBPSD_2 rdParam = new FocasAPI.Fwlib32_15i.IODBPSD_2();

            short dataSize = 12;
            short focasReturn = 0;
            for (int i = 0; i < 10; i++)
            {
                // Each array slot j is read as axis j of the same parameter, starting at 1, so
                // value.Length sets how many axes are fetched.
                for (short j = 1; j <= value.Length; j++)
                {
                    focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdparam(handle, addr, j, dataSize, rdParam);
                    // Any error drops out of the inner loop; after a -1 the whole set is read again
                    // from axis 1 on the next try.
                    if (focasReturn != FocasOk)
                        break;

                    value[j - 1] = rdParam.rdata.prm_val;
                }

                // A failing axis stops the pass, so its return code is the one kept.
                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            return focasReturn;
        }

        /// <summary>
        /// Read Parameter value.
        /// </summary>
        /// <param name="addr">
        /// Parameter number
        /// </param>
        /// <param name="value">
        /// Parameter value
        /// </param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncRdParam(short addr, ref double value)
        {
            ushort handle = currentHandle();
            value = 0;

            FocasAPI.Fwlib32_15i.IODBPSD_1 rdParam = new FocasAPI.Fwlib32_15i.IODBPSD_1();

            short dataSize = 12;

            short focasReturn = 0;
            for (int i = 0; i < 10; i++)
            {
                // Type -1 asks for the parameter as a whole rather than per axis.
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdparam(handle, addr, -1, dataSize, rdParam);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn == FocasOk)
                value = rdParam.ldata / Math.Pow(10, m_Dec_Fig_In[0]);
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdparam> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }

        /// <summary>
        /// Read Parameter value.
        /// </summary>
        /// <param name="addr">
        /// Parameter number
        /// </param>
        /// <param name="value">
        /// Parameter value
        /// </param>
        /// <returns>
        /// EW_OK     (0) : Normal termination.
        /// EW_HANDLE (-8) : Handle number is illegal.
        /// </returns>
        public short CncRdParam(short addr, ref int value)
        {
            ushort handle = currentHandle();

            value = 0;

            FocasAPI.Fwlib32_15i.IODBPSD_1 rdParam = new FocasAPI.Fwlib32_15i.IODBPSD_1();

            short dataSize = 12;

            short focasReturn = 0;
            for (int i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdparam(handle, addr, -1, dataSize, rdParam);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn == FocasOk)
                value = rdParam.ldata;
            else
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdparam> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }

        /// <summary>
        /// Write parameter value
        /// </summary>
        /// <param name="addr">Parameter number</param>
        /// <param name="value">Parameter value</param>
        /// <returns></returns>
        public short CncWrParam(short addr, double value)
        {
            ushort handle = currentHandle();
            int wrValue = 0;
            // The value is scaled to the controller's integer form before sending, the reverse of
            // the double read above.
            ConvDouble2Fanuc(value, ref wrValue);

            short dataSize = 12;
            FocasAPI.Fwlib32_15i.IODBPSD_1 wrParam = new FocasAPI.Fwlib32_15i.IODBPSD_1();

            wrParam.ldata = wrValue;
            wrParam.datano = addr;
            // -1 marks the parameter as a non-axis value, matching the -1 used by the reads.
            wrParam.type = -1;

            short focasReturn = 0;
            for (int i = 0; i < 10; i++)
            {
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_wrparam(handle, dataSize, wrParam);

                if (focasReturn != -1)
                {
                    ExamineFocasReturn(handle, false, focasReturn, "cnc_wrparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_wrparam> is failed. Error Code: " + focasReturn.ToString(), false);
            return focasReturn;
        }


        /// <summary>
        /// Read active work offset number.
        /// </summary>
        /// <param name="exWorkOffsetNumber">Active work offset number</param>
        /// <returns></returns>
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_rdzofsinfo> is failed. Error Code: " + focasReturn.ToString(), false);
            return focasReturn;
        }

        /// <summary>
        /// Read alarm
        /// </summary>
        /// <param name="bufData">Alarm data</param>
        /// <returns>Success(EW_OK) or failed(EW_HANDLE, EW_VERSION, EW_SOCKET,EW_BUSY,EW_PROTOCOL)</returns>
        public short CncAlarm(ref ushort bufData)
        {

            ushort handle = currentHandle();
            FocasAPI.Fwlib32_15i.ODBALM alarmS = new FocasAPI.Fwlib32_15i.ODBALM();

            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_alarm(handle, alarmS);
            // -8 means the handle went stale; RefreshHandle is called and the read retried once.
            // The same handle variable is reused for the retry.
            if (focasReturn == -8)
            {
                RefreshHandle(handle);
                focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_alarm(handle, alarmS);
            }

            // bufData is copied even after a failed call, so it may hold the struct's default
            // rather than alarm data.
            bufData = alarmS.data;

            if (focasReturn != FocasOk)
            {
                ExamineFocasReturn(handle, false, focasReturn, "");
                Bugout.WriteFile(DebugLevels.Error, "<cnc_alarm> is failed. Error Code: " + focasReturn.ToString(), false);
            }

            return focasReturn;
        }

        /// <summary>
        /// Detail alarm.
        /// </summary>
        /// <param name="err_dtno"></param>
        /// <param name="err_no"></param>
        /// <returns></returns>
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort handle = currentHandle();
            FocasAPI.Fwlib32_15i.ODBERR error = new FocasAPI.Fwlib32_15i.ODBERR();

            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_getdtailerr(handle, error);

            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_getdtailerr> is failed. Error Code: " + focasReturn.ToString(), false);

            // The detail fields are copied whatever the return code, so they are only meaningful
            // when FocasOk is returned.
            err_dtno = error.err_dtno;
            err_no = error.err_no;

            return focasReturn;
        }

        /// <summary>
        /// In the memory operation mode, the program corresponding to the specified program number or sequence number is searched from inside CNC memory.
        /// 지정한 program의 번호 또는 순번의 program을 CNC 메모리 내부에서 검색
        /// </summary>
        /// <param name="progNumber">
        /// Program number, Sequence number
        /// +PPPPO : Searches the program corresponding to the specified program number
        /// -PPPPO : Searches the program corresponding to the specified sequence number. 
        /// </param>
        /// <returns></returns>
        public short CncSearch(short progNumber)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_search(currentHandle(), progNumber);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_search> is failed. Error Code: " + focasReturn.ToString(), false);
    
            return focasReturn;
        }

        /// <summary>
        /// Delete the program stored at Background edit or Foreground edit.
        /// </summary>
        /// <param name="progNumber">Program number to be deleted</returns>
        public short CncDelete(short progNumber)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_delete(currentHandle(), progNumber);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_delete> is failed. Error Code: " + focasReturn.ToString(), false);
   
            return focasReturn;
        }


        public short CncDownload3(ref int n, char[] lf)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_download3(currentHandle(), ref n, lf);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_download3> is failed. Error Code: " + focasReturn.ToString(), false);
   
            return focasReturn;
        }


        public short CncDwnstart3(short a)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_dwnstart3(currentHandle(), a);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_dwnstart3> is failed. Error Code: " + focasReturn.ToString(), false);
  
            return focasReturn;
        }

        public short CncDwnend3()
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_dwnend3(currentHandle());
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_dwnend3> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }


        public short CncDownload4(ref int n, char[] lf)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_download4(currentHandle(), ref n, lf);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_download4> is failed. Error Code: " + focasReturn.ToString(), false);
 
            return focasReturn;
        }

        public short CncDwnstart4(short a, string uploadDir)
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_dwnstart4(currentHandle(), a, uploadDir);
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_dwnstart4> is failed. Error Code: " + focasReturn.ToString(), false);
 
            return focasReturn;
        }

        public short CncDwnend4()
        {
            short focasReturn = FocasAPI.Fwlib32_15i.Focas1.cnc_dwnend4(currentHandle());
            if (focasReturn != FocasOk)
                Bugout.WriteFile(DebugLevels.Error, "<cnc_dwnend4> is failed. Error Code: " + focasReturn.ToString(), false);

            return focasReturn;
        }


        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
        {
            // No controller call is made here: the directory is a fixed text and 0 is always
            // returned.
            currentDirectory = "One Directory";
            return 0;
        }

        #endregion Focas Wrapper functions


        public override bool GetMachineState(ref Utilities.MachineObject.MachineState state)
        {
            bool success = false;
            try
            {
                ushort focasHandle;
                GetCtrlrLibHandle(out focasHandle);

                if (focasHandle != 0)
                {
                    FocasODBST statInfo;
                    // The status read goes through FocasCommon rather than this class's
                    // CncStatinfo directly.
                    short focasReturn = FocasCommon.CncStatinfo(out statInfo);
                    if (focasReturn == FocasOk)
                        success = true;
                    else
                    {
                        ExamineFocasReturn(focasHandle, false, focasReturn, "cnc_statinfo");
                        return false;
                    }

                    //Determine Machine Operation Mode
                    switch (statInfo.aut)
                    {
                        case 0: state.operationMode = eMachineOperationMode.MDI;                break;  //MDI
                        case 1: state.operationMode = eMachineOperationMode.MDI;         break;  //MDI
                        case 2: state.operationMode = eMachineOperationMode.Jog;             break;  //Manual
                        case 3: state.operationMode = eMachineOperationMode.Automatic;               break;  //Auto Mode: Memory
                        case 4: state.operationMode = eMachineOperationMode.MDI;    break;  //MDI
                        case 5: state.operationMode = eMachineOperationMode.Handle;      break;  //Handle
                    }
                    switch (statInfo.run)
                    {
                        case 0: state.runningStatus = eRunningStatus.Stop;      break;
                        case 1: state.runningStatus = eRunningStatus.Hold;      break;
                        case 2: state.runningStatus = eRunningStatus.Start;     break;
                        case 3: state.runningStatus = eRunningStatus.AutoRun;   break;
                        case 5: state.runningStatus = eRunningStatus.Hold;   break;
                    }

                    // The overall state is derived first, then an alarm flag of 1 overrides it, so
                    // the alarm must be applied after this call.
                    state.DetermineMachineState();   

                    short alarmInfo = statInfo.alarm;
                    if (alarmInfo == 1)
                        state.machineState = eMachineState.Alarm;                 
                }
                // success is true only when a handle is available and the status read succeeded.
                success = (focasHandle != 0);
             }
            catch (Exception ex)
            {
                // Any exception is logged and reported only through the false return.
                Bugout.CreateException(ex);
                success = false;
            }

            return success;

        }   //end of GetMachineState

    }   // End of Class ( public class Focas15i : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions ) 

}
