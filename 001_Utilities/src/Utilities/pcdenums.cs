/*
 * Declares small value types and selector enums used when measuring, constructing and reporting
 * features: tolerance and tool records, report column titles and their layout, construction and
 * angle options, distance planes, probe directions, rotary direction, statistics counters, machine
 * settings keys and tool offset kinds. A second block in the same namespace numbers the object
 * kinds of an inspection program with fixed codes grouped by range. The structs are plain field
 * holders with no checks, so any field that was not set keeps its default: a null string, zero, or
 * the '\0' char.
 */
using System;
using GlobalResource;

namespace Utilities
{
    /// <summary>
    /// default(ToleranceDef) has a null id and zero for both pTol and mTol; nothing here checks the
    /// sign or order of the two values.
    /// </summary>
    public struct ToleranceDef
    {
        public string id;
        public double pTol;
        public double mTol;
    }

    /// <summary>
    /// A default Tool has a null name and part, nominal 0 and suffix '\0', so readers of suffix see
    /// the null character when it was never set.
    /// </summary>
    public struct Tool
    {
        public string name;
        public string part;
        public double nominal;
        public char suffix;
    }

    /// <summary>
    /// Members take positions 0 to 6 in declared order, Axis 0 through OutofTol 6, so inserting or
    /// reordering one changes the integer of every member after it.
    /// </summary>
    public enum ReportTitle
    {
        Axis,
        Nominal,
        Measured,
        PlusTol,
        MinusTol,
        Deviation,
        OutofTol
    }

    public enum WorkFaceForMachine
    {
        DefaultForVertical,
        DefaultForHorizontal,
        Customized,
        // Spellings the core uses for this enumeration: Std is the vertical preset (top ZPlus),
        // PCDS the horizontal one (top YMinus).
        PCDS = DefaultForHorizontal,
        Std = DefaultForVertical,
    }

    /// <summary>
    /// Pairs a column title with an integer Index and a Visible flag; a default instance is an
    /// invisible Axis entry with Index 0, since Axis is the zero member.
    /// </summary>
    public struct ReportTitleInfo
    {
        public ReportTitle Title;
        public int Index;
        public bool Visible;
        /// <summary>
        /// Column width in characters; -1 for the shared default width.
        /// </summary>
        public int ReportWidth;
    }

    public enum TypeOfPointConstruction
    {
        Intersection,
        Projection,
        Midpoint,
        OffsetPoint,
        // Spellings the core uses for this enumeration.
        PERPENDICULAR_POINT = Projection,
        TRUE_POSITION = OffsetPoint + 1,
    }

    public enum TypeOfLineConstruction
    {
        FitLine,
        SymmetryLine
    }

    public enum TypeOfAngleOption
    {
        AngleBetween,
        Parallelism,
        Perpendicularity
    }

    /// <summary>
    /// Values run XY 0, YZ 1, XZ 2, then the single axes X 3, Y 4, Z 5, and Distance3D 6.
    /// </summary>
    public enum TypeOfDistance
    {
        XY,
        YZ,
        XZ,
        X,
        Y,
        Z,
        Distance3D,
        // Spellings the core uses for this enumeration: the 2D modes XY, YZ and XZ,
        // the single-axis modes X, Y and Z and the 3D mode under the core's names.
        EUCLIDEAN = Distance3D,
        LIMITED_TO_WORK_PLANE = XY,
        MAJOR_AXIS_ONLY = YZ,
        MINOR_AXIS_ONLY = XZ,
        OTHER_AXIS_ONLY = X,
        OTHER_ROTARY_ONLY = Y,
        OTHER_UNIQUE_ONLY = Z,
        THREE_DIMENSIONAL = Distance3D,
    }

    public enum PrimaryDirectionType
    {
        /// <summary>
        /// Each minus direction is its plus direction plus 3 (XPlus 0 to XMinus 3, ZPlus 2 to
        /// ZMinus 5), so value % 3 picks the axis and value &gt;= 3 marks the minus sense.
        /// </summary>
        XPlus,
        YPlus,
        ZPlus,
        XMinus,
        YMinus,
        ZMinus,
        // Spellings the core uses for this enumeration.
        Right,
    }

    public enum PlaneMeasureMethod
    {
        GridPattern,
        CircularPattern
    }

    public enum RotaryDirection
    {
        /// <summary>
        /// NONE is -1 so that ClockWise can be 0; as a result default(RotaryDirection) is
        /// ClockWise, and an unset field reads as clockwise rather than NONE.
        /// </summary>
        NONE = -1,
        ClockWise = 0,
        AntiClockWise = 1,
        // Spellings the core uses for this enumeration.
        Nagative = 2,
        POSTIVITE = 3,
        Positive = 4,
    }

    public enum StatisticVariableType
    {
        /// <summary>
        /// NumberChecked 1 and NumberOutOfSpec 2 have the same numbers as eNumberChecked and
        /// eNumberOutOfSpec in eWriteVarType, but 0 is None here and eFeature there, so a cast
        /// between the two enums maps None to eFeature.
        /// </summary>
        None,
        NumberChecked,
        NumberOutOfSpec
    }

    public enum VariableNumberCheck
    {
        /// <summary>
        /// default(VariableNumberCheck) is Okay, so a check result that was never assigned reads as
        /// Okay.
        /// </summary>
        Okay,
        Warning,
        Error
    }

    public enum eSetMidPointShape
    {
        eWeb,
        ePocket,
        eStep
    }

    public enum eWriteVarType
    {
        eFeature,
        eNumberChecked,
        eNumberOutOfSpec
    }

    public enum eGlobalReportFF
    {
        eDefault,
        ePart,
        eFeatureFrame,
        // Spellings the core uses for this enumeration.
        NONE,
        OVERRIDE,
    }


    public enum eMachineSettingsItems
    {
        /// <summary>
        /// Keys are numbered 0 to 19 by position, RefZeroOffsets 0 through Version 19, so adding a
        /// key anywhere but the end shifts every key after it.
        /// </summary>
        RefZeroOffsets,
        SubRefZeroOffsets,
        RefZeroOffsetABC,
        SubRefZeroOffsetABC,
        PivotLength,
        LoadProbeWithM423,
        HasSubSpindle,
        IsTwoTurrets,
        HasSameSpindleID,
        RotCenterValsSubSpindle,
        RotCenterVals,
        OffsetRotCenter,
        IsReadCenterOK,
        MachineName,
        IsAxisXRadius,
        HorizontalStrokeLimits,
        VerticalAxisLimits,
        DecimalPlaces,
        FiveAxisDefinition,
        Version,

        // Members the controller layer uses
        UseMacroVariables,
        IsSpindleOrientationNeeded,
        MachineType,
    };

    public enum ToolOffsetType
    {
        /// <summary>
        /// Offset is 0 and LengthA, the last member, is 18; the trailing comma after LengthA is
        /// allowed and adds no member.
        /// </summary>
        Offset,
        ToolSetX,
        ToolSetZ,
        WearRadius,
        GeoRadius,
        WearLength,
        GeoLength,
        GeoX,
        GeoY,
        GeoZ,
        GeoR,
        WearX,
        WearY,
        WearZ,
        WearR,
        Length,
        LengthB,
        Diameter,
        LengthA,

        // Members the controller layer uses
        All,
        LengthX,
        LengthY,
        LengthZ,
        PositionB,
        PositionC,
        ShankLength,
        ShankDiameter,
        FlutLength,
        // Spellings the core uses for this enumeration.
        EXT3_MEAS,
        EXT_ABRASION,
        EXT_MEASUREMENT,
    }
}


///---------------------------------------------------
/// Enum for PCD 
///---------------------------------------------------
namespace Utilities
{

    #region Enum Definitions for PCD
/// <summary>
/// Program object codes are written out with large gaps, so a cast from a stored integer still maps
/// to the same member after others are added, but a code not listed, such as 7 or 8, gives a value
/// for which Enum.IsDefined is false.
/// </summary>
public enum PCDObjectTypes
{
    /// <summary>
    /// NONE is 0, so default(PCDObjectTypes) is NONE rather than an unnamed value.
    /// </summary>
    NONE = 0,
    /// <summary>
    /// Alignment codes sit from 1 to 19, START_ALIGN through END_ALIGN, with 7, 8 and 18 left
    /// without a member.
    /// </summary>
    START_ALIGN = 1,
    LEVEL_ALIGN = 2,
    ROTATE_ALIGN = 3,
    TRANS_ALIGN = 4,
    TRANSOFF_ALIGN = 5,
    ROTATEOFF_ALIGN = 6,
    SAVE_ALIGN = 9,
    RECALL_ALIGN = 10,
    EQUATE_ALIGN = 11,
    ITER_ALIGN = 12,
    BF2D_ALIGN = 13,
    ROTATE_CIRCLE_ALIGN = 14,
    BF3D_ALIGN = 15,
    POINTCLOUD_ALIGN = 16,
    BFUSER_ALIGN = 17,
    END_ALIGN = 19,
    SET_WORKPLANE = 21,
    ATTACH_PROGRAM = 22,
    CURVE_FEATURE = 38,
    SURFACE_FEATURE = 39,
    MOVE_SPEED = 45,
    TOUCH_SPEED = 46,
    SCAN_SPEED = 47,
    VIEWSET = 50,
    RECALL_VIEWSET = 51,
    SET_ACTIVE_TIP = 60,
    GET_PROBE_DATA = 61,
    TEMP_COMP = 62,
    LOOP_START = 70,
    LOOP_END = 71,
    LABEL_CMD = 72,
    GOTO_COMMAND = 73,
    IF_GOTO_COMMAND = 74,
    START_SUBROUTINE = 75,
    CALL_SUBROUTINE = 76,
    END_SUBROUTINE = 77,
    ONERROR = 78,
    WHILE_COMMAND = 79,
    ENDWHILE_COMMAND = 80,
    DO_COMMAND = 81,
    END_IF_COMMAND = 82,
    END_ELSE_IF_COMMAND = 83,
    END_ELSE_COMMAND = 84,
    END_CASE_COMMAND = 85,
    END_SELECT_COMMAND = 86,
    END_DEFAULT_CASE_COMMAND = 87,
    UNTIL_COMMAND = 88,
    IF_BLOCK_COMMAND = 89,
    ELSE_IF_COMMAND = 90,
    ELSE_COMMAND = 91,
    CASE_COMMAND = 92,
    SELECT_COMMAND = 93,
    DEFAULT_CASE_COMMAND = 94,
    ARRAY_INDEX = 95,
    FILE_IO_OBJECT = 96,
    CLAMP = 99,
    PREHIT_DISTANCE = 100,
    RETRACT_DISTANCE = 101,
    CHECK_DISTANCE = 102,
    MAN_DCC_MODE = 103,
    BASIC_HIT = 104,
    VECTOR_HIT = 105,
    CORNER_HIT = 106,
    ANGLE_HIT = 107,
    SURFACE_HIT = 108,
    EDGE_HIT = 109,
    RMEAS_MODE = 110,
    OPTIONPROBE = 111,
    OPTIONMOTION = 112,
    POLARVECTORCOMP = 113,
    DISPLAYPRECISION = 114,
    LEAPFROG = 115,
    AUTOTRIGGERCOMMAND = 116,
    MANRETRACT = 117,
    VIDEOSETUP = 118,
    IGNOREMOTIONERRORS = 119,
    IOCHANNELCOMMAND = 120,
    BUNDLE_ALIGN = 123,
    CLEARANCE_PLANE = 130,
    PROBE_COMPENSATION = 140,
    CALIB_SPHERE = 141,
    CALIB_ASSEMBLY = 142,
    AUTOCALIB_PROBE_COMMAND = 143,
    AUTOCALIB_MASTERSLAVE_COMMAND = 144,
    MOVE_POINT = 150,
    MOVE_CLEARP = 151,
    MOVE_ROTAB = 153,
    MOVE_INCREMENT = 154,
    MOVE_CIRCULAR = 155,
    MOVE_PH9_OFFSET = 156,
    MOVE_SYNC = 157,
    START_MOVE_SWEEP = 158,
    END_MOVE_SWEEP = 159,
    MOVE_SWEEP_POINT = 160,
    MOVE_EXCLUSIVE = 161,
    MOVE_ALL = 162,
    FLY_MODE = 168,
    END_PROGRAM = 169,
    SET_COMMENT = 170,
    LOAD_MACHINE = 171,
    LOAD_FIXTURE = 172,
    LOAD_COLUMN = 173,
    EXTERNAL_COMMAND = 175,
    ANALYSIS_VIEW = 176,
    TABLE_FORMAT = 179,
    DIMENSION_FORMAT = 180,
    COLUMN132_DISPLAY = 181,
    DIMENSION_INFORMATION = 182,
    POINT_INFO = 183,
    FEATURE_CONTROL_FRAME = 184,
    XML_STATISTICS = 189,
    STATISTICS = 190,
    TRACEFIELD = 191,
    READ_POINT = 192,
    GAP_ONLY = 193,
    RETROLINEAR_ONLY = 194,
    ASSIGNMENT = 195,
    POSITIVE_REPORTING = 196,
    MEASURED_POINT = 201,
    MEASURED_CIRCLE = 202,
    MEASURED_SPHERE = 203,
    MEASURED_LINE = 204,
    MEASURED_CONE = 205,
    MEASURED_CYLINDER = 206,
    MEASURED_PLANE = 207,
    MEASURED_ROUND_SLOT = 208,
    MEASURED_SQUARE_SLOT = 209,
    MEASURED_SET = 210,
    DCCSCAN_OBJECT = 211,
    MANSCAN_OBJECT = 212,
    END_MEASURED_FEATURE = 213,
    BASIC_SCAN_OBJECT = 214,
    ANYORDER_EXECUTETOL = 215,
    TRIGGER_TOLERANCE = 231,
    TRIGGER_PLANE_COMMAND = 232,
    TRACKER_LEVEL_TO_GRAVITY = 233,
    GET_PROBECHANGER_DATA = 262,
    /// <summary>
    /// Construction codes lie between 505 and 598, mostly one shape per ten, e.g. points in the
    /// 510s, circles in the 520s and planes in the 570s.
    /// </summary>
    CONST_ROUND_SLOT = 505,
    CONST_BF_SLOT = 506,
    CONST_BFRE_SLOT = 507,
    CONST_PROJ_SLOT = 508,
    CONST_ORIG_POINT = 510,
    CONST_OFF_POINT = 511,
    CONST_PROJ_POINT = 512,
    CONST_MID_POINT = 513,
    CONST_DROP_POINT = 514,
    CONST_PIERCE_POINT = 515,
    CONST_INT_POINT = 516,
    CONST_CAST_POINT = 517,
    CONST_CORNER_POINT = 518,
    CONST_VECT_DIST_POINT = 519,
    CONST_BFRE_CIRCLE = 520,
    CONST_BF_CIRCLE = 521,
    CONST_PROJ_CIRCLE = 522,
    CONST_REV_CIRCLE = 523,
    CONST_CONE_CIRCLE = 524,
    CONST_CAST_CIRCLE = 525,
    CONST_INT_CIRCLE = 526,
    CONST_SCAN_SEG_ARC = 527,
    CONST_MIN_CIRCLE_SCAN = 528,
    CONST_TANLINES_CIRCLE = 529,
    CONST_BFRE_SPHERE = 530,
    CONST_BF_SPHERE = 531,
    CONST_PROJ_SPHERE = 532,
    CONST_REV_SPHERE = 533,
    CONST_CAST_SPHERE = 534,
    CONST_TANCIRCLES_CIRCLE = 536,
    CONST_SCAN_SEG_LINE = 539,
    CONST_BFRE_LINE = 540,
    CONST_BF_LINE = 541,
    CONST_PROJ_LINE = 542,
    CONST_REV_LINE = 543,
    CONST_MID_LINE = 544,
    CONST_CAST_LINE = 545,
    CONST_INT_LINE = 546,
    CONST_OFF_LINE = 547,
    CONST_ALN_LINE = 548,
    CONST_PRTO_LINE = 549,
    CONST_PLTO_LINE = 550,
    CONST_BFRE_CONE = 551,
    CONST_BF_CONE = 552,
    CONST_PROJ_CONE = 553,
    CONST_REV_CONE = 554,
    CONST_CAST_CONE = 555,
    CONST_BFRE_CYLINDER = 560,
    CONST_BF_CYLINDER = 561,
    CONST_PROJ_CYLINDER = 562,
    CONST_REV_CYLINDER = 563,
    CONST_CAST_CYLINDER = 564,
    CONST_BFRE_PLANE = 570,
    CONST_BF_PLANE = 571,
    CONST_REV_PLANE = 572,
    CONST_MID_PLANE = 573,
    CONST_CAST_PLANE = 574,
    CONST_OFF_PLANE = 575,
    CONST_ALN_PLANE = 576,
    CONST_PRTO_PLANE = 577,
    CONST_PLTO_PLANE = 578,
    CONST_HIPNT_PLANE = 579,
    CONST_BFRE_ELLIPSE = 580,
    CONST_BF_ELLIPSE = 581,
    CONST_PROJ_ELLIPSE = 582,
    CONST_REV_ELLIPSE = 583,
    CONST_CAST_ELLIPSE = 584,
    CONST_INT_ELLIPSE = 585,
    CONST_BF_SQSLOT = 590,
    CONST_BFRE_SQSLOT = 591,
    ADJUST_FILTER = 595,
    CONST_SET = 596,
    GENERIC_CONSTRUCTION = 597,
    FILTER_SET = 598,
    AUTO_VECTOR_FEATURE = 602,
    AUTO_SURFACE_FEATURE = 603,
    AUTO_EDGE_FEATURE = 604,
    AUTO_ANGLE_FEATURE = 605,
    AUTO_CORNER_FEATURE = 606,
    AUTO_HIGH_POINT_FEATURE = 607,
    /// <summary>
    /// Auto feature codes run from 602 to 627, with 608 to 611 and 620 unassigned.
    /// </summary>
    AUTO_CIRCLE = 612,
    AUTO_SPHERE = 613,
    AUTO_LINE = 614,
    AUTO_CONE = 615,
    AUTO_CYLINDER = 616,
    AUTO_PLANE = 617,
    AUTO_ROUND_SLOT = 618,
    AUTO_SQUARE_SLOT = 619,
    AUTO_ELLIPSE = 621,
    AUTO_NOTCH = 622,
    AUTO_PROFILE_2D = 623,
    AUTO_SLOT = 624,
    AUTO_FLUSH_GAP = 625,
    AUTO_BLOB = 626,
    AUTO_POLYGON = 627,
    /// <summary>
    /// Contact feature codes run without gaps from 640 to 657.
    /// </summary>
    CONTACT_VECTOR_POINT_FEATURE = 640,
    CONTACT_SURFACE_POINT_FEATURE = 641,
    CONTACT_EDGE_POINT_FEATURE = 642,
    CONTACT_ANGLE_POINT_FEATURE = 643,
    CONTACT_CORNER_POINT_FEATURE = 644,
    CONTACT_HIGH_POINT_FEATURE = 645,
    CONTACT_LINE_FEATURE = 646,
    CONTACT_PLANE_FEATURE = 647,
    CONTACT_CIRCLE_FEATURE = 648,
    CONTACT_ELLIPSE_FEATURE = 649,
    CONTACT_SLOT_ROUND_FEATURE = 650,
    CONTACT_SLOT_SQUARE_FEATURE = 651,
    CONTACT_SLOT_NOTCH_FEATURE = 652,
    CONTACT_SLOT_FEATURE = 653,
    CONTACT_POLYGON_FEATURE = 654,
    CONTACT_CONE_FEATURE = 655,
    CONTACT_CYLINDER_FEATURE = 656,
    CONTACT_SPHERE_FEATURE = 657,
    PRINT_REPORT = 751,
    EW_GROUP_START = 752,
    EW_GROUP_END = 753,
    SPC_QUERY = 780,
    /// <summary>
    /// CNC action codes are 800 to 808; 802 has no member.
    /// </summary>
    CNC_UPDATE_WORKOFSET = 800,
    CNC_USE_WORKOFSET = 801,
    CNC_SET_PROTECTION_COMMAND = 803,
    CNC_UPDATE_TOOLOFSET = 804,
    CNC_WRITE_VARIABLE = 805,
    CNC_READ_VARIABLE = 806,
    CNC_PASS_THRU_COMMAND = 807,
    CNC_SELECT_TABLE_COMMAND = 808,
    IGNOREROTAB_COMMAND      = 900,
    CALIBRATEROTAB_COMMAND   = 901,
    /// <summary>
    /// Location dimension codes run from 1000 to 1020, form and relation codes from 1100 to 1118,
    /// and the TRUE codes from 1200 to 1219.
    /// </summary>
    DIMENSION_START_LOCATION = 1000,
    DIMENSION_END_LOCATION = 1001,
    DIMENSION_X_LOCATION = 1002,
    DIMENSION_Y_LOCATION = 1003,
    DIMENSION_Z_LOCATION = 1004,
    DIMENSION_D_LOCATION = 1005,
    DIMENSION_R_LOCATION = 1006,
    DIMENSION_A_LOCATION = 1007,
    DIMENSION_T_LOCATION = 1008,
    DIMENSION_PR_LOCATION = 1009,
    DIMENSION_PA_LOCATION = 1010,
    DIMENSION_V_LOCATION = 1011,
    DIMENSION_L_LOCATION = 1012,
    DIMENSION_PD_LOCATION = 1013,
    DIMENSION_RT_LOCATION = 1014,
    DIMENSION_S_LOCATION = 1015,
    DIMENSION_RS_LOCATION = 1016,
    DIMENSION_H_LOCATION = 1017,
    DIMENSION_FLATNESS_LOCATION = 1018,
    DIMENSION_ROUNDNESS_LOCATION = 1019,
    DIMENSION_STRAIGHTNESS_LOCATION = 1020,
    DIMENSION_STRAIGHTNESS = 1100,
    DIMENSION_ROUNDNESS = 1101,
    /// <summary>
    /// DIMENSION_CIRCULARITY has the same value as DIMENSION_ROUNDNESS, 1101, so the two compare
    /// equal, a switch cannot list both as case labels, and ToString on 1101 returns one of the two
    /// names with no stated choice.
    /// </summary>
    DIMENSION_CIRCULARITY = 1101,
    DIMENSION_FLATNESS = 1102,
    DIMENSION_PERPENDICULARITY = 1103,
    DIMENSION_PARALLELISM = 1104,
    DIMENSION_PROFILE = 1105,
    /// <summary>
    /// DIMENSION_PROFILE_SURFACE shares 1105 with DIMENSION_PROFILE, with the same effects as the
    /// pair at 1101.
    /// </summary>
    DIMENSION_PROFILE_SURFACE = 1105,
    DIMENSION_3D_DISTANCE = 1106,
    DIMENSION_2D_DISTANCE = 1107,
    DIMENSION_3D_ANGLE = 1108,
    DIMENSION_2D_ANGLE = 1109,
    DIMENSION_RUNOUT = 1110,
    /// <summary>
    /// DIMENSION_TOTAL_RUNOUT shares 1110 with DIMENSION_RUNOUT, so parsing either name gives the
    /// same value.
    /// </summary>
    DIMENSION_TOTAL_RUNOUT = 1110,
    DIMENSION_CONCENTRICITY = 1111,
    DIMENSION_ANGULARITY = 1112,
    DIMENSION_KEYIN = 1113,
    DIMENSION_COAXIALITY = 1114,
    DIMENSION_SYMMETRY = 1115,
    DIMENSION_CYLINDRICITY = 1116,
    DIMENSION_CIRCULAR_RUNOUT = 1117,
    DIMENSION_PROFILE_LINE = 1118,
    DIMENSION_TRUE_START_POSITION = 1200,
    DIMENSION_TRUE_END_POSITION = 1201,
    DIMENSION_TRUE_X_LOCATION = 1202,
    DIMENSION_TRUE_Y_LOCATION = 1203,
    DIMENSION_TRUE_Z_LOCATION = 1204,
    DIMENSION_TRUE_DD_LOCATION = 1205,
    DIMENSION_TRUE_DF_LOCATION = 1206,
    DIMENSION_TRUE_PR_LOCATION = 1207,
    DIMENSION_TRUE_PA_LOCATION = 1208,
    DIMENSION_TRUE_DIAM_LOCATION = 1209,
    DIMENSION_TRUE_LD_LOCATION = 1210,
    DIMENSION_TRUE_WD_LOCATION = 1211,
    DIMENSION_TRUE_LF_LOCATION = 1212,
    DIMENSION_TRUE_WF_LOCATION = 1213,
    DIMENSION_TRUE_D1_LOCATION = 1214,
    DIMENSION_TRUE_D2_LOCATION = 1215,
    DIMENSION_TRUE_D3_LOCATION = 1216,
    DIMENSION_TRUE_FLATNESS_LOCATION = 1217,
    DIMENSION_TRUE_ROUNDNESS_LOCATION = 1218,
    DIMENSION_TRUE_STRAIGHTNESS_LOCATION = 1219,
    DATDEF_COMMAND = 1299,
    SIMULTANEOUS_EVALUATION = 1300,
    INBETWEEN_TOL = 1301,
    POINTCLOUD = 2001,
    POINTCLOUD_OPER = 2002,
    /// <summary>
    /// Script and report codes start at 12346 and run to 12355, with 12354 unassigned.
    /// </summary>
    BASIC_SCRIPT = 12346,
    END_SCRIPT = 12347,
    HYPER_LEGACY = 12348,
    END_HYPER_REPORT = 12349,
    HYPER_FORM = 12350,
    END_HYPER_FORM = 12351,
    HYPER_CUSTOM = 12352,
    HYPER_TEMPLATE = 12353,
    HYPER_REPORT = 12355,
    // Spellings the core uses for this enumeration.
    ANGLE_COMMAND = 12356,
    AXIS_X_LOCATION = 12357,
    AXIS_Y_LOCATION = 12358,
    AXIS_Z_LOCATION = 12359,
    AngleAxis = 12360,
    CIRCLE = 12361,
    CrossSection = 12362,
    DIAMETER = 12363,
    DiameterAxis = 12364,
    DimensionLocationX = 12365,
    DimensionLocationY = 12366,
    DimensionLocationZ = 12367,
    E_OBJ_CORNER = 12368,
    E_OBJ_CORNER_ANGLE = 12369,
    E_OBJ_ERROR_CORNER_X = 12370,
    E_OBJ_ERROR_CORNER_Y = 12371,
    E_OBJ_ERROR_CORNER_Z = 12372,
    FeaturePlane = 12373,
    FormAxis = 12374,
    LINE_COMMAND = 12375,
    LocationD = 12376,
    LocationFORM = 12377,
    LocationRunoutCenterline = 12378,
    LocationX = 12379,
    LocationY = 12380,
    LocationZ = 12381,
    PCDCMD_CHAR_X_LOC = 12386,
    PCDCMD_CHAR_Y_LOC = 12387,
    PCDCMD_CHAR_Z_LOC = 12388,
    PCDCMD_PT_INTERSECTION = 12389,
    PCDCMD_PT_MIDPOINT = 12390,
    PCDCMD_PT_PERPENDICULAR = 12391,
    PCDCMD_PT_TRUE_POSITION = 12392,
    PCDOT_FEATURE_LINE = 12393,
    Parallelism = 12394,
    PocketCmd = 12395,
    SPHERICITY = 12396,
    ShaftCircleType = 12397,
    ToleranceLocationAngle = 12398,
    ToleranceLocationMachineX = 12399,
    ToleranceLocationMachineY = 12400,
    ToleranceLocationMachineZ = 12401,
    ToleranceLocationPocketWidth = 12402,
    WIDTH_COMMAND = 12403,
    XLocAxis = 12404,
    X_COMMAND = 12405,
    Xrst = 12406,
    YLocAxis = 12407,
    Y_COMMAND = 12408,
    ZLocAxis = 12409,
    Z_COMMAND = 12410,
    eCYLINDER = 12411,
    eCYLINDER_FORM = 12412,
    eD = 12413,
    eX = 12414,
    eY = 12415,
    eZ = 12416,
    CMM_ANGLE = 12417,
    CMM_DISTANCE = 12418,
    FeatureAngle = 12419,
    FeatureCone = 12420,
    FormCone = 12421,
    Hole = 12422,
    OT_CYLINDER = 12423,
    OT_LOCATION_CYLINDERICITY = 12424,
    OT_LOCATION_D = 12425,
    OT_LOCATION_X = 12426,
    OT_LOCATION_Y = 12427,
    OT_LOCATION_Z = 12428,
    PCDOT_FEATUREFORMDISTANCEROUNDNESS_S = 12429,
    PCDOT_FEATUREORIENTATION_A = 12430,
    PCDOT_FEATURE_X = 12431,
    PCDOT_FEATURE_Y = 12432,
    PCDOT_FEATURE_Z = 12433,
    POINT_TYPE = 12434,
    X_LOCATION_TYPE = 12435,
    Y_LOCATION_TYPE = 12436,
    Z_LOCATION_TYPE = 12437,
    ePERPENDICULARITY = 12438,
    };
#endregion // Enum Definitions for PCD

}
