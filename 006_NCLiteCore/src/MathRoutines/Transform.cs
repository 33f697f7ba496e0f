/*
 * A coordinate frame: an origin and three orthonormal axes (X, Y, Z) given in the parent system.
 * aaforw maps parent coordinates into the frame (part to feature, machine to feature) and aaback
 * maps them back; points are shifted by the origin, vectors are only turned. Results may alias
 * the input.
 */
using System;

namespace NCLiteCore.MathRoutines
{
    /// <summary>
    /// Local frame of a feature, part or calibration.
    /// </summary>
    public class Transform
    {
        #region Fields

        double[] m_origin = new double[3];
        /// <summary>
        /// m_axes[0..2] are the local X, Y and Z axes in parent coordinates.
        /// </summary>
        double[][] m_axes = { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 } };

        #endregion

        #region CTOR's (2)

        /// <summary>
        /// Identity frame.
        /// </summary>
        public Transform()
        {
        }

        /// <summary>
        /// Frame at the parent origin whose Z axis is the given direction; X and Y complete it to a
        /// right-handed orthonormal frame.
        /// </summary>
        public Transform(double[] zAxis)
        {
            NewMat(zAxis, new double[3], 2);
        }

        #endregion

        #region Properties

        /// <summary>Frame origin in parent coordinates (a copy).</summary>
        public double[] Origin { get { return (double[])m_origin.Clone(); } }

        /// <summary>Local X axis in parent coordinates (a copy).</summary>
        public double[] XVector { get { return (double[])m_axes[0].Clone(); } }

        /// <summary>Local Y axis in parent coordinates (a copy).</summary>
        public double[] YVector { get { return (double[])m_axes[1].Clone(); } }

        /// <summary>Local Z axis in parent coordinates (a copy).</summary>
        public double[] ZVector { get { return (double[])m_axes[2].Clone(); } }

        #endregion

        #region Building

        /// <summary>
        /// Back to the identity frame.
        /// </summary>
        public void Reset()
        {
            m_origin = new double[3];
            m_axes = new[] { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 } };
        }

        /// <summary>
        /// Sets the origin and the three (orthonormal) axes, given in parent coordinates.
        /// </summary>
        public void Set(double[] origin, double[] xAxis, double[] yAxis, double[] zAxis)
        {
            SetOrigin(origin);
            m_axes = new[] { Copy3(xAxis), Copy3(yAxis), Copy3(zAxis) };
        }

        /// <summary>
        /// Replaces only the origin.
        /// </summary>
        public void SetOrigin(double[] origin)
        {
            m_origin = Copy3(origin);
        }

        /// <summary>
        /// Sets the origin and makes axis number axisIndex (2 = Z) the unit axisVector; the two
        /// other axes complete a right-handed orthonormal frame.
        /// </summary>
        public void NewMat(double[] axisVector, double[] origin, int axisIndex)
        {
            double[] a = Copy3(axisVector), p1 = new double[3], p2 = new double[3];
            NCMath.normalize(3, ref a);
            NCMath.GetPerpendicularVectors(a, ref p1, ref p2);
            m_axes[axisIndex] = a;
            m_axes[(axisIndex + 1) % 3] = p1;
            m_axes[(axisIndex + 2) % 3] = p2;
            SetOrigin(origin);
        }

        /// <summary>
        /// Keeps axis number fixedAxisIndex and sets the next axis (X when Z is fixed) from
        /// refVector made perpendicular to it; the third is their cross product (Y = Z × X).
        /// </summary>
        public void BuildMat(double[] refVector, int fixedAxisIndex)
        {
            double[] f = m_axes[fixedAxisIndex], a = new double[3], b = new double[3];
            NCMath.VectorProjectPlane(f, refVector, ref a);
            if (NCMath.normalize(3, ref a) <= 0.0)
                return;
            NCMath.cross(f, a, ref b);
            m_axes[(fixedAxisIndex + 1) % 3] = a;
            m_axes[(fixedAxisIndex + 2) % 3] = b;
        }

        /// <summary>
        /// Copies this frame into target, creating target when it is null.
        /// </summary>
        public void CopyTo(ref Transform target)
        {
            if (target == null)
                target = new Transform();
            target.Set(m_origin, m_axes[0], m_axes[1], m_axes[2]);
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Parent to local: output = R^T·(input − origin) for a point, R^T·input for a vector.
        /// </summary>
        public void aaforw(bool isPoint, double[] input, ref double[] output)
        {
            double[] d = Copy3(input), r = new double[3];
            if (isPoint)
                NCMath.vminus(3, m_origin, d, ref d);
            for (int k = 0; k < 3; k++)
                r[k] = NCMath.dot(3, m_axes[k], d);
            Put(r, ref output);
        }

        /// <summary>
        /// Local to parent (inverse of aaforw): output = R·input + origin for a point, R·input for
        /// a vector.
        /// </summary>
        public void aaback(bool isPoint, double[] input, ref double[] output)
        {
            double[] r = isPoint ? Copy3(m_origin) : new double[3];
            for (int k = 0; k < 3; k++)
                NCMath.delta(r, input[k], m_axes[k], ref r);
            Put(r, ref output);
        }

        static double[] Copy3(double[] v)
        {
            return new[] { v[0], v[1], v[2] };
        }

        static void Put(double[] src, ref double[] dst)
        {
            if (dst == null || dst.Length < 3)
                dst = new double[3];
            Array.Copy(src, dst, 3);
        }

        #endregion
    }
}

