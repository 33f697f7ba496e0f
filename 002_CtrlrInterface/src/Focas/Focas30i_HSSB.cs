using System;
using Utilities.LogFileOutput;
using GlobalResource;

using Utilities;
using FocasAPI.Fwlib32_30i_HSSB;

namespace CtrlrInterface.Focas
{
	/// <summary>
	/// Sets a parameter default constructor, inherits the base class parameterization,
	/// and is compatible with the latest version of Fanuc.
	/// </summary>
	internal class Focas30i_HSSB : FocasInterface, IFocasInterfaceHSSB, IFocasCommonFunctions
	{
		#region
		public Focas30i_HSSB()
			: base()
		{
		}

		public Focas30i_HSSB(bool needDRO)
			: base(needDRO)
		{
		}

		/// <summary>
		/// The finalizer calls Disconnect, so a connection left open is closed when the collector
		/// reclaims this object, on the finalizer thread.
		/// </summary>
		~Focas30i_HSSB()
		{
			Disconnect();
		}
		#endregion

		/// <summary>
		/// Reads the macro variable with a real number from the control.
		/// </summary>
		///<param name="macNumber">Specifies a macro variable number (#).</param>
		///<param name="val">Specifies a data buffer to store the macro variable using the real number.</param>
		protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
		{
			bool ret = false;
			short rv = -1;
			ushort lib;
			GetCtrlrLibHandle(out lib);
			// A handle of 0 means no library handle is available, so the method returns false
			// before any FOCAS call.
			if(lib == 0)
			{
				return false;
			}

			FocasAPI.Fwlib32_30i_HSSB.ODBM mcrData = new FocasAPI.Fwlib32_30i_HSSB.ODBM();
			mcrData.dec_val = 0;
			mcrData.mcr_val = 0;

			// The length of 10 is passed to cnc_rdmacro as the size of the ODBM buffer.
			short length = 10;
			// A call is repeated only while the controller answers EW_BUSY, up to 10 times with
			// 100 ms between them, so the wait is about one second at most. Any other code ends
			// the loop at once.
			for (int n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdmacro(lib, macNumber, length, mcrData);				
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(lib, false, rv, "cnc_rdmacro");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv == FWLIB.EW_OK)
			{
				// FanucToDouble combines the raw integer mcr_val with its decimal count dec_val to
				// form the real value. The result of that conversion becomes the return value.
				ret = FanucToDouble(mcrData.mcr_val, mcrData.dec_val, ref val);
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdmacro> is failed. Error Code: " + rv.ToString());
			}

			return ret;
		}

		/// <summary>
		/// Writes the macro variable with a real number to the control.
		/// </summary>
		///<param name="macNumber">Specifies a macro variable number (#).</param>
		///<param name="dval">Specifies data using the real number.</param>
		protected override bool WriteMacroVariableDbl(short macNumber, double dval)
		{
			long valRaw = 0;
			short dec = 0;

			// The double is split into an integer and a decimal-place count before any handle is
			// taken, so a value that cannot be converted fails without touching the controller.
			bool ret = DoubleToFanuc(dval, ref valRaw, ref dec);

			if (ret == false)
				return false;

			short length = 10;
			short rv = -1;
			ushort lib;
			GetCtrlrLibHandle(out lib);
			if(lib == 0)
			{
				return false;
			}

			for (int n = 0; n < 10; ++n)
			{				
				// valRaw is held as a long but is passed as an int.
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_wrmacro(lib, macNumber, length, (int)valRaw, dec);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(lib,false, rv, "cnc_wrmacro");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}

			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_wrmacro> is failed. Error Code: " + rv.ToString());
			}

			// This line is logged on every call, whether the write succeeded or not.
			Bugout.WriteFile(DebugLevels.Important,
                string.Format("  WriteMacroVariableDble({0},{1}), rv={2}", macNumber, dval, rv));
			return ret && rv == FWLIB.EW_OK;
		}

		public override bool ReadPMC(short adr_type, short data_type, short start_no, long count, ref int[] data)
		{
			// The handle returned here is not used. The handle for the call comes from
			// GetCtrlrLibHandle below.
			currentHandle();
			bool ret = false;

			//start_no and end_no are (2byte)(0 ~ 65535)
			ushort end_no = (ushort)(start_no + PmcDataTypeSize[data_type] * count - 1);
			//Buffer maximum size is 8+count data size.
			ushort read_size = (ushort)((8) + PmcDataTypeSize[data_type] * count);

			// Make structure for the PMC data.
			FocasAPI.Fwlib32_30i_HSSB.IODBPMC2 pmcData = new FocasAPI.Fwlib32_30i_HSSB.IODBPMC2();

			ushort lib;
			GetCtrlrLibHandle(out lib);
			if(lib == 0)
			{
				return false;
			}

			// Despite its name, actsiz carries the start address passed to pmc_rdpmcrng.
			ushort actsiz = (ushort)start_no;

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.pmc_rdpmcrng(lib, adr_type, data_type, actsiz, end_no, read_size, pmcData);
			if (rv == FWLIB.EW_OK)
			{
				// The caller's data array must hold at least count elements. Each value is taken
				// from the ldata view of the buffer at data_type's size.
				for (int i = 0; i < count; i++)
				{
					data[i] = PmcRangeItem(pmcData.ldata, data_type, i);
				}
				ret = true;
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<pmc_rdpmcrng> is failed. Error Code: " + rv.ToString());
			}
			return ret;
		}

		#region IFocasInterfacePCMCIA member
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
		#endregion

		#region IFocasInterfacePCMCIA member
		// 30i doesn's use this commands. Please use the CncStartDownload/CncDwonload/CncEndDownload commands.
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

		internal override short AllocatesLibraryHandle(out ushort handle)
		{
			return CncAllclibhndl(out handle);
		}

		#region IFocasInterfaceHSSB member
		/// <summary>
		/// But the library handle that can be used to call the CNC/PMC function for the specified number of processes should be assigned.
		/// </summary>
		/// <param name="handle"></param>
		/// <returns></returns>
		public short CncAllclibhndl(out ushort handle)
		{
			short ret = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_allclibhndl(out handle);
			// Each known failure code is only logged, and the raw code is returned so that callers
			// can retry, for example on EW_BUSY.
			switch (ret)
			{
				case FWLIB.EW_HSSB:
					Bugout.WriteFile(DebugLevels.Important, "<cnc_allclibhndl>: Communication error on HSSB. Check the power supply of CNC, HSSB I/F board, HSSB connection cable.");
					break;

				case FWLIB.EW_BUSY:
					Bugout.WriteFile(DebugLevels.Important, "<cnc_allclibhndl>: Initialization between MMC function and CNC/PMC is in progress Retry this function until the initialization completes.  ");
					break;

				case FWLIB.EW_HANDLE:
					Bugout.WriteFile(DebugLevels.Important, "<cnc_allclibhndl>: Allocation of handle number is failed.");
					break;

				case FWLIB.EW_OK:
					break;

				default:
					Bugout.WriteFile(DebugLevels.Important, "<cnc_allclibhndl> is failed. Error Code: " + ret.ToString());
					break;
			}

			return ret;
		}

		/// <summary>
		/// Frees the library handle that has been secured by using cnc_allclibhndl.
		/// </summary>
		/// <param name="handle"></param>
		/// <returns></returns>
		public short CncFreelibhndl(ushort handle)
		{
			short ret = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_freelibhndl(handle);
			// An EW_HANDLE result means the handle was already freed. It is logged and returned
			// like any other failure.
			switch (ret)
			{
				case FWLIB.EW_HANDLE:
					Bugout.WriteFile(DebugLevels.Important, "<cnc_freelibhndl>: The library handle already has been freed and so it is not necessary to call this function again.");
					break;

				case FWLIB.EW_OK:
					break;

				default:
					Bugout.WriteFile(DebugLevels.Important, "<cnc_freelibhndl> is failed. Error Code: " + ret.ToString());
					break;
			}

			return ret;
		}

		/// <summary>
		/// Reads the CNC control unit information, such as control unit type
		/// </summary>
		/// <param name="cncType"></param>
		/// <param name="mtType"></param>
		/// <param name="axes"></param>
		/// <param name="maxAxis"></param>
		/// <param name="addInfo"></param>
		/// <returns></returns>
		public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
		{
			//Local variables
			cncType = string.Empty;
			mtType = string.Empty;
			axes = string.Empty;
			maxAxis = 0;
			addInfo = 0;

			ushort handle = currentHandle();

			// Make a structure to save the CNC data.
			FocasAPI.Fwlib32_30i_HSSB.ODBSYS csData = new FocasAPI.Fwlib32_30i_HSSB.ODBSYS();

			//Get system  information from Control
			short rv = -1;
			// This loop retries while the controller answers EW_BUSY, up to 10 times with 100 ms
			// between attempts. Each non-OK attempt is also logged.
			for (int n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_sysinfo(handle, csData);
				if (rv != FWLIB.EW_OK)
				{
					Bugout.WriteFile(DebugLevels.Important, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString());
				}
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_rdtofs");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			//Serialize the System info data
			if (rv == FWLIB.EW_OK)
			{
				cncType = new string(csData.cnc_type);
				mtType = new string(csData.mt_type);
				axes = new string(csData.axes);
				maxAxis = csData.max_axis;
				addInfo = csData.addinfo;
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_sysinfo> is failed. Error Code: " + rv.ToString());
				// On failure, the text outputs are set to a single space rather than left empty,
				// and the numeric outputs are set to 0.
				cncType = new string(' ', 1);
				mtType = new string(' ', 1);
				axes = new string(' ', 1);
				maxAxis = 0;
				addInfo = 0;
			}
			return rv;
		}

		/// <summary>
		/// Reset the library handle that is in a do wait or a signal wait state.
		/// </summary>
		/// <returns></returns>
		public short CncReset()
		{
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_reset(currentHandle());
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_reset> is failed. Error Code: " + rv.ToString());
			}

			return rv;
		}

		/// <summary>
		/// Rewinds the program on the control.
		/// </summary>
		/// <returns></returns>
		public short CncRewindF()
		{
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rewind(currentHandle());

			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rewind> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the number of decimal places of real numbers handled in the CNC.
		/// </summary>
		/// <param name="opt"></param>
		/// <param name="maxValidFigs"></param>
		/// <param name="decFigIn"></param>
		/// <param name="decFigOut"></param>
		/// <returns></returns>
		public short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut)
		{
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_getfigure(currentHandle(), opt, out maxValidFigs, decFigIn, decFigOut);
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_getfigure> is failed. Error Code: " + rv.ToString());
			}

			return rv;
		}

		/// <summary>
		/// Get command code and command number of the G code.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="block"></param>
		/// <param name="g_data"></param>
		/// <returns></returns>
		public short CncModal(short type, short block, out byte g_data)
		{
			ushort handle = currentHandle();
			g_data = 0;

			// Make a structure to save the G code
			FocasAPI.Fwlib32_30i_HSSB.ODBMDL_1 odbmdl = new FocasAPI.Fwlib32_30i_HSSB.ODBMDL_1();

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_modal(handle, type, block, odbmdl);

			if (rv == FWLIB.EW_OK)
			{
				g_data = odbmdl.g_data;
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_modal> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the CNC axis names.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="axes"></param>
		/// <returns></returns>
		public short CncRdaxisname(ref short a, ref string[] axes)
		{
			ushort handle = currentHandle();

			FocasAPI.Fwlib32_30i_HSSB.ODBAXISNAME odbaxisname = new FocasAPI.Fwlib32_30i_HSSB.ODBAXISNAME();

			// The value a is passed by reference, and the library may change it to the number of
			// axes actually read.
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdaxisname(handle, ref a, odbaxisname);

			if (rv == FWLIB.EW_OK)
			{
				// The axes array must have at least 8 elements, because all 8 name slots are
				// copied whatever count is returned in a. Each name is the single character taken
				// from its name field.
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
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdaxisname> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the program number during execution and the program number of the main program.
		/// </summary>
		/// <param name="mainprgNum"></param>
		/// <param name="runningprgNum"></param>
		/// <returns></returns>
		private short CncReadProgramNum(out int mainprgNum, out int runningprgNum)
		{
			mainprgNum = 0;
			runningprgNum = 0;

			ushort handle = currentHandle();

			FocasAPI.Fwlib32_30i_HSSB.ODBPRO odbPro = new FocasAPI.Fwlib32_30i_HSSB.ODBPRO();
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdprgnum(handle, odbPro);
			if (rv == FWLIB.EW_OK)
			{
				mainprgNum = odbPro.mdata;
				runningprgNum = odbPro.data;
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdprgnum> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}


		/// <summary>
		/// Reads the program number during execution and the program number of the main program.
		/// </summary>
		/// <param name="progNum"></param>
		/// <returns></returns>
		public short CncRdRunningprgnum(out int progNum)
		{
			int mainPrgNum;

			return CncReadProgramNum(out mainPrgNum, out progNum);
		}

		/// <summary>
		/// Reads the program number during execution and the program number of the main program.
		/// </summary>
		/// <param name="progNum"></param>
		/// <returns></returns>
		public short CncRdprgnum(ref int progNum)
		{
			int runningPrgNum;

			return CncReadProgramNum(out progNum, out runningPrgNum);
		}

		/// <summary>
		/// Reads NC status information.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public short CncStatinfo(out FocasODBST state)
		{
			ushort handle = currentHandle();
			// state is always a new object. If the read fails, every field keeps its default
			// value.
			state = new FocasODBST();

			// Make a structure to save the NC status info.
			FocasAPI.Fwlib32_30i_HSSB.ODBST odbst = new FocasAPI.Fwlib32_30i_HSSB.ODBST();

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_statinfo(handle, odbst);

			if (rv == FWLIB.EW_OK)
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
				Bugout.WriteFile(DebugLevels.Important, "<cnc_statinfo> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the tool offset value.
		/// </summary>
		/// <param name="toolNum"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		/// <param name="dim"></param>
		/// <returns></returns>
		public short CncRdtofs(short toolNum, short b, short c, out double dim)
		{
			ushort handle = currentHandle();

			dim = 0;

			// Make a structure to save the tool offset value and tool offset attribute.
			FocasAPI.Fwlib32_30i_HSSB.ODBTOFS odbtofs = new FocasAPI.Fwlib32_30i_HSSB.ODBTOFS();

			short rv = -1;
			for (int n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdtofs(handle, toolNum, b, c, odbtofs);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_rdtofs");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv == FWLIB.EW_OK)
			{
				// The raw integer is scaled by the tool decimal-figure count. For example, a raw
				// value of 12345 with 3 places gives 12.345.
				dim = odbtofs.data / Math.Pow(10.0d, (double)m_Dec_Fig_In_T[0]);
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdtofs> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Writes values in tool offset offsets.  Reflects tool offset amount based upon a mode parameter.
		/// </summary>
		/// <param name="toolNum"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		/// <param name="dim"></param>
		/// <returns></returns>
		public short CncWrtofs(short toolNum, short b, short c, double dim)
		{
			ushort handle = currentHandle();

			short rv = -1;
			int dim2 = 0;

			// Tool numbers outside 1 to 200 return -1 without calling the controller.
			if (!(toolNum >= 1 && toolNum <= 200))
				return rv;

			// ConvDouble2Fanuc turns the double into the integer form that cnc_wrtofs expects.
			ConvDouble2Fanuc(dim, ref dim2);

			for (int n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_wrtofs(handle, toolNum, b, c, dim2);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_wrtofs");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_wrtofs> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the data (tool offset memory type, tool offset enable tool number, number of the
		/// data of the, tool offset way, construction tool offset, usage tool offset number) that indicates the specification of the tool offset memory.
		/// </summary>
		/// <param name="use_no"></param>
		/// <param name="ofs_type"></param>
		/// <returns></returns>
		public short CncRdtofsinfo(out short use_no, out short ofs_type)
		{
			int prgNum = 0;
			ushort handle = currentHandle();
			FocasAPI.Fwlib32_30i_HSSB.ODBTLINF odbTofsInfo;
			short rv;

			// Both outputs start at 0, so a failed read yields 0 for each.
			use_no = (short)prgNum;
			ofs_type = ((short)prgNum);

			odbTofsInfo = new FocasAPI.Fwlib32_30i_HSSB.ODBTLINF();
			rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdtofsinfo(handle, odbTofsInfo);
			if (rv == FWLIB.EW_OK)
			{
				use_no = odbTofsInfo.use_no;
				ofs_type = odbTofsInfo.ofs_type;
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdtofsinfo> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the value of the work zero point offset.
		/// </summary>
		/// <param name="offNum"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		public short CncRdzofs(short offNum, ref double[] values)
		{

			ushort handle = currentHandle();

			FocasAPI.Fwlib32_30i_HSSB.IODBZOFS zdata = new FocasAPI.Fwlib32_30i_HSSB.IODBZOFS();

			short length = 132;
			short rv = 0;

			int n;

			// The values array must hold at least 9 elements. All 9 slots are cleared first, so
			// any slot that is not mapped stays 0.
			for (n = 0; n < 9; n++)
			{
				values[n] = 0;
			}

			for (n = 0; n < 10; ++n)
			{
				// Passing -1 as the axis argument requests the whole offset record, and length 132
				// is the size of that record.
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdzofs(handle, offNum, -1, length, zdata);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_rdzofs");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdzofs> is failed. Error Code: " + rv.ToString());
			}

			// If failed to read the zero offsets, return the API error code.
			if (n == 10)
			{
				return rv;
			}

			for (n = 0; n < 9; n++)
			{
				// m_axesMap holds a 1-based controller axis for each slot, and 0 means the slot is
				// unused. Axes above m_sysInfoMaxAxis are skipped.
				if (m_axesMap[n] != 0 && m_axesMap[n] <= m_sysInfoMaxAxis)
				{
					// The raw value is divided by 10 raised to that axis's decimal count. For
					// example, a raw value of -50000 with 4 places gives -5.0.
					values[n] = zdata.data[m_axesMap[n] - 1] / Math.Pow(10.0d, (double)m_Dec_Fig_In[(m_axesMap[n] - 1)]);
				}
			}

			return rv;
		}

		/// <summary>
		/// writes the value of the work zero point offset.
		/// </summary>
		/// <param name="offNum"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		public short CncWrzofs(short offNum, double[] values)
		{
			ushort handle = currentHandle();

			FocasAPI.Fwlib32_30i_HSSB.IODBZOFS zdata = new FocasAPI.Fwlib32_30i_HSSB.IODBZOFS();

			short length = 132;
			short rv = -1;
			int n;

			zdata.datano = offNum;
			// The record is marked with type 9 and filled for slots 0 to 8 through m_axesMap,
			// as the read does.
			zdata.type = 9;

			for (n = 0; n < 9; n++)
			{
				// Each value is rounded to the nearest unit, halves away from zero. For
				// example, 1.2346 with 3 places gives 1235, and -1.2346 gives -1235.
				if (m_axesMap[n] != 0 && m_axesMap[n] <= m_sysInfoMaxAxis)
				{
					zdata.data[m_axesMap[n] - 1] = ((int)Math.Round(values[n] * Math.Pow(10.0d, (double)m_Dec_Fig_In[(m_axesMap[n] - 1)]), MidpointRounding.AwayFromZero));
				}
			}

			for (n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_wrzofs(handle, length, zdata);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_wrzofs");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_wrzofs> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the parameter setting. Store data in a list with a specified memory area.
		/// </summary>
		/// <param name="addr"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public short CncRdParam(short addr, ref int[] value)
		{
			ushort handle = currentHandle();

			// A null or empty array returns EW_DATA without any call, because its length sets how
			// many axes are read.
			if (value == null || value.Length == 0)
			{
				return FWLIB.EW_DATA;
			}

			// Make structure for get value of parameter.
			FocasAPI.Fwlib32_30i_HSSB.IODBPSD_2 iodbpsd2 = new FocasAPI.Fwlib32_30i_HSSB.IODBPSD_2();

			short length = 12;
			short rv = 0;

			for (int n = 0; n < 10; ++n)
			{
				// Axes are read one by one, from 1 to value.Length. If a single EW_BUSY answer
				// arrives, the whole pass is abandoned and restarted after the pause, so entries
				// already written may be written again.
				for (short i = 1; i <= value.Length; i++)
				{
					rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdparam(handle, addr, i, length, iodbpsd2);
					if (rv != FWLIB.EW_OK)
						break;
					value[i - 1] = (int)iodbpsd2.rdata.prm_val;
				}
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_rdparam");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}

			return rv;
		}


		/// <summary>
		/// Reads the value of the specified IODBPSD_1 type parameter as a real number.
		/// </summary>
		/// <param name="addr"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public short CncRdParam(short addr, ref double value)
		{
			ushort handle = currentHandle();

			value = 0;

			// Make structure for get value of parameter.
			FocasAPI.Fwlib32_30i_HSSB.IODBPSD_1 iodbpsd1 = new FocasAPI.Fwlib32_30i_HSSB.IODBPSD_1();

			short length = 12;
			short number = 0;
			short rv = 0;

			for (int n = 0; n < 10; ++n)
			{
				// -1 is passed as the axis argument, which is the same value the int overload
				// uses.
				number = (short)0 - 1;

				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdparam(handle, addr, number, length, iodbpsd1);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_rdparam");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv == FWLIB.EW_OK)
			{
				// The scaling always uses the first entry of m_Dec_Fig_In, whatever parameter is
				// read. For example, a raw value of 2500 with 3 places gives 2.5.
				value = iodbpsd1.ldata / Math.Pow(10.0d, (double)m_Dec_Fig_In[0]);
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdparam> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the value of the specified IODBPSD_1 type parameter.
		/// </summary>
		/// <param name="addr"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public short CncRdParam(short addr, ref int value)
		{
			ushort handle = currentHandle();
			value = 0;
			FocasAPI.Fwlib32_30i_HSSB.IODBPSD_1 iodbpsd1 = new FocasAPI.Fwlib32_30i_HSSB.IODBPSD_1();

			short length = 12;
			short rv = 0;

			for (int n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdparam(handle, addr, (short)(0 - 1), length, iodbpsd1);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_rdparam");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv == FWLIB.EW_OK)
			{
				value = iodbpsd1.ldata;
			}
			else
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdparam> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Writes a value to the specified IODBPSD_1 type parameter.
		/// </summary>
		/// <param name="addr"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public short CncWrParam(short addr, double value)
		{
			ushort handle = currentHandle();

			int valueInt = 0;

			// ConvDouble2Fanuc supplies the integer written to ldata. The type field is set to -1,
			// which matches the axis argument the read overloads use.
			ConvDouble2Fanuc(value, ref valueInt);

			FocasAPI.Fwlib32_30i_HSSB.IODBPSD_1 iodbpsd1 = new FocasAPI.Fwlib32_30i_HSSB.IODBPSD_1();
			short length = 12;
			iodbpsd1.ldata = valueInt;
			iodbpsd1.datano = addr;
			iodbpsd1.type = 0 - 1;
			short rv = 0;

			for (int n = 0; n < 10; ++n)
			{
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_wrparam(handle, length, iodbpsd1);
				if (rv != FWLIB.EW_BUSY)
				{
					ExamineFocasReturn(handle, false, rv, "cnc_wrparam");
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_wrparam> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the number of the maximum valid work coordinate system.
		/// </summary>
		/// <param name="exWorkOffsetNumber"></param>
		/// <returns></returns>
		public short CncRdzofsinfo(out short exWorkOffsetNumber)
		{
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdzofsinfo(currentHandle(), out exWorkOffsetNumber);

			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdzofsinfo> is failed. Error Code: " + rv.ToString());
			}

			return rv;
		}

		/// <summary>
		/// Reads alarm status information.
		/// </summary>
		/// <param name="bufData"></param>
		/// <returns></returns>
		public short CncAlarm(ref ushort bufData)
		{
			ushort handle = currentHandle();

			// Make structure for current alarm
			FocasAPI.Fwlib32_30i_HSSB.ODBALM odbALM = new FocasAPI.Fwlib32_30i_HSSB.ODBALM();

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_alarm(handle, odbALM);
			// If the handle is rejected, RefreshHandle is called and cnc_alarm is tried once more
			// with the handle read again after the refresh.
			if (rv == FWLIB.EW_HANDLE)
			{
				RefreshHandle(handle);
				handle = currentHandle();
				rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_alarm(handle, odbALM);
			}

			// bufData is copied even when the call failed. In that case it holds whatever the new
			// ODBALM buffer contains.
			bufData = odbALM.data;

			if (rv != FWLIB.EW_OK)
			{
				ExamineFocasReturn(handle, false, rv, "");
				Bugout.WriteFile(DebugLevels.Important, "<cnc_alarm> is failed. Error Code: " + rv.ToString());
			}

			return rv;
		}

		/// <summary>
		/// Reads the detailed error code when an alarm occurs for a C/PMC task.
		/// </summary>
		/// <param name="err_dtno"></param>
		/// <param name="err_no"></param>
		/// <returns></returns>
		public short CncGetdtailerr(ref short err_dtno, ref short err_no)
		{
			ushort handle = currentHandle();

			// Make structure for detail alarm
			FocasAPI.Fwlib32_30i_HSSB.ODBERR odbERR = new FocasAPI.Fwlib32_30i_HSSB.ODBERR();

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_getdtailerr(handle, odbERR);
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_getdtailerr> is failed. Error Code: " + rv.ToString());
			}
			// Both error fields are copied back whether or not cnc_getdtailerr succeeded.
			err_dtno = odbERR.err_dtno;
			err_no = odbERR.err_no;

			return rv;
		}

		/// <summary>
		/// Searches for an NC program in the memory to set program 0.
		/// </summary>
		/// <param name="progNumber"></param>
		/// <returns></returns>
		public short CncSearch(short progNumber)
		{
			ushort handle = currentHandle();

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_search(handle, progNumber);

			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_search> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Deletes an NC program.
		/// </summary>
		/// <param name="progNumber"></param>
		/// <returns></returns>
		public short CncDelete(short progNumber)
		{
			ushort handle = currentHandle();

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_delete(handle, progNumber);
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_delete> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Performs transmission of an NC program to CNC memory. Transmits a character string
		/// of the specified length to the CNC memory.
		/// </summary>
		/// <param name="n"></param>
		/// <param name="lf"></param>
		/// <returns></returns>
		public short CncDownload1(ref int n, char[] lf)
		{
			ushort handle = currentHandle();
			// n is narrowed to short, so the callers must keep each chunk at 32767 characters or
			// less, and lf must hold at least n characters.
			short length = (short)n;

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_download(handle, lf, length);
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_download> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Definition of the start of NC program transmission.
		/// </summary>
		/// <returns></returns>
		public short CncDwnstart1()
		{
			// This call must come before any CncDownload1 chunks, and CncDwnend1 closes the
			// transfer.
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_dwnstart(currentHandle());
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_dwnstart> is failed. Error Code: " + rv.ToString());
			}

			return rv;
		}

		/// <summary>
		/// Definition of the end of NC program transmission.
		/// </summary>
		/// <returns></returns>
		public short CncDwnend1()
		{
			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_dwnend(currentHandle());
			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_dwnend> is failed. Error Code: " + rv.ToString());
			}
			return rv;
		}

		/// <summary>
		/// Reads the current directory name.
		/// </summary>
		/// <param name="dir_kind"></param>
		/// <param name="currentDirectory"></param>
		/// <returns></returns>
		public short CncRdpdfcurdir(short dir_kind, ref string currentDirectory)
		{
			ushort handle = currentHandle();

			// Make structure for current directory.
			char[] buf = new char[256];

			short rv = FocasAPI.Fwlib32_30i_HSSB.Focas1.cnc_rdpdf_curdir(handle, dir_kind, buf);

			if (rv != FWLIB.EW_OK)
			{
				Bugout.WriteFile(DebugLevels.Important, "<cnc_rdpdf_curdir> is failed. Error Code: " + rv.ToString());
			}

			// The library fills buf with the NUL-terminated directory name.
			currentDirectory = new string(buf).TrimEnd('\0');

			return rv;
		}	
		#endregion
	}
}
