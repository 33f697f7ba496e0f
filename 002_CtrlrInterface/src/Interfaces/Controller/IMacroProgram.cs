/*
 * Checks, loads and queries programs on the control by number, returning program numbers as
 * strings.
 */
namespace CtrlrInterface.Interfaces.Controller
{
    public interface IMacroProgram
    {

        bool CheckMonitorProgram(int progno);
        bool IsApplicationRunning();
        bool LoadMonitorProgram(int progno);

        bool GetCurrentProgram(out string programNumber);

        bool GetRunningProgram(out string progNumber);
    }
}
