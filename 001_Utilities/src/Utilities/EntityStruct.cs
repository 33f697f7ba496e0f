/*
 * Declares delegate signatures for control access and notifications, plus enumerations for report
 * lines, file, input and axis kinds, measurement faces and modes.
 */
using System.Windows.Forms;

namespace Utilities
{
    public delegate object GetMethodInvoker(Control myControl);

    public delegate void NCGEventHandler(object sender);

    public delegate void NCGEventMSGHandler(string msg);

    public enum FeatureReportLineType
    {
        None = 0,
        FeatureName = 1,
        Comment = 2,
        DataHeader = 3,
        AxesData = 4,
        // Spellings the core uses for this enumeration.
        FEATURE_INFO = 5,
        Header = 6,
        Normal = 7,
        HeaderItem = 8,
        Item = 9,
    }

    public enum FileType
    {
        ProgramFile = 0,
        ProbeFile = 1
    }

    public enum InputType
    {
        Integer = 0,
        Positive = 1,
        Rational = 2
    }

    public enum KinematicsAxisID
    {
        The4thAxis = 0,
        The5thAxis = 1
    }

    /// <summary>
    /// Minus faces sit three above their plus faces, so YMinus (4) minus 3 gives YPlus (1); None is
    /// -1, so default(MeasurementFace) is XPlus, not None.
    /// </summary>
    public enum MeasurementFace
    {
        None = -1,
        XPlus = 0,
        YPlus = 1,
        ZPlus = 2,
        XMinus = 3,
        YMinus = 4,
        ZMinus = 5,
        Skew = 6,
        // Spellings the core uses for this enumeration.
        ALONG_Z = 7,
        BackFace = 8,
        BackSideLeft = 9,
        BottomFace = 10,
        Diameter = 11,
        FROM_TIP = 12,
        Face = 13,
        FirstAlignFace = 14,
        FrntSideRight = 15,
        FrontFace = 16,
        InternalHoleFace = 17,
        LINE_IN_Z = 18,
        LeftFace = 19,
        NEGATIVE = 20,
        NORMAL_XFACE = 21,
        NORMAL_YFACE = 22,
        PLANE = 26,
        RightFace = 27,
        Side = 28,
        SideBackLeft = 29,
        SideFrntRight = 30,
        TOOL = 31,
        X = 32,
        XY = 35,
        Y = 36,
        Z = 39,
    }

    public enum MeasurementMode
    {
        LearnOnly = 0,
        LearnThenMeasure = 1,
        MeasureOnly = 2,
        // Spellings the core uses for this enumeration.
        Automatic = 3,
        CLASSIC_MODE = 4,
        Continuous = 5,
        Discrete = 6,
        Drift = 7,
        Fast = 8,
        FreeRun = 9,
        HIGH_SPEED_MODE = 10,
        INSPECT = 11,
        IncSearch = 12,
        MM_AUTO_POINT = 13,
        MM_CHECKER = 14,
        MM_FINDER = 15,
        Normal = 16,
        PROGRAM = 17,
        RAPID = 18,
        SCANNING = 19,
        SINGLE = 20,
        Search = 21,
        Simulation = 22,
        Three_Axes = 23,
        eDoPartProgram = 24,
        highDefAngle = 25,
        measureAxes = 26,
    }
}
