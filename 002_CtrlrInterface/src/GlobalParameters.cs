namespace CtrlrInterface {
    public class GlobalParameters {
        #region const
        internal const int NMAP = 9;
        /// <summary>
        /// The axis constants are array indices 0 to 8, so arrays indexed by them need NMAP (9)
        /// slots even when fewer axes are in use.
        /// </summary>
        internal const int XAXIS = 0;		// There are the 9 different axes in use.
        internal const int YAXIS = 1;		// The number of axes tracked is determined 
        internal const int ZAXIS = 2;		// during Init, and placed in NAxis
        internal const int UAXIS = 3;		// All the various arrays and indicies below
        internal const int VAXIS = 4;		// refer to these first 9 locations, though NAxis
        internal const int WAXIS = 5;		// can be less than 9.
        internal const int AAXIS = 6;
        internal const int BAXIS = 7;
        internal const int CAXIS = 8;
        #endregion

        /// <summary>
        /// This sentinel marks an axis that is not to move. A real coordinate must never equal
        /// 9999999, or it would be taken as "no move".
        /// </summary>
        internal const double NoAxisMove = 9999999;
        internal const double NoLimitValue = 9999999;

        /// <summary>
        /// Work indices run from 0 to 305. Indices 0-5 are the base offsets, 6-53 (48 entries) the
        /// first extended group, and 54-305 (252 entries) the second group.
        /// </summary>
        internal const int MINWORKINDEX = 0;		// starting work index for probing operations,
        internal const int EXTWORKINDEX = 6;		// beginning of extended work coordinates,
        internal const int EXT2WORKINDEX = 54;          // beginning of 2nd extended work coordinates (for 4M),
        internal const int MAXWORKINDEX = 305;		// last work index.

        internal const int INTERACTIVE_VARIABLE_NUMBER = 22;   // Mx variable for interactive use (should be 0 to 50)
        internal const int MV_SYNCH = 0;		// macro status
        internal const int MV_SLAVEPROGRAM = 1;		// program executed when in slave mode
        internal const int MV_SLAVESTATUS = 2;		// tells mca running to stop
        internal const int MV_SAVEX = 3;		// saved X,Y,Z coordinate - used for audible tone
        internal const int MV_SAVEY = 4;
        internal const int MV_SAVEZ = 5;
        internal const int MV_LASTOP = 6;		// last manual move command executed
        internal const int MV_OPCODEI = 7;		// type of operation (I=x,y,z so mca knows what to wait for)
        internal const int MV_XTARGET = 8;		// target x,y or z for probe to achieve (initial move)
        /// <summary>
        /// Several MV_ names share one slot number. The slot's meaning depends on the operation
        /// being run, so names with the same number must not carry different data in the same
        /// command.
        /// </summary>
        internal const int MV_ATARGET = 8;		// target a or c for probe to achieve (initial move)
        internal const int MV_STARGET = 8;		// target a or b for probe to achieve (initial move)
        internal const int MV_GTARGET = 8;		// target a or c for probe to achieve (initial move)
        internal const int MV_WKOSTARTADDRESS = 8;	// in document version 2.3x
        internal const int MV_YTARGET = 9;		// target y or z
        internal const int MV_BTARGET = 9;		// target b or c
        internal const int MV_PTARGET = 9;		// target a or b
        internal const int MV_ZTARGET = 10;		// target z
        internal const int MV_CTARGET = 10;		// target c
        internal const int MV_XPREHIT = 11;		// X only for circlemeasure prehit
        /// <summary>
        /// Slots 11 to 13 are shared by prehit coordinates, rotary feedrate and work-set values.
        /// Only the one the current operation expects is valid.
        /// </summary>
        internal const int MV_ROTARYFDR = 11;	// rotary axis feedrate
        internal const int MV_AWORKSET = 11;	// used by P7 arm macro to set work coor system.
        internal const int MV_YPREHIT = 12;		// Y only for circlemeasure prehit
        internal const int MV_BWORKSET = 12;	// used by P7 arm macro to set work coor system.
        internal const int MV_WKOENDADDRESS = 12;	// work coor system address
        internal const int MV_ZPREHIT = 13;		// Z only for circlemeasure prehit
        internal const int MV_CWORKSET = 13;	// used by P7 arm macro to set work coor system.
        internal const int MV_ANGLESEARCH = 13;	// angle search mode
        internal const int MV_SUBAXISSPECIALADDR = 13;
        internal const int MV_FEEDRATE = 14;	// target feedrate
        internal const int MV_WORKOFFSETNUM = 14;	// work offset number; should be equal to MV_WKOSTARTADDRESS - 81.
        internal const int MV_CMDSTATUS = 15;	// command status sent to Maz command parser
        internal const int MV_WKOSTART = 16;	// for switching to different work offset
        /// <summary>
        /// MV_XOUT shares slot 16 with MV_WKOSTART, and MV_BOUT shares slot 20 with MV_WKOEND.
        /// Probe-cal output overwrites the work-offset range values.
        /// </summary>
        internal const int MV_XOUT = 16;		// used by MCA probecal routine
        internal const int MV_YOUT = 17;		//
        internal const int MV_ZOUT = 18;		//
        internal const int MV_AOUT = 19;		//
        internal const int MV_WKOEND = 20;		// work coor address end
        internal const int MV_BOUT = 20;		//
        internal const int MV_COUT = 21;		//
        internal const int MV_FETCHRST = 22;	// for fetching motion statistics

        // note: numbers up to MV_MAXNUMBER=23 are used by Maz (MNCmeasure does not
        // use this), so anyone writing their own probe software should start at
        // register number MV_MAXMAZAKNUM=49 or higher.	that way the Maz command parser
        // will not clobber any of their values.
        internal const int MV_MAXNUMBER = 23;		// used for initially scanning registers
        /// <summary>
        /// All MV_ slots used here are 0-22, below MV_MAXNUMBER (23). Slots from 49 upward are left
        /// free for outside probe software.
        /// </summary>
        internal const int MV_MAXMAZAKNUM = 49;		// variables beyond this are to be scanned for comm to mca


        // macro command types sent to mitacsmac
        internal const int MACROPROBEDISABLE = 1;		// disable probe in mca code - for touchlist regeneration
        /// <summary>
        /// These command codes are sent to the macro side and must match the numbers it tests for.
        /// Gaps such as 31-34 and 37-53 are not assigned here.
        /// </summary>
        internal const int MACROMOVE = 2;		// misc move command
        internal const int MACROMOVEROT = 3;		// prepare to move indexer, turns on indexer brakes
        internal const int MACROUNLOCKROT = 4;		// releases indexer
        internal const int MACROLOCKROT = 5;		// holds indexer
        internal const int MACROMOVEWRIST = 6;		// used for all six wrist axes when indexer is active

        internal const int MACROPROBE = 7;		// do a touch probe cycle
        internal const int MACROUNITS = 8;		// send probe volts and inch/mm multipler to mca
        internal const int MACROSETDEFAULTS = 9;	// set some default values to mca variables
        internal const int MACROERROR = 10;		// report a generic probe error
        internal const int MACROGETPOS = 11;		// tell mca to read current machine coordinates
        internal const int MACROOPMSG = 12;		// tell mca to display an operator message
        internal const int MACROSENDPRBCAL = 13;	// sends calibration data to the mca
        internal const int MACROEND = 14;		// signals the end of a touch list
        internal const int MACROMONITOR = 15;		// tell mca to display multiple operator messages
        internal const int MACROMOVETOABS = 16;		// move axis to absolute position
        internal const int MACROPROBETOMACH = 17;	// new macro to simulate touches in axis motion mode
        internal const int MACRORESULTRECEIVED = 18;
        internal const int MACROINITVARS = 19;   // reset touch count and deviation ranges in MV_TOUCH_NUM & MV_TOUCH_DEVIATION_RANGE
        internal const int MACROMOVEROT2 = 20;   // version of MACROMOVEROT that does not consider currently active work offset
        internal const int MACROLOADPROBE = 21;  // version of probe macro for use with loadable probes
        internal const int MACROPREHITPROBE = 22; // simulate probe target on one axis for touch points in circles, planes, etc.
        internal const int MACROSUSPEND = 23;    // suspend motion axis stats processing until next
                                                 // MACRORESULTSRECEIVED
        internal const int MACROPROBEENABLE = 24; // set parameter to enable and disable machine probe
        internal const int MACROROTPROBE = 25;   // touch probe and probe cal using only one rotary axis

        internal const int MACROMOVEONEAXIS = 26;// move one axis to absolute position
        internal const int MACROINIT = 27;    // initialize motion axis stats
        internal const int MACROPROBE2 = 28;     // probe cycle for sliding probe
        internal const int MACROPREHITPROBE2 = 29; // simulate probe target on one axis for touch points sliding probe
        internal const int MACROACTIVEWORKOFFSET = 30; // new macro to activate user-specified work setting for MNC graphics mode
        internal const int MACROUPDATEWORKOFFSET = 35; // new macro to modify user-specified work offset
        internal const int MACROSETG68 = 36;     // new macro to activate user-specified coordinate rotation setting for MNC graphics mode
        /// <summary>
        /// MACROMEASROT breaks the consecutive run with 54, and the search commands use 61 and 62.
        /// Keep these exact numbers when adding new codes.
        /// </summary>
        internal const int MACROMEASROT = 54;    // same as MACROOPMSG but with no possibility of detaching
                                                 //spindle in axis motion dmo touches involving wrist
        internal const int MACROSEARCHMEASURE = 61;
        internal const int MACROSEARCHMOVEROTARY = 62;

        // special variable to check
        internal const int SV_SMALLDIST = 0;
        /// <summary>
        /// SV_ indices 0-25 are consecutive, and SV_MAXNUMBER (26) is their count. A loop bounded
        /// by it covers exactly these entries.
        /// </summary>
        internal const int SV_INPZ = 1;
        internal const int SV_INPZA = 2;
        internal const int SV_TWOHITS = 3;
        internal const int SV_PROBINGSPD = 4;
        internal const int SV_SLOWPROBINGSPD = 5;
        internal const int SV_ROTARYFDR = 6;
        internal const int SV_BACKOFFDIST = 7;
        internal const int SV_TOOLLENGTH = 8;
        internal const int SV_IAMSET = 9;
        internal const int SV_2NDPROBEDELAY = 10;
        internal const int SV_UNIT = 11;
        internal const int SV_TOOLLENGTHX = 12;
        internal const int SV_TOOLLENGTHY = 13;
        internal const int SV_SENTRY = 14;
        internal const int SV_G68ENABLE = 15;
        internal const int SV_G68PLANE = 16;
        internal const int SV_G68MAJOR = 17;
        internal const int SV_G68MINOR = 18;
        internal const int SV_G68ROTATION = 19;
        internal const int SV_TOUCH_NUM = 20;
        internal const int SV_TOUCH_DEVIATION_RANGE = 21;
        internal const int SV_TOUCH_INDEX = 22;
        internal const int SV_TTARGET = 23;		// target a or s for probe to achieve (initial move)
        internal const int SV_MEASROTARYSPD = 24;
        internal const int SV_ACTIVESPINDLE = 25;
        internal const int SV_MAXNUMBER = 26;

        // Added for PCD Cycle
        public const int SV_PCD_MEAS_STATUS = 27;
        /// <summary>
        /// The PCD indices 27 and 28 lie beyond SV_MAXNUMBER, so any scan bounded by SV_MAXNUMBER
        /// does not reach them.
        /// </summary>
        public const int SV_PCD_COLLECT_STATUS = 28;
    }
}
