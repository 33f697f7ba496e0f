/*
 * Axis helpers for measuring faces and probe files: which machine axes span a face, the nearest
 * principal face of a normal and back, the saved auto-save choice, and whether a probe file
 * belongs to the sub spindle.
 */
using System;
using System.IO;

namespace Utilities
{
    public static class AxesUtility
    {
        /// <summary>
        /// Indexes (X 0, Y 1, Z 2) of the two in-plane axes and of the normal axis of a face: X faces
        /// give major Y, minor Z, third X; Y faces give major Z, minor X, third Y; Z faces and any
        /// other face give major X, minor Y, third Z.
        /// </summary>
        public static void DetermineAxes(MeasurementFace face, out int major, out int minor, out int third)
        {
            if (face == MeasurementFace.XMinus || face == MeasurementFace.XPlus)
                major = (int)MachineAxesEnum.Y;
            else if (face == MeasurementFace.YMinus || face == MeasurementFace.YPlus)
                major = (int)MachineAxesEnum.Z;
            else
                major = (int)MachineAxesEnum.X;

            minor = (major + 1) % 3;
            third = (major + 2) % 3;
        }
    }

    public static class WorkFaceUtility
    {
        /// <summary>
        /// Principal face whose direction the normal follows (a component of at least
        /// UnPerfectValues.ValueForVectorCheck0_99); Skew when none does.
        /// </summary>
        public static MeasurementFace GetFace(double[] normal)
        {
            int index = NCGUtility.GetAvailableAxisIndex(normal);
            if (index < 0)
                return MeasurementFace.Skew;

            bool plus = normal[index] > 0;
            switch (index)
            {
                case 0:
                    return plus ? MeasurementFace.XPlus : MeasurementFace.XMinus;
                case 1:
                    return plus ? MeasurementFace.YPlus : MeasurementFace.YMinus;
                default:
                    return plus ? MeasurementFace.ZPlus : MeasurementFace.ZMinus;
            }
        }

        /// <summary>
        /// Unit vector of a principal face, e.g. YMinus gives (0, -1, 0); None and Skew give the
        /// zero vector.
        /// </summary>
        public static double[] GetFaceVector(MeasurementFace face)
        {
            double[] v = new double[3];
            switch (face)
            {
                case MeasurementFace.XPlus: v[0] = 1; break;
                case MeasurementFace.XMinus: v[0] = -1; break;
                case MeasurementFace.YPlus: v[1] = 1; break;
                case MeasurementFace.YMinus: v[1] = -1; break;
                case MeasurementFace.ZPlus: v[2] = 1; break;
                case MeasurementFace.ZMinus: v[2] = -1; break;
            }
            return v;
        }
    }

    public static class ParseUtility
    {
        /// <summary>
        /// Auto-save choice from its saved name (case ignored); Off for an empty or unknown name.
        /// </summary>
        public static AutoSaveType StringToAutoSaveType(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                foreach (AutoSaveType t in Enum.GetValues(typeof(AutoSaveType)))
                {
                    if (string.Compare(t.ToString(), text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                        return t;
                }
            }
            return AutoSaveType.Off;
        }
    }

    public static class SpindleUntity
    {
        /// <summary>
        /// Marker a sub-spindle probe file carries at the end of its name, e.g. "PROBE1_SUB.CAL".
        /// </summary>
        public const string SubSpindleFileMarker = "_SUB";

        /// <summary>
        /// True when the probe file's name (without folder and extension) ends with the sub-spindle
        /// marker; case is ignored.
        /// </summary>
        public static bool IsSubSpindleProbeFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            string name = Path.GetFileNameWithoutExtension(fileName.Replace('\\', Path.DirectorySeparatorChar));
            return name.EndsWith(SubSpindleFileMarker, StringComparison.OrdinalIgnoreCase);
        }
    }
}
