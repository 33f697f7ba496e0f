// Stand-in for the Okuma THINC lathe command API (Okuma.CLCMDAPI, an assembly of the control's
// API, which cannot be had here): program selection, on the in-memory control the lathe data API
// stand-in reads (NCMemory).
namespace Okuma.CLCMDAPI.CommandAPI
{
    public class CProgram
    {
        public void SelectMainProgram(string mainFile, string subFile, string subSubFile, string program)
        {
            NCMemory.Lathe.SelectMainProgram(mainFile, subFile, program);
        }
    }
}
