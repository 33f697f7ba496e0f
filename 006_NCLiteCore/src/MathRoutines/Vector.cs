/*
 * Element-wise helpers on double arrays that work on a slice of a longer array, such as the nine
 * axis values a MachineAxes hands out (X, Y, Z first). NCMath holds the three-component vector
 * algebra; these helpers only pick a run of components out of a longer source.
 */
using System;

namespace NCLiteCore.MathRoutines
{
    /// <summary>
    /// Slice-wise vector helpers.
    /// </summary>
    public static class Vector
    {
        /// <summary>
        /// Subtracts count components of src, taken from index offset on, from the first
        /// components of dst: dst[i] -= src[offset + i]. At most n components of dst are changed,
        /// and a null dst is replaced by a new array of length n. Example: n 3, src holding the
        /// nine axis values (1, 2, 3, ...), dst (0, 0, 0), offset 0 and count 3 give (-1, -2, -3).
        /// </summary>
        /// <param name="n">length of dst that may be written</param>
        /// <param name="src">source values</param>
        /// <param name="dst">values to subtract from, in place</param>
        /// <param name="offset">first index of src to use</param>
        /// <param name="count">number of components to subtract</param>
        public static void subtract(int n, double[] src, ref double[] dst, int offset, int count)
        {
            if (dst == null)
            {
                dst = new double[n];
            }
            int len = Math.Min(Math.Min(n, count), dst.Length);
            for (int i = 0; i < len && offset + i < src.Length; i++)
            {
                dst[i] -= src[offset + i];
            }
        }
    }
}
