/*
 * Names for the monitor macro's variable offsets and operation codes, each aliasing a
 * GlobalParameters constant so the number is defined in one place. Drivers pick a member and add
 * the matching base themselves. Which base applies follows from the group a member sits in, not
 * from its value, so a new member must be placed under the right region.
 */
namespace CtrlrInterface.Interfaces
{
    /// <summary>
    /// Offsets of the monitor program's macro variables. Interactive values are added to the
    /// interactive variable base (GlobalParameters MV_* slots), persisted values to the settings
    /// base (GlobalParameters SV_* slots).
    /// </summary>
    public enum NTIFOffset : int
    {
        #region interactive variables (MV_*)
        /// <summary>
        /// With a variable base b, the control variable for a member of this group is b plus the
        /// member's value.
        /// </summary>
        SLAVE_PROGRAM_NAME = GlobalParameters.MV_SLAVEPROGRAM,
        SLAVE_PROGRAM_STATUS = GlobalParameters.MV_SLAVESTATUS,
        LAST_OP = GlobalParameters.MV_LASTOP,
        OPCODEI = GlobalParameters.MV_OPCODEI,
        MOVE_POSX = GlobalParameters.MV_XTARGET,
        MOVE_POSY = GlobalParameters.MV_YTARGET,
        MOVE_POSZ = GlobalParameters.MV_ZTARGET,
        SEARCH_POSX = GlobalParameters.MV_XPREHIT,
        SEARCH_POSY = GlobalParameters.MV_YPREHIT,
        SEARCH_POSZ = GlobalParameters.MV_ZPREHIT,
        CMM_ROT_SPEED = GlobalParameters.MV_ROTARYFDR,
        CMM_SPEED = GlobalParameters.MV_FEEDRATE,
        CMD_STATUS = GlobalParameters.MV_CMDSTATUS,
        LAST_HIT_MPOS_X = GlobalParameters.MV_XOUT,
        LAST_HIT_MPOS_Y = GlobalParameters.MV_YOUT,
        LAST_HIT_MPOS_Z = GlobalParameters.MV_ZOUT,
        LAST_HIT_MPOS_A = GlobalParameters.MV_AOUT,
        LAST_HIT_MPOS_B = GlobalParameters.MV_BOUT,
        LAST_HIT_MPOS_C = GlobalParameters.MV_COUT,
        #endregion

        #region persisted settings (SV_*)
        /// <summary>
        /// These are added to the settings base, not the variable base, even though they share this
        /// enum with the interactive group.
        /// </summary>
        UNIT_CODE = GlobalParameters.SV_UNIT,
        SENTRY_CHECK = GlobalParameters.SV_SENTRY,
        G68_PLANE = GlobalParameters.SV_G68PLANE,
        G68_ORIGIN = GlobalParameters.SV_G68MAJOR,
        G68_PRIMARY_ROTATION = GlobalParameters.SV_G68MINOR,
        G68_SECONDARY_ROTATION = GlobalParameters.SV_G68ROTATION,
        ProbeHits = GlobalParameters.SV_TOUCH_NUM,
        ProbeRange = GlobalParameters.SV_TOUCH_DEVIATION_RANGE,
        MONITOR_STATUS = GlobalParameters.SV_PCD_MEAS_STATUS,
        MONITOR_ERROR = GlobalParameters.SV_PCD_COLLECT_STATUS,
        /// <summary>
        /// The slot directly after the collect status. MachineAPI.NumListEngSetting counts up to
        /// SV_PCD_COLLECT_STATUS + 1 to cover it, so moving this slot means changing that range
        /// too.
        /// </summary>
        POCKET_NUMBER = GlobalParameters.SV_PCD_COLLECT_STATUS + 1,
        #endregion
    }

    /// <summary>
    /// Operation codes written to OPCODEI; the monitor macro runs the matching motion
    /// (GlobalParameters MACRO* numbers, planes as their G-code numbers).
    /// </summary>
    public enum NTIFOpCodes : int
    {
        DISABLE_PROBE = GlobalParameters.MACROPROBEDISABLE,
        RAPID_MOVE_REQUEST = GlobalParameters.MACROMOVE,
        TSEARCH_TABLE = GlobalParameters.MACROMOVEROT,
        TSEARCH_WRIST = GlobalParameters.MACROMOVEWRIST,
        MOVE_RETRACT = GlobalParameters.MACROPROBE,
        PROGRAM_EXIT = GlobalParameters.MACROEND,
        FETCH_TOOL = GlobalParameters.MACROLOADPROBE,
        PHIT_MOVE_RETRACT = GlobalParameters.MACROPREHITPROBE,
        PROGRAM_SUSPEND = GlobalParameters.MACROSUSPEND,
        ROTATE_STYLUS = GlobalParameters.MACROROTPROBE,
        SINGLE_AXIS_MOVE_REQUEST = GlobalParameters.MACROMOVEONEAXIS,
        INPUT_WRK_OFFST = GlobalParameters.MACROACTIVEWORKOFFSET,
        MEASURE_ROTARY_AXIS = GlobalParameters.MACROMEASROT,
        SEARCH_MOVE_RETRACT = GlobalParameters.MACROSEARCHMEASURE,
        SEARCH_TABLE = GlobalParameters.MACROSEARCHMOVEROTARY,
        /// <summary>
        /// Unlike the other members, these are literal G-code plane numbers (G17 XY, G18 ZX, G19
        /// YZ) rather than macro operation numbers.
        /// </summary>
        PLANE_XY = 17,
        PLANE_ZX = 18,
        PLANE_YZ = 19,
    }

    /// <summary>
    /// Further operation codes of the monitor macro.
    /// </summary>
    public enum eOPCode : int
    {
        /// <summary>
        /// Kept in its own enum, so it has to be cast to int before it can be compared or mixed
        /// with NTIFOpCodes values.
        /// </summary>
        TACTIVATE_PROBE_PARAMETERS = GlobalParameters.MACROPROBEENABLE,
    }
}
