// Stand-in for the FANUC FOCAS library wrapper (Ethernet 0i/16i/18i/21i): P/Invoke declarations of the native
// CNC library (Fwlib32.dll, which cannot be had here) with the functions, status codes and data
// structures the project's FOCAS drivers call. Without the native library a call fails with
// DllNotFoundException, as it does on a machine without the library installed.
using System;
using System.Runtime.InteropServices;

namespace FocasAPI.Fwlib32_e1
{
    public partial class Focas1
    {
        /// <summary>
        /// The native library the declarations below bind to.
        /// </summary>
        private const string Fwlib = "Fwlib32.dll";
    }

    /// <summary>
    /// Library functions of the FOCAS CNC library as the drivers call them (Ethernet 0i/16i/18i/21i).
    /// All return an EW_* status code.
    /// </summary>
    public partial class Focas1
    {
        #region EW_* status codes
        public const short EW_OK = 0;
        public const short EW_BUSY = -1;
        public const short EW_HANDLE = -8;
        public const short EW_HSSB = -9;
        public const short EW_SOCKET = -16;
        public const short EW_NODLL = -15;
        public const short EW_DATA = 5;
        #endregion

        #region Library handle
        [DllImport(Fwlib, EntryPoint = "cnc_allclibhndl")]
        public static extern short cnc_allclibhndl(out ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_allclibhndl3")]
        public static extern short cnc_allclibhndl3([In, MarshalAs(UnmanagedType.LPStr)] string ip, ushort port, int timeout, out ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_freelibhndl")]
        public static extern short cnc_freelibhndl(ushort FlibHndl);
        #endregion

        #region Macro variables, PMC, parameters
        [DllImport(Fwlib, EntryPoint = "cnc_rdmacro")]
        public static extern short cnc_rdmacro(ushort FlibHndl, short number, short length, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBM macro);
        [DllImport(Fwlib, EntryPoint = "cnc_wrmacro")]
        public static extern short cnc_wrmacro(ushort FlibHndl, short number, short length, int mcr_val, short dec_val);
        [DllImport(Fwlib, EntryPoint = "pmc_rdpmcrng")]
        public static extern short pmc_rdpmcrng(ushort FlibHndl, short adr_type, short data_type, ushort s_number, ushort e_number, ushort length, [Out, MarshalAs(UnmanagedType.LPStruct)] IODBPMC2 buf);
        [DllImport(Fwlib, EntryPoint = "cnc_rdparam")]
        public static extern short cnc_rdparam(ushort FlibHndl, short number, short axis, short length, [Out, MarshalAs(UnmanagedType.LPStruct)] IODBPSD_1 param);
        [DllImport(Fwlib, EntryPoint = "cnc_rdparam")]
        public static extern short cnc_rdparam(ushort FlibHndl, short number, short axis, short length, [Out, MarshalAs(UnmanagedType.LPStruct)] IODBPSD_2 param);
        [DllImport(Fwlib, EntryPoint = "cnc_wrparam")]
        public static extern short cnc_wrparam(ushort FlibHndl, short length, [In, MarshalAs(UnmanagedType.LPStruct)] IODBPSD_1 param);
        #endregion

        #region System and status
        [DllImport(Fwlib, EntryPoint = "cnc_sysinfo")]
        public static extern short cnc_sysinfo(ushort FlibHndl, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBSYS sysinfo);
        [DllImport(Fwlib, EntryPoint = "cnc_statinfo")]
        public static extern short cnc_statinfo(ushort FlibHndl, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBST statinfo);
        [DllImport(Fwlib, EntryPoint = "cnc_reset")]
        public static extern short cnc_reset(ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_rewind")]
        public static extern short cnc_rewind(ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_getfigure")]
        public static extern short cnc_getfigure(ushort FlibHndl, short data_type, out short valid_fig, [Out] short[] dec_fig_in, [Out] short[] dec_fig_out);
        [DllImport(Fwlib, EntryPoint = "cnc_modal")]
        public static extern short cnc_modal(ushort FlibHndl, short type, short block, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBMDL_1 modal);
        [DllImport(Fwlib, EntryPoint = "cnc_rdaxisname")]
        public static extern short cnc_rdaxisname(ushort FlibHndl, ref short data_num, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBAXISNAME axisname);
        [DllImport(Fwlib, EntryPoint = "cnc_rdprgnum")]
        public static extern short cnc_rdprgnum(ushort FlibHndl, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBPRO prgnum);
        [DllImport(Fwlib, EntryPoint = "cnc_alarm")]
        public static extern short cnc_alarm(ushort FlibHndl, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBALM alarm);
        [DllImport(Fwlib, EntryPoint = "cnc_getdtailerr")]
        public static extern short cnc_getdtailerr(ushort FlibHndl, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBERR err);
        #endregion

        #region Tool and work offsets
        [DllImport(Fwlib, EntryPoint = "cnc_rdtofs")]
        public static extern short cnc_rdtofs(ushort FlibHndl, short number, short type, short length, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBTOFS tofs);
        [DllImport(Fwlib, EntryPoint = "cnc_wrtofs")]
        public static extern short cnc_wrtofs(ushort FlibHndl, short tidx, short type, short length, int offset);
        [DllImport(Fwlib, EntryPoint = "cnc_rdtofsinfo")]
        public static extern short cnc_rdtofsinfo(ushort FlibHndl, [Out, MarshalAs(UnmanagedType.LPStruct)] ODBTLINF tlinf);
        [DllImport(Fwlib, EntryPoint = "cnc_rdzofs")]
        public static extern short cnc_rdzofs(ushort FlibHndl, short number, short axis, short length, [Out, MarshalAs(UnmanagedType.LPStruct)] IODBZOFS zofs);
        [DllImport(Fwlib, EntryPoint = "cnc_wrzofs")]
        public static extern short cnc_wrzofs(ushort FlibHndl, short length, [In, MarshalAs(UnmanagedType.LPStruct)] IODBZOFS zofs);
        [DllImport(Fwlib, EntryPoint = "cnc_rdzofsinfo")]
        public static extern short cnc_rdzofsinfo(ushort FlibHndl, out short number);
        #endregion

        #region Programs
        [DllImport(Fwlib, EntryPoint = "cnc_search")]
        public static extern short cnc_search(ushort FlibHndl, short number);
        [DllImport(Fwlib, EntryPoint = "cnc_delete")]
        public static extern short cnc_delete(ushort FlibHndl, short number);
        [DllImport(Fwlib, EntryPoint = "cnc_dwnstart")]
        public static extern short cnc_dwnstart(ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_download")]
        public static extern short cnc_download(ushort FlibHndl, [In] char[] data, short number);
        [DllImport(Fwlib, EntryPoint = "cnc_dwnend")]
        public static extern short cnc_dwnend(ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_dwnstart3")]
        public static extern short cnc_dwnstart3(ushort FlibHndl, short type);
        [DllImport(Fwlib, EntryPoint = "cnc_download3")]
        public static extern short cnc_download3(ushort FlibHndl, ref int number, [In] char[] data);
        [DllImport(Fwlib, EntryPoint = "cnc_dwnend3")]
        public static extern short cnc_dwnend3(ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_dwnstart4")]
        public static extern short cnc_dwnstart4(ushort FlibHndl, short type, [In, MarshalAs(UnmanagedType.LPStr)] string path);
        [DllImport(Fwlib, EntryPoint = "cnc_download4")]
        public static extern short cnc_download4(ushort FlibHndl, ref int number, [In] char[] data);
        [DllImport(Fwlib, EntryPoint = "cnc_dwnend4")]
        public static extern short cnc_dwnend4(ushort FlibHndl);
        [DllImport(Fwlib, EntryPoint = "cnc_rdpdf_curdir")]
        public static extern short cnc_rdpdf_curdir(ushort FlibHndl, short type, [Out, MarshalAs(UnmanagedType.AsAny)] object dir);
        #endregion

    }

    #region Data structures
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBM
    {
        public short datano;
        public short dummy;
        public int mcr_val;
        public short dec_val;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBPMC2
    {
        public short type_a;
        public short type_d;
        public ushort datano_s;
        public ushort datano_e;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public int[] ldata = new int[5];
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBPSD_1
    {
        public short datano;
        public short type;
        public int ldata;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class REALPRM
    {
        public int prm_val;
        public int dec_val;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBPSD_2
    {
        public short datano;
        public short type;
        public REALPRM rdata = new REALPRM();
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBZOFS
    {
        public short datano;
        public short type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] data = new int[32];
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBALM
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public short[] dummy = new short[2];
        public ushort data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBAXISNAME_data
    {
        public byte name;
        public byte suff;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBAXISNAME
    {
        public ODBAXISNAME_data data1 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data2 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data3 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data4 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data5 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data6 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data7 = new ODBAXISNAME_data();
        public ODBAXISNAME_data data8 = new ODBAXISNAME_data();
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBERR
    {
        public short err_no;
        public short err_dtno;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBMDL_1
    {
        public short datano;
        public short type;
        public byte g_data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBPRO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public short[] dummy = new short[2];
        public int data;
        public int mdata;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBST
    {
        public short hdck;
        public short tmmode;
        public short aut;
        public short run;
        public short motion;
        public short mstb;
        public short emergency;
        public short alarm;
        public short edit;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
    public class ODBSYS
    {
        public short addinfo;
        public short max_axis;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public char[] cnc_type = new char[2];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public char[] mt_type = new char[2];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public char[] series = new char[4];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public char[] version = new char[4];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public char[] axes = new char[2];
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBTLINF
    {
        public short ofs_type;
        public short use_no;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBTOFS
    {
        public short datano;
        public short type;
        public int data;
    }
    #endregion
}
