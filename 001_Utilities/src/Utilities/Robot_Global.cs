/*
 * Declares the shared enumerations and small value types used across the probing application:
 * machine memory and axis kinds, connection and output modes, measurement units and dimension
 * axes, the numbered measurement command kinds, feature and expression kinds, status, error and
 * failure codes, report line data and a direction vector. Nothing here executes; each member's
 * meaning rests on its underlying number, set explicitly for some enums and implied by declaration
 * order for others, so reordering an implicitly numbered enum changes the number behind every
 * member after the moved one.
 */
using System;

namespace Utilities
{
    #region MemoryType

    /// <summary>
    /// Machine中可以讀取的記憶體
    /// </summary>
    public enum MemoryType
    {
        /// <summary>
        /// A
        /// </summary>		
        A = 1,
        /// <summary>
        /// B
        /// </summary>
        B = 2,
        /// <summary>
        /// C
        /// </summary>			
        C = 3,
        /// <summary>
        /// D
        /// </summary>		
        D = 4,
        /// <summary>
        /// E
        /// </summary>
        E = 5,

        // Members the controller layer uses
        None = 0,
        File = 6,
        FromControl = 7,
        // Spellings the core uses for this enumeration.
        Array = 8,
        Part = 9,
        CD = 10,
        CD_PLUS = 11,
    }

    #endregion

    #region AxisType

    /// <summary>
    /// 設備的Axis旋轉的類型
    /// </summary>		
    public enum AxisType
    {
        /// <summary>
        /// Starts at -1, so linear and rotary_table follow as 0 and 1; wrist is pinned to 3, so no
        /// member has the value 2, and default(AxisType) is linear rather than none.
        /// </summary>
        none = -1,
        /// <summary>
        /// x y z軸
        /// </summary>		
        linear,
        /// <summary>
        /// Z轉為旋轉座標(Rotary Table)軸
        /// </summary>		
        rotary_table,
        wrist = 3,

        // Members the controller layer uses
        Any = 4,
        // Spellings the core uses for this enumeration.
        LinearNoWork = 5,
        NoOp = 6,
        ROTARY = 7,
        YawRoll = rotary_table,
    };

    #endregion

    #region OkumaRemoteDebugMode

    /// <summary>
    /// 遠端偵錯模式
    /// </summary>
    public enum OkumaConnectMode
    {
        /// <summary>
        /// Numbered 0 to 2 in declaration order, so the default value of this enum is Local.
        /// </summary>
        Local,
        Remote,
        Simulator,
    }

    #endregion

    #region OutputFormat

    /// <summary>
    /// 輸出報表的格式
    /// </summary>
    public enum OutputFormat
    {
        /// <summary>
        /// XML is 0 and CSV 1, so a zero-initialized field of this type selects XML.
        /// </summary>
        XML,
        CSV,
    }

    #endregion

    #region HelixDirection

    /// <summary>
    /// The moving helix wrist flag
    /// </summary>
    public enum HelixDirectionMethod
    {
        /// <summary>
        /// LeftDirection is 0 and RightDirection 1, so an unset field reads as LeftDirection.
        /// </summary>
        LeftDirection,
        RightDirection,
    }

    #endregion

    #region Measurement Units

    /// <summary>
    /// The measurement units
    /// </summary>
    public enum MeasurementUnits
    {
        /// <summary>
        /// Millimeters
        /// </summary>
        mm = 0,
        /// <summary>
        /// Inches
        /// </summary>
        Inch = 1
    }
    #endregion

    #region Creation Method

    /// <summary>
    /// The Creation Method
    /// </summary>
    public enum CreationMethods
    {
        /// <summary>
        /// Learn feature type,ex. for Ball type feature 
        /// </summary>
        eLearn = 0,

        /// <summary>
        /// Nominal values
        /// </summary>
        eNominalValues = 1,

        /// <summary>
        /// User Defined (I & J & K)
        /// </summary>
        eUserDefined = 2
    }
    #endregion

    #region Dimension Axes

    /// <summary>
    /// The Dimension Axes (Series 9 - Arc command for now)
    /// </summary>
    public enum DimensionAxes
    {
        /// <summary>
        /// X, Y and Z keep 0, 1 and 2 here as in DirectionType, ExpressionType and MachineAxesEnum,
        /// so those three cast between the enums by number; from Diam onward names and numbers no
        /// longer line up with ExpressionType, for example Form is 9 here but FORM is 12 there.
        /// </summary>
        X = 0,
        Y = 1,
        Z = 2,
        Diam = 3,
        Radius = 4,
        Level = 5,
        Vector = 6,
        TruePos = 7,
        Angle = 8,
        Form = 9,
        // Spellings the core uses for this enumeration.
        YZ = 10,
    }
    #endregion

    #region CircleType

    /// <summary>
    /// Inside (ID) or outside (OD) diameter of a feature.
    /// </summary>
    public enum DiameterType
    {
        /// <summary>
        /// ID is 0, so a default-initialized DiameterType is ID.
        /// </summary>
        ID,
        OD
    }

    #endregion

    #region MoveType

    /// <summary>
    /// Learning Type, moving to point or move clearance plane to dest.
    /// </summary>
    public enum MoveType
    {
        /// <summary>
        /// None is declared last and so is 2; default(MoveType) is Move_Point, not None.
        /// </summary>
        Move_Point,
        Clearance_Plane,
        None
    }

    #endregion

    #region Load Probe Signal
    //For ccReadPCDCommandFromHLang
    public enum LoadProbeSignal
    {
        /// <summary>
        /// Both values are pinned, so reordering the members leaves them unchanged.
        /// </summary>
        skipLoadProbeSignal = 9999,
        skipLoadOnlyEnableProbeSignal = 9998
    };
    #endregion

    #region LearnPointType

    public enum LearnPointType
    {
        /// <summary>
        /// Values are explicit, with None at 2 rather than 0, so default(LearnPointType) is Probe.
        /// </summary>
        Probe = 0,
        Read = 1,
        None = 2,
        // Spellings the core uses for this enumeration.
        // The point a command asks the operator to measure in manual-points mode is Probe, the
        // point it asks to position and read is Read, under whatever name the command uses.
        ANY_POINT = 3,
        AxisPosition = 5,
        DIRECTIONAL = Probe,
        FLOAT_POINT = Read,
        LEARN_POINT_NOT_TRIGGER = 8,
        LPT_Array = Probe,
        LPT_PLANE = 10,
        LPT_Point = Probe,
        LT_ROTARY = 12,
        Locational = 13,
        ManualMeasure = Probe,
        Move = 17,
        MovePointAndMeasure = Probe,
        MovePointDontMeasure = Read,
        POINT = Read,
        PartialFeature = 21,
        SYNTHESIZED = Read,
        ShaftPoint = 23,
        Single = 24,
        TIP_CENTER = Probe,
        initialPt = 26,
        uncompensated = 27,
        NominalLearn = 28,
        Recorded = Read,
        StartMeasure = Probe,
        VIRTUAL_GUIDE = Read,
    }

    #endregion

    #region Counter Display

    /// <summary>
    /// Counter controls what is shown in the 
    // read-out box.
    /// </summary>
    public enum CounterDisplayMode
    {
        /// <summary>
        /// Members count from 0, so MatchMachine, declared last, is 3.
        /// </summary>
        AlwaysToolLength,   //!< Always include the tool length in the read-out box
        NoToolLength,       //!< Report the actual distance traveled regardless of tool length
        ProbeTipCenter,		//!< reports the distance traveled from replication origin to probe center, 
        //!< depending on current replication direction and angle of approach.
        MatchMachine,       // When "Match Machine" is selected the Counter will display points in the 
        // Spellings the core uses for this enumeration.
        CDM_CENTER,
        CDM_PIVOT,
        WorkOffset, 
    };

    #endregion

    #region EditToggleMode

    /// <summary>
    /// Explicit 0 and 1; a zero-initialized value means SingleSelect.
    /// </summary>
    public enum EditToggleMode
    {
        SingleSelect = 0,
        MultipleSelect = 1
    }

    #endregion

    #region OffsetType

    /// <summary>
    /// machine is 0 and workOffset 1, so an unset OffsetType reads as machine.
    /// </summary>
    public enum OffsetType
    {
        machine = 0,
        workOffset = 1
    }

    #endregion

    #region LicensePack

    /// <summary>
    /// The non-zero packs are distinct bits 1, 2 and 4, so BasicPack | CategoryModule is 5 and each
    /// pack can be tested with &amp;; the enum has no Flags attribute, so ToString on 5 yields the
    /// digits rather than the two names.
    /// </summary>
    public enum LicensePack
    {
        None = 0,
        BasicPack = 1,
        AdvancedPack = 2,
        CategoryModule = 4,
        // Spellings the core uses for this enumeration.
        LEARN = 8,
        EnterprisePack = 16
    }

    /// <summary>
    /// Numbered 0 to 4 in declaration order, NONE first, so the default value is NONE.
    /// </summary>
    public enum CalType
    {
        NONE,
        SPHERE,
        RING,
        WristHead,
        RotaryTable,
        // Spellings the core uses for this enumeration. A tip calibrated on the sphere is
        // stamped STYLUSTIPRECAL, looked up as ProbeRadCal and filed as SPHERE: one value.
        ArtifactCal = 5,
        Probe = 6,
        ProbeRadCal = SPHERE,
        RecalCtd = 8,
        SINGLE = 9,
        STYLUSTIPRECAL = SPHERE,
        Tool = 11,
        WristAngle = 12,
    }

    /// <summary>
    /// Each value is the axis count minus three, so e5Axes is 2 and e6Axes is 3.
    /// </summary>
    public enum MachineAxesType
    {
        e3Axes,
        e4Axes,
        e5Axes,
        e6Axes
    }

    /// <summary>
    /// None is 0, G68 is 1 and G68_2 is 2.
    /// </summary>
    public enum CoordinateRotType
    {
        None,
        G68,
        G68_2
    }

    /// <summary>
    /// None is 0, Line_Type 1 and Point_Type 2, so the default is None.
    /// </summary>
    public enum FeatureBasicType
    {
        None,

        Line_Type,

        Point_Type,
        // Spellings the core uses for this enumeration.
        SURFACE,
    }

    /// <summary>
    /// Pinned to 0, 1 and 2, matching the X, Y and Z numbers of MachineAxesEnum, so a DirectionType
    /// can index the first three slots of an array laid out in that order.
    /// </summary>
    public enum DirectionType
    {
        X = 0,
        Y = 1,
        Z = 2,
        // Spellings the core uses for this enumeration.
        Linear = X,
        Rotary = Y,
        Unique = Z,
    }

    /// <summary>
    /// Six kinds numbered 0 to 5 in declaration order, SizePos first, so an unset field reads as
    /// SizePos.
    /// </summary>
    public enum ConvertType
    {
        SizePos,
        HighRes,
        Angle,
        Angle4,
        Vector,
        NoUnits,
        // Spellings the core uses for this enumeration.
        DRO_DISPLAY = NoUnits,
        TO_MACHINE,
    }

    /// <summary>
    /// NONE is -1, leaving every named axis at zero or above: X, Y, Z are 0 to 2, U, V, W 3 to 5,
    /// and A, B, C 6 to 8, so a named axis fits a nine-slot array while NONE falls outside it.
    /// </summary>
    public enum MachineAxesEnum
    {
        NONE = -1,
        X = 0,
        Y = 1,
        Z = 2,
        U = 3,
        V = 4,
        W = 5,
        A = 6,
        B = 7,
        C = 8,

        // Members the controller layer uses
        max_axis = 9,
        // Spellings the core uses for this enumeration.
        AXIS_K = 10,
        RAXIS = A,
        Table1 = 15,
    }

    #endregion

    #region EventArgsType
    /// <summary>
    /// eventExecutingProgramToEnd is 0 and eventExecutingCommand 1.
    /// </summary>
    public enum EventArgsType
    {
        eventExecutingProgramToEnd,
        eventExecutingCommand
    }
    #endregion

    #region Markup Flegs
    /// <summary>
    /// Kind of Auto save programs.
    /// </summary>
    public enum AutoSaveType
    {
        /// <summary>
        /// Don't do auto save of  programs.
        /// </summary>
        Off,

        /// <summary>
        /// Always save with same name(Overwrite exists program).
        /// </summary>
        Overwrite,
        /// <summary>
        /// Auto save program with TimeStamp to avoid overwrite exists programs.
        /// </summary>
        TimeStamp,
        // Spellings the core uses for this enumeration.
        Ask,
        AutoSave,
        File,
    }
    #endregion
    #region Command End Reasons
    /// <summary>
    /// Kind of CommandStatus.
    /// </summary>
    public enum CommandStatus
    {
        /// <summary>
        /// No command sent to server yet.
        /// </summary>
        Empty,

        /// <summary>
        /// We are learning an command.
        /// </summary>
        Learning,

        /// <summary>
        /// This event if we should measuring it now.
        /// </summary>
        Pending,

        /// <summary>
        /// The command was accepted.
        /// </summary>
        Done,

        /// <summary>
        /// The command failed
        /// </summary>
        Failure,

        /// <summary>
        /// Measuring
        /// </summary>
        Measuring,
        /// <summary>
        /// This event isn't for measuring
        /// </summary>
        Ignore,
        // Spellings the core uses for this enumeration.
        CANCELLED,
        CHECKING_FOR_EXECUTE_MODE,
        COMMAND_INCOMPLETE,
        CST_READY_TO_ACCEPT,
        CS_Measured,
        CS_PreExecution,
        CS_Preview,
        DisabledbyGUIDE,
        EXECUTING_NOTDONE,
        ErrorDetecting,
        Execute,
        ExecuteContinueMeasure,
        ExecuteOneSegment,
        FINDING,
        Find,
        Inhibited,
        LEARNING_COMPLETE,
        LEARN_SUCCEEDED,
        LearnMeasureInProgress,
        LearnMeasured,
        Learned,
        NEED_LEARN,
        NOT_EXECUTED,
        NOT_INSPECTED,
        NOT_MEASURED,
        NOT_QUEUED,
        PARTIAL,
        PENDING_COND,
        PoliteLearn,
        REQUESTMEASURE,
        RESPONSE_PENDING,
        Repairable,
        SelectSomethingToMeasure,
        SimulationFailed,
        Stopped,
        Suspended,
        TrainingNeeded,
        ack,
        eHIT_NEEDED,
        nak,
        userInputRequired,
        LEARNLEARN,
        LEARNMEASURE,
        WaitingDone,
    }
    #endregion

    #region CommandType Type

    /// <summary>
    /// This enumeration is a list of the 5-Axis command types
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Bore Hole Circle.
        /// </summary>
        PCD_Circle_Bore = 0,

        /// <summary>
        /// Boss Circle
        /// </summary>
        PCD_Circle_Boss = 1,

        /// <summary>
        /// Plane
        /// </summary>
        PCD_Plane = 2,

        /// <summary>
        /// Point.
        /// </summary>
        PCD_Point = 3,

        /// <summary>
        /// Line.
        /// </summary>
        PCD_Line = 4,

        /// <summary>
        /// Cylinder bore.
        /// </summary>
        PCD_Cylinder_Bore = 5,

        /// <summary>
        /// Cylinder boss.
        /// </summary>
        PCD_Cylinder_Boss = 6,

        /// <summary>
        /// Cone bore.
        /// </summary>
        PCD_Cone_Inside = 7,

        /// <summary>
        /// Cone boss.
        /// </summary>
        PCD_Cone_Outside = 8,

        /// <summary>
        /// Web.
        /// </summary>
        PCD_Web = 9,

        /// <summary>
        /// Pocket.
        /// </summary>
        PCD_Pocket = 10,

        /// <summary>
        /// IDCorner.
        /// </summary>
        PCD_Corner_Inside = 11,

        /// <summary>
        /// ODCorner.
        /// </summary>
        PCD_Corner_Outside = 12,

        /// <summary>
        /// Boss sphere.
        /// </summary>
        PCD_Sphere_Outside = 13,

        /// <summary>
        /// Skewed point
        /// </summary>
        PCD_Skewed_Point = 14,

        /// <summary>
        /// Surface point
        /// </summary>
        PCD_Surface_Point = 15,

        /// <summary>
        /// Keyway
        /// </summary>
        PCD_Keyway = 16,

        /// <summary>
        /// Key
        /// </summary>
        PCD_Key = 17,

        /// <summary>
        /// Flat
        /// </summary>
        PCD_Flat = 18,

        /// <summary>
        /// 3D Curve
        /// </summary>
        PCD_Curve3D = 19,

        /// <summary>
        /// Circle Shaft
        /// </summary>
        PCD_Circle_Shaft = 21,

        /// <summary>
        /// Sphere Calibration
        /// </summary>
        PCD_Sphere_Calibration = 114,

        /// <summary>
        /// Ring calibration
        /// </summary>
        PCD_Ring_Calibration = 115,

        /// <summary>
        /// From here the command numbers are pinned and sparse: 119 is skipped between
        /// PCD_Select_Work_Offset and PCD_Update_Tool_Length, so Enum.IsDefined returns false for
        /// 119.
        /// </summary>
        PCD_Move_Point = 116,
        PCD_Clearance_Plane = 117,
        PCD_Select_Work_Offset = 118,
        PCD_Update_Tool_Length = 120,
        PCD_Cylinder_Clearance_Plane = 121,
        PCD_Select_Spindle = 122,
        PCD_Setup = 123,
        PCD_SetOneAxis_Work_Offset = 124,
        PCD_SetTwoAxes_Bore_Work_Offset = 125,
        PCD_SetTwoAxes_Boss_Work_Offset = 126,
        PCD_SetTwoAxes_IDCorner_Work_Offset = 127,
        PCD_SetTwoAxes_ODCorner_Work_Offset = 128,
        PCD_Select_Probe = 129,
        PCD_ToolSet_Calibration = 130,
        PCD_ToolSet_Length = 131,
        PCD_ToolSet_LengthAndDiameter = 132,

        /// <summary>
        /// Sphere Calibration - Find center
        /// </summary>
        PCD_Sphere_Calibration_FindCenter = 133,

        /// <summary>
        /// Ring Calibration - Find center
        /// </summary>
        PCD_Ring_Calibration_FindCenter = 134,

        /// <summary>
        /// Construct a Point feature
        /// </summary>
        PCD_Construct_Point = 233,

        /// <summary>
        /// Construct a Line feature
        /// </summary>
        PCD_Construct_Line = 234,

        /// <summary>
        /// Construct a Circle feature
        /// </summary>
        PCD_Construct_Circle = 235,

        /// <summary>
        /// Dimension Angle
        /// </summary>
        PCD_Dimension_Angle = 236,

        /// <summary>
        /// Dimension Distance
        /// </summary>
        PCD_Dimension_Distance = 237,

        /// <summary>
        /// "Update Work Offset with Features"
        /// </summary>
        PCD_Update_Work_Offset_With_Features = 238,

        /// <summary>
        /// Execute "G68" program command with indicated constructed feature
        /// </summary>
        PCD_G68_Rotate_Coordinate = 239,

        /// <summary>
        /// Execute "G368" command with indicated constructed line feature
        /// </summary>
        PCD_Table_Rotation = 240,

        /// <summary>
        /// Set the probe length(S20130in Series 30).
        /// </summary>
        PCD_Set_Probe_Length = 241,

        /// <summary>
        /// Rotary table calibration like the 5-axis Command "5AxisCalibration".
        /// </summary>
        PCD_RotTable_Calibration = 242,

        /// <summary>
        /// Construct a Cylinder feature
        /// </summary>
        PCD_Construct_Cylinder = 243,

        /// <summary>
        /// The six teach-in commands take the contiguous block 244 to 249; the next member,
        /// PCD_ROTATE_HEAD, jumps to 252.
        /// </summary>
        PCD_TeachIn_SphereTool = 244,
        PCD_TeachIn_Point = 245,
        PCD_TeachIn_Boss = 246,
        PCD_TeachIn_Bore = 247,
        PCD_TeachIn_IDCorner = 248,
        PCD_TeachIn_ODCorner = 249,

        /// <summary>
        /// Execute "DWIV2" program command with indicated shaft feature
        /// </summary>
        PCD_ROTATE_HEAD = 252,
        /// <summary>
        /// Resumes at 254 after PCD_ROTATE_HEAD, so 250, 251 and 253 name no command.
        /// </summary>
        PCD_Dimension_Parallelism = 254,
        PCD_Dimension_Perpendicularity = 255,
        PCD_Location_Concentricity = 256,
        /// <summary>
        /// Opens a contiguous block from 351 to 358; the numbering then skips 359 and continues at
        /// 360 and 361.
        /// </summary>
        PCD_Circle = 351,
        PCD_Cylinder = 352,
        PCD_Cone = 353,
        PCD_Corner = 354,
        PCD_Category_Line = 355,
        PCD_Category_Point = 356,
        PCD_Constructed_Feature = 357,
        PCD_Measured_Feature = 358,
        PCD_Write_Variable = 360,

        /// <summary>
        /// Setup tool length by one axis regardless of machine type
        /// </summary>
        PCD_Set_Tool_Length = 361,

        /// <summary>
        /// Continues the set-up commands from 362 to 368 without gaps, including the three
        /// rotary-axis members below.
        /// </summary>
        PCD_Set_Three_Axes_Sphere_WKO = 362,
        PCD_Set_Angle_Axes_WKO = 363,
        PCD_Set_Rotation_Angle_From_Plane = 364,
        PCD_Set_One_Axis_To_Mid_Point = 365,
        /// <summary>
        ///Setup for five axis machine having Keyway rotation 
        /// </summary>
        PCD_Set_Rotary_Axis_With_KeyWay = 366,
        /// <summary>
        ///Setup for five axis machine having keyrotation 
        /// </summary>
        PCD_Set_Rotary_Axis_With_Key = 367,
        /// <summary>
        /// Setup for five axis machine having flat rotation
        /// </summary>
        PCD_Set_Rotary_Axis_With_Flat = 368,

        /// <summary>
        /// Another block starts at 400; after 401 the next pinned value is 502, and the list ends
        /// with PCD_NONE at 998, the largest number in the enum.
        /// </summary>
        PCD_WRIST_CALIBRATION = 400,
        PCD_MILLTURN_FIND_SPHERE_CENTER = 401,

        /// <summary>
        /// Command for  Non Rotary Axes
        /// </summary>
        PCD_MOVE_ROTARY_AXES = 502,

        ///<summary>
        /// Category for clearance level
        ///</summary>
        PCD_Category_Clearance = 503,

        /// <summary>
        /// This  Command is used when
        /// ccReadPCDCommandFromHLang Failed to find a suitable command
        /// </summary>
        PCD_NONE = 998,
        // Spellings the core uses for this enumeration.
        // Category spellings the report loader and the tool update read, each the category
        // member its commands set: corners (angle and start angle), circles (diameter),
        // lines (form and angle).
        ANGULAR = PCD_Corner,
        ARC = 1000,
        BORINGDIAMETER = 1003,
        CHAIN_TYPE = 1005,
        CMD_TYPE_MEASUREMENT = 1006,
        CNC_MEASURE_POINT_MOVE = 1009,
        COMMENT = 1010,
        CONE = 1011,
        CONSTRUCT_PLANE = 1012,
        CT_Cone = 1013,
        CT_ROTARYFLANK = 1014,
        CT_SPHERICITY = 1015,
        CT_WIDTH = 1016,
        Caxis = 1018,
        Conic = 1020,
        Cornersphere = 1024,
        DIMENSION = PCD_Circle,
        DISTANCE_BETWEEN = 1026,
        Daxis = 1027,
        ECOMMANDTYPE_CORNER_MESSIREG = 1030,
        ELEMENT = PCD_Category_Line,
        FLATNESS = 1033,
        FaceX = 1034,
        FaceY = 1035,
        GEOARC = 1036,
        GEOCHAMFER = 1037,
        GEOCIRCLE = 1038,
        GEOCONCENTRICITY = 1039,
        GEOCONE = 1040,
        GEOCUBE = 1041,
        GEOCYLINDER = 1042,
        GEOCYLINDER3D = 1043,
        GEODIST = 1044,
        GEOELLIPSE = 1045,
        GEOGROOVE = 1046,
        GEOHOLE = 1047,
        GEOHYPERBOLA = 1048,
        GEOINCLANGLE = 1049,
        GEOLINE = 1050,
        GEOPARABOLA = 1051,
        GEOPARALLELISM = 1052,
        GEOPERPENDICULARITY = 1053,
        GEOPLANE = 1054,
        GEOPLANE3D = 1055,
        GEOPOINT = 1056,
        GEORECTANGLE = 1057,
        GEOSECTOR = 1058,
        GEOSLOT = 1059,
        GEOSPHERE = 1060,
        GEOSPHERE3D = 1061,
        GEOTAPER = 1062,
        GROOVE = 1063,
        Join_Circle = 1064,
        LENGTH = 1065,
        MMMachine = 1067,
        NEWBALL = 1098,
        NEWCIRCLE = 1099,
        NEWPLANE = 1100,
        NEWSPHERE = 1101,
        NEWSURFACE = 1102,
        POSITION = 1103,
        PROJECT_POINT = 1104,
        Pattern = 1105,
        PclDatumRpt = 1106,
        PlaneFinder = 1107,
        PointLoop = 1109,
        RotaryTableMeasure = 1111,
        SLOT = 1114,
        SPHERE = 1115,
        STARTPLUSINCLUDENORMALANGLE = 1116,
        STUD = 1117,
        SelectUnits = 1118,
        ShaftCircle_Created = 1119,
        Spherical = 1121,
        SplitDimension = 1122,
        TORUS = 1123,
        TRAJOP3D = 1124,
        TRAJOP5D = 1125,
        TURNINGDIAMETER = 1126,
        Taper = 1127,
        TipLoop = 1128,
        TwoAxisEllipse = 1129,
        TwoAxisParabola = 1130,
        TwoAxisToroidal = 1131,
        UpdateAngleWorkOffset = 1133,
        UpdateToolOffset_OLD = 1135,
        WIDTH = 1138,
        WristHeadTeachInTool = 1139,
        Zline = 1140,
        eFEATURES = 1141,
        FEAT_ONPCIRCLE = 1155,
        DiamAndRad = PCD_Circle,
    };
    #endregion

    #region GeometricFeatureType Type
    /// <summary>
    /// This enumeration is a list of the GeometricFeatureType types
    /// </summary>
    public enum GeometricFeatureType
    {
        /// <summary>
        /// Counts from F_NONE at 0 to F_SURFACE at 12, the same names and numbers as
        /// PCDFeatureTypes, so a cast between the two keeps each name.
        /// </summary>
        F_NONE,
        F_POINT,
        F_CIRCLE,
        F_SPHERE,
        F_LINE,
        F_CONE,
        F_CYLINDER,
        F_PLANE,
        F_CURVE,
        F_SLOT,
        F_SET,
        F_ELLIPSE,
        F_SURFACE,
        // Spellings the core uses for this enumeration.
        Pocket,
        Ring,
        kCorner,
        kFlat,
    };
    #endregion

    #region 

    /// <summary>
    /// Numbered 0 to 22 with None pinned last at 22, so default(ExpressionType) is X rather than
    /// None; X, Y and Z keep 0 to 2, matching DirectionType.
    /// </summary>
    public enum ExpressionType
    {
        X = 0,
        Y = 1,
        Z = 2,
        D = 3,
        I = 4,
        J = 5,
        K = 6,
        WIDTH = 7,
        ANGLE = 8,
        STARTANGLE = 9,
        ALIGN = 10,
        DISTBETWEEN = 11,
        FORM = 12,
        ANGLETOX = 13,
        ANGLETOY = 14,
        ANGLETOZ = 15,
        POSITION = 16,
        Parallelism = 17,
        Perpendicularity = 18,
        Concentricity = 19,
        RunoutCenterline = 20,
        Cylindricity = 21,
        None = 22,
        // Spellings the core uses for this enumeration.
        ARCANGLE = 23,
        XAxis = 24,
        YAxis = 25,
        ZAxis = 26,
        BoundingDiameter = 27,
        EndOfLength = 28,
        Invalid = 29,
        Lead = 30,
        RefX = 31,
        RefY = 32,
        SingleAngle = 33,
        StartOfLength = 34,
    }

    #endregion

    #region 

    /// <summary>
    /// Shares MeasurementFace's numbers from 0 to 6, so a cast maps XPlus to Right, YPlus to Back,
    /// ZPlus to Top and their minus faces to Left, Front and Bottom; FaceAlign has no member for
    /// MeasurementFace.None (-1).
    /// </summary>
    public enum FaceAlign
    {
        Right = 0,
        Back = 1,
        Top = 2,
        Left = 3,
        Front = 4,
        Bottom = 5,
        Skew = 6,
        // Spellings the core uses for this enumeration.
        FirstAlign = 7,
    }

    #endregion

    #region

    /// <summary>
    /// eMethod is 0, eSetProperty 1 and eGetProperty 2.
    /// </summary>
    public enum CmdOpType
    {
        eMethod,
        eSetProperty,
        eGetProperty
    }

    #endregion

    #region ErrorCode

    /// <summary>
    /// Zero is ok, the one positive code is adding_to_queue, and every failure is negative, so a
    /// sign test separates failures; codes run contiguously from -1 to -16, then jump to -75
    /// through -77.
    /// </summary>
    public enum ErrorCode
    {
        adding_to_queue = 1,
        ok = 0,
        no_machine = -1,
        parse_error = -2,
        busy = -3,
        beyond_machine_limit = -4,
        load_configure_file_failed = -5,

        Failed_to_execute_command = -6,
        Failed_to_get_last_hit_position = -7,
        Failed_to_get_last_manual_point = -8,
        interface_disconnected = -9,
        invalid_interfaceHandle = -10,
        reset_request = -11,
        stop_request = -12,
        machine_alarm = -13,
        wrist_angle_not_match = -14,
        RotarySearch_Failed = -15,
        Failed_to_uploade_macro_program = -16,
        /// <summary>
        /// These three have similarly named FailureReason members at unrelated numbers, for example
        /// point_not_found is -76 here and PointNotFoundError is 7 there, so converting between the
        /// enums needs a member-by-member mapping rather than a cast.
        /// </summary>
        path_obstructed = -75,
        point_not_found = -76,
        out_multitouch_deviationRange = -77,

        // Members the controller layer uses
        NOT_SUPPORT_COMMAND = -17,
        NO_LOCATE = -18,
        // Spellings the core uses for this enumeration.
        CommandNoteComputable = -78,
        ERR_INTERNAL = -79,
        Fail = -80,
        InvalidExecuteListArgument = -81,
        NOT_AVAILBLE = -82,
        ProbeAngleMoved = -83,
        kNotOk = -84,
    };

    #endregion

    #region Structure used for displaying feature reports

    /// <summary>
    /// A value type, so copies are independent; a default LineInfo has null LineText and clrLevel
    /// 0.
    /// </summary>
    public struct LineInfo
    {
        public string LineText;
        public int clrLevel;
    }
    #endregion

    #region FeatureFrameOriginType

    /// <summary>
    /// Part is 0 and RotatedWorkOffset 1, so an unset field means Part.
    /// </summary>
    public enum FeatureFrameOriginType
    {
        /// <summary>
        /// Part origin
        /// </summary>
        Part = 0,
        /// <summary>
        /// Last RotatedWorkOffset
        /// </summary>
        RotatedWorkOffset = 1,
        // Spellings the core uses for this enumeration.
        Machine = 2,
        ZERODEGREEROTATION = 3,
    }
    #endregion

    /// <summary>
    /// The three components default to 0.0, so an unassigned LASTVECTOR is the zero vector rather
    /// than a unit vector; as a mutable struct it is copied on assignment, and changing a copy
    /// leaves the source unchanged.
    /// </summary>
    public struct LASTVECTOR
    {
        public double i;
        public double j;
        public double k;

    }

    #region MachineException

    /// <summary>
    /// Unknown is pinned to 0, so ExitNCG and DifferentUnit follow as 1 and 2.
    /// </summary>
    public enum ExceptionReason
    {
        Unknown = 0,

        ExitNCG,
        DifferentUnit,
        // Spellings the core uses for this enumeration.
        Fault = 3,
        FormatError = 4,
        ProgramSerializationError = 5,
    }

    #endregion

    #region MachineError

    /// <summary>
    /// These are plain codes, not bits: DllProbeMissedPart (3) equals DllOperatorStop |
    /// DllUnexpectedHit, so only equality comparison tells them apart; 6, 11 and 12 have no member
    /// and DllDCCBufferOverFlow jumps to 96.
    /// </summary>
    public enum DLLMACHINEERROR
    {
        DllOperatorStop = 1,
        DllUnexpectedHit = 2,
        DllProbeMissedPart = 3,
        DllEStop = 4,
        DllAxisAtLimitSwitch = 5,
        DllMoveError = 7,
        DllAxisLimit = 8,
        DllSoftLimit = 9,
        DllProbeTriggered = 10,
        DllPowerFailure = 13,
        DllServerError = 14,
        DllPicsError = 15,
        DllNoAir = 16,
        DllZOverTravel = 17,
        DllDCCBufferOverFlow = 96
    };

    #endregion

    #region MachineStatus

    /// <summary>
    /// Each member is a single bit (1 to 128, with 32 unused), so one status word can hold several
    /// at once; DllMoving | DllHomed is 129, and a flag is tested with (status &amp; DllHomed) !=
    /// 0. No Flags attribute is applied.
    /// </summary>
    public enum DLLMACHINESTATUS
    {
        DllMoving = 1,
        DllProbeHit = 2,
        DllProbeOpen = 4,
        DllJoyMode = 8,
        DllDCCMode = 16,
        DllError = 64,
        DllHomed = 128
    };

    #endregion

    #region  PCD Exception CODE
    /// <summary>
    /// Counts from OK at 0 in declaration order, so inserting a member renumbers every later one;
    /// None, declared last, is 33, so default(FailureReason) is OK.
    /// </summary>
    public enum FailureReason
    {
        OK,
        NotFoundMachine,            //sNONAMEEXIST
        LostConnection,
        BadClearancePlane,
        NotEnoughPoints,
        MathError,
        SerializationError,
        PointNotFoundError,                //sPOINTNOTFOUND
        OutofMultiTouchDeviationRange,     //sOUTOF_MULTITOUCHDEVIATION
        PathObstructedError,               //sPATHOBSTRUCTED 
        InterfaceError,
        MachineError,
        BeyondLimits,
        InitialCalibrationXYPositionError,
        BadClearanceHeight,
        ConsistedFeaturesNotExecuted,
        LocalClearancePlaneNotSupportForArcLearn,
        SphereUpperAngleNot90Degree,
        InitialCalibrationHeightError,
        InitialCalibrationHeightErrorTooHigh,
        MachineConfigureFileNotFound,
        FiveAxesProgramNotSupport,
        MachineConfigureFileCorrupt,
        RoughAlignmentNotClose2TargetAngle,
        //used in GridControl
        NotFoundControllerDef,
        InitialCalibrationAngleError,
        NotSupportProbeDirectionInSetWorkOffset,
        UnitNotMatch,
        /// <summary>
        /// This command isn't supported non-wrist angle for shaft learn command
        /// </summary>
        NotSupportWristAnlgeForShaftNow,
        /// <summary>
        /// ProbeMustBeAtRotaryTableCenterline is 29 and RotarySearch_Failed 30; the ErrorCode
        /// member of that latter name is -15, so the two cannot be matched by cast.
        /// </summary>
        ProbeMustBeAtRotaryTableCenterline,
        /// <summary>
        /// For TurnMill RotarySearch
        /// </summary>
        RotarySearch_Failed,
        ActiveSpindleNotMatch,
        StrokeEndPositionforSubspindleNotMatch,
        None,

        // Members the controller layer uses
        GetLastHitPositionFailed,
        CtrlrConnectionFailed,
        VNLSpindleNotMatch,
        MachineConfigurationChanged,
        // Spellings the core uses for this enumeration.
        ArgumentNull,
        ArgumentWrong,
        AxisInPosition_TimeOut,
        Busy_Error,
        DimensionCommandDamaged,
        FAILURE_LEARN_HEIGHT_TOO_LOW,
        FR_CIRCLE_FORM_ERROR,
        FR_ConeLocalClearanceHeight,
        FR_CylinderClearance,
        FR_MEASUREMENT_COMMAND_NOT_MEASURED,
        FR_TEACH_WRONG_NUM_POINTS,
        FeatureDamaged,
        ILLEGAL_PARAMETERS,
        IncompleteMeasurement,
        InternalErrorType,
        LineAngleIsWrongForOffset,
        LocalClearancePlanePartialSweep,
        MACHINE_NOT_ALIGNED_FOR_CALIBRATION,
        MACHINE_TOO_CLOSE_FOR_CALIBRATION,
        MACHINE_TOO_FAR_FOR_CALIBRATION,
        MachineManager_Lock_Object_Time_Out,
        NotEnoughPointsAfterRadiusCompensation,
        NothingToMeasure,
        OemPositionNotSet,
        POINT_MUST_BE_SELECTED,
        ProbeAngle_NoW_Axis,
        ProbeRotateError,
        SAFETY_UNSAFE_LEVEL,
        SYSTEM,
        SafeClearanceTooHigh,
        SafeHeightTooHigh_ForClearance,
        ShaftMinPoints,
        Warn_Match_3Axis,
        Warn_WristAngle_Not_In_Recommond_Range,
        CALIB_MORE_FWD,
        CALIB_MORE_REV,
        CALIB_XYERROR,
        INTERFERENCE,
        PROC_FEAT_CAL_GEOM_CONSTRUCT_FAILED,
    }

    #endregion

    #region

    /// <summary>
    /// Declared out of order, but Info 1, Warning 2, Error 4 and Fatal 8 rise numerically, each a
    /// single bit, so a comparison such as level &gt;= ErrorLevel.Warning selects Warning, Error
    /// and Fatal.
    /// </summary>
    public enum ErrorLevel
    {
        None = 0,
        Warning = 2,
        Error = 4,
        Fatal = 8,
        Info = 1,
        // Spellings the core uses for this enumeration.
        Command = 9,
        CommandAbort = 10,
        ERROR_OPERATIONABORTED = 11,
        READ_ERROR = 12,
    }

    #endregion

    #region CommandError msg

    /// <summary>
    /// Numbered implicitly from OK at 0, so inserting a member shifts all later values. Several
    /// names repeat FailureReason members at other numbers, for example NotEnoughPoints is 2 here
    /// and 4 there, so a cast between the enums keeps the number, not the name.
    /// </summary>
    public enum CommandTestFailure
    {
        OK,
        /// <summary>
        /// Clearance plane height to low for command
        /// </summary>
        ClearancePlaneHeightTooLow,

        /// <summary>
        /// Not enough points in learn value table
        /// </summary>
        NotEnoughPoints,

        /// <summary>
        /// BadPrehit is 3 and BadSearchDistance 4, following the two documented members above.
        /// </summary>
        BadPrehit,

        BadSearchDistance,

        /// <summary>
        /// Diameter greater than machine size
        /// </summary>
        BadDiameter,

        ///<summary>
        /// Start sweep angle cannot equal end sweep angles
        ///</summary>
        BadSweepAngles,

        /// <summary>
        /// Learned width doesn't allow cammand generation
        /// </summary>
        BadWidth,

        /// <summary>
        ///Learn values yield levels not within level limits
        /// </summary>
        BadLevels,

        /// <summary>
        /// Corner half angle cannot be zero(or 180.0)
        /// </summary>
        BadHalfAngle,

        /// <summary>
        /// Bad Levels Learned.
        /// </summary>
        BadLearnedLevels,

        /// <summary>
        /// Cirlce or Arc centers not close enough 
        /// </summary>
        BadLearnedCenters,

        /// <summary>
        /// Bad circle diameters 
        /// </summary>
        BadLearnedDiameter,

        /// <summary>
        /// Bad Corner
        /// </summary>
        BadLearnedCorner,

        /// <summary>
        /// Bad line length 
        /// </summary>
        BadLearnedLineLength,

        /// <summary>
        /// Line direction not within tolerance 
        /// </summary>
        BadLearnedLineDirection,

        /// <summary>
        /// Rectangle?? 
        /// </summary>
        BadLearnedPlaneRectangle,

        /// <summary>
        /// Skewed kind not supported(No function for that kind of calculate)
        /// </summary>
        NotSupportSkewedLearning,

        /// <summary>
        /// Bad Learned key or keyway width
        /// </summary>
        BadLearnedWidth,

        /// <summary>
        /// Yield NAN when calculate the Bead type Sphere 
        /// </summary>
        BadSphereAngles,

        /// <summary>
        /// The count continues unbroken, so BadRotAngle is 20 and BadAxisLineAngle, two members
        /// below, is 22.
        /// </summary>
        BadRotAngle,

        /// <summary>
        /// The learned levels value are not validity
        /// </summary>
        InvalidPointLevels,

        BadAxisLineAngle,

        /// <summary>
        /// Not enough space in the machine for learn safe command
        /// </summary>
        BadSafeHeight,

        /// <summary>
        /// Rough alignment with last failed in same cycle
        ///(in this case, machine might not be able to engage target angle)
        /// </summary>
        BadPrevoiusRoughAlignment,

        /// <summary>
        /// The initial calibration angle isn't close the target machine
        /// </summary>
        InitialCalibrationAngleError,

        /// <summary>
        /// More than one probe is used or new defined probe axes isn't parallel
        /// with machine ABC system
        /// </summary>
        NotSupportProbeDirectionInSetWorkOffset,

        /// <summary>
        ///  More than one probe is used or new defined probe axes isn't parallel
        /// with machine Z system
        /// </summary>
        OnlySupportProbeZDirectionInSetWorkOffset,

        /// <summary>
        /// The start position under to low level isn't allow
        /// </summary>
        StartPositionTooLow,

        /// <summary>
        /// This command isn't supported non-wrist angle for shaft learn command
        /// </summary>
        NotSupportWristAnlgeForShaftNow,

        /// <summary>
        /// BadLearnedVector is 30; InvalidFeedRate through SmallRotaryAngle follow as 31 to 33.
        /// </summary>
        BadLearnedVector,
        /// <summary>
        /// Feed Rate was 0
        /// </summary>
        InvalidFeedRate,
        /// <summary>
        /// Machine type is no rotation shaft ,but learned values indicates non-zero rotation angles
        /// </summary>
        BadLearnedNoRatationShaft,
        /// <summary>
        /// Rotary Angle too small (Cant divide (x / Cos(angle ) )
        /// </summary>
        SmallRotaryAngle,

        ZeroDominateAngle,

        InvalidAxisAndShapeCombination,

        /// <summary>
        /// The last member is 36; ZeroDominateAngle and InvalidAxisAndShapeCombination, just above,
        /// are 34 and 35.
        /// </summary>
        StrokeEndPositionforSubspindleNotMatch,
        // Spellings the core uses for this enumeration.
        BadDominatAngle,
        BadPrehitAngle,
        CTF_BadPositions,
        CTF_BadTopPosition,
        CTF_ConeBadHole,
        CTF_POINTS_MEASURED,
        CircleTooClose,
        ConeTooClose,
        EInvalidParameter,
        EPlaneNgAngle,
        EWorkPlaneJustOnePoint,
        EWorkplaneTooSmall,
        FAILURE_WRIST_ANGLE_NONNORMAL,
        FEAT_TOO_SMALL,
        Find_Valid_Vector,
        INVALID_WEB_VALUES_STORED,
        LEARN_POINTS_BAD,
        LEARN_POINTS_SAME,
        MeasureLevelsTogether,
        MeasureTooClose,
        NominalSizeInvalid,
        PASSFAIL_CORNER_BETWEEN_LINES,
        PLUG_SAME_MEAS_POINTS_ERROR,
        Position3NotAllowableWithSelectedTypeOfMeasurement,
        ProgramWMismatch,
        STRAIGHTNESS_POINTS_MUST_BE_MOVED,
        STRAIGHTNESS_POINTS_TOO_CLOSE,
        TOO_CLOSE_TO_AXIS,
        TooShortBetweenMeasuredPoints,
        axisProbeDirectionMatch,
        badVectorForBAxis,
        badWristAngle,
        highAngle,
        measurmentsTooClose,
        secondPointOnLine,
        tooCloseTogether,
        webTooThin,
        wrongLearnSide,
    }

    #endregion

    namespace Robot
    {
        #region 製作的報表的機制
        /// <summary>
        /// 產生的報表的時間
        /// </summary>
        public enum BPTime
        {
            /// <summary>
            /// Declared in the nested namespace Utilities.Robot, so code elsewhere in Utilities
            /// refers to it as Robot.BPTime; End is 0, Gap 1 and New 2.
            /// </summary>
            End,
            Gap,
            New
        }
        #endregion
    }
    /// <summary>
    /// Sits back in Utilities after the nested namespace closes; Rotation_Head is 0,
    /// Center_Of_Rotation 1 and Rotary_Center_To_Probe_Tip 2.
    /// </summary>
    public enum ReadMachineSetup
    {
       Rotation_Head,
       Center_Of_Rotation,
       Rotary_Center_To_Probe_Tip

    }
}
