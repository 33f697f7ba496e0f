/*
 * Codes of the Pelvavel (Mazatrol) tool-data table as the control's API returns them as bytes:
 * tool name, the part of the work the tool is used for, and the sub-classification suffix.
 */
namespace Utilities.SupportInterface
{
    /// <summary>
    /// Tool name codes. NON, OD and ID are used only by the machine simulator for tools without a
    /// Mazatrol name and for outside / inside turning tools.
    /// </summary>
    public enum MAZ_TD_NAME : byte
    {
        NON = 0,
        CTR_DR = 1,
        DRILL = 2,
        REAMER = 3,
        TAP_M = 4,
        TAP_UN = 5,
        TAP_PT = 6,
        TAP_PF = 7,
        TAP_PS = 8,
        TAP_OTHER = 9,
        BCK_FACE = 10,
        BOR_BAR = 11,
        B_B_BAR = 12,
        CHAMFER = 13,
        FCE_MILL = 14,
        END_MILL = 15,
        OTHER = 16,
        CHIP_VAC = 17,
        TOL_SENS = 18,
        BAL_EMIL = 19,
        GENERAL = 33,
        GROOVE = 34,
        SPECIAL = 43,
        OD = 44,
        ID = 45,
    }

    /// <summary>
    /// Part of the work a tool is used for. SHAFT is used by the machine simulator.
    /// </summary>
    public enum MAZ_TD_PART : byte
    {
        OUT = 1,
        IN = 2,
        EDGE = 3,
        IN_BACK = 4,
        EDGE_BACK = 5,
        SHAFT = 6,
    }

    /// <summary>
    /// Sub-classification of tools of the same name; NORMAL has no suffix, the others print their
    /// name.
    /// </summary>
    public enum MAZ_TD_SUFFIX : byte
    {
        NORMAL = 0,
        _001 = 1,
    }
}
