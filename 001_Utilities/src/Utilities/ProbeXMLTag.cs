/*
 * Declares the integer codes the probing software shares for device commands, communication links,
 * spindle and table connections, kinematic layouts, coordinate frames, controller makes and
 * models, run and execution states, exit actions, macro packages, channel kinds and probing axes.
 * Where an enum writes its values out, those numbers stay fixed when members are added. Where it
 * does not, members are numbered by declaration order from zero. tagMacroType, tagChannelType and
 * tagProbingAxes give each member one bit, so several can be held in one integer.
 */
using System;
using System.Windows.Forms;
using GlobalResource;

namespace Utilities
{
    #region  TypedefEnum
// Control definitions for the device functions
	    public enum eCommand:int
	    {
		    /// <summary>
		    /// Command codes are written out and leave gaps (3 to 5, 8 to 10 and 45 to 49 have no
		    /// member), so default(eCommand), which is 0, or a cast of a gap number gives a value
		    /// that matches no member, and Enum.IsDefined returns false for it.
		    /// </summary>
		    disableprobe = 1,
		    move = 2,
		    movewrist = 6,
		    measure = 7,
		    getposition = 11,
		    exitmonitor = 14,
		    loadprobe = 21,
		    prehitmeasure = 22,
		    suspendmonitor = 23,
		    enableprobe = 24,
		    rotprobe = 25,
		    moveaxis = 26,
		    activeworkoffset = 30,
		    getcounters = 31,
            setworkoffset = 32,
            getworkoffset = 33,
            getcurrentworkoffset = 34,
            updateworkoffset = 35,
            setg68 = 36,
            writeVariable = 37,
            updateToolOffset = 38,
            getToolOffset = 39,
            writeVariableBlock = 40,
            disconnect = 41,
            getworkoffsetShift = 42,
            readVariable = 43,
            readVariableBlock = 44,

            manualmeasure = 50,
            movecircular = 51,
            circularprehitmeasure = 52,
            moverotarytable = 53,
            measureRotary = 54,

            getUnit = 55,
            getCurrentTool = 56,
            checkExecuteProgramForSlaveMode = 57,
            changeSlaveStateVariableValue = 58,
            ReadAxisOffset = 60,
            searchMeasure = 61,
            searchMoveRotaryTable = 62,
            PCDVariableStatus = 63,
            uploadMacroProgram = 64,
            invalidcmd = 100,

		    // Members the controller layer uses
		    getToolOffsetNumber = 65,
		    writeControlVariable = 66,
		    setAutoCenter = 67,
		    writeWorkOffsetToMonitor = 68,
		    setUnit = 69,
		    disconnectMonitor = 70,
		    setFastPollMode = 71,
		    updateCounters = 72,
		    resetMachine = 73,
	    }

    	public enum eCommType
	    {		
		    Ethernet  = (0),
		    PCI	      = (1),
		    HSSB	  = (2)
	    };

    	public enum eConnectType
	    {		
		    MainSpindle = (0),
		    SubSpindle = (1),
            LowerTurret = (2),
            UpperTurret = (3),
            InterChangeableHead = (4),
            PrimaryAxis = (5),
            Table = (6),
            Unknown	= (7),

		    // Members the controller layer uses
		    AuxiliaryAxis = (8),
		    SubSpindle2 = (9),
		    Slide = (10),
		    // Spellings the core uses for this enumeration.
		    Hidden,
	    }
        public enum eTablePosition
        {
            Upper = (0),
            Lower = (1),
            // Spellings the core uses for this enumeration.
            APC_PALLET_LEFT,
        }

    	public enum eMechanicalUnitType
	    {
		    /// <summary>
		    /// default(eMechanicalUnitType) is NoRotationAxis (0), not NotAvailable (-1); the other
		    /// values are 2, 12 and 21, so a cast of any other number matches no member.
		    /// </summary>
		    NotAvailable = (-1),
		    NoRotationAxis	= (0),
		    DualWrists = (2),
		    StackedTables = (12),
		    WristTable = (21)
	    }

    	public enum eCoordinateType
	    {
		    Machine = (0),
		    WorkOffset = (1),
		    Part = (2),
		    Position = (3),
		    Buffer = (4),
		    Remain = (5),
		    // Spellings the core uses for this enumeration.
		    DUAL_LEFT_TOP,
		    DUAL_RIGHT_TOP,
		    FIXTURE,
		    WPS,
	    }

    	public enum eControlModel
	    {
		    Fanuc  = (0),
		    Okuma	= (1),
		    Siemens = (2),
		    Mitsubishi = (3),
		    Pelvavel = (4),
		    Heidenhain = (5),
		    Selvotro = (6),
		    None = (7),
		    // Spellings the core uses for this enumeration.
		    LatheMode,
		    OTHER,
	    }


        public enum eRunningStatus
        {
            /// <summary>
            /// default(eRunningStatus) is NoStart (0), so an unset status reads as NoStart, and
            /// Unknown appears only when it is assigned.
            /// </summary>
            Unknown     = (-1),
            NoStart     = (0),
            AutoRun     = (1),
            MachineRest = (2),
		    SingleBlock = (3),
		    Stop		= (4),
		    Hold		= (5),
		    Start		= (6),
		    MSTR		= (7),
		    PRSR		= (8)
	    }

	    public enum eGSystemType
	    {
		    A  = (0),
		    B	= (1),
		    C = (2)
	    }

	    public enum eExecuteStatus
	    {
		    completed = (0),
		    executing = (1),
		    pending	= (2),
		    error = (3),
		    ready = (4),
		    dataReturned = (5)
	    }

	    public enum eExitBehavior
	    {
		    Exit	= (0),
		    Logoff = (1),
		    Shutdown = (2),
		    ExecuteFile = (3)
	    }


    // Defines for the type of machine
    public enum tagMachineType
    { vertical = (0), horizontal = (1), lathe = (2)}; 

// This is the list of control types that the software might interface to.
    public enum tagControllerType
    {generic = (0),
	/// <summary>
	/// Only generic has a written value; the rest count up by position, so fanuc0im is 1, fanuc31im
	/// is 27, lastcontrol is 45 and none is 46, and inserting a member renumbers every one after
	/// it.
	/// </summary>
	fanuc0im,
	fanuc15m,
	fanuc15m_24axes,
	fanuc15im,
	fanuc16im,
 	fanuc18im,
	fanuc21im,
	fanuc30im,
    fanucTest,
	haas,
 	siemens810,
 	siemens840d,  
    siemens840di, 
    siemensTest,
	acramatic950,
    siemensA2100,
	heidenhain,
	tosnuc888,
	okumaMachiningCenterThinc,
	okumaRemote,
	okumaVTMThinc,
	okumaMultusOSP,
	okumaMultusThinc,
	okumaVTMOSP,
	okumaMachineCenter,
	okumaTest,
	fanuc31im,
	fanuc32im,
    fanuc31it,
	pelvavel,
	pelvavelDemo,
	pelvavelSmoothMachiningCenter,
	pelvavelMATRIXMachiningCenter,
	pelvavelSmoothMultiTasking,
	pelvavelMATRIXMultiTasking,
	pelvavelSMART,
	pelvavelSmoothMachiningCenterVTC,
	mitsubishiM700,
	mitsubishiM730,
	mitsubishiM750,
    mitsubishi730bm,
    mitsubishi750bm,
	selvotroDemo,
	selvotroProfessionalSeries,
	lastcontrol,
    none,

	// Members the controller layer uses
	fanuc16m,
	fanuc18m,
	fanuc31iLathe,
	fanuc30im_5axes,
	fanuc30im_6axes,
	fanuc15mTest,
	fanuc0it,
	fanuc16it,
	fanuc30it,
	fanuc30iL,
	fanuc0iPlus,
	pathfinderLType,
	pelvavelPartnerE1,
	pelvavelPartnerE2,
// Spellings the core uses for this enumeration.
GT_NEXUS,
GT_NEXUS_VC,
GT_NEXUS_VC_SN,
	}

    public enum tagMacroType
    {
        /// <summary>
        /// Each value is a single bit (1 to 64), so several can be combined with |, e.g.
        /// inspectplus | blum is 10; without the Flags attribute ToString on such a combination
        /// prints "10" rather than member names.
        /// </summary>
        nomacros        = (1),
        inspectplus     = (2),
        inspectplusMP700= (4),
	    blum            = (8),
        snkmacros       = (16),
	    heller		    = (32),
	    wilcox		    = (64)
    }


// Defines for the connection type.
    public enum tagChannelType
    {nochanneltype=(0),
    /// <summary>
    /// Each channel kind is one bit and nochanneltype is 0, so a value with no bits set reads as
    /// nochanneltype and (value &amp; enet) != 0 tests for one kind among several.
    /// </summary>
    serial		= (1), 
    enet		= (2),
    hssb		= (4),
    test		= (8),
    file		= (16),
    lsv2        = (32)}

    public enum tagProbingAxes
    {
	    /// <summary>
	    /// Axis counts use bits 1, 2 and 4, so threeD | twoD is 3 and matches no single member.
	    /// </summary>
	    threeD = (1),
	    twoD = (2),
	    oneD = (4)
    }

    #endregion // TypedefEnum

}
