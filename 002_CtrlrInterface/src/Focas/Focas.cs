using System;

using Microsoft.Win32;

using Utilities.LogFileOutput;
using Utilities;
using Utilities;
using FocasAPI.Fwlib32_e1;

namespace CtrlrInterface.Focas
{
    /// <summary>
    /// This class implements Focas interface
    /// </summary>
    internal class Focas : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions
    {
        /// <summary>
        /// Default no-args constructor
        /// </summary>
        public Focas()
        {
        }

        /// <summary>
        /// Overridden constructor
        /// </summary>
        /// <param name="needDRO">indicates whether to create a DRO string or not</param>
        public Focas(bool needDRO)
            : base(needDRO)
        {
        }


        /// <summary>
        /// The finalizer releases the controller connection when the object is collected without an
        /// explicit disconnect.
        /// </summary>
        ~Focas()
        {
            Disconnect();
        }

        /// <summary>
        /// Read MACRO value from CNC
        /// </summary>
        /// <param name="macNumber">Number of a variable to be acquired</param>
        /// <param name="val">Refer <c>ref double</c> type variable in which to get the value</param>
        /// <returns>true: success, false : failed</returns>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool ret = false;
            short rv = -1;


            ushort handle;

            GetCtrlrLibHandle(out handle);
            // A zero handle means no connection, so nothing is sent.
            if (handle == 0)
                return false;


            ODBM rMacro = new ODBM();
            rMacro.dec_val = 0;
            rMacro.mcr_val = 0;

            // The size passed to cnc_rdmacro must match the ODBM structure layout, or the library
            // rejects the call.
            short var_size = 10;    // ODBM must be correspond to var_size

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_rdmacro is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                rv = Focas1.cnc_rdmacro(handle, macNumber, var_size, rMacro);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv == 0)
            {
                // Success still depends on converting the mantissa and decimal-place pair. A
                // conversion failure returns false even though rv is 0.
                ret = FanucToDouble(rMacro.mcr_val, rMacro.dec_val, ref val);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdmacro> is failed. Error Code: " + rv.ToString(), false);
            }
            return ret;
        }


        /// <summary>
        /// Write a MACRO value to CNC
        /// </summary>
        /// <param name="macNumber">Number of a variable to be written</param>
        /// <param name="dval">Value to be written</param>
        /// <returns>true: success, false : failed</returns>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            long ival = 0;
            short exponent = 0;
            // The value is split into an integer mantissa and an exponent before any handle is
            // taken. A value that cannot be represented returns false without touching the
            // controller.
            bool ret = DoubleToFanuc(dval, ref ival, ref exponent);

            if (ret == false)
                return false;

            short rw_length = (short)10;    // must be correspond to IODBM type
            short rv = -1;

            ushort handle;

            GetCtrlrLibHandle(out handle);
            // A zero handle means no connection, so the write is not attempted.
            if (handle == 0)
                return false;

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_wrmacro is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                // ival is a long narrowed to int here, so a mantissa outside the int range would
                // wrap.
                rv = Focas1.cnc_wrmacro(handle, macNumber, rw_length, (int)ival, exponent);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_wrmacro");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }

            if (rv != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_wrmacro> is failed. Error Code: " + rv.ToString(), false);
            }

            // some approved code doesn't always ignore the return value - to determine the source of the errors, this error is logged
            Bugout.WriteFile(DebugLevels.PersonalUse, String.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, rv), false);

            // The result is true only when the conversion worked and the controller accepted
            // the write; a controller error in rv is logged and returns false.
            return ret && rv == 0;
        }

        /// <summary>
        /// Read PMC data for a specified address
        /// </summary>
        /// <param name="adr_type">PMC address type</param>
        /// <param name="data_type">Type of data to be output</param>
        /// <param name="start_no">Start address</param>
        /// <param name="count">Number of data to be output</param>
        /// <param name="data">Refer <c>ref int[]</c> type refoutput as the array of data</param>
        /// <returns></returns>
        public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data)
        {
            // The returned value is discarded here. The handle actually used comes from
            // GetCtrlrLibHandle below.
            currentHandle();

            bool ret = false;
            // The range end is an inclusive byte address, so count items starting at start_no
            // end at start_no + size * count - 1. For example, start 100 with count 4 of 2-byte
            // items reads addresses 100 to 107.
            ushort end = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // The FOCAS range reply has an 8-byte header ahead of the data, so the requested
            // length is 8 plus element size times count. For example, 4 long values need 8 + 4*4 =
            // 24 bytes.
            ushort dataLengthRequired = (ushort)(8 + (PmcDataTypeSize[data_type] * count));
            IODBPMC2 pmc_buf = new IODBPMC2();
            ushort handle;

            GetCtrlrLibHandle(out handle);
            if (handle == 0)
                return false;

            ushort iStart_no = (ushort)start_no;
            short rv = Focas1.pmc_rdpmcrng(handle, adr_type, data_type, iStart_no, end, dataLengthRequired, pmc_buf);
            if (rv == 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    // Each item is taken out of ldata at its data_type's size. The caller's array
                    // must hold at least count elements.
                    data[i] = PmcRangeItem(pmc_buf.ldata, data_type, i);
                }

                ret = true;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<pmc_rdpmcrng> is failed. Error Code: " + rv.ToString(), false);
            }
            return ret;
        }


        /// <summary>
        /// Start a download using DNC operation
        /// </summary>
        /// <returns></returns>
        internal override short CncStartDownload()
        {
            // The leading 0 is the fixed argument that cnc_dwnstart3 expects.
            return CncDwnstart3(0);
        }

        /// <summary>
        /// Download (file transfer from a personal computer to CNC memory )
        /// </summary>
        /// <param name="n">Buffer size</param>
        /// <param name="lf"></param>
        /// <returns></returns>
        internal override short CncDownload(ref int n, char[] lf)
        {
            return CncDownload3(ref n, lf);
        }

        /// <summary>
        /// End a download using DNC operation
        /// </summary>
        /// <returns></returns>
        internal override short CncEndDownload()
        {
            return CncDwnend3();
        }

        /// <summary>
        /// Start a download using DNC operation
        /// </summary>
        /// <returns></returns>
        internal override short CncStartDownload2(string path)
        {
            // The path is passed through to cnc_dwnstart4 as its directory argument.
            return CncDwnstart4(0, path);
        }

        /// <summary>
        /// Download (file transfer from a personal computer to CNC memory )
        /// </summary>
        /// <param name="n">Buffer size</param>
        /// <param name="lf"></param>
        /// <returns></returns>
        internal override short CncDownload2(ref int n, char[] lf)
        {
            return CncDownload4(ref n, lf);
        }

        /// <summary>
        /// End a download using DNC operation
        /// </summary>
        /// <returns></returns>
        internal override short CncEndDownload2()
        {
            return CncDwnend4();
        }

        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            // The stored port is narrowed to ushort for the FOCAS call.
            return CncAllclibhndl3(
                 m_ipaddr,
                 (ushort)m_iport,
                out handle);
        }


        /// <summary>
        /// Allocates a library handle. 
        /// The Focas1.cnc_allclibhndl3() function allocates a library handle that is used for calling each API function 
        /// in applications for the Ethernet.
        /// </summary>
        /// <param name="ipaddr"></param>
        /// <param name="port"></param>
        /// <param name="handle"></param>
        /// <returns>EW_OK 0 Normal end  
        /// EW_SOCKET -16 Problems in sockets communication with the control->device 
        /// EW_NODLL -15 There is no DLL file for the CNC series 
        /// EW_HANDLE -8 Allocation of handle number failed</returns>
        public short CncAllclibhndl3(
            string ipaddr,
            ushort port,
            out ushort handle)
        {
            // The third argument is the FOCAS connection timeout in seconds.
            short ret = Focas1.cnc_allclibhndl3(ipaddr, port, 3, out handle);
            switch (ret)
            {
                case Focas1.EW_OK:
                    break;
                case Focas1.EW_SOCKET:
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_allclibhndl3>: Socket communication error, Check the power supply of CNC, Ethernet I/F board, Ethernet connection cable.", false);
                    break;
                case Focas1.EW_NODLL:
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_allclibhndl3>: There is no DLL file for each CNC series. ", false);
                    break;
                case Focas1.EW_HANDLE:
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_allclibhndl3>: Allocation of handle number is failed.", false);
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_allclibhndl3> is failed. Error Code: " + ret.ToString(), false);
                    break;
            }

            return ret;
        }


        /// <summary>
        /// Frees a library handle.
        /// This method frees the library handle allocated by the Focas1.cnc_allclibhndl3().
        /// </summary>
        /// <param name="handle">Handle name</param>
        /// <returns></returns>
        public short CncFreelibhndl(ushort handle)
        {
            short ret = Focas1.cnc_freelibhndl(handle);
            switch (ret)
            {
                case Focas1.EW_OK:
                    break;
                // A handle that has already been freed is reported but is not treated as a
                // failure.
                case Focas1.EW_HANDLE:
                    // This is not error. This message indicates the handle has released.
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_freelibhndl>: Library handle " + handle + " already has been freed and so it is not necessary to call this function again.", false);
                    break;
                default:
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_freelibhndl> is failed. Error Code: " + ret.ToString(), false);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// CNC system information method
        /// </summary>
        /// <param name="cncType">Type of CNC</param>
        /// <param name="mtType">Type of NC mate</param>
        /// <param name="axes">Number of current controlled axes</param>
        /// <param name="maxAxis">Number of controlled axes</param>
        /// <param name="addInfo">Additional information</param>
        /// <returns>Focas status value. Refer Standard function return value for details.</returns>
        public short CncSysinfo(
            out string cncType,
            out string mtType,
            out string axes,
            out int maxAxis,
            out int addInfo)
        {
            ushort handle = currentHandle();

            short rv = 0;

            ODBSYS sysInfo = new ODBSYS();

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_sysinfo is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                rv = Focas1.cnc_sysinfo(handle, sysInfo);
                // Every nonzero attempt is logged, including each -1 retry, before the retry
                // decision is made.
                if (rv != 0)
                {
                    Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString(), false);
                }

                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv == 0)
            {
                cncType = new String(sysInfo.cnc_type);
                mtType = new String(sysInfo.mt_type);
                axes = new String(sysInfo.axes);
                maxAxis = sysInfo.max_axis;
                addInfo = sysInfo.addinfo;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString(), false);
                // On failure the string outputs are single spaces and the counts are zero, so
                // callers always receive usable values.
                cncType = new String(' ', 1);
                mtType = new String(' ', 1);
                axes = new String(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return rv;
        }


        /// <summary>
        /// Cancels an alarm status or reset
        /// </summary>
        /// <returns></returns>
        public short CncReset()
        {
            short ret = Focas1.cnc_reset(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_reset> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }
        
        /// <summary>
        /// Rewinds a program
        /// </summary>
        /// <returns></returns>
        public short CncRewindF()
        {
            short ret = Focas1.cnc_rewind(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rewind> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Get Max valid number of digits
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="maxValidFigs"></param>
        /// <param name="decFigIn"></param>
        /// <param name="decFigOut"></param>
        /// <returns></returns>
        public short CncGetfigure(
            short opt,
            out short maxValidFigs,
            short[] decFigIn,
            short[] decFigOut)
        {
            short ret = Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_getfigure> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Reads modal data
        /// </summary>
        /// <param name="type">Type of modal data</param>
        /// <param name="block">Block to be read</param>
        /// <param name="g_data">Acquired modal data</param>
        /// <returns></returns>
        public short CncModal(short type, short block, out byte g_data)
        {
            ushort handle = currentHandle();

            g_data = 0;
            ODBMDL_1 data = new ODBMDL_1();

            short ret = Focas1.cnc_modal(handle, type, block, data);
            if (ret == 0)
            {
                g_data = data.g_data;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_modal> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Function acquires the axis names in the specified path (standard to 8 axes).
        /// </summary>
        /// <param name="a">(Path number)</param>
        /// <param name="axes"></param>
        /// <returns></returns>
        public short CncRdaxisname(ref short a, ref string[] axes)
        {
            ushort handle = currentHandle();
            ODBAXISNAME data = new ODBAXISNAME();
            short ret = Focas1.cnc_rdaxisname(handle, ref a, data);
            if (ret == 0)
            {
                // Exactly eight names are copied, so the axes array must hold at least eight
                // entries. Each name is the low byte of the axis name taken as a character.
                axes[0] = ((char)data.data1.name).ToString();
                axes[1] = ((char)data.data2.name).ToString();
                axes[2] = ((char)data.data3.name).ToString();
                axes[3] = ((char)data.data4.name).ToString();
                axes[4] = ((char)data.data5.name).ToString();
                axes[5] = ((char)data.data6.name).ToString();
                axes[6] = ((char)data.data7.name).ToString();
                axes[7] = ((char)data.data8.name).ToString();
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdaxisname> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }
        
        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
        {
            mainprgNum = 0;
            runningprgNum = 0;
            ushort handle = currentHandle();
            ODBPRO prgNumber = new ODBPRO();
            short ret = Focas1.cnc_rdprgnum(handle, prgNumber);
            if (ret == 0)
            {
                mainprgNum = prgNumber.mdata;
                runningprgNum = prgNumber.data;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdprgnum> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Acquires the number of a running program.
        /// </summary>
        /// <param name="progNum">program Number</param>
        /// <returns></returns>
        public short CncRdRunningprgnum(out int progNum)
        {
            // The same cnc_rdprgnum call supplies both the main and the running program number;
            // only one is passed back.
            int notUsed;

            return CncReadProgramNum(out notUsed, out progNum);
        }

        /// <summary>
        /// Acquires the number of the main program.
        /// </summary>
        /// <param name="progNum">program Number</param>
        /// <returns></returns>
        public short CncRdprgnum(ref int progNum)
        {
            int notUsed;

            return CncReadProgramNum(out progNum, out notUsed);
        }

        
        /// <summary>
        /// Acquires the status of CNC
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public short CncStatinfo(out FocasODBST state)
        {
            ushort handle = currentHandle();
            state = new FocasODBST();
            ODBST status = new ODBST();
            short ret = Focas1.cnc_statinfo(handle, status);
            if (ret == 0)
            {
                state.aut = status.aut;
                state.run = status.run;
                state.alarm = status.alarm;
                state.edit = status.edit;
                state.emergency = status.emergency;
                state.motion = status.motion;
                state.mstb = status.mstb;
                state.tmmode = status.tmmode;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_statinfo> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Read tool offset amount
        /// </summary>
        /// <param name="toolNum">Offset number</param>
        /// <param name="b">0:Geometry offset amount,  1:Wear offset amount</param>
        /// <param name="c">Specify always 0</param>
        /// <param name="dim">Offset amount</param>
        /// <returns></returns>
        public short CncRdtofs(short toolNum, short b, short c, out double dim)
        {
            ushort handle = currentHandle();
            dim = 0.0;
            ODBTOFS wear = new ODBTOFS();

            short rv = 0;

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_rdtofs is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                rv = Focas1.cnc_rdtofs(handle, toolNum, b, c, wear);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv == 0)
            {
                // The raw offset is an integer in the controller's units and is scaled by the tool
                // decimal figures. For example, 1500 with 3 figures gives 1.5.
                dim = wear.data / System.Math.Pow(10.0, m_Dec_Fig_In_T[0]);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdtofs> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Input tool offset amount
        /// </summary>
        /// <param name="toolNum">Offset number</param>
        /// <param name="b">0:Geometry offset amount,  1:Wear offset amount</param>
        /// <param name="c">Specify always 0</param>
        /// <param name="dim">Offset amount</param>
        /// <returns></returns>
        public short CncWrtofs(short toolNum, short b, short c, double dim)
        {
            ushort handle = currentHandle();
            short rv = -1;
            int iVal = 0;

            // Offset numbers outside 1 to 200 return -1 without calling the controller, so the
            // caller sees the same code as a communication error.
            if (toolNum < 1 || toolNum > 200)
                return rv;

            ConvDouble2Fanuc(dim, ref iVal);

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_wrtofs is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                rv = Focas1.cnc_wrtofs(handle, toolNum, b, c, iVal);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_wrtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_wrtofs> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Acquiring tool offset information
        /// </summary>
        /// <param name="use_no"> The number of a tool offset for G code that are currently used is acquired.</param>
        /// <param name="ofs_type"> The number of offsets per 1 tool is acquired.</param>
        /// <returns></returns>
        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort handle = currentHandle();

            int mod_val = 0;

            ODBTLINF wear = new ODBTLINF();
            short ret = Focas1.cnc_rdtofsinfo(handle, wear);

            // Both outputs are set to 0 before the result check, so a failed read still assigns
            // them.
            use_no = (short)mod_val;
            ofs_type = (short)mod_val;

            if (ret == 0)
            {
                use_no = wear.use_no;
                ofs_type = wear.ofs_type;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdtofsinfo> is failed. Error Code: " + ret.ToString(), false);
            }

            return ret;
        }

        /// <summary>
        /// Reads workpiece offset amount
        /// </summary>
        /// <param name="offNum">0,1-20,21-320:Standard work offset
        /// 0,1-48: Additional work offset up to 48 pairs
        /// 0,1-300: Additional workpiece origin offset for 300 pairs</param>
        /// <param name="values">Offset amount</param>
        /// <returns></returns>
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort handle = currentHandle();
            IODBZOFS zeroOffset = new IODBZOFS();
            // The length is the buffer size for nine axis values: two shorts plus nine ints, 4 +
            // 9*4 = 40 less the 4 header bytes, which gives 36. It must match the type -1 / 9
            // all-axes request.
            short length = 36;
            short rv = 0;
            int maxValue = 0;

            maxValue = 0;
            // The first nine slots are cleared before the read, so failed or unmapped axes come
            // back as 0. The caller's array must hold at least nine elements.
            for (; maxValue < 9; maxValue++)
            {
                values[maxValue] = 0;
            }

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_rdzofs is retried a number of times due to intermittent errors
            maxValue = 0;
            for (; maxValue < 10; maxValue++)
            {
                rv = Focas1.cnc_rdzofs(handle, offNum, -1, length, zeroOffset);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdzofs> is failed. Error Code: " + rv.ToString(), false);
            }
            // The retry loop only reaches 10 if every attempt returned -1. In that case zeroOffset
            // holds no data and the scaling step is skipped.
            if (maxValue == 10)
                return rv;

            maxValue = 0;
            for (; maxValue < 9; maxValue++)
            {
                // Slots not mapped to a controller axis, or mapped past the axis count the
                // controller reports, stay at the 0 written above.
                if (m_axesMap[maxValue] != 0 && m_axesMap[maxValue] <= m_sysInfoMaxAxis)
                {
                    // m_axesMap holds 1-based controller axis numbers, so 1 is subtracted to index
                    // both the data array and the decimal-figure array. For example, raw 12345
                    // with 3 decimal figures gives 12.345.
                    values[maxValue] = zeroOffset.data[m_axesMap[maxValue] - 1] / System.Math.Pow(10, m_Dec_Fig_In[(m_axesMap[maxValue] - 1)]);
                }
            }

            return rv;
        }

        /// <summary>
        /// Input workpiece offset amount
        /// </summary>
        /// <param name="offNum">0,1-20,21-320:Standard work offset
        /// 0,1-48: Additional work offset up to 48 pairs
        /// 0,1-300: Additional workpiece origin offset for 300 pairs</param>
        /// <param name="values">Offset amount</param>
        /// <returns></returns>
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort handle = currentHandle();
            IODBZOFS zeroOffset = new IODBZOFS();
            // This must match the nine-axis data filled below.
            short length = 36;
            short rv = -1;
            zeroOffset.datano = offNum;
            zeroOffset.type = 9; //set to 9 - all axes

            int i = 0;
            for (; i < 9; i++)
            {
                // Each value is placed on its mapped controller axis, scaled to an integer using
                // that axis's decimal figures and rounded to the nearest integer, halves away from
                // zero. For example, 12.3456 with 3 figures gives 12346.
                if (m_axesMap[i] != 0 && m_axesMap[i] <= m_sysInfoMaxAxis)
                {
                    zeroOffset.data[m_axesMap[i] - 1] = (int)System.Math.Round(values[i] * System.Math.Pow(10, m_Dec_Fig_In[(m_axesMap[i] - 1)]), MidpointRounding.AwayFromZero);
                }
            }

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_wrzofs is retried a number of times due to intermittent errors
            i = 0;
            for (; i < 10; i++)
            {
                rv = Focas1.cnc_wrzofs(handle, length, zeroOffset);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_wrzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (rv != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_wrzofs> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Reads parameter
        /// </summary>
        /// <param name="addr">Parameter number</param>
        /// <param name="value">Acquired parameter values</param>
        /// <returns></returns>
        public short CncRdParam(short addr, ref int[] value)
        {
            ushort handle = currentHandle();

            // An empty or null array returns EW_DATA before any call. The array length sets how
            // many axis values are read.
            if (value == null || value.Length == 0) return Focas1.EW_DATA;

            IODBPSD_2 param = new IODBPSD_2();
            short readOption = 12;

            short rv = 0;

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_rdparam is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                // Axis numbers are 1-based. A -1 from any axis stops the pass and the whole set of
                // axes is retried.
                for (short j = 1; j <= value.Length; j++)
                {
                    rv = Focas1.cnc_rdparam(handle, addr, j, readOption, param);
                    if (rv != 0) break;
                    // The value is stored only when the read succeeds; any other code stops the
                    // pass and is returned.
                    value[j-1] = param.rdata.prm_val;
                }

                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            } 
            return rv;
        }

        /// <summary>
        /// Reads parameter
        /// </summary>
        /// <param name="addr">Parameter number</param>
        /// <param name="value">Acquired parameter value</param>
        /// <returns></returns>
        public short CncRdParam(short addr, ref int value)
        {
            ushort handle = currentHandle();
            value = 0;
            IODBPSD_1 param = new IODBPSD_1();
            short option = 12;

            short rv = 0;

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_rdparam is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                rv = Focas1.cnc_rdparam(handle, addr, -1, option, param);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdparam");
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
            
            if (rv == 0)
            {
                value = param.ldata;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdparam> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Reads parameter
        /// </summary>
        /// <param name="addr">Parameter number</param>
        /// <param name="value">Acquired parameter value</param>
        /// <returns></returns>
        public short CncRdParam(short addr, ref double value)
        {
            ushort handle = currentHandle();
            value = 0.0;
            IODBPSD_1 param = new IODBPSD_1();
            short option = 12;

            short rv = 0;

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_rdparam is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                rv = Focas1.cnc_rdparam(handle, addr, -1, option, param);
                if (rv != -1)
                {
                    ExamineFocasReturn(handle, false, rv, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (rv == 0)
            {
                // The raw integer is scaled by the first axis's decimal figures.
                value = param.ldata / System.Math.Pow(10.0, m_Dec_Fig_In[0]);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdparam> is failed. Error Code: " + rv.ToString(), false);
            }
            return rv;
        }

        /// <summary>
        /// Sets parameter
        /// </summary>
        /// <param name="addr">Parameter number</param>
        /// <param name="value">Parameter value</param>
        /// <returns></returns>
        public short CncWrParam(short addr, double value)
        {
            ushort handle = currentHandle();
            int ret1 = 0;
            // The double is converted to the controller's integer form before writing.
            ConvDouble2Fanuc(value, ref ret1);
            IODBPSD_1 param = new IODBPSD_1();
            short option = 12;
            param.ldata = ret1;
            param.datano = addr;
            param.type = -1; //Not sure about the setting, but maybe doesn't matter since only feedback?
            short ret = 0;

            // If rv == -1, something error has occurred in the focas function call
            // The function cnc_wrparam is retried a number of times due to intermittent errors
            for (int i = 0; i < 10; i++)
            {
                ret = Focas1.cnc_wrparam(handle, option, param);
                if (ret != -1)
                {
                    ExamineFocasReturn(handle, false, ret, "cnc_wrparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_wrparam> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Acquiring workpiece offset information
        /// </summary>
        /// <param name="exWorkOffsetNumber">How many work offsets we have</param>
        /// <returns></returns>
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short ret = Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_rdzofsinfo> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Acquires the alarm status of the control unit of CNC. 
        /// </summary>
        /// <param name="bufData">Alarm status is acquired in the bit pattern</param>
        /// <returns></returns>
        public short CncAlarm(ref ushort bufData)
        {
            ushort handle = currentHandle();
            ODBALM alarm = new ODBALM();
            short ret = Focas1.cnc_alarm(handle, alarm);
            // When the handle is reported invalid it is refreshed and the read is tried once more.
            // The same handle variable is reused for that retry.
            if (ret == Focas1.EW_HANDLE)
            {
                RefreshHandle(handle);
                ret = Focas1.cnc_alarm(handle, alarm);
            }

            // alarm.data is copied even when the call failed, so the value may be whatever the new
            // ODBALM held.
            bufData = alarm.data;
            if (ret != 0)
            {
                ExamineFocasReturn(handle, false, ret, "");
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_alarm> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Acquires detailed error information when an error response occurs.
        /// This function acquires the error number and error data number vital for each controlled axis. 
        /// </summary>
        /// <param name="err_dtno">Error data number is acquired</param>
        /// <param name="err_no">Error number is acquired</param>
        /// <returns></returns>
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort handle = currentHandle();
            ODBERR alarm = new ODBERR();
            short ret = Focas1.cnc_getdtailerr(handle, alarm);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_getdtailerr> is failed. Error Code: " + ret.ToString(), false);
            }
            // The outputs are copied whatever the return code.
            err_dtno = alarm.err_dtno;
            err_no = alarm.err_no;
            return ret;
        }

        /// <summary>
        /// Function searches for a specified program.
        /// </summary>
        /// <param name="progNumber"></param>
        /// <returns></returns>
        public short CncSearch(short progNumber)
        {
            short ret = Focas1.cnc_search(currentHandle(), progNumber);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_search> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Deletes a specified program.
        /// </summary>
        /// <param name="progNumber"></param>
        /// <returns></returns>
        public short CncDelete(short progNumber)
        {
            short ret = Focas1.cnc_delete(currentHandle(), progNumber);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_delete> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Download (file transfer from a personal computer to CNC memory )
        /// </summary>
        /// <param name="n">Buffer size</param>
        /// <param name="lf"></param>
        /// <returns></returns>
        public short CncDownload3(ref int n, char[] lf)
        {
            short ret = Focas1.cnc_download3(currentHandle(), ref n, lf);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_download3> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Start a download using DNC operation
        /// </summary>
        /// <param name="a"> Enter always 0.</param>
        /// <returns></returns>
        public short CncDwnstart3(short a)
        {
            short ret = Focas1.cnc_dwnstart3(currentHandle(), a);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_dwnstart3> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }


        /// <summary>
        /// End a download using DNC operation
        /// </summary>
        /// <returns></returns>
        public short CncDwnend3()
        {
            short ret = Focas1.cnc_dwnend3(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_dwnend3> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Download (file transfer from a personal computer to CNC memory )
        /// </summary>
        /// <param name="n">Buffer size</param>
        /// <param name="lf"></param>
        /// <returns></returns>
        public short CncDownload4(ref int n, char[] lf)
        {
            short ret = Focas1.cnc_download4(currentHandle(), ref n, lf);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_download4> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Start a download using DNC operation(Extended API function)
        /// This function is startup method for file transfer from personal computer to CNC memory using DNC2/PC.
        /// </summary>
        /// <param name="a">Enter always 0.</param>
        /// <returns></returns>
        public short CncDwnstart4(short a, string uploadDir)
        {
            short ret = Focas1.cnc_dwnstart4(currentHandle(), a, uploadDir);
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_dwnstart4> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// End a download using DNC operation(Extended API function)
        /// </summary>
        /// <returns></returns>
        public short CncDwnend4()
        {
            short ret = Focas1.cnc_dwnend4(currentHandle());
            if (ret != 0)
            {
                Bugout.WriteFile(DebugLevels.PersonalUse, "<cnc_dwnend4> is failed. Error Code: " + ret.ToString(), false);
            }
            return ret;
        }


        /// <summary>
        /// Get current path directory
        /// </summary>
        /// <returns></returns>
        public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
        {
            // This returns a fixed text and 0 without contacting the controller. dir_kind is
            // ignored.
            currentDirectory = "One Directory";
            return 0;
        }
    }
}
