/*
 * Adds HSSB-only calls: opening a handle without an address, and one start/download/end set.
 */
namespace CtrlrInterface.Focas
{
    public interface IFocasInterfaceHSSB : IFocasCommonFunctions
    {
        short CncAllclibhndl(out ushort handle);
        short CncDownload1(ref int n, char[] lf);
        short CncDwnstart1();
        short CncDwnend1();
    }
}
