/*
 * Stands in for the operation-mode and run-status codes of the Pelvavel control API (NTIF), which
 * return them as short numbers; the numbers follow the order the program's own
 * eMachineOperationMode / eRunningStatus mirror.
 */
namespace Utilities.MachineData.Pelvavel
{
    /// <summary>
    /// Operation mode of the control.
    /// </summary>
    public enum OperationMode
    {
        NoOperation = 0,
        Automatic = 1,
        Tape = 2,
        Rapid = 3,
        ReturnReference = 4,
        CuttingFeed = 5,
        MDI = 6,
        EDIT = 7,
    }

    /// <summary>
    /// Run status of the control; Unknown when the control gives a code not listed here.
    /// </summary>
    public enum RunStatus
    {
        Unknown = -1,
        NoStart = 0,
        AutoRun = 1,
        MachineRest = 2,
        SingleBlock = 3,
    }
}
