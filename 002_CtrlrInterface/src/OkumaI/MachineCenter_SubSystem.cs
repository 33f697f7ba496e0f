/*
 * Machining center subsystem numbers; the values are fixed and sparse, not sequential.
 */
namespace CtrlrInterface.OkumaI
{
    public enum MachineCenter_SubSystem : int	// MachineCenter subsystems
    {
        MachineCenter = 0,
        MTB = 8,
        Common = 14,
        ToolID = 32
    };
}
