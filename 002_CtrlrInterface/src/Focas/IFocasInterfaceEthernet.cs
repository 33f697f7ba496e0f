/*
 * Adds Ethernet-only calls: opening a handle by IP address and port, and two start/download/end
 * sets, the second taking a directory.
 */
namespace CtrlrInterface.Focas
{
    public interface IFocasInterfaceEthernet : IFocasCommonFunctions
    {
        short CncAllclibhndl3(string ipaddr, ushort port, out ushort handle);
        short CncDownload3(ref int n, char[] lf);
        short CncDwnstart3(short dataType);
        short CncDwnend3();
        short CncDownload4(ref int n, char[] lf);
        short CncDwnstart4(short dataType, string uploadDir);
        short CncDwnend4();
    }
}
