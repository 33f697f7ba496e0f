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
        AxesData = 4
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
        Skew = 6
    }

    public enum MeasurementMode
    {
        LearnOnly = 0,
        LearnThenMeasure = 1,
        MeasureOnly = 2
    }
}
