/*
 * Lathe subsystem numbers; the values are sparse, so each entry must keep its written number
 * rather than follow declaration order.
 */
namespace CtrlrInterface.OkumaI
{
    public enum Lathe_SubSystem : int	// Lathe subsystems
    {
        PanelSelectedMachineSpindleTurret = 0,
        PLC = 2,
        PanelSelectedMachineSpindlePlusFirstTurret = 5,
        PanelSelectedMachinePlusSecondTurret = 6,
        PanelSelectedMachinePlusThirdTurret = 7,
        MTB = 8,
        Common = 14,
        /// <summary>
        /// Machine, turret and spindle combinations run from 22 to 29, with Machine2 entries at 26
        /// and 27.
        /// </summary>
        Machine1Turret1Spindle1 = 22,
        Machine1Turret1Spindle2 = 23,
        Machine1Turret2Spindle1 = 24,
        Machine1Turret2Spindle2 = 25,
        Machine2Turret1Spindle1 = 26,
        Machine2Turret1Spindle2 = 27,
        Machine1Turret3Spindle1 = 28,
        Machine1Turret3Spindle2 = 29,
    }
}
