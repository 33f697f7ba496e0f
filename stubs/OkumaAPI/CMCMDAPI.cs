// Stand-in for the Okuma THINC machining-centre command API (Okuma.CMCMDAPI, an assembly of the
// control's API, which cannot be had here): program selection, on the in-memory control the data
// API stand-in reads (NCMemory).
namespace Okuma.CMCMDAPI.Enumerations
{
    public enum FileReadModeEnum { Repeatable }
}

namespace Okuma.CMCMDAPI.CommandAPI
{
    using Okuma.CMCMDAPI.Enumerations;

    public class CProgram
    {
        public void SelectMainProgram(string mainFile, string subFile, string program, FileReadModeEnum mode)
        {
            NCMemory.MachiningCenter.SelectMainProgram(mainFile, subFile, program);
        }
    }
}
