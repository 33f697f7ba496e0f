/*
 * Declares the library calls that the Ethernet and HSSB interfaces both inherit, covering alarms,
 * program search and delete, modal data, axis names, status, system info, reset, tool and work
 * offsets, and parameters. Every call returns a short status and passes data back through out or
 * ref parameters.
 */
namespace CtrlrInterface.Focas
{
    /// <summary>
    /// The library functions shared by the ethernet and HSSB connections.
    /// </summary>
    public interface IFocasCommonFunctions
    {
        short CncFreelibhndl(ushort handle);
        short CncAlarm(ref ushort bufData);
        short CncGetdtailerr(ref short err_dtno, ref short err_no);
        short CncSearch(short progNumber);
        short CncDelete(short progNumber);
        short CncGetfigure(short opt, out short maxValidFigs, short[] decFigIn, short[] decFigOut);
        short CncModal(short type, short block, out byte g_data);
        /// <summary>
        /// The axes array is passed by ref, so the call may replace the caller's array along with
        /// the count.
        /// </summary>
        short CncRdaxisname(ref short axisCount, ref string[] axes);
        short CncRdprgnum(ref int progNum);
        short CncStatinfo(out FocasODBST state);
        short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo);
        short CncReset();
        short CncRewindF();
        short CncRdtofs(short toolNum, short offsetType, short length, out double dim);
        short CncWrtofs(short toolNum, short offsetType, short length, double dim);
        short CncRdtofsinfo(out short use_no, out short ofs_type);
        short CncRdzofs(short offNum, ref double[] values);
        short CncWrzofs(short offNum, double[] values);
        /// <summary>
        /// The three overloads differ only in the ref type read: an int array, a double or an int.
        /// </summary>
        short CncRdParam(short addr, ref int[] value);
        short CncRdParam(short addr, ref double value);
        short CncRdParam(short addr, ref int value);
        short CncWrParam(short addr, double value);
        short CncRdzofsinfo(out short exWorkOffsetNumber);
        short CncRdpdfcurdir(short dir_kind, ref string currentDirectory);
        short CncRdRunningprgnum(out int progNum);
    }
}
