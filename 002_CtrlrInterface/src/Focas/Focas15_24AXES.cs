#pragma warning restore 1591
namespace CtrlrInterface.Focas
{
    using System;
    using FocasAPI.Fwlib32_15B_24AXES;
    using Utilities;
    using Utilities.LogFileOutput;
    using MachineObject = Utilities.MachineObject;

    /// <summary>
    /// Serie 15B FOCAS API implementation
    /// </summary>
    public class Focas15_24AXES : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions
    {
        /// <summary>
        /// Status code of a successful FOCAS call (EW_OK).
        /// </summary>
        private const short FOCAS_OK = 0;

        #region Constructors / Destructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Focas15_24AXES()
        {
        }

        /// <summary>
        /// Constructor which allows specifying whether to start
        /// DRO thread or not.
        /// </summary>
        /// <param name="needDRO">Whether or not DRO will be used.</param>
        public Focas15_24AXES(bool needDRO)
            : base(needDRO)
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~Focas15_24AXES()
        {
          // The finalizer releases the connection through Disconnect, so an instance left for
          // collection still gives up its controller link.
          Disconnect();
        }

        #endregion //Constructors / Destructors

        #region Methods

        #region General Controller Functionality

        /// <summary>
        /// Reads Macro Variable
        /// </summary>
        /// <param name="macNumber">Macro variable number to read.</param>
        /// <param name="val">Returned variable.</param>
        /// <returns>True if read was successful, false otherwise.</returns>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool success = false;
            short rv = -1;

            ushort ipHandle;
            GetCtrlrLibHandle(out ipHandle);
            if (ipHandle == 0)
                return false;

            ODBM buffer = new ODBM();
            buffer.dec_val = 0;
            buffer.mcr_val = 0;
            // The length argument passed to cnc_rdmacro is 10.
            short size = 10;
            for (int i = 0; i < 10; ++i)
            {
                rv = Focas1.cnc_rdmacro(ipHandle, macNumber, size, buffer);
                // Here -1 is treated as "busy", so the call is tried again, up to 10 times at 100
                // ms intervals (about 1 s in all). Any other code ends the loop and is passed to
                // ExamineFocasReturn.
                if (rv != -1)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, rv, "cnc_rdmacro");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            // If all ten attempts return -1, rv is still -1 at this point, so the read counts as
            // failed and val is left unchanged.
            if (rv == 0)
            {
                //cnc_rdmacro
                success = FanucToDouble(buffer.mcr_val, buffer.dec_val, ref val);
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdmacro> is failed. Error Code: " + rv.ToString());
            }

            return success;
        }

        /// <summary>
        /// Writes Macro Variable.
        /// </summary>
        /// <param name="macNumber">Macro variable number.</param>
        /// <param name="dval">Value.</param>
        /// <returns>True if read was successful, false otherwise.</returns>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            //convert double to Fanuc.
            long iValue = 0;
            short dec_pos = 0;
            // The double is split into an integer mantissa and a count of decimal places. If the
            // conversion fails, nothing is sent to the controller.
            bool ret = DoubleToFanuc(dval, ref iValue, ref dec_pos);
            if (!ret)
            {
                return false;
            }

            short len = 10;
            short errorCode = -1; //Default to error

            ushort ipHandle;
            GetCtrlrLibHandle(out ipHandle);
            if (ipHandle == 0)
                return false;

            for (int i = 0; i < 10; ++i)
            {
                // The mantissa is narrowed from long to int here, so a value whose mantissa does
                // not fit in 32 bits is truncated before it is sent.
                errorCode = Focas1.cnc_wrmacro(ipHandle, macNumber, len, (int)iValue, dec_pos);
                if (errorCode != -1)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, errorCode, "cnc_wrmacro");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            // Failures are logged, and a nonzero errorCode makes the method return false.
            if (errorCode != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_wrmacro> is failed. Error Code: " + errorCode.ToString());
            }
            Bugout.WriteFile(DebugLevels.AlgorithmData, string.Format("  WriteMacroVariableDble({0},{1}), rv={2}",
              macNumber, dval, errorCode));
            // The result is true only when the conversion succeeded and the controller accepted
            // the write. A write that is rejected, or stays busy on every attempt, returns false.
            return ret && (errorCode == 0);
        }

        /// <summary>
        /// Reads PMC Range.
        /// </summary>
        /// <param name="adr_type">address type</param>
        /// <param name="data_type">data type</param>
        /// <param name="start_no">Start Number</param>
        /// <param name="count">Number to read.</param>
        /// <param name="data">Return value.</param>
        /// <returns>True if read was successful, false otherwise.</returns>
        public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data)
        {
          // The returned handle is discarded here. Only the call's side effect is wanted; the
          // handle that is actually used comes from GetCtrlrLibHandle below.
          currentHandle(); // done for thread safety

          bool bRet = false;
          // Inclusive end byte address: reading 4 2-byte items from start 100 gives end_no 107
          // (100 + 2 * 4 - 1).
          ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
          // Request length is the 8-byte header (four shorts) plus one item size per requested
          // item. With 4-byte items and count 4 the length is 8 + 16 = 24. Both this value and
          // end_no are cast to ushort, so a large count wraps around without any error.
          ushort lenght = (ushort)(sizeof(short) * 4 + PmcDataTypeSize[data_type] * count);
          IODBPMC2 buf = new IODBPMC2();

          ushort ipHandle;
          GetCtrlrLibHandle(out ipHandle);
          if (ipHandle == 0)
            return false;

          ushort use_no = (ushort)start_no;
          short rv = Focas1.pmc_rdpmcrng(ipHandle, adr_type,
            data_type, use_no, end_no, lenght, buf);
          if (rv == 0)
          {
            // The caller's array must hold at least count entries. Items are taken out of ldata
            // at the requested data_type's size.
            for (int i = 0; i < count; i++)
              data[i] = PmcRangeItem(buf.ldata, data_type, i);

            bRet = true;
          }
          else
          {
            Bugout.WriteFile(DebugLevels.AlgorithmData, "<pmc_rdpmcrng> is failed. Error Code: " + rv.ToString());
          }

          return bRet;
        }

        #endregion //General Controller Functionality

        #region Communications Specific Functionality
        /// <summary>
        /// Start to download NC program.
        /// Use this function when the compatibility is important more than the performance.
        /// </summary>
        /// <returns>Focas return status</returns>
        internal override short CncStartDownload()
        {
            // The first download path maps to the type-3 calls, with the fixed argument 0.
            return CncDwnstart3(0);
        }
        /// <summary>
        /// Download NC program.
        /// Use this function when the compatibility is important more than the performance.
        /// </summary>
        /// <param name="n">Length of data block.</param>
        /// <param name="lf">Block data.</param>
        /// <returns>Focas return status</returns>
        internal override short CncDownload(ref int n, char[] lf)
        {
            return CncDownload3(ref n, lf);
        }
        /// <summary>
        /// End to download NC program.
        /// Use this function when the compatibility is important more than the performance.
        /// </summary>
        /// <returns>Focas return status</returns>
        internal override short CncEndDownload()
        {
            return CncDwnend3();
        }
        /// <summary>
        /// Start to download NC program.
        /// Use this function when the performance is important more than the compatibility.
        /// </summary>
        /// <param name="path">Specifies the file path (8+3).</param>
        /// <returns>Focas return status</returns>
        internal override short CncStartDownload2(string path)
        {
            // The second path maps to the type-4 calls, which also take a target path.
            return CncDwnstart4(0, path);
        }
        /// <summary>
        /// Download NC program.
        /// Use this function when the performance is important more than the compatibility.
        /// </summary>
        /// <param name="n">Length of data block.</param>
        /// <param name="lf">Block data.</param>
        /// <returns>Focas return status</returns>
        internal override short CncDownload2(ref int n, char[] lf)
        {
            return CncDownload4(ref n, lf);
        }
        /// <summary>
        /// End to download NC program.
        /// Use this function when the performance is important more than the compatibility.
        /// </summary>
        /// <returns>Focas return status</returns>
        internal override short CncEndDownload2()
        {
            return CncDwnend4();
        }
        /// <summary>
        /// Allocates the library handle.
        /// </summary>
        /// <param name="handle">Ethernet communication handle.</param>
        /// <returns>Focas return status</returns>
        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            // The connection uses the stored address and port. m_iport is narrowed to ushort.
            return CncAllclibhndl3(m_ipaddr, (ushort)m_iport, out handle);
        }

        #endregion //Communications Specific Functionality

        #region IFocasInterfaceEthernet Members

        /// <summary>
        /// Allocates the library handle.
        /// </summary>
        /// <param name="ipaddr"></param>
        /// <param name="port"></param>
        /// <param name="handle"></param>
        /// <returns>Focas return status.</returns>
        public short CncAllclibhndl3(string ipaddr, ushort port, out ushort handle)
        {
            // The last argument to cnc_allclibhndl3 is the timeout, here 3. The specific error
            // codes below are logged with a hint about their cause, and the status is returned
            // unchanged to the caller.
            short rv = Focas1.cnc_allclibhndl3(ipaddr, port, 3, out handle);
            {
                if (rv == Focas1.EW_SOCKET)
                {
                  Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_allclibhndl3>: Socket communication error, Check the power supply of CNC, Ethernet I/F board, Ethernet connection cable.");
                }
                else if (rv == Focas1.EW_NODLL)
                {
                  Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_allclibhndl3>: There is no DLL file for each CNC series. ");
                }
                else if (rv == Focas1.EW_HANDLE)
                {
                  Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_allclibhndl3>: Allocation of handle number is failed.");
                }
                else if (rv != Focas1.EW_OK)
                {
                  Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_allclibhndl3> is failed. Error Code: " + rv.ToString());
                }
            }
            return rv;
        }

        /// <summary>
        /// Frees the library handle.
        /// </summary>
        /// <param name="handle">Number to free.</param>
        /// <returns>Focas return status</returns>
        public short CncFreelibhndl(ushort handle)
        {
            short rv = Focas1.cnc_freelibhndl(handle);
            // EW_HANDLE here means the handle was already freed. It is logged and returned like
            // any other status.
            if (rv == Focas1.EW_HANDLE)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.");
            }
            else if (rv != Focas1.EW_OK)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_freelibhndl> is failed. Error Code: " + rv.ToString());
            }
            return rv;
        }

        #endregion //IFocasInterfaceEthernet Members

        #region IFocasCommonFunctions Members

        /// <summary>
        /// Reads basic controller information.
        /// </summary>
        /// <param name="cncType">Returned string containing cnc type</param>
        /// <param name="mtType">Returned string containing machine Type</param>
        /// <param name="axes">Available Axes on the controller</param>
        /// <param name="maxAxis">Maximum number of axes</param>
        /// <param name="addInfo">Additional Information on the controller</param>
        /// <returns>Focas return status</returns>
        public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
        {
            ushort ipHandle = currentHandle();
            short rv = 0;
            ODBSYS sys = new ODBSYS();
            for (int i = 0; i < 10; ++i)
            {
                rv = Focas1.cnc_sysinfo(ipHandle, sys);
                // Every non-OK attempt is logged, including the busy ones, so a controller that
                // stays busy produces up to ten log lines before the final failure line below.
                if (rv != Focas1.EW_OK)
                {
                  Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString());
                }

                // Unlike the macro methods, the busy test here compares against EW_BUSY rather
                // than a literal -1.
                if (rv != Focas1.EW_BUSY)
                {
                    ExamineFocasReturn(ipHandle, false, rv, "cnc_sysinfo");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (rv == Focas1.EW_OK)
            {
                cncType = new string(sys.cnc_type);
                mtType = new string(sys.mt_type);
                axes = new string(sys.axes);
                maxAxis = sys.max_axis;
                addInfo = sys.addinfo;
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString());

                // On failure, each string output is set to a single space, never null, so callers
                // can use the outputs without checking the return status.
                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return rv;
        }

        /// <summary>
        /// Attempts to reset the CNC, similar to pressing
        /// The Reset button on the CNC Keyboard.
        /// </summary>
        /// <returns>Focas return status</returns>
        public short CncReset()
        {
            short retVal = Focas1.cnc_reset(currentHandle());
            if (retVal != Focas1.EW_OK)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_reset> is failed. Error Code: " + retVal.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Rewinds CNC program control to the start
        /// of the program.  Used before executing
        /// programs.
        /// </summary>
        /// <returns>Focas return status</returns>
        public short CncRewindF()
        {
            short retVal = Focas1.cnc_rewind(currentHandle());
            if (retVal != Focas1.EW_OK)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rewind> is failed. Error Code: " + retVal.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Gets valid axes
        /// </summary>
        /// <param name="opt">Option</param>
        /// <param name="maxValidFigs">Returns maximum valid axis</param>
        /// <param name="decFigIn">The number of valid decimal place for input.</param>
        /// <param name="decFigOut">The number of valid decimal place for output.</param>
        /// <returns>Focas return status</returns>
        public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut)
        {
            short retVal = Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            if (retVal != Focas1.EW_OK)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_getfigure> is failed. Error Code: " + retVal.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Gets modal information.
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="block">Block</param>
        /// <param name="g_data">Returned data type</param>
        /// <returns>Focas return status</returns>
        public short CncModal(short type, short block, out byte g_data)
        {
            ushort ipHandle = currentHandle();
            g_data = 0;
            ODBMDL_1 buffer = new ODBMDL_1();
            short retVal = Focas1.cnc_modal(ipHandle, type, block, buffer);
            if (retVal == Focas1.EW_OK)
            {
                g_data = buffer.g_data;
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_modal> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reads controller programmed axes.
        /// </summary>
        /// <param name="a">Axes</param>
        /// <param name="axes">Axis Names</param>
        /// <returns>Focas return status</returns>
        public short CncRdaxisname(ref short a, ref string[] axes)
        {
            ushort ipHandle = currentHandle();

            ODBAXISNAME buffer = new ODBAXISNAME();
            // a is passed by reference, so the library can update it.
            short retVal = Focas1.cnc_rdaxisname(ipHandle, ref a, buffer);
            if (retVal == Focas1.EW_OK)
            {
                // The first eight entries are always filled whatever count comes back in a, so the
                // caller must supply an array of at least eight elements. Each axis name is taken
                // as one character.
                axes[0] = ((char)buffer.data1.name).ToString();
                axes[1] = ((char)buffer.data2.name).ToString();
                axes[2] = ((char)buffer.data3.name).ToString();
                axes[3] = ((char)buffer.data4.name).ToString();
                axes[4] = ((char)buffer.data5.name).ToString();
                axes[5] = ((char)buffer.data6.name).ToString();
                axes[6] = ((char)buffer.data7.name).ToString();
                axes[7] = ((char)buffer.data8.name).ToString();
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdaxisname> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reads both the main program number and
        /// running program number.
        /// </summary>
        /// <param name="mainprgNum">Returned main program number</param>
        /// <param name="runningprgNum">Returned current program number</param>
        /// <returns>Focas return status</returns>
        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
        {
            // The outputs are zeroed first, so on failure both program numbers read 0.
            mainprgNum = 0;
            runningprgNum = 0;

            ushort ipHandle = currentHandle();

            ODBPRO progNum = new ODBPRO();
            short retVal = Focas1.cnc_rdprgnum(ipHandle, progNum);
            if (retVal == Focas1.EW_OK)
            {
                mainprgNum = progNum.mdata;
                runningprgNum = progNum.data;
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdprgnum> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reads Currently running Program Number.
        /// </summary>
        /// <param name="progNum">return the current program number</param>
        /// <returns>Focas return status</returns>
        public short CncRdRunningprgnum(out int progNum)
        {
            int mainprgNum;
            // Both public program-number readers share this single call and return only the half
            // they need.
            return CncReadProgramNum(out mainprgNum, out progNum);
        }

        /// <summary>
        /// Reads the main Program Number.
        /// </summary>
        /// <param name="progNum">return the main program number</param>
        /// <returns>Focas return status</returns>
        public short CncRdprgnum(ref int progNum)
        {
            int mainprgNum;
            return CncReadProgramNum(out progNum, out mainprgNum);
        }

        /// <summary>
        /// Gets status information of the CNC.
        /// </summary>
        /// <param name="state">The controller's status/</param>
        /// <returns>Focas return status</returns>
        public short CncStatinfo(out FocasODBST state)
        {
            ushort ipHandle = currentHandle();
            // On failure, a default-constructed state is returned, not null.
            state = new FocasODBST();

            ODBST odbState = new ODBST();
            short retVal = Focas1.cnc_statinfo(ipHandle, odbState);
            if (retVal == Focas1.EW_OK)
            {
                state.aut = odbState.aut;
                state.run = odbState.run;
                state.alarm = odbState.alarm;
                state.edit = odbState.edit;
                state.emergency = odbState.emergency;
                state.motion = odbState.motion;
                state.mstb = odbState.mstb;
                state.tmmode = odbState.tmmode;
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_statinfo> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reads tool offset value
        /// </summary>
        /// <param name="toolNum">Tool number</param>
        /// <param name="b">First parameter to get tool offset.</param>
        /// <param name="c">Second parameter to get tool offset.</param>
        /// <param name="dim">Returned Tool offset</param>
        /// <returns>Focas return status</returns>
        public short CncRdtofs(short toolNum, short b, short c, out double dim)
        {
            ushort ipHandle = currentHandle();
            dim = 0;
            ODBTOFS buffer = new ODBTOFS();
            short rv = 0;
            for (int i = 0; i < 10; ++i)
            {
                rv = Focas1.cnc_rdtofs(ipHandle, toolNum, b, c, buffer);
                if (rv != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, rv, "cnc_rdtofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (rv == FOCAS_OK)
            {
                // The raw offset is scaled by the first entry of the tool input decimal-figure
                // table. With data 12345 and 3 decimal places, the result is 12.345.
                dim = buffer.data / Math.Pow(10.0, m_Dec_Fig_In_T[0]);
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdtofs> is failed. Error Code: " + rv.ToString());
            }
            return rv;
        }

        /// <summary>
        /// Writes Tool Offset
        /// </summary>
        /// <param name="toolNum">Tool number offset</param>
        /// <param name="b">Offset number</param>
        /// <param name="c">offst data type</param>
        /// <param name="dim">Offset</param>
        /// <returns>Focas return status</returns>
        public short CncWrtofs(short toolNum, short b, short c, double dim)
        {
            short retVal = -1;
            ushort ipHandle = currentHandle();
            int buf = 0;

            // Tool numbers are limited to the range 1 to 200. Outside it the method returns -1
            // without contacting the controller.
            if ((toolNum < 1) || (toolNum > 200))
                return retVal;

            ConvDouble2Fanuc(dim, ref buf);

            for (int i = 0; i < 10; ++i)
            {
                retVal = Focas1.cnc_wrtofs(ipHandle, toolNum, b, c, buf);
                if (retVal != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, retVal, "cnc_wrtofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_wrtofs> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reads Tool Offset information
        /// </summary>
        /// <param name="use_no">Return parameter</param>
        /// <param name="ofs_type">Return parameter</param>
        /// <returns>Focas return status</returns>
        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort ipHandle = currentHandle();
            int buf = 0;

            ODBTLINF odb = new ODBTLINF();
            short retVal = Focas1.cnc_rdtofsinfo(ipHandle, odb);
            // The outputs start at 0 because buf is never changed, so a failed read returns zeros.
            use_no = ofs_type = (short)buf;
            if (retVal == 0)
            {
                use_no = odb.use_no;
                ofs_type = odb.ofs_type;
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdtofsinfo> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Read zero offset number
        /// </summary>
        /// <param name="offNum">Offset number</param>
        /// <param name="values">Values</param>
        /// <returns>Focas return status</returns>
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort ipHandle = currentHandle();
            IODBZOFS data = new IODBZOFS();
            short length = 100;
            short errCd = 0;
            int ii;
            // Only the first nine entries are cleared, so the caller's array needs at least nine
            // elements.
            for (ii = 0; ii < 9; ++ii)
                values[ii] = 0;

            for (ii = 0; ii < 10; ++ii)
            {
                // The axis argument -1 reads all axes in one call. length 100 is the size of the
                // buffer passed in.
                errCd = Focas1.cnc_rdzofs(ipHandle, offNum, -1, length, data);
                if (errCd != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, errCd, "cnc_rdzofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (errCd != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdzofs> is failed. Error Code: " + errCd.ToString());
            }

            // If the controller stayed busy on all ten attempts, the loop counter is 10 and the
            // values stay zero. Any other error still falls through to the mapping below, which
            // reads the buffer.
            if (ii == 10)
                return errCd;

            for (ii = 0; ii < 9; ii++)
            {
                // m_axesMap holds 1-based controller axis numbers for nine logical axes. An entry
                // of 0, or a number above the controller's axis count, leaves that value at 0.
                // Example: if the map entry is 2 and the decimal figure is 4, raw 150000 becomes
                // 15.0.
                if ((m_axesMap[ii] != 0) && (m_axesMap[ii] <= m_sysInfoMaxAxis))
                {
                    values[ii] = data.data[m_axesMap[ii] - 1] / Math.Pow(10.0, m_Dec_Fig_In[m_axesMap[ii] - 1]);
                }
            }

            return errCd;
        }

        /// <summary>
        /// Writes Zero offset number.
        /// </summary>
        /// <param name="offNum">Offset number</param>
        /// <param name="values">Offset values</param>
        /// <returns>Focas return status</returns>
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort ipHandle = currentHandle();
            IODBZOFS data = new IODBZOFS();
            short length = 100;
            short errCd = -1;

            data.datano = offNum;
            // Type 9 is given here as the work-coordinate common offset (G92 shift), and all nine
            // axis slots are written.
            data.type = 9;//WCS Common Offset , G92 Shift 
            int ii;
            // Axes are written through m_axesMap, as in CncRdzofs, so the caller's array must hold
            // at least nine values.
            for (ii = 0; ii < 9; ii++)
            {
                // Values are rounded to the nearest unit, with halves rounded away from zero, so
                // -1.2345 with 3 decimals becomes -1235.
                if ((m_axesMap[ii] != 0) && (m_axesMap[ii] <= m_sysInfoMaxAxis))
                {
                    data.data[m_axesMap[ii] - 1] = (int)Math.Round(values[ii] * Math.Pow(10.0, m_Dec_Fig_In[m_axesMap[ii] - 1]), MidpointRounding.AwayFromZero);
                }
            }

            for (ii = 0; ii < 10; ++ii)
            {
                errCd = Focas1.cnc_wrzofs(ipHandle, length, data);
                if (errCd != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, errCd, "cnc_wrzofs");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (errCd != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_wrzofs> is failed. Error Code: " + errCd.ToString());
            }
            return errCd;
        }

        /// <summary>
        /// Reads parameter
        /// </summary>
        /// <param name="addr">Address to read</param>
        /// <param name="value">Values read in</param>
        /// <returns>Focas return status</returns>
        public short CncRdParam(short addr, ref int[] value)
        {
          ushort ipHandle = currentHandle();
            // A null or empty array is rejected with EW_DATA before any controller call.
            if ((value == null) || (value.Length == 0))
                return Focas1.EW_DATA;

            // Only a 4-byte parameter value is read into this buffer, because the larger read kept
            // overflowing.
            IODBPSD_2 buf = new IODBPSD_2();  //MS SDK shows this could read all 8 bytes but it keeps overflowing.  Limit to 4.
            short length = 12;
            short rv = 0;
            for (int i = 0; i < 10; ++i)
            {
                // Axes are numbered from 1, and each axis value goes to value[axis - 1]. If the
                // controller reports busy partway through, the whole set is read again from axis 1
                // on the next pass. On any other error the read stops at that axis and the error
                // is returned.
                for (short j = 1; j <= value.Length; ++j)
                {
                  rv = Focas1.cnc_rdparam(ipHandle, addr, j, length, buf);
                  if (rv != Focas1.EW_OK)
                      break;

                  value[j - 1] = buf.rdata.prm_val;
                }
                if (rv != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, rv, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            return rv;
        }

        /// <summary>
        /// Reads parameter.
        /// </summary>
        /// <param name="addr">Address to read</param>
        /// <param name="value">Values read in</param>
        /// <returns>Focas return status</returns>
        public short CncRdParam(short addr, ref double value)
        {
            ushort ipHandle = currentHandle();
            value = 0;
            IODBPSD_1 buf = new IODBPSD_1();
            short length = 12;
            short rv = 0;
            for (int i = 0; i < 10; ++i)
            {
              // Axis argument -1 requests the value not tied to one axis.
              rv = Focas1.cnc_rdparam(ipHandle, addr, -1, length, buf);
                if (rv != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, rv, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (rv == 0)
            {
                // The result is scaled by the first axis's decimal figures. With ldata 2500 and 3
                // decimals, the value is 2.5.
                value = buf.ldata / Math.Pow(10, m_Dec_Fig_In[0]);
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdparam> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// Reads parameter.
        /// </summary>
        /// <param name="addr">Address to read</param>
        /// <param name="value">Values read in</param>
        /// <returns>Focas return status</returns>
        public short CncRdParam(short addr, ref int value)
        {
          ushort ipHandle = currentHandle();
            value = 0;
            IODBPSD_1 buf = new IODBPSD_1();
            short length = 12;
            short rv = 0;
            for (int i = 0; i < 10; ++i)
            {
                rv = Focas1.cnc_rdparam(ipHandle, addr, -1, length, buf);
                if (rv != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, rv, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (rv == 0)
            {
                // This integer overload returns the raw value with no decimal scaling.
                value = buf.ldata;
            }
            else
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdparam> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// Writes parameter
        /// </summary>
        /// <param name="addr">Address to write to</param>
        /// <param name="value">Value to write.</param>
        /// <returns>Focas return status</returns>
        public short CncWrParam(short addr, double value)
        {
            ushort ipHandle = currentHandle();
            int iValue = 0;
            // The value is converted to the controller's integer form before it is sent. buf.type
            // is -1 to match the non-axis reads above.
            ConvDouble2Fanuc(value, ref iValue);

            IODBPSD_1 buf = new IODBPSD_1();
            short length = 12;
            buf.ldata = iValue;
            buf.datano = addr;
            buf.type = -1;
            short retVal = 0;
            for (int i = 0; i < 10; ++i)
            {
                retVal = Focas1.cnc_wrparam(ipHandle, length, buf);
                if (retVal != Focas1.EW_BUSY)//FOCAS controller no longer busy
                {
                    ExamineFocasReturn(ipHandle, false, retVal, "cnc_wrparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_wrparam> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reads z-offsets.
        /// </summary>
        /// <param name="exWorkOffsetNumber">Return value</param>
        /// <returns>Focas return status</returns>
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short retVal = Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if ( retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_rdzofsinfo> is failed. Error Code: " + retVal.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Reads active alarm on the control
        /// </summary>
        /// <param name="bufData">Returned active alarm bit map</param>
        /// <returns>Focas return status</returns>
        public short CncAlarm(ref ushort bufData)
        {
          ushort ipHandle = currentHandle();

          ODBALM odb = new ODBALM();
          short retVal = Focas1.cnc_alarm(ipHandle, odb);
          if (retVal == Focas1.EW_HANDLE)
          {
            // After a handle error the handle is refreshed and the read tried once more. The same
            // ipHandle variable is passed again, so the retry relies on RefreshHandle leaving that
            // handle number usable.
            RefreshHandle(ipHandle);
            retVal = Focas1.cnc_alarm(ipHandle, odb);
          }
          // bufData is copied even when the read failed, in which case it holds whatever the
          // unfilled buffer contains.
          bufData = odb.data;

          if (retVal != 0)
          {
            ExamineFocasReturn(ipHandle, false, retVal, "");
            Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_alarm> is failed. Error Code: " + retVal.ToString());
          }

          return retVal;
        }

        /// <summary>
        /// Get the macro alarm info for problem diagnostics
        /// </summary>
        /// <param name="err_dtno">Error Data No.</param>
        /// <param name="err_no">Type of error</param>
        /// <returns>Focas return status</returns>
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort ipHandle = currentHandle();
            ODBERR odb = new ODBERR();

            short retVal = Focas1.cnc_getdtailerr(ipHandle, odb);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_getdtailerr> is failed. Error Code: " + retVal.ToString());
            }
            // The outputs are copied whatever the status, so after a failure they hold the
            // buffer's defaults.
            err_dtno = odb.err_dtno;
            err_no = odb.err_no; 

            return retVal;
        }

        #region Program Management

        /// <summary>
        /// Searches for a program.
        /// </summary>
        /// <param name="progNumber">Program number to search for</param>
        /// <returns>Focas return status</returns>
        public short CncSearch(short progNumber)
        {
            short retVal = Focas1.cnc_search(currentHandle(), progNumber);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_search> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Deletes a CNC Program
        /// </summary>
        /// <param name="progNumber">Program number to delete</param>
        /// <returns>Focas return status</returns>
        public short CncDelete(short progNumber)
        {
            short retVal = Focas1.cnc_delete(currentHandle(), progNumber);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_delete> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the compatibility is important more than the performance.
        /// </summary>
        /// <param name="n">Length of data block.</param>
        /// <param name="lf">Block data.</param>
        /// <returns>Focas return status</returns>
        public short CncDownload3(ref int n, char[] lf)
        {
            short retVal = Focas1.cnc_download3(currentHandle(), ref n, lf);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_download3> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the compatibility is important more than the performance.
        /// </summary>
        /// <param name="a">Set 0 fixed.</param>
        /// <returns>Focas return status</returns>
        public short CncDwnstart3(short a)
        {
            short retVal = Focas1.cnc_dwnstart3(currentHandle(), a);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_dwnstart3> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the compatibility is important more than the performance.
        /// </summary>
        /// <returns>Focas return status</returns>
        public short CncDwnend3()
        {
            short retVal = Focas1.cnc_dwnend3(currentHandle());
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_dwnend3> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the performance is important more than the compatibility.
        /// </summary>
        /// <param name="n">Length of data block.</param>
        /// <param name="lf">Block data.</param>
        /// <returns>Focas return status</returns>
        public short CncDownload4(ref int n, char[] lf)
        {
            short retVal = Focas1.cnc_download4(currentHandle(), ref n, lf);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_download4> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the performance is important more than the compatibility.
        /// </summary>
        /// <param name="a">Set 0 fixed.</param>
        /// <param name="uploadDir">ending path.</param>
        /// <returns>Focas return status</returns>
        public short CncDwnstart4(short a, string uploadDir)
        {
            short retVal = Focas1.cnc_dwnstart4(currentHandle(), a, uploadDir);
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_dwnstart4> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the performance is important more than the compatibility.
        /// </summary>
        /// <returns>Focas return status</returns>
        public short CncDwnend4()
        {
            short retVal = Focas1.cnc_dwnend4(currentHandle());
            if (retVal != 0)
            {
              Bugout.WriteFile(DebugLevels.AlgorithmData, "<cnc_dwnend4> is failed. Error Code: " + retVal.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Use this function when the performance is important more than the compatibility.
        /// For 15B, there is only one program directory
        /// </summary>
        /// <param name="dir_kind">Return processing mode.  See Reference Manual.</param>
        /// <param name="currentDirectory">Current Directory.</param>
        /// <returns>Focas return status</returns>
        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
        {
          // This series has a single program directory, so this method returns a fixed label with
          // EW_OK and never contacts the controller.
          currentDirectory = "One Directory";
          return Focas1.EW_OK;
        }
        #endregion //Program Management
        #endregion //IFocasCommonFunctions Members
        #region Overridden
        /// <summary>
        /// Gets the current state of the machine.  Cycle start/hold,
        /// rapid, in motion, etc.
        /// Sample Manual Guide and <c>GetMachineState</c>
        /// To determine machine state, follow this table on M64.
        /// 
        ///   MG State    |Op. Mode (Auto/Manual/MDI)| Motion|State|
        ///---------------|--------------------------|-------|-----|
        /// None          | MDI                      | 0     | 1   |
        /// None          | Memory                   | 0     | 1   |
        /// CycleRunning  | MDI                      | 1     | 5   | 
        /// CycleRunning  | Memory                   | 1     | 5   |   
        /// CycleHold     | MDI                      | 0     | 2   | 
        /// CycleHold     | Memory                   | 0     | 2   | 
        /// Jogging       | Manual                   | 1     | 5   | 
        /// None          | Rapid
        /// 
        /// To determine alarms:
        /// Alarm status is true if a bit is set in the alarm indicator.
        /// </summary>
        /// <param name="state">The machine's current state.</param>
        /// <returns>true if data was retrieved, false otherwise.</returns>
        public override bool GetMachineState(ref MachineObject.MachineState state)
        {
            bool rv = false;
            try
            {
                ushort h;
                GetCtrlrLibHandle(out h);
                if (h != 0)
                {
                    FocasODBST odb;
                    // Status is read through FocasCommon, not by calling CncStatinfo directly. A
                    // failure is examined, and the method returns false without changing state.
                    short retVal = FocasCommon.CncStatinfo(out odb);
                    if (retVal == FOCAS_OK)
                    {
                        rv = true;
                    }
                    else
                    {
                        ExamineFocasReturn(h, false, retVal, "cnc_statinfo");
                        return false;
                    }

                    // Codes with no matching case leave operationMode unchanged. Code 3 maps to
                    // MANUAL even though its label reads MDI.
                    switch (odb.aut)
                    {
                        case 0: //MDI
                            state.operationMode = eMachineOperationMode.MDI;
                            break;
                        case 1: //Memory
                            state.operationMode = eMachineOperationMode.Automatic;
                            break;
                        case 2: //Manual
                            state.operationMode = eMachineOperationMode.Jog;
                            break;
                        case 3: //MDI
                            state.operationMode = eMachineOperationMode.Jog;
                            break;
                        case 4: //Teach in JOG
                            state.operationMode = eMachineOperationMode.Teachin;
                            break;
                        case 5: //Teach in Handle
                            state.operationMode = eMachineOperationMode.Handle;
                            break;
                    }

                    // run codes 4 and other unlisted values leave runningStatus unchanged.
                    switch (odb.run)
                    {
                        case 0: //STOP
                            state.runningStatus = eRunningStatus.Stop;
                            break;
                        case 1: //HOLD
                            state.runningStatus = eRunningStatus.Hold;
                            break;
                        case 2: //STARTING
                            state.runningStatus = eRunningStatus.Start;
                            break;
                        case 3: //RUNNING
                            state.runningStatus = eRunningStatus.AutoRun;
                            break;
                        case 5: //RESET
                            state.runningStatus = eRunningStatus.NoStart;
                            break;
                    }

                    // The combined state is derived first. An active alarm then overrides it, so
                    // ALARMED must be set after DetermineMachineState.
                    state.DetermineMachineState();

                    short alarm = odb.alarm;
                    if (alarm == 1)
                        state.machineState = eMachineState.Alarm;
                }

                // The method returns true only when a handle is available and the status read
                // succeeded. No handle, a failed read or an exception produces false.
                rv = (h != 0);
            }
            catch (Exception ex)
            {
              Bugout.CreateException(ex);
              rv = false;
            }

            return rv;
        }
        #endregion //Overridden

        #endregion //Methods
    }
}
