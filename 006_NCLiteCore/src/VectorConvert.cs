/*
 * Converts between angles and direction vectors using NCMath's cosine, sine and two-argument
 * arctangent. The feature pair fixes the XY plane and zeroes Z. The 2D pair puts cosine and sine
 * at caller-chosen indices and flips them by the given signs, and each angle-to-vector method has
 * a matching method that turns the vector back into the angle.
 */
using System;
using NCLiteCore.MathRoutines;


namespace NCLiteCore
{
	/// <summary>
    /// These functions convert between vectors and angles.
	/// </summary>
    public static class VectorConvert
    {
        /// <summary>
        /// Converts an angle to a feature vector. Angles that are to be rotated
        /// about the z axis.
        /// </summary>
        public static void ConvertAngleToFeatureVector(double angle, ref double[] vector)
        {
            // The caller's array is written in place, so it needs at least three elements.
            vector[0] = NCMath.DCos(angle);
            vector[1] = NCMath.DSin(angle);
            vector[2] = 0.0;
        }

        /// <summary>
        /// Convert a vector to an angle about the z axis. For Features
        /// </summary>
        public static double ConvertFeatureVectorToAngle(double[] vector)
        {
            // Z is not read, so a tilted vector yields the angle of its XY projection.
            return (NCMath.DAtan2(vector[1], vector[0]));
        }

        /// <summary>
        /// Converts an angle to a vector in the plane given by the major and
        /// minor axes, with the given signs. The third axis is set to zero.
        /// </summary>
        public static void ConvertAngleTo2DVector(double angle, ref double[] vector, int major, int minor, int third, int majorSign, int minorSign)
        {
            vector[major] = majorSign * NCMath.DCos(angle);
            vector[minor] = minorSign * NCMath.DSin(angle);
            vector[third] = 0.0;
        }

        /// <summary>
        /// Convert a vector to an angle in the plane given by the major and
        /// minor axes, with the given signs.
        /// </summary>
        public static double Convert2DVectorToAngle(double[] vector, int major, int minor, int third, int majorSign, int minorSign)
        {
            // When the signs are +1 or -1, multiplying by the same signs again undoes the forward
            // method. For example, with majorSign -1 and angle 0, the forward method stores -1 at
            // the major index, and here -1 * -1 gives 1, so atan2(0, 1) returns 0.
            return (NCMath.DAtan2(vector[minor] * minorSign, vector[major] * majorSign));
        }
	}
}
