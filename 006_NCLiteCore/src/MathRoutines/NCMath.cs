/*
 * Vector algebra, degree trigonometry, angle mapping, projections, intersections and rotations
 * used by the measuring, constructing and calibrating commands. Vectors are double arrays (three
 * components unless a dimension n is passed), angles are in degrees, and results go to a ref
 * array that may be one of the inputs, so every result is computed into a temporary first and
 * copied at the end (a null or short result array is replaced by a new one). For the "2D"
 * members the first int is the index (0, 1, 2) of the axis normal to the working plane, so 2
 * works in XY. The point buffer and the least-squares fits are in NCMath.Fit.cs.
 */
using System;

namespace NCLiteCore.MathRoutines
{
    /// <summary>
    /// Static math routines of the core.
    /// </summary>
    public static partial class NCMath
    {
        #region Constants and debug

        const double DEG = Math.PI / 180.0;
        const double TINY = 1e-12;
        /// <summary>
        /// Tolerance of the closeness tests on machine positions and rotary angles.
        /// </summary>
        const double CLOSE_TOL = 0.001;
        static bool m_debug = false;

        /// <summary>
        /// Switches the diagnostic console output of NCMath (fits and DebugTransform) on or off.
        /// </summary>
        public static void SetMathDebug(bool on)
        {
            m_debug = on;
        }

        /// <summary>
        /// Writes a frame's origin and axes with a label when math debugging is on.
        /// </summary>
        public static void DebugTransform(string label, Transform t)
        {
            if (!m_debug)
                return;
            if (t == null)
            {
                Console.WriteLine("{0}: null", label);
                return;
            }
            Console.WriteLine("{0}: O({1}) X({2}) Y({3}) Z({4})", label, Fmt(t.Origin), Fmt(t.XVector), Fmt(t.YVector), Fmt(t.ZVector));
        }

        static string Fmt(double[] v)
        {
            return string.Join(", ", Array.ConvertAll(v, d => d.ToString("0.######")));
        }

        /// <summary>
        /// Copies the first n values of src into dst, replacing dst when it is null or too short.
        /// </summary>
        static void Put(double[] src, ref double[] dst, int n = 3)
        {
            if (dst == null || dst.Length < n)
                dst = new double[Math.Max(n, src.Length)];
            Array.Copy(src, dst, n);
        }

        #endregion

        #region Vector algebra

        /// <summary>
        /// Scalar product of the first n components.
        /// </summary>
        public static double dot(int n, double[] a, double[] b)
        {
            double s = 0.0;
            for (int i = 0; i < n; i++)
                s += a[i] * b[i];
            return s;
        }

        /// <summary>
        /// result = a × b (3D).
        /// </summary>
        public static void cross(double[] a, double[] b, ref double[] result)
        {
            double[] r = { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
            Put(r, ref result);
        }

        /// <summary>
        /// Scales the first n components of v to unit length and returns the length it had. A zero
        /// vector is left as it is and 0 is returned.
        /// </summary>
        public static double normalize(int n, ref double[] v)
        {
            double len = Length(n, v);
            if (len > 0.0)
                for (int i = 0; i < n; i++)
                    v[i] /= len;
            return len;
        }

        /// <summary>
        /// Euclidean norm of the first n components.
        /// </summary>
        public static double Length(int n, double[] v)
        {
            return Math.Sqrt(dot(n, v, v));
        }

        /// <summary>
        /// v[i] *= s for the first n components.
        /// </summary>
        public static void dscale(int n, double s, ref double[] v)
        {
            for (int i = 0; i < n; i++)
                v[i] *= s;
        }

        /// <summary>
        /// result = b − a over the first n components: the vector from a to b. The callers read it
        /// so: a sphere point's compensation vector vminus(centre, point) is its outward normal,
        /// as CommandCircle builds it for a boss; a probing return vector vminus(target, prehit)
        /// points back to the prehit; the sphere calibration's vminus(measured, artifact) is the
        /// same artifact-minus-measured tip offset that UpdateTipOffset and the ring calibration
        /// compute.
        /// </summary>
        public static void vminus(int n, double[] a, double[] b, ref double[] result)
        {
            double[] r = new double[n];
            for (int i = 0; i < n; i++)
                r[i] = b[i] - a[i];
            Put(r, ref result, n);
        }

        /// <summary>
        /// Copies the first n components of src into dst.
        /// </summary>
        public static void vcopy(int n, double[] src, ref double[] dst)
        {
            Put(src, ref dst, n);
        }

        /// <summary>
        /// Sets the first n components of v to 0.
        /// </summary>
        public static void zeroVector(int n, ref double[] v)
        {
            Put(new double[n], ref v, n);
        }

        /// <summary>
        /// result = p + s·dir: moves the point p by s along dir.
        /// </summary>
        public static void delta(double[] p, double s, double[] dir, ref double[] result)
        {
            double[] r = { p[0] + s * dir[0], p[1] + s * dir[1], p[2] + s * dir[2] };
            Put(r, ref result);
        }

        /// <summary>
        /// 3D distance |a − b|.
        /// </summary>
        public static double Distance(double[] a, double[] b)
        {
            return PointPointDistance(a, b);
        }

        /// <summary>
        /// 3D distance |a − b|.
        /// </summary>
        public static double PointPointDistance(double[] a, double[] b)
        {
            double[] d = new double[3];
            vminus(3, b, a, ref d);
            return Length(3, d);
        }

        /// <summary>
        /// Distance of a and b in the plane normal to axis k (the k component is ignored).
        /// </summary>
        public static double PointPointDistance2D(int k, double[] a, double[] b)
        {
            double[] d = new double[3];
            vminus(3, b, a, ref d);
            d[k] = 0.0;
            return Length(3, d);
        }

        /// <summary>
        /// True when a and b are parallel or anti-parallel: the sine of their angle is below 1e-6.
        /// </summary>
        public static bool IsParallel(int n, double[] a, double[] b)
        {
            double ab = dot(n, a, b), aa = dot(n, a, a), bb = dot(n, b, b);
            return aa * bb - ab * ab <= 1e-12 * aa * bb;
        }

        /// <summary>
        /// Element-wise equality (within 1e-9) of two arrays of the same length.
        /// </summary>
        public static bool arrayEquals(double[] a, double[] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (Math.Abs(a[i] - b[i]) > 1e-9)
                    return false;
            return true;
        }

        /// <summary>
        /// Turns v into the unit vector of its dominant principal axis, keeping that component's
        /// sign: (0.02, -0.1, -99.9) becomes (0, 0, -1). A zero vector stays zero.
        /// </summary>
        public static void PureVector(ref double[] v)
        {
            int k = 0;
            for (int i = 1; i < 3; i++)
                if (Math.Abs(v[i]) > Math.Abs(v[k]))
                    k = i;
            double[] r = new double[3];
            r[k] = Math.Sign(v[k]);
            Put(r, ref v);
        }

        /// <summary>
        /// Two unit vectors p1, p2 perpendicular to v and to each other, with (p1, p2, v)
        /// right-handed.
        /// </summary>
        public static void GetPerpendicularVectors(double[] v, ref double[] p1, ref double[] p2)
        {
            double[] n = { v[0], v[1], v[2] };
            normalize(3, ref n);
            // The coordinate axis least aligned with v gives a well-conditioned cross product.
            int k = 0;
            for (int i = 1; i < 3; i++)
                if (Math.Abs(n[i]) < Math.Abs(n[k]))
                    k = i;
            double[] e = new double[3];
            e[k] = 1.0;
            double[] a = new double[3], b = new double[3];
            cross(e, n, ref a);
            normalize(3, ref a);
            cross(n, a, ref b);
            Put(a, ref p1);
            Put(b, ref p2);
        }

        /// <summary>
        /// Unit vector of a measuring face: XPlus (1,0,0) ... ZMinus (0,0,-1); other faces give 0.
        /// </summary>
        public static void GetVector(global::Utilities.MeasurementFace face, ref double[] v)
        {
            double[] r = new double[3];
            int f = (int)face;
            if (f >= (int)global::Utilities.MeasurementFace.XPlus && f <= (int)global::Utilities.MeasurementFace.ZMinus)
                r[f % 3] = f < 3 ? 1.0 : -1.0;
            Put(r, ref v);
        }

        #endregion

        #region Degree trigonometry and angles

        /// <summary>sin of an angle in degrees.</summary>
        public static double DSin(double deg) { return Math.Sin(deg * DEG); }

        /// <summary>cos of an angle in degrees.</summary>
        public static double DCos(double deg) { return Math.Cos(deg * DEG); }

        /// <summary>tan of an angle in degrees.</summary>
        public static double DTan(double deg) { return Math.Tan(deg * DEG); }

        /// <summary>asin in degrees; x is clamped to [-1, 1].</summary>
        public static double DAsin(double x) { return Math.Asin(Math.Max(-1.0, Math.Min(1.0, x))) / DEG; }

        /// <summary>acos in degrees; x is clamped to [-1, 1].</summary>
        public static double DAcos(double x) { return Math.Acos(Math.Max(-1.0, Math.Min(1.0, x))) / DEG; }

        /// <summary>atan in degrees.</summary>
        public static double DAtan(double x) { return Math.Atan(x) / DEG; }

        /// <summary>atan2(y, x) in degrees, (-180, 180].</summary>
        public static double DAtan2(double y, double x) { return Math.Atan2(y, x) / DEG; }

        /// <summary>
        /// Unsigned angle in degrees, 0 to 180, between two 3D vectors.
        /// </summary>
        public static double AngleBetween3D(double[] a, double[] b)
        {
            double[] c = new double[3];
            cross(a, b, ref c);
            return DAtan2(Length(3, c), dot(3, a, b));
        }

        /// <summary>
        /// Unsigned angle in degrees, 0 to 180, between a and b projected onto the plane normal to
        /// axis k. Callers attach the sense themselves (from a component, a cross product or the
        /// rotary direction).
        /// </summary>
        public static double AngleBetween2D(int k, double[] a, double[] b)
        {
            int i = (k + 1) % 3, j = (k + 2) % 3;
            return DAtan2(Math.Abs(a[i] * b[j] - a[j] * b[i]), a[i] * b[i] + a[j] * b[j]);
        }

        /// <summary>
        /// Maps an angle to [0, 360).
        /// </summary>
        public static double MapAngle0To360(double deg)
        {
            double a = deg % 360.0;
            if (a < 0.0)
                a += 360.0;
            return a >= 360.0 ? 0.0 : a;
        }

        /// <summary>
        /// Maps an angle to (-180, 180].
        /// </summary>
        public static double MapAngleMinus180To180(double deg)
        {
            double a = MapAngle0To360(deg);
            return a > 180.0 ? a - 360.0 : a;
        }

        /// <summary>
        /// Folds an angle modulo 180 to (-90, 90], the orientation of a line regardless of its
        /// direction: 179 gives -1.
        /// </summary>
        public static double MapAngleMinus90To90(double deg)
        {
            double a = MapAngle0To360(deg) % 180.0;
            return a > 90.0 ? a - 180.0 : a;
        }

        /// <summary>
        /// Included angle of the shorter arc between two rotary angles and its middle angle: 10 and
        /// 40 give 30 and 25; 350 and 10 give 20 and 0 (360).
        /// </summary>
        public static void CaculateTheIncludeAndMidAngles(double startDeg, double endDeg, out double includedDeg, out double midDeg)
        {
            double s = MapAngle0To360(startDeg), e = MapAngle0To360(endDeg);
            includedDeg = Math.Abs(s - e);
            if (includedDeg > 180.0)
            {
                includedDeg = 360.0 - includedDeg;
                double ss = MapAngleMinus180To180(s), es = MapAngleMinus180To180(e);
                midDeg = MapAngle0To360(Math.Min(ss, es) + includedDeg / 2.0);
            }
            else
                midDeg = (s + e) / 2.0;
        }

        /// <summary>
        /// True when two rotary angles agree modulo 360 within 0.001 degree.
        /// </summary>
        public static bool CheckRotAnglesSame(double a, double b)
        {
            return Math.Abs(MapAngleMinus180To180(a - b)) < CLOSE_TOL;
        }

        /// <summary>
        /// True when two values agree within 0.001.
        /// </summary>
        public static bool CheckDoubleClosetoSame(double a, double b)
        {
            return Math.Abs(a - b) < CLOSE_TOL;
        }

        /// <summary>
        /// Rounds to the given number of decimals, halves away from zero.
        /// </summary>
        public static double Round(double value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Linear interpolation y1 + (x − x1)(y2 − y1)/(x2 − x1); y1 when x1 equals x2.
        /// </summary>
        public static double LinearInerpolate(double x, double x1, double x2, double y1, double y2)
        {
            if (x2 == x1)
                return y1;
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        #endregion

        #region Projections and intersections

        /// <summary>
        /// Orthogonal projection of point onto the plane through planePoint with normal planeNormal.
        /// </summary>
        public static void PointProjectPlane(double[] planePoint, double[] planeNormal, double[] point, ref double[] result)
        {
            double nn = dot(3, planeNormal, planeNormal);
            double t = nn > 0.0 ? (dot(3, point, planeNormal) - dot(3, planePoint, planeNormal)) / nn : 0.0;
            double[] r = new double[3];
            delta(point, -t, planeNormal, ref r);
            Put(r, ref result);
        }

        /// <summary>
        /// Projects the vector v onto the plane normal to planeNormal.
        /// </summary>
        public static void VectorProjectPlane(double[] planeNormal, double[] v, ref double[] result)
        {
            double[] zero = new double[3];
            PointProjectPlane(zero, planeNormal, v, ref result);
        }

        /// <summary>
        /// Signed distance of point along the line direction, measured from linePoint; projected
        /// gets the foot of point on the line.
        /// </summary>
        public static double ProjectedDistance(double[] linePoint, double[] dir, double[] point, ref double[] projected)
        {
            double[] u = { dir[0], dir[1], dir[2] }, d = new double[3], r = new double[3];
            normalize(3, ref u);
            vminus(3, linePoint, point, ref d);
            double t = dot(3, d, u);
            delta(linePoint, t, u, ref r);
            Put(r, ref projected);
            return t;
        }

        /// <summary>
        /// ProjectedDistance in the plane normal to axis k: the k components are ignored and the
        /// foot keeps linePoint's k component.
        /// </summary>
        public static double ProjectedDistance2D(int k, double[] linePoint, double[] dir, double[] point, ref double[] projected)
        {
            double[] u = { dir[0], dir[1], dir[2] }, p = { point[0], point[1], point[2] };
            u[k] = 0.0;
            p[k] = linePoint[k];
            return ProjectedDistance(linePoint, u, p, ref projected);
        }

        /// <summary>
        /// Foot of the perpendicular from point to the 3D line.
        /// </summary>
        public static void PointProjectLine3D(double[] linePoint, double[] lineDir, double[] point, ref double[] result)
        {
            ProjectedDistance(linePoint, lineDir, point, ref result);
        }

        /// <summary>
        /// Distance from point to the 3D line; foot gets the foot of the perpendicular.
        /// </summary>
        public static double PointLineDistance(double[] linePoint, double[] lineDir, double[] point, ref double[] foot)
        {
            double[] f = new double[3];
            ProjectedDistance(linePoint, lineDir, point, ref f);
            double d = PointPointDistance(point, f);
            Put(f, ref foot);
            return d;
        }

        /// <summary>
        /// PointLineDistance in the plane normal to axis k; the foot keeps linePoint's k component.
        /// </summary>
        public static double PointLineDistance2D(int k, double[] linePoint, double[] lineDir, double[] point, ref double[] foot)
        {
            double[] f = new double[3];
            ProjectedDistance2D(k, linePoint, lineDir, point, ref f);
            double d = PointPointDistance2D(k, point, f);
            Put(f, ref foot);
            return d;
        }

        /// <summary>
        /// Intersection of the line (lineDir, linePoint) with the plane (planeNormal, planePoint).
        /// A line parallel to the plane leaves result unchanged.
        /// </summary>
        public static void PlaneLineIntersection(double[] lineDir, double[] linePoint, double[] planeNormal, double[] planePoint, ref double[] result)
        {
            double nd = dot(3, planeNormal, lineDir);
            if (Math.Abs(nd) < TINY * Length(3, planeNormal) * Length(3, lineDir) || nd == 0.0)
                return;
            double t = (dot(3, planeNormal, planePoint) - dot(3, planeNormal, linePoint)) / nd;
            delta(linePoint, t, lineDir, ref result);
        }

        /// <summary>
        /// Intersection of two lines (point, direction) in the plane normal to axis k; the result
        /// keeps p1's k component. Parallel lines leave result unchanged.
        /// </summary>
        public static void LineLineIntersect2D(int k, double[] p1, double[] d1, double[] p2, double[] d2, ref double[] result)
        {
            int i = (k + 1) % 3, j = (k + 2) % 3;
            double den = d1[i] * d2[j] - d1[j] * d2[i];
            if (Math.Abs(den) <= TINY * Hypot(d1[i], d1[j]) * Hypot(d2[i], d2[j]))
                return;
            double t = ((p2[i] - p1[i]) * d2[j] - (p2[j] - p1[j]) * d2[i]) / den;
            double[] r = new double[3];
            r[i] = p1[i] + t * d1[i];
            r[j] = p1[j] + t * d1[j];
            r[k] = p1[k];
            Put(r, ref result);
        }

        /// <summary>
        /// Closest points of two 3D lines: closestOn1 on the first, closestOn2 on the second (the
        /// intersection when they meet). Returns false, leaving both unchanged, for parallel lines.
        /// </summary>
        public static bool LineLineIntersect3D(double[] p1, double[] d1, double[] p2, double[] d2, ref double[] closestOn1, ref double[] closestOn2)
        {
            double a = dot(3, d1, d1), b = dot(3, d1, d2), c = dot(3, d2, d2);
            double[] w = new double[3];
            vminus(3, p2, p1, ref w);
            double d = dot(3, d1, w), e = dot(3, d2, w);
            double den = a * c - b * b;
            if (den <= 1e-12 * a * c)
                return false;
            double s = (b * e - c * d) / den, t = (a * e - b * d) / den;
            double[] q1 = new double[3], q2 = new double[3];
            delta(p1, s, d1, ref q1);
            delta(p2, t, d2, ref q2);
            Put(q1, ref closestOn1);
            Put(q2, ref closestOn2);
            return true;
        }

        #endregion

        #region Rotations

        /// <summary>
        /// Rotates v by angleDeg about coordinate axis k (0 = X, 1 = Y, 2 = Z), right-hand rule.
        /// </summary>
        public static void RotateVector2D(int k, double[] v, double angleDeg, ref double[] result)
        {
            int i = (k + 1) % 3, j = (k + 2) % 3;
            double c = DCos(angleDeg), s = DSin(angleDeg);
            double[] r = new double[3];
            r[i] = v[i] * c - v[j] * s;
            r[j] = v[i] * s + v[j] * c;
            r[k] = v[k];
            Put(r, ref result);
        }

        /// <summary>
        /// Rotates the point p by angleDeg about the line through pivot parallel to axis k.
        /// </summary>
        public static void RotatePoint2D(int k, double[] pivot, double[] p, double angleDeg, ref double[] result)
        {
            double[] d = new double[3];
            vminus(3, pivot, p, ref d);
            RotateVector2D(k, d, angleDeg, ref d);
            delta(pivot, 1.0, d, ref d);
            d[k] = p[k];
            Put(d, ref result);
        }

        /// <summary>
        /// Rotates v by angleDeg about the direction axis (Rodrigues, right-hand rule).
        /// </summary>
        public static void RotateVector3D(double[] v, double[] axis, double angleDeg, ref double[] result)
        {
            double[] u = { axis[0], axis[1], axis[2] }, uxv = new double[3];
            normalize(3, ref u);
            cross(u, v, ref uxv);
            double c = DCos(angleDeg), s = DSin(angleDeg), uv = dot(3, u, v) * (1.0 - c);
            double[] r = new double[3];
            for (int i = 0; i < 3; i++)
                r[i] = v[i] * c + uxv[i] * s + u[i] * uv;
            Put(r, ref result);
        }

        /// <summary>
        /// Rotates the point p by angleDeg about the line through pivot along axis.
        /// </summary>
        public static void RotatePoint3D(double[] pivot, double[] axis, double[] p, double angleDeg, ref double[] result)
        {
            double[] d = new double[3];
            vminus(3, pivot, p, ref d);
            RotateVector3D(d, axis, angleDeg, ref d);
            delta(pivot, 1.0, d, ref d);
            Put(d, ref result);
        }

        #endregion
    }
}
