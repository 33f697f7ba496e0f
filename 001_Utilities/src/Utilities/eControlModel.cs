/*
 * Declares further shared selectors: servo alarm kinds, function categories and functions, shaft,
 * OEM, slave, view, table, pivot, spindle, probe, tool position, tool table, wrist, operation mode
 * and machine state values. Most are sequential. eFunctionCategory alone gives each member one bit
 * so a set can be combined. Several enums put their "none" member at -1, which keeps 0 for a real
 * choice.
 */
namespace Utilities
{
    /// <summary>
    /// Values start at 4, so default(SERVOALARMS), which is 0, and the numbers 1 to 3 match no
    /// member.
    /// </summary>
    public enum SERVOALARMS
    {
        Overtravel = 4,
        Overheat = 5,
        Servo = 6,
        Sys = 7,
        APC = 8,
        Spindle = 9
    };

    public enum eFunctionCategory
    {
        /// <summary>
        /// Categories are single bits (1, 2, 4, 8, and 0x0010, which is 16), so a set is held as
        /// their OR, e.g. eBasic3Axis | eKinematicsAnalysis is 5 and is tested with (value &amp;
        /// eKinematicsAnalysis) != 0; without the Flags attribute ToString on 5 prints "5".
        /// </summary>
        eBasic3Axis = 1,
        eExtraAxis = 2,
        eKinematicsAnalysis = 4,
        eKineSetupOnly = 8,
        eMeasure3DCurve = 0x0010,
        eLicOnly = 0x0020,
        eMultiChannel = 0x0040,
        ePostProcessing = 0x0080,
        eSimulation = 0x0100,
    }

    public enum ShaftMeasureType
    {
        WithRotation,
        WithOutRotation,
        // Spellings the core uses for this enumeration: radial touches moving the linear axes,
        // and one spot touched while the rotary table turns.
        Radial = WithOutRotation,
        RotaryTable = WithRotation,
    }
    
    public enum eOEMType
    {
        eNone,
        eAmada,
        ePelvavel,
        eMoriSeiki,
        eOkuma,
        eNakamuratome,
        eSelvotro,
        eOkamoto,
        eFenvilin,
        eZaldaNo,
        eLorvelio,
        eIxvavex,
        eWeltalio,

        // Members the controller layer uses
        eVNL,
        eNBB,
        eMeasuringCellManufacturer,
        // Spellings the core uses for this enumeration.
        DMGG1,
        DMGG10,
        DMGG11,
        DMGG12,
        DMGG13,
        DMGG14,
        DMGG2,
        DMGG3,
        DMGG4,
        DMGG5,
        DMGG6,
        DMGG7,
        INSP,
        MICRON,
        OEM_TYPE_SHANGHAI_DRARAZO_CNC,
        TACTICAL,
        TYPE_Garrilia,
        Torlalor,
        Zenlelio,
        eOEMBBT,
        eOEMGeneric,
        MAZATROL,
        eTordedor,
        ePrisalia,
        ePrilaVan,
        eCyteren
    };


    public enum SlaveState
    {
        /// <summary>
        /// NONE is -1 so that START is 0 and EXECUTE, DONE and ERROR follow as 1, 2 and 3;
        /// default(SlaveState) is therefore START, not NONE.
        /// </summary>
        NONE = -1,
        START = 0,
        EXECUTE,
        DONE,
        ERROR,

        // Members the controller layer uses
        EXIT = 4,
        // Spellings the core uses for this enumeration.
        NotRunning = 5,
        fileNotFound = 6,
    }


    public enum eNCGFunctions
    {
        /// <summary>
        /// Numbering starts at 1 and counts by position, so Measure_Point is 10 and Extra_Command
        /// is 80, and default(eNCGFunctions), which is 0, matches no member.
        /// </summary>
        Multiple_Probe_Support = 1,
        User_Tolerance_Chart,
        Report_AutoSave,
        Calibration_On_Ring,
        Calibration_On_Sphere,
        Calibration_Rot_Table,
        Move_To_Clearance_Plane,
        Move_To_Cylinder_Clearance_Plane,
        Move_To_Point,
        Measure_Point,
        Measure_Hole,
        Measure_Boss,
        Measure_Shaft,
        Measure_Web,
        Measure_Pocket,
        Measure_Corner_Inside,
        Measure_Corner_Outside,
        Measure_Plane,
        Measure_Line,
        Measure_Cylinder_Inside,
        Measure_Cylinder_Outside,
        Measure_Cone_Inside,
        Measure_Cone_Outside,
        Measure_Sphere,
        Measure_Keyway,
        Construct_Point,
        Construct_Line,
        Construct_Circle,
        Construct_Cylinder,
        Evaluate_Angle,
        Evaluate_Distance,
        Update_Work_Offset,
        G68_Offset_Rotation_On_3_Axes,
        Execute_Program,
        Execute_Block,
        Execute_Partial,
        Save_And_Recall_Program,
        View_Report,
        Save_Report,
        Print_Report,
        Edit_Program,
        Direct_Connect_Mode,
        Hand_Wheel_Teach_In,
        Park_Placement_Teach_In,
        Set_WKO_With_Point,
        Set_WKO_In_Hole,
        Set_WKO_On_Boss,
        Set_WKO_With_Corner_Inside,
        Set_WKO_With_Corner_Outside,
        Set_WKO_To_Mid_Point,
        Form_Evaluation,
        Password_Protected_Setting,
        Set_Tool_Length,
        Update_Tool_Length,
        Write_Results_To_Variables_On_Control,
        Calibrate_Rot_Axes_In_Table,
        Position_Rot_Axes_For_Meas,
        Define_Local_Coord,
        Set_WKO_For_Rot_Axes_With_Line,
        Set_WKO_For_Rot_Axes_With_Plane,
        Set_WKO_For_Rot_Axes_With_MidPoint,
        Set_WKO_For_Rot_Axes_With_Key,
        Set_WKO_For_Rot_Axes_With_Flat,
        Update_WKO_For_Rot_Axes,
        Individual_Rot_Axis_Analysis_Report,
        Distance_Between_Axes,
        Transfer_Of_Rot_Axes_Data_To_Control,
        Kinematics_Setup,
        Set_WKO_On_Sphere,
        Save_Print_Program_Report,
        Save_Stats,
        Stats_AutoSave,
        Measure_Skew_Point,
        Wrist_Head_Calibration,
        Measure_Skew_Plane,
        Measure_Flat,
        Measure_Key,
        Measure_Curve3D,
        Evaluate_Concentricity,
        Extra_Command
    }

    public enum eView
    {
        FeatureView,
        ProgramView,
        CalibrationView,
        ProgramMainView,
        SingleCoordView,
        DashBoardView,
        // Spellings the core uses for this enumeration.
        VIEW_DUAL,
        VIEW_MACHINE,
        VIEW_WORKOFFSET,
    };

    public enum eTableType
    {
        SingleTable,
        StackedTable,
        DualTable,

        // Members the controller layer uses
        TiltTable,
    };

    public enum ePivotType
    {
        WristCenter,
        WristZero,
        // Spellings the core uses for this enumeration.
        WRISTING,
    }

    public enum eSpindleType
    {
        /// <summary>
        /// As with SlaveState, None is -1, so default(eSpindleType) is Main.
        /// </summary>
        None = -1,
        Main = 0,
        Sub = 1,

        // Members the controller layer uses
        Wrist = 2,
        // Spellings the core uses for this enumeration.
        ACQ = 3,
        BORE = 4,
        Mill = 7,
        TableProbe = 9,
    }

    public enum eParameterGetMethod
    {
        Learn,
        Input
    };

    public enum eProbeType
    {
        eSingle,
        eStar,
        // Spellings the core uses for this enumeration.
        Length_axis,
        Linear,
    }

    public enum eToolPositionNumber
    {
        /// <summary>
        /// Main positions are 0 to 5, and each Sub position is the matching Main one plus 6, e.g.
        /// BaseA0Sub is 6 and VertB0Sub is 11, so the order inside the two halves must stay
        /// aligned.
        /// </summary>
        BaseA0Main = 0,
        BaseB0Main,
        BaseA45Main,
        BaseB45Main,
        VertA0Main,
        VertB0Main,
        BaseA0Sub,
        BaseB0Sub,
        BaseA45Sub,
        BaseB45Sub,
        VertA0Sub,
        VertB0Sub
    };

    public enum eToolTableType
    {
        /// <summary>
        /// Leading zeros are plain decimal in C#, so these values are 0 and 1.
        /// </summary>
        EIAToolOffset = (00),
        MazatrolToolData = (01)
    };

    public enum eOkumaTargetTool
    {
        LatheTool,
        RotaryTool
    }

    public enum eWristType
    {
        eNone = 0,
        eSingleWrist,
        eDualWrist
    };


    public enum eMachineOperationMode
    {
        Unknown,
        NoOperation,
        Automatic,
        Tape,
        Rapid,
        ReturnReference,
        CuttingFeed,
        MDI,
        Edit,
        Teachin,

        // Members the controller layer uses
        Jog,
        Handle,
    }

    public enum eMachineState
    {
        offline,
        idle,
        Running,
        Alarm
    };
}
