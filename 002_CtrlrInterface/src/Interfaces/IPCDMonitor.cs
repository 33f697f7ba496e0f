/*
 * Reads monitor variable values into a caller list and uploads a macro program file to a control
 * path.
 */
using Utilities;

namespace CtrlrInterface.Interfaces
{
    public interface IPCDMonitor
    {
        bool GetMonitorVariableStatus(ref System.Collections.ArrayList values);
        R UploadMacroProgram(string filepath, string filename, string controlPath, bool overwrite);

    }
}
