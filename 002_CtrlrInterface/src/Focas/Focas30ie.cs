using System;
using System.Runtime.InteropServices;
using Okuma.CMCMDAPI;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Focas30ie class for Fanuc Ethernet controller.
    /// </summary>
    internal class Focas30ie : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions
    {
        #region [Constructors]
        public Focas30ie()
        {
        }
        #endregion End Of Constructors

        public Focas30ie(bool needDRO)
            : base(needDRO)
        {

        }

        #region [Destructors]
        /// <summary>
        /// Runs on the finalizer thread when the object is collected, so the controller session is
        /// released even if Disconnect was never called explicitly.
        /// </summary>
        ~Focas30ie()
        {
            Disconnect();
        }
        #endregion End Of Destructors

        #region [Protected Methods]
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool ret = false;
            short rv = -1;
            ushort h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            FocasAPI.Fwlib32_30ie.ODBM odbm = new FocasAPI.Fwlib32_30ie.ODBM();
            odbm.dec_val = 0;
            odbm.mcr_val = 0;
            short length = 10;
            // Up to ten attempts 100 ms apart, about one second in all. Only a -1 (busy) reply is
            // retried; any other code, success or error, ends the loop at once.
            for(int i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdmacro(h, macNumber, length, odbm);
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rdmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            // rv is still -1 here if every attempt came back busy, so that case is logged as a
            // failure and val is left unchanged.
            if (rv == 0)
            {
                // The controller returns the value as an integer mantissa plus a decimal-place
                // count. The conversion to double is done by FanucToDouble, whose result becomes
                // the return value.
                ret = this.FanucToDouble(odbm.mcr_val, odbm.dec_val, ref val);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Warning, "<cnc_rdmacro> is failed. Error Code: " + rv.ToString());
            }
            return ret;
        }

        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            long val = 0L;
            short dec = 0;

            // Splits dval into an integer mantissa and a decimal-place count. If that fails, the
            // controller is never contacted.
            bool ret = DoubleToFanuc(dval, ref val, ref dec);
            if (ret == false) return false;

            short length = 10;

            short rv = -1;
            ushort h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            for(int i = 0; i < 10; i++)
            {
                // The mantissa is cast to int for the call, so only values that fit in 32 bits
                // reach the controller unchanged.
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_wrmacro(h, macNumber, length, (int)val, dec);
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_wrmacro");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv != 0)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_wrmacro> is failed. Error Code: " + rv.ToString());
            }
            // This line is logged on every call, success or not, at the Issue level.
            Bugout.WriteFile(
                DebugLevels.Warning, 
                string.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, rv));

            // The result is true only when the double conversion worked and rv is EW_OK. A write
            // the controller rejected returns false.
            return ret && rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK;
        }

        public override bool ReadPMC(
            short adr_type, 
            short data_type, 
            short start_no, 
            long count, 
            ref int[] data)
        {
            currentHandle();
            bool ret = false;
            // Inclusive end byte address of the range. For example, start_no 100 with count 4 of
            // 2-byte items gives end_no 107.
            ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
            // Buffer length is an 8-byte header plus count elements of the data type's size. For
            // example, 4-byte data with count 4 gives 8 + 16 = 24.
            ushort length = (ushort)(8 + PmcDataTypeSize[data_type] * count);
            FocasAPI.Fwlib32_30ie.IODBPMC2 pmc = new FocasAPI.Fwlib32_30ie.IODBPMC2();

            ushort h;
            GetCtrlrLibHandle(out h);
            if (h == 0)
            {
                return false;
            }

            ushort _start_no = (ushort)start_no;
            short rv = FocasAPI.Fwlib32_30ie.Focas1.pmc_rdpmcrng(h, adr_type, data_type, _start_no, end_no, length, pmc);
            if (rv == 0)
            {
                // data must already hold at least count elements. It is filled from ldata at
                // data_type's size.
                for (int i = 0; i < count; i++)
                {
                    data[i] = PmcRangeItem(pmc.ldata, data_type, i);
                }
                ret = true;
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<pmc_rdpmcrng> is failed. Error Code: " + rv.ToString());
            }
            return ret;
        }
        #endregion End Of [Protected Methods]

        #region [Private Methods]

        internal override short CncStartDownload()
        {
            // Download entry points map onto the cnc_dwnstart3/download3/dwnend3 family. The *2
            // variants below map onto the path-aware dwnstart4 family.
            return CncDwnstart3(0);
        }

        internal override short CncDownload(ref int n, char[] lf)
        {
            return this.CncDownload3(ref n, lf);
        }

        internal override short CncEndDownload()
        {
            return CncDwnend3();
        }

        internal override short CncStartDownload2(string path)
        {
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
            // The handle is opened against the stored address and port with a 3-second timeout
            // argument.
            return CncAllclibhndl3(m_ipaddr, (ushort)m_iport, out handle);
        }
        #endregion End Of [Private Methods]
        #region [FOCAS CALLING FUNCTIONS]
        #region [FOCAS BASIC FUNCTIONS]
        /// <summary>
        /// * cnc_allclibhndl3
        /// * This function allocates a maximum of 50 libraries 
        /// * for different CNC systems. And Allocate the library 
        /// * by calling this function, and free it by calling the 
        /// * cnc_freelibhndl( ), which allows the user to communicate 
        /// * different CNC units. Thread count is 10.
        /// *    @param  ipaddr [in]   Controller IP Address 
        /// *    @param  port   [in]   Controller Port Number
        /// *    @param  ph     [out]  Handle value
        /// *    @return        End processing state.
        /// *            EW_OK : Normal regulation
        /// * Next Focas30ie
        /// **/
        public short CncAllclibhndl3(string ipaddr, ushort port, out ushort handle)
        {
            short rv;
            // Every non-zero result is logged here, with a specific message for socket,
            // missing-DLL and handle-allocation errors. The raw code is still returned to the
            // caller.
            rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_allclibhndl3(ipaddr, port, 3, out handle);
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_SOCKET)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_allclibhndl3>: Socket communication error, Check the power supply of CNC, Ethernet I/F board, Ethernet connection cable.");
            }
            else if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_NODLL)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_allclibhndl3>: There is no DLL file for each CNC series. ");
            }
            else if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_HANDLE)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_allclibhndl3>: Allocation of handle number is failed.");
            }
            else if (rv != 0)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_allclibhndl3> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_freelibhndl
        /// * Freeing the library handle used in communication.
        /// *    @param        ph [in]    Handle value.
        /// *    @return     End processing state.
        /// *            EW_OK : Normal regulation
        /// * Next Focas30ie
        /// **/
        public short CncFreelibhndl(ushort handle)
        {
            short rv;
            rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_freelibhndl(handle);
            // EW_HANDLE here means the handle was already released. It is logged but returned like
            // any other code.
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_HANDLE)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.");
            }
            else if (rv != 0)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_freelibhndl> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_sysinfo
        /// * This function obtains information on the CNC system
        /// * forms, memory options, the number of axes, and the 
        /// * maximum number of axes.
        /// *    @param  ph        [in]    Handle
        /// *    @param  cncType   [out]   CNC Type
        //*    @param  mtType    [out]   Machine Type
        //*    @param  axes      [out]   Number of control axes
        //*    @param  max_axes  [out]   Maximum number of control axes
        //*    @param  addInfo   [out]   Additional Information
        //*    @return    End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncSysinfo(
            out string cncType,
            out string mtType,
            out string axes,
            out int maxAxis,
            out int addInfo)
        {
            ushort h = currentHandle();
            short rv = 0;
            FocasAPI.Fwlib32_30ie.ODBSYS sysInfo = new FocasAPI.Fwlib32_30ie.ODBSYS();
            // Ten attempts 100 ms apart. Only EW_BUSY is retried; every non-zero reply, including
            // busy ones, is logged inside the loop.
            for (int i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_sysinfo(h, sysInfo);
                if (rv != 0)
                {
                    Bugout.WriteFile(
                        DebugLevels.Warning,
                        "<cnc_sysinfo> is failed. Error Code: " + rv.ToString());
                }
                if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_BUSY)
                {
                    this.ExamineFocasReturn(h, false, rv, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv == 0)
            {
                cncType = new string(sysInfo.cnc_type);
                mtType = new string(sysInfo.mt_type);
                axes = new string(sysInfo.axes);
                maxAxis = sysInfo.max_axis;
                addInfo = sysInfo.addinfo;
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_sysinfo> is failed. Error Code: " + rv.ToString());
                // On failure the string outputs become a single space and the numbers zero, so
                // callers never receive null.
                cncType = new string(' ', 1);
                mtType = new string(' ', 1);
                axes = new string(' ', 1);
                maxAxis = 0;
                addInfo = 0;
            }
            return rv;
        }

        /// <summary>
        /// * cnc_reset
        /// * Returns the CNC software to the reset state.
        /// *    @param ph       [in]    Handle value.
        /// *    @return         End processing state.
        /// *            EW_OK : Normal regulation
        /// * Next Focas30ie
        /// **/
        public short CncReset()
        {
            short rv;
            rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_reset(currentHandle());
            if (rv != 0)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_reset> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rewind
        /// * This function performs high-speed rewind (background editing)
        /// *    @param ph       [in]    Handle value
        /// *    @return     End processing state.
        /// *            EW_OK : Normal regulation
        /// * Next Focas30ie
        /// **/
        public short CncRewindF()
        {
            short rv;
            rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rewind(currentHandle());
            if (rv != 0)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rewind> is failed. Error Code: " + rv.ToString());
            }
            return rv;
        }

        /// <summary>
        /// * cnc_getfigure
        /// * Decoding of Applicability Amount
        /// *    @param ph        [in]   Handle
        /// *    @param opt       [in]   Classification information
        //*    @param n         [out]  Maximum valid digit number
        //*    @param decFigIn  [out]  Valid digit number
        //*    @param decFigOut [out]  Applied amount unit
        //*    @return    End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncGetfigure(
            short opt, 
            out short maxValidFigs, 
            short[] decFigIn, 
            short[] decFigOut)
        {
            // maxValidFigs, decFigIn and decFigOut are filled by the controller. The arrays must
            // be sized by the caller.
            short rv = -1;
            rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_getfigure> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_modal
        /// * This function obtains modal information of the G code.
        /// *    @param ph     [in]    handle value
        /// *    @param type   [in]    Type of Modal value (always 0)
        //*    @param block  [in]   Number of execution block before (0 executing now)
        //*    @param g_data [out]   GO3 code "01"
        //*    @return       End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncModal(short type, short block, out byte g_data)
        {
            ushort h = currentHandle();
            // g_data stays 0 if the read fails.
            g_data = 0;
            FocasAPI.Fwlib32_30ie.ODBMDL_1 modal = new FocasAPI.Fwlib32_30ie.ODBMDL_1();
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_modal(h, type, block, modal);
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                g_data = modal.g_data;
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_modal> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rdaxisname
        /// * This function obtains the axis name.
        /// *    @param ch     [in]    Handle value
        /// *    @param length [in/out]  Execute value/ Axis Number
        /// *    @param axes   [out]   Axis Name
        //*    @return   End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdaxisname(ref short a, ref string[] axes)
        {
            ushort h = currentHandle();
            FocasAPI.Fwlib32_30ie.ODBAXISNAME axisname = new FocasAPI.Fwlib32_30ie.ODBAXISNAME();
            // The first eight slots of axes are always written on success, so the array must have
            // at least eight elements. Each name is the low character code of the reported axis
            // name.
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdaxisname(h, ref a, axisname);
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                axes[0] = ((char)axisname.data1.name).ToString();
                axes[1] = ((char)axisname.data2.name).ToString();
                axes[2] = ((char)axisname.data3.name).ToString();
                axes[3] = ((char)axisname.data4.name).ToString();
                axes[4] = ((char)axisname.data5.name).ToString();
                axes[5] = ((char)axisname.data6.name).ToString();
                axes[6] = ((char)axisname.data7.name).ToString();
                axes[7] = ((char)axisname.data8.name).ToString();
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rdaxisname> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
        {
            // Both outputs stay 0 when the read fails.
            mainprgNum = 0;
            runningprgNum = 0;
            ushort h = currentHandle();
            FocasAPI.Fwlib32_30ie.ODBPRO progNum = new FocasAPI.Fwlib32_30ie.ODBPRO();
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdprgnum(h, progNum);
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                mainprgNum = progNum.mdata;
                runningprgNum = progNum.data;
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rdprgnum> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rdRunningPrgNum
        /// * This function obtains the main program number during 
        /// * memory operation, program number under execution, program 
        /// * number under external program number search.
        /// * During program number search, the program number under search for 
        /// * progNum->data is returned (program number under execution 
        /// * and the program during search differ). 
        /// * When progNum->mdata = 0 (when no programs have been registered in memory), 
        /// * progNum->data also becomes refunded as 0. (Since the program in progress 
        /// * becomes unstable, it always returns to progNum->mdata)
        /// *    @param ph       [in]    Handle value
        //*    @param progNum  [out]   Program Info
        //*    @return         End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/ 
        public short CncRdRunningprgnum(out int progNum)
        {
            int mainprgNum;
            // Only the program number under execution is passed back; the main program number is
            // discarded.
            return this.CncReadProgramNum(out mainprgNum, out progNum);
        }

        /// <summary>
        /// * cnc_rdprgnum
        /// * This function obtains the Main Program Number
        /// *    @param ph       [in]    Handle value
        //*    @param progNum  [out]   Program Info
        //*    @return         End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdprgnum(ref int progNum)
        {
            int runningprgNum;
            // Only the main program number is passed back; the running program number is
            // discarded.
            return this.CncReadProgramNum(out progNum, out runningprgNum);
        }

        /// <summary>
        /// * cnc_statinfo
        /// *
        /// *    @param  ph         [in]    Handle value
        //*    @param state       [out]   Status Info
        //*    @return            End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncStatinfo(out FocasODBST state)
        {
            ushort h = currentHandle();
            // state is a fresh default object on failure, so fields read from it are zero.
            state = new FocasODBST();
            FocasAPI.Fwlib32_30ie.ODBST odbst = new FocasAPI.Fwlib32_30ie.ODBST();
            short ret;
            if ((ret = FocasAPI.Fwlib32_30ie.Focas1.cnc_statinfo(h, odbst)) == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                state.aut = odbst.aut;
                state.run = odbst.run;
                state.alarm = odbst.alarm;
                state.edit = odbst.edit;
                state.emergency = odbst.emergency;
                state.motion = odbst.motion;
                state.mstb = odbst.mstb;
                state.tmmode = odbst.tmmode;
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_statinfo> is failed. Error Code: " + ret.ToString());
            }

            return ret;
        }

        /// <summary>
        /// * cnc_rdtofs Call
        /// *    @param ph [in]    Handle value
        //*    @param toolNum [in]    System Info
        //*    @param b [in] Number of Current Edit, Revision Modification Number 
        //*    @param c [in] Specified Execute information, Dimensional Compensation Number
        //*    @param dim [Out] Dimensional Compensation Value
        //*    @return End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdtofs(short toolNum, short b, short c, out double dim)
        {
            ushort h = currentHandle();
            dim = 0;
            FocasAPI.Fwlib32_30ie.ODBTOFS toolOffData = new FocasAPI.Fwlib32_30ie.ODBTOFS();
            short rv = 0;
            // Up to ten attempts 100 ms apart, retried only while the reply is -1 (busy).
            for (int i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdtofs(h, toolNum, b, c, toolOffData);
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rdtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                // The raw integer is scaled by the tool-offset decimal count of the first entry.
                // For example, data 1500 with 3 decimals gives 1.5. dim stays 0 on failure.
                dim = toolOffData.data / System.Math.Pow(10, this.m_Dec_Fig_In_T[0]);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Warning, "<cnc_rdtofs> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_wrtofs
        /// *
        /// *    @param ph [in]    Handle value
        //*    @param toolnum [in]    system information
        //*    @param b [in] currnt edit, correct number range correction
        //*    @param c [in] Information for the specification operation, mesurement number
        //*    @param dim [In] mesurement value
        //*    @return End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncWrtofs(short toolNum, short b, short c, double dim)
        {
            short rv = -1;
            ushort h = currentHandle();
            int wd = 0;
            // Tool numbers outside 1..200 return -1 without contacting the controller.
            if (toolNum < 1f || toolNum > 200f) return rv;

            // Converts the millimetre value into the controller's integer form before writing.
            this.ConvDouble2Fanuc(dim, ref wd);
            for (int i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_wrtofs(h, toolNum, b, c, wd);
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_wrtofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_wrtofs> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rdtofsinfo
        /// * This function information about the currently valid tool offset 
        /// * and information on the attainable set points of tool offset use.
        /// *    @param ph         [in]    Handle value
        //*    @param use_no     [out]   Max Available Tool No
        //*    @param ofs_type   [out]   Max Available compensation number
        //*    @return           End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdtofsinfo(out short use_no, out short ofs_type)
        {
            ushort h = currentHandle();
            // Both outputs stay 0 when the read fails.
            use_no = (ofs_type = 0);
            FocasAPI.Fwlib32_30ie.ODBTLINF odbtlngrp = new FocasAPI.Fwlib32_30ie.ODBTLINF();
            short ret;
            if ((ret = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdtofsinfo(h, odbtlngrp)) == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                use_no = odbtlngrp.use_no;
                ofs_type = odbtlngrp.ofs_type;
            }
            else
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rdtofsinfo> is failed. Error Code: " + ret.ToString());
            }

            return ret;
        }

        /// <summary>
        /// * cnc_rdzofs
        /// * This function obtains work zero-point offset value.
        /// *    @param ph       [in]    Handle value
        //*    @param offNum   [in]    offset number(1-48)
        //*    @param workOfs  [out]   hosei data(decimals applied)
        //*    @return         End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdzofs(short offNum, ref double[] values)
        {
            ushort h = currentHandle();
            FocasAPI.Fwlib32_30ie.IODBZOFS wzd = new FocasAPI.Fwlib32_30ie.IODBZOFS();
            short length = 132;
            short rv = 0;

            int i = 0;
            // The first nine slots are zeroed first, so values must hold at least nine entries.
            // Slots that are not mapped stay 0.
            for (; i < 9; i++) values[i] = 0;

            for (i = 0; i < 10; i++)
            {
                // An axis argument of -1 requests every axis in one call. The buffer length of 132
                // bytes covers the header and the axis array.
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdzofs(h, offNum, -1, length, wzd);
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rdzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
           
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rdzofs> is failed. Error Code: " + rv.ToString());
            }
            // i reaches 10 only when all ten attempts were busy. In that case no data was read and
            // the zeroed values are returned.
            if (i == 10)
            {
                return rv;//already failed
            }

            for (i = 0; i < 9; i++)
            {
                // m_axesMap gives a 1-based controller axis for each slot, and 0 means unmapped.
                // Axes beyond the reported maximum are skipped. For example, map[0] = 2 takes
                // data[1] scaled by the decimal count of axis 2, so 12345 with 3 decimals gives
                // 12.345.
                if (this.m_axesMap[i] != 0 && this.m_axesMap[i] <= this.m_sysInfoMaxAxis)
                    values[i] = (wzd.data[this.m_axesMap[i] - 1] / System.Math.Pow(10, this.m_Dec_Fig_In[this.m_axesMap[i] - 1]));
            }
            return rv;
        }

        /// <summary>
        /// * cnc_wrzofs
        /// * This function writes work zero-point offset value.
        /// *    @param  ph      [in]    Handle value
        /// *    @param offNum   [in]    offset number(1-48)
        /// *    @param values   [out]   hosei data(decimals applied)
        //*    @return         End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncWrzofs(short offNum, double[] values)
        {
            ushort h = currentHandle();
            FocasAPI.Fwlib32_30ie.IODBZOFS wzd = new FocasAPI.Fwlib32_30ie.IODBZOFS();
            short length = 132;
            short rv = -1;
            wzd.datano = offNum;
            wzd.type = 9;

            int i = 0;
            // Nine values are scaled to integers through the axis map, as in the read, rounded
            // to nearest with halves away from zero. For example, 1.2345 with 3 decimals gives
            // 1235 and -1.2345 gives -1235. values must hold at least nine entries.
            for (; i < 9; i++)
                if (this.m_axesMap[i] != 0 && this.m_axesMap[i] <= this.m_sysInfoMaxAxis)
                    wzd.data[this.m_axesMap[i] - 1] = (int)Math.Round(values[i] * Math.Pow(10, this.m_Dec_Fig_In[this.m_axesMap[i] - 1]), MidpointRounding.AwayFromZero);

            for (i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_wrzofs(h, length, wzd);
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_wrzofs");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
           
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_wrzofs> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rdparam
        /// * This function obtains the parameter (common to all systems).
        /// *    @param ph     [in]    Handle value
        //*    @param addr   [in]    Parameter Number
        //*    @param value  [out]   Parameter value
        //*    @return   End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdParam(short addr, ref int[] value)
        {
            ushort h = currentHandle();
            // A null or empty array returns EW_DATA without contacting the controller.
            if (value == null || value.Length == 0) return FocasAPI.Fwlib32_30ie.FWLIB.EW_DATA;
            FocasAPI.Fwlib32_30ie.IODBPSD_2 param = new FocasAPI.Fwlib32_30ie.IODBPSD_2();
            short length = 12;
            short rv = 0;

            for (int i = 0; i < 10; i++)
            {
                // Each element is read with a separate call, using 1-based axis offsets. Any error
                // breaks out; after a busy reply the whole pass starts again from offset 1 after
                // 100 ms.
                for (short offset = 1; offset <= (short)value.Length; offset++)
                {
                    rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdparam(h, addr, offset, length, param);
                    if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
                    {
                        break;
                    }
                    value[offset - 1] = param.rdata.prm_val;
                }
                if(rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            // No failure is logged here. The caller sees only the last call's code.
            return rv;
        }

        /// <summary>
        /// * cnc_rdparam_int
        /// * This function obtains the parameter.
        /// *    @param ph     [in]    Handle value
        //*    @param addr   [in]    Parameter Address
        //*    @param value  [out]   Parameter data value
        //*    @return   End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdParam(short addr, ref int value)
        {
            ushort h = currentHandle();
            value = 0;
            FocasAPI.Fwlib32_30ie.IODBPSD_1 param = new FocasAPI.Fwlib32_30ie.IODBPSD_1();
            short length = 12;
            short rv = 0;

            for (int i = 0; i < 10; i++)
            {
                // Axis argument -1 reads the parameter as a single non-axis value.
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdparam(h, addr, -1, length, param);
                if (rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                value = param.ldata;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Warning, "<cnc_rdparam_int> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }
        public short CncRdParam(short addr, ref double value)
        {
            ushort h = currentHandle();
            value = 0;
            FocasAPI.Fwlib32_30ie.IODBPSD_1 param = new FocasAPI.Fwlib32_30ie.IODBPSD_1();
            short length = 12;
            short rv = 0;

            for (int i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdparam(h, addr, -1, length, param);
                if (rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_rdparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                // Scaled by the decimal count of the first axis. For example, 250000 with 4
                // decimals gives 25.0.
                value = (param.ldata / System.Math.Pow(10, this.m_Dec_Fig_In[0]));
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Warning, "<cnc_rdparam_double> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_wrparam
        /// * This function sets the parameter (common to all systems) 
        /// * and enables it immediately.
        /// *    @param  ph     [in]    Handle value
        //*    @param  addr   [in]    Parameter Number
        //*    @param  value  [in]   Parameter value
        //*    @return    End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncWrParam(short addr, double value)
        {
            ushort h = currentHandle();
            int wd = 0;
            // The double is converted to the controller's integer form. Type -1 writes it as a
            // non-axis parameter.
            this.ConvDouble2Fanuc(value, ref wd);
            FocasAPI.Fwlib32_30ie.IODBPSD_1 param = new FocasAPI.Fwlib32_30ie.IODBPSD_1();
            short length = 12;
            param.ldata = wd;
            param.datano = addr;
            param.type = -1;
            short rv = 0;
            for (int i = 0; i < 10; i++)
            {
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_wrparam(h, length, param);
                if (rv != -1)
                {
                    ExamineFocasReturn(h, false, rv, "cnc_wrparam");
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_wrparam> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rdzofsinfo
        /// * This function reads the maximum usable number of workpiece origin 
        /// * offsets (expansions).
        /// *    @param ph [in]    Handle value
        //*    @param exWorkOffsetNumber [out]   Max Available Work No
        //*    @return End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdzofsinfo(out short exWorkOffsetNumber)
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rdzofsinfo> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_alarm
        /// * This function obtains information from the current occurred alarm.
        /// *    @param ph       [in]    Handle value
        //*    @param bufData  [out]   Alarm Info
        //*    @return         End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncAlarm(ref ushort bufData)
        {
            ushort h = currentHandle();
            FocasAPI.Fwlib32_30ie.ODBALM alarm = new FocasAPI.Fwlib32_30ie.ODBALM();
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_alarm(h, alarm);
            // A stale handle is refreshed and the read retried once, still using the same h value.
            if (rv == FocasAPI.Fwlib32_30ie.FWLIB.EW_HANDLE)//needs to reload handle
            {
                RefreshHandle(h);
                rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_alarm(h, alarm);
            }
            // bufData is taken from the structure even when the read failed, so it is then the
            // default value.
            bufData = alarm.data;
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                ExamineFocasReturn(h, false, rv, "");
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_alarm> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_getdtailerr
        /// * This function obtains the most recent alarm that occurred. 
        /// *    @param ph       [in]    Handle value
        //*    @param err_dtno [out]   PMC Alarm Type
        //*    @param err_no   [out]   NC Alarm Number
        //*    @return         End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncGetdtailerr(ref short err_dtno, ref short err_no)
        {
            ushort h = currentHandle();
            FocasAPI.Fwlib32_30ie.ODBERR alarmData = new FocasAPI.Fwlib32_30ie.ODBERR();
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_getdtailerr(h, alarmData);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_getdtailerr> is failed. Error Code: " + rv.ToString());
            }
            // Outputs are copied even on failure and hold the structure's default values in that
            // case.
            err_dtno = (alarmData.err_dtno);
            err_no = (alarmData.err_no);

            return rv;
        }

        /// <summary>
        /// * cnc_search
        /// * This function obtains the main program number by searching the VRAM for program number specified by the setting.
        /// *    @param ph    [in]   Handle value
        //*    @param progNumber   [in]   Parameter Types(size/addr0/addr1)
        //*    @return  End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //*            After Succeeded StartDonwload
        //* Next Focas30ie
        //**/
        public short CncSearch(short progNumber)
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_search(currentHandle(), progNumber);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_search> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_delete
        /// *
        /// *    @param ph    [in]    Handle value
        //*    @param progNumber   [in]   Program Number (Tape:-9999L ~ 0L,Memory use :1L ~ 9999L)
        //*    @return  End processing state.
        //*            EW_OK : Normal regulation
        //*            After Succeeded StartDonwload
        //* Next Focas30ie
        //**/
        public short CncDelete(short progNumber)
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_delete(currentHandle(), progNumber);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_delete> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_download3
        /// * This function sends NC program data. When the transfer is complete, receive the file name.
        /// * Before you use this function, start downloading program data by calling cnc_dwnstart2().
        /// *   
        /// *    @param  h    [in]    Handle value
        /// *    @param  n    [in]    Transfer data length (4096 bytes)
        //*    @param  lf   [in]    Transfer data
        //*    @return  End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //*            After Succeeded StartDonwload
        //* Next Focas30ie
        //**/
        public short CncDownload3(ref int n, char[] lf)
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_download3(currentHandle(), ref n, lf);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_download3> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_dwnstart3
        /// * This function starts communication for downloading program files. 
        /// * Once communication is started, do not issue any CNC control 
        /// * functions except cnc_download3() or cnc_dwnend3(). 
        /// * Once cnc_dwnstart3() is successfully completed, cnc_download3() 
        /// * must be called, and increment of tape.
        /// *    @param  h    [in]    Handle value
        //*    @param  a    [in]    send/receive -t id
        //*    @return      End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //* Next Focas30ie
        //**/
        public short CncDwnstart3(short a)
        {
            // After a successful start, only the matching download and end calls may be issued
            // until the end call.
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_dwnstart3(currentHandle(), a);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_dwnstart3> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_dwnend3
        /// *
        /// *    @param  h    [in]    Handle value
        //*    @return  End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //* Next Focas30ie
        //**/
        public short CncDwnend3()
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_dwnend3(currentHandle());
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_dwnend3> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_download4(h, n, lf)
        /// * Sends an NC program file. When this function is called, 
        /// * the file is downloaded to CNC memory or the HD. When 
        /// * download is complete, the name of the destination file is 
        /// * input.
        /// * Before this function is executed, calling cnc_dwnstart4(h, 
        /// * a, path) causes the download of the program file to start.
        /// * (See the description of cnc_dwnstart4() for detailed information.)

         // If the length of the program number in data stored by tape 
         // file input (Pl) is eight characters or fewer, it is necessary to 
         // insert the program number at the top of file data. If the top 
         // of the data is not a valid program number, download to CNC 
         // memory will result in an alarm (SR000 when downloading an SRAM 
         // file, or PS246 when downloading to an HD). (The character 
         // used to indicate the start of a program number is “o”.) There 
         // is no need to insert a program number when downloading to an 
         // HD or when downloading a file with a valid program number.

         // The downloaded file is saved to the location specified by defdir. 
         // If defdir is NULL, it is saved to the location specified by the 
         // default directory. If the location is not specified, it is saved to 
         // the invokethe by(0). If the default directory is not specified, the 
         // file is saved to the CNC memory. For the specifications of defdir, 
         // see the description of cnc_dwnstart4(). For the relation between 
         // the default directory and invokethe by, see below.

         // If a file with the same name is already stored at the destination, 
         // the file being downloaded will overwrite it.

         // Before a file is downloaded, it is checked to see if the file is 
         // valid for the CNC. If the file is not valid, an error is returned. 
         // The following checks are made:

         // Check the first and last data of the program after starting the 
         // processing of this function call to determine if it is a NC program.

         // If a NC program is determined not to be present, a Focas library
         // error is returned ( EW_DATA).

         // After downloading, close the file.
        /// *    @param  h    [in]    Handle value
        /// *    @param  n    [in]    Transfer data length (4096 bytes)
        //*    @param  lf   [in]    Transfer data
        //*    @return  End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //*            After Succeeded StartDonwload
        //* Next Focas30ie
        //**/
        public short CncDownload4(ref int n, char[] lf)
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_download4(currentHandle(), ref n, lf);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_download4> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_dwnstart4(h, a, uploadDir)
        /// *
        /// *    @param  h    [in]    Handle value
        //*    @param  a    [in]    send/receive -t id
        //*    @param  uploadDir    [in] locate to save
        //*    @return      End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //* Next Focas30ie
        //**/
        public short CncDwnstart4(short a, string uploadDir)
        {
            // Starts a download to the given directory. It must be paired with CncDownload4 and
            // CncDwnend4 on the same handle.
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_dwnstart4(currentHandle(), a, uploadDir);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_dwnstart4> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_dwnend4
        /// *
        /// *    @param  h    [in]    Handle value
        //*    @return  End processing state.
        //*            EW_OK : Normal regulation
        //*            EW_OK or Positive value      : Normal end
        //*            EW_RESET or Negative value   : Reset or stop was requested
        //* Next Focas30ie
        //**/
        public short CncDwnend4()
        {
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_dwnend4(currentHandle());
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_dwnend4> is failed. Error Code: " + rv.ToString());
            }

            return rv;
        }

        /// <summary>
        /// * cnc_rdpdf_curdir
        /// *
        /// *    @param  h             [in]    Handle value
        //*    @param  dir_kind      [in]    Not used but set to zero.
        //*    @param  current dir   [out]   Current Dirictory
        //*    @return      End processing state.
        //*            EW_OK : Normal regulation
        //* Next Focas30ie
        //**/
        public short CncRdpdfcurdir(short dir_kind, ref String currentDirectory)
        {
            ushort h = currentHandle();
            Char[] a = new Char[256];
            // The library fills a with the NUL-terminated directory name.
            short rv = FocasAPI.Fwlib32_30ie.Focas1.cnc_rdpdf_curdir(h, dir_kind, a);
            if (rv != FocasAPI.Fwlib32_30ie.FWLIB.EW_OK)
            {
                Bugout.WriteFile(
                    DebugLevels.Warning, 
                    "<cnc_rdpdf_curdir> is failed. Error Code: " + rv.ToString());
            }

            currentDirectory = new String(a).TrimEnd('\0');
            return rv;
        }
        #endregion End Of [FOCAS BASIC FUNCTIONS]
        #endregion End Of [FOCAS CALLING FUNCTIONS]
    }
}
