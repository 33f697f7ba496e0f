/*
 * Converts between a measuring face and its unit normal. GetFaceVector gives the unit vector of a
 * face (X+ is (1, 0, 0), Z- is (0, 0, -1)); faces that are not along a machine axis are treated as
 * Z+, as Command.DetermineAxes does. GetFace is the inverse: a normal that lies along a machine
 * axis (within rounding) gives that axis' face, any other normal gives Skew.
 */
using System;

namespace Utilities
{
    /// <summary>
    /// Face/normal conversions for measuring faces.
    /// </summary>
    public static class WorkFaceUtility
    {
        /// <summary>
        /// How far the normalised component may fall short of 1 for the normal still to count as
        /// lying along that axis.
        /// </summary>
        private const double AXIS_TOLERANCE = 1.0e-6;

        /// <summary>
        /// Faces along +X, +Y, +Z and along -X, -Y, -Z, indexed by axis.
        /// </summary>
        private static readonly MeasurementFace[] s_plusFaces = { MeasurementFace.XPlus, MeasurementFace.YPlus, MeasurementFace.ZPlus };
        private static readonly MeasurementFace[] s_minusFaces = { MeasurementFace.XMinus, MeasurementFace.YMinus, MeasurementFace.ZMinus };

        /// <summary>
        /// The face whose normal the given vector is; Skew when it lies along no machine axis.
        /// </summary>
        /// <param name="normal">Normal vector (i, j, k); it need not be of unit length.</param>
        public static MeasurementFace GetFace(double[] normal)
        {
            double length = Math.Sqrt(normal[0] * normal[0] + normal[1] * normal[1] + normal[2] * normal[2]);
            if (length <= 0.0)
            {
                return MeasurementFace.Skew;
            }

            for (int axis = 0; axis < 3; axis++)
            {
                double component = normal[axis] / length;
                if (component >= 1.0 - AXIS_TOLERANCE)
                {
                    return s_plusFaces[axis];
                }
                if (component <= -1.0 + AXIS_TOLERANCE)
                {
                    return s_minusFaces[axis];
                }
            }

            return MeasurementFace.Skew;
        }

        /// <summary>
        /// The unit normal of a face.
        /// </summary>
        /// <param name="face">The measuring face.</param>
        public static double[] GetFaceVector(MeasurementFace face)
        {
            double[] vector = new double[3];
            switch (face)
            {
                case MeasurementFace.XPlus:
                    vector[0] = 1.0;
                    break;
                case MeasurementFace.YPlus:
                    vector[1] = 1.0;
                    break;
                case MeasurementFace.XMinus:
                    vector[0] = -1.0;
                    break;
                case MeasurementFace.YMinus:
                    vector[1] = -1.0;
                    break;
                case MeasurementFace.ZMinus:
                    vector[2] = -1.0;
                    break;
                default:
                    vector[2] = 1.0;
                    break;
            }
            return vector;
        }
    }
}
