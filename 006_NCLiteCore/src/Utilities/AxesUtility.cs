/*
 * Axis indexes (X, Y, Z as 0, 1, 2) of a measuring face: the third axis is the face normal axis
 * and the major and minor axes follow it in cyclic order. X faces give major Y, minor Z, third X;
 * Y faces give major Z, minor X, third Y; Z faces and any other face give major X, minor Y,
 * third Z. This is the same choice Command.DetermineAxes makes for a command's own face.
 */

namespace Utilities
{
    /// <summary>
    /// Axis index helpers for measuring faces.
    /// </summary>
    public static class AxesUtility
    {
        /// <summary>
        /// Gives the indexes of the two in-plane axes and of the normal axis of a face.
        /// </summary>
        /// <param name="face">The measuring face.</param>
        /// <param name="major">First in-plane axis.</param>
        /// <param name="minor">Second in-plane axis.</param>
        /// <param name="third">Normal axis of the face.</param>
        public static void DetermineAxes(MeasurementFace face, out int major, out int minor, out int third)
        {
            if (face == MeasurementFace.XPlus || face == MeasurementFace.XMinus)
            {
                major = 1;
            }
            else if (face == MeasurementFace.YPlus || face == MeasurementFace.YMinus)
            {
                major = 2;
            }
            else
            {
                major = 0;
            }

            minor = (major + 1) % 3;
            third = (major + 2) % 3;
        }
    }
}
