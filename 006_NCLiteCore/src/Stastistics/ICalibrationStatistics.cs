/*
 * Declares a calibration statistics source that can write itself to a named file.
 */
namespace NCLiteCore.Stastistics
{
    public interface ICalibrationStatistics
    {
        void OutputFile(string fileName);
    }
}
