// Stand-in for the FANUC FOCAS library wrapper (16/18, HSSB): the declarations of FocasLibrary under the
// names this control family's driver calls them by.
using System.Runtime.InteropServices;

namespace FocasAPI.Fwlib32_16_18_HSSB
{
    /// <summary>
    /// Each shared FocasAPI type gets a name in this namespace through an empty subclass with
    /// 4-byte packing, so every member and all behaviour come from the FocasAPI base types.
    /// </summary>
    public class Focas1 : FocasLibrary
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBM : FocasAPI.ODBM
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBPMC2 : FocasAPI.IODBPMC2
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBPSD_1 : FocasAPI.IODBPSD_1
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class REALPRM : FocasAPI.REALPRM
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBPSD_2 : FocasAPI.IODBPSD_2
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class IODBZOFS : FocasAPI.IODBZOFS
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBALM : FocasAPI.ODBALM
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBAXISNAME_data : FocasAPI.ODBAXISNAME_data
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBAXISNAME : FocasAPI.ODBAXISNAME
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBERR : FocasAPI.ODBERR
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBMDL_1 : FocasAPI.ODBMDL_1
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBPRO : FocasAPI.ODBPRO
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBST : FocasAPI.ODBST
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
    public class ODBSYS : FocasAPI.ODBSYS
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBTLINF : FocasAPI.ODBTLINF
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class ODBTOFS : FocasAPI.ODBTOFS
    {
    }
}
