/*
 * The shared point buffer and the least-squares fits of NCMath. The fits take no points: they
 * read what SetPointBufferSize and AddPointToMath loaded (CommandPointBuffer.TransferBuffer2D/3D)
 * and return 0 (fit.SUCCESS) or a fit code. Circle, sphere, plane and lines start from a closed
 * form (algebraic circle/sphere, principal axes of the scatter); circle and sphere are then
 * refined to the geometric least-squares solution, and the partial-arc circle, the cylinder and
 * the cone iterate (Levenberg-Marquardt) from the seed the caller passes in. The form error
 * returned is the peak-to-valley of the orthogonal residuals about the fitted geometry
 * (roundness, straightness, flatness, sphericity, cylindricity, cone form); for the 3D line it
 * is the diameter of the zone around the fitted axis.
 */
using System;

namespace NCLiteCore.MathRoutines
{
    /// <summary>
    /// Result codes of the NCMath fits; SUCCESS must stay 0.
    /// </summary>
    public enum fit
    {
        SUCCESS = 0,
        NOT_ENOUGH_POINTS = 1,
        SINGULAR = 2,
        NO_CONVERGENCE = 3
    }

    public static partial class NCMath
    {
        #region Point buffer

        static double[,] m_points = new double[0, 3];
        static int m_numPoints = 0;
        static int m_pointDim = 3;

        /// <summary>
        /// Clears the shared point buffer and sizes it for count points of dimension dim (2 for the
        /// in-plane fits, 3 for the spatial ones).
        /// </summary>
        public static void SetPointBufferSize(int count, int dim)
        {
            m_numPoints = Math.Max(0, count);
            m_pointDim = dim;
            m_points = new double[m_numPoints, 3];
        }

        /// <summary>
        /// Stores point number index (0-based, below the buffer size). The in-plane fits use x
        /// and y only.
        /// </summary>
        public static void AddPointToMath(int index, double x, double y, double z)
        {
            m_points[index, 0] = x;
            m_points[index, 1] = y;
            m_points[index, 2] = z;
        }

        static double[] Pt(int i)
        {
            return new double[] { m_points[i, 0], m_points[i, 1], m_points[i, 2] };
        }

        /// <summary>
        /// Mean of the first dim coordinates of the buffer points.
        /// </summary>
        static double[] Centroid(int dim)
        {
            double[] c = new double[3];
            for (int i = 0; i < m_numPoints; i++)
                for (int k = 0; k < dim; k++)
                    c[k] += m_points[i, k] / m_numPoints;
            return c;
        }

        static double PeakToValley(double[] r)
        {
            double min = double.MaxValue, max = double.MinValue;
            foreach (double v in r)
            {
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            return r.Length > 0 ? max - min : 0.0;
        }

        static void Log(string format, params object[] args)
        {
            if (m_debug)
                Console.WriteLine("[NCMath] " + format, args);
        }

        #endregion

        #region Linear algebra helpers

        /// <summary>
        /// Solves A x = b (n × n) by Gaussian elimination with partial pivoting; b gets x. Returns
        /// false for a singular matrix.
        /// </summary>
        static bool Solve(double[,] A, double[] b, int n)
        {
            double scale = 0.0;
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    scale = Math.Max(scale, Math.Abs(A[i, j]));
            for (int c = 0; c < n; c++)
            {
                int p = c;
                for (int r = c + 1; r < n; r++)
                    if (Math.Abs(A[r, c]) > Math.Abs(A[p, c]))
                        p = r;
                if (Math.Abs(A[p, c]) <= 1e-13 * scale || scale == 0.0)
                    return false;
                for (int j = 0; j < n; j++)
                {
                    double t = A[c, j]; A[c, j] = A[p, j]; A[p, j] = t;
                }
                double tb = b[c]; b[c] = b[p]; b[p] = tb;
                for (int r = c + 1; r < n; r++)
                {
                    double f = A[r, c] / A[c, c];
                    for (int j = c; j < n; j++)
                        A[r, j] -= f * A[c, j];
                    b[r] -= f * b[c];
                }
            }
            for (int r = n - 1; r >= 0; r--)
            {
                for (int j = r + 1; j < n; j++)
                    b[r] -= A[r, j] * b[j];
                b[r] /= A[r, r];
            }
            return true;
        }

        /// <summary>
        /// Eigen decomposition of the symmetric 3 × 3 scatter matrix of the buffer points about
        /// their centroid (Jacobi rotations). Returns the eigenvalues ascending; vec[k] is the unit
        /// eigenvector of value k.
        /// </summary>
        static double[] ScatterEigen(double[] centroid, out double[][] vec)
        {
            double[,] a = new double[3, 3];
            for (int i = 0; i < m_numPoints; i++)
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        a[r, c] += (m_points[i, r] - centroid[r]) * (m_points[i, c] - centroid[c]);
            double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = Math.Abs(a[0, 1]) + Math.Abs(a[0, 2]) + Math.Abs(a[1, 2]);
                if (off <= 1e-30 + 1e-15 * (Math.Abs(a[0, 0]) + Math.Abs(a[1, 1]) + Math.Abs(a[2, 2])))
                    break;
                for (int p = 0; p < 2; p++)
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (a[p, q] == 0.0)
                            continue;
                        double theta = (a[q, q] - a[p, p]) / (2.0 * a[p, q]);
                        double t = Math.Sign(theta == 0.0 ? 1.0 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1.0));
                        double c = 1.0 / Math.Sqrt(t * t + 1.0), s = t * c;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = c * akp - s * akq;
                            a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk;
                            a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
            }
            int[] order = { 0, 1, 2 };
            Array.Sort(new double[] { a[0, 0], a[1, 1], a[2, 2] }, order);
            vec = new double[3][];
            double[] val = new double[3];
            for (int k = 0; k < 3; k++)
            {
                val[k] = a[order[k], order[k]];
                vec[k] = new double[] { v[0, order[k]], v[1, order[k]], v[2, order[k]] };
            }
            return val;
        }

        /// <summary>
        /// Orients a fitted direction: along the caller's seed when the seed is not zero, else
        /// along the given fallback.
        /// </summary>
        static void Orient(double[] dir, double[] seed, double[] fallback)
        {
            double s = seed != null && Length(3, seed) > 0.0 ? dot(3, dir, seed) : dot(3, dir, fallback);
            if (s < 0.0)
                dscale(3, -1.0, ref dir);
        }

        /// <summary>
        /// Residual function for Refine: fills res (one value per buffer point) for the current
        /// state moved by the parameter step d.
        /// </summary>
        delegate void Residuals(double[] d, double[] res);

        /// <summary>
        /// Levenberg-Marquardt minimisation of the sum of squared residuals over np parameter
        /// steps, with a central-difference Jacobian. Each accepted step is handed to apply, which
        /// moves the state; the residual function always works relative to the current state.
        /// Returns false when no convergence was reached in 200 iterations.
        /// </summary>
        static bool Refine(int np, Residuals resid, Action<double[]> apply)
        {
            int m = m_numPoints;
            double[] zero = new double[np], r = new double[m], rt = new double[m], rm = new double[m];
            double[,] J = new double[m, np];
            resid(zero, r);
            double cost = dot(m, r, r), lambda = 1e-3;
            for (int it = 0; it < 200; it++)
            {
                for (int j = 0; j < np; j++)
                {
                    double[] d = new double[np];
                    d[j] = 1e-6;
                    resid(d, rt);
                    d[j] = -1e-6;
                    resid(d, rm);
                    for (int i = 0; i < m; i++)
                        J[i, j] = (rt[i] - rm[i]) / 2e-6;
                }
                double[,] JtJ = new double[np, np];
                double[] g = new double[np];
                for (int a = 0; a < np; a++)
                {
                    for (int i = 0; i < m; i++)
                        g[a] -= J[i, a] * r[i];
                    for (int b = 0; b < np; b++)
                        for (int i = 0; i < m; i++)
                            JtJ[a, b] += J[i, a] * J[i, b];
                }
                while (true)
                {
                    double[,] A = (double[,])JtJ.Clone();
                    double[] step = (double[])g.Clone();
                    for (int a = 0; a < np; a++)
                        A[a, a] += lambda * (JtJ[a, a] + 1e-12);
                    if (Solve(A, step, np))
                    {
                        resid(step, rt);
                        double newCost = dot(m, rt, rt);
                        if (newCost < cost)
                        {
                            apply(step);
                            Array.Copy(rt, r, m);
                            bool done = cost - newCost <= 1e-12 * cost || Length(np, step) < 1e-12;
                            cost = newCost;
                            lambda = Math.Max(lambda * 0.1, 1e-12);
                            if (done)
                                return true;
                            break;
                        }
                    }
                    lambda *= 10.0;
                    // No step lowers the cost any more: the state is at the minimum.
                    if (lambda > 1e10)
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Fits

        /// <summary>
        /// Least-squares circle through the buffer points (x, y; at least 3): centre, radius and
        /// roundness. An algebraic fit is refined to the geometric least-squares circle.
        /// </summary>
        public static int FitCircle(out double cx, out double cy, out double radius, out double formError)
        {
            cx = cy = radius = formError = 0.0;
            if (m_numPoints < 3)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] c = Centroid(2);
            // x² + y² + D·x + E·y + F = 0 about the centroid, by linear least squares.
            double[,] A = new double[3, 3];
            double[] b = new double[3];
            for (int i = 0; i < m_numPoints; i++)
            {
                double x = m_points[i, 0] - c[0], y = m_points[i, 1] - c[1];
                double[] row = { x, y, 1.0 };
                for (int p = 0; p < 3; p++)
                {
                    for (int q = 0; q < 3; q++)
                        A[p, q] += row[p] * row[q];
                    b[p] -= row[p] * (x * x + y * y);
                }
            }
            if (!Solve(A, b, 3))
                return (int)fit.SINGULAR;
            double[] s = { c[0] - b[0] / 2.0, c[1] - b[1] / 2.0, 0.0 };
            s[2] = Math.Sqrt(Math.Max(0.0, b[0] * b[0] / 4.0 + b[1] * b[1] / 4.0 - b[2]));
            return CircleGeometric(s, out cx, out cy, out radius, out formError);
        }

        /// <summary>
        /// Least-squares circle of a partial arc (x, y; at least 3 points). radius comes in as the
        /// seed (e.g. from the chord of the arc) and goes out fitted. The seed centre lies on the
        /// bisector of the first and last points, on the concave side of the arc, and the
        /// geometric fit iterates from there.
        /// </summary>
        public static int FitCircleR(out double cx, out double cy, ref double radius, out double formError)
        {
            cx = cy = formError = 0.0;
            if (m_numPoints < 3)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] p0 = Pt(0), p1 = Pt(m_numPoints - 1), mid = new double[3], chord = new double[3];
            p0[2] = p1[2] = 0.0;
            vminus(3, p0, p1, ref chord);
            double half = normalize(3, ref chord) / 2.0;
            if (half <= 0.0)
                return (int)fit.SINGULAR;
            delta(p0, half, chord, ref mid);
            double[] toCenter = { -chord[1], chord[0], 0.0 };
            // The arc bulges away from its centre: the centre is on the side opposite the points'
            // mean offset from the chord.
            double[] m = Centroid(2), dm = new double[3];
            m[2] = 0.0;
            vminus(3, mid, m, ref dm);
            if (dot(3, dm, toCenter) > 0.0)
                dscale(3, -1.0, ref toCenter);
            double r = Math.Max(Math.Abs(radius), half);
            double[] s = new double[3];
            delta(mid, Math.Sqrt(r * r - half * half), toCenter, ref s);
            s[2] = r;
            int ret = CircleGeometric(s, out cx, out cy, out double rr, out formError);
            if (ret == (int)fit.SUCCESS)
                radius = rr;
            return ret;
        }

        /// <summary>
        /// Geometric circle fit from the seed s = (cx, cy, r).
        /// </summary>
        static int CircleGeometric(double[] s, out double cx, out double cy, out double radius, out double formError)
        {
            Residuals res = (d, r) =>
            {
                for (int i = 0; i < m_numPoints; i++)
                    r[i] = Hypot(m_points[i, 0] - s[0] - d[0], m_points[i, 1] - s[1] - d[1]) - s[2] - d[2];
            };
            bool ok = Refine(3, res, d => { for (int k = 0; k < 3; k++) s[k] += d[k]; });
            double[] e = new double[m_numPoints];
            res(new double[3], e);
            cx = s[0]; cy = s[1]; radius = Math.Abs(s[2]);
            formError = PeakToValley(e);
            Log("FitCircle ({0}, {1}) R {2} form {3}", cx, cy, radius, formError);
            if (!ok || double.IsNaN(cx + cy + radius))
                return (int)fit.NO_CONVERGENCE;
            return (int)fit.SUCCESS;
        }

        static double Hypot(double a, double b)
        {
            return Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// Least-squares 2D line of the buffer points (x, y; at least 2): (px, py) is the centroid,
        /// (dx, dy) the unit direction, pointing from the first toward the last point, and
        /// straightness the peak-to-valley of the perpendicular residuals.
        /// </summary>
        public static int FitLine(out double px, out double py, out double dx, out double dy, out double straightness)
        {
            px = py = dx = dy = straightness = 0.0;
            if (m_numPoints < 2)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] c = Centroid(2);
            double sxx = 0.0, syy = 0.0, sxy = 0.0;
            for (int i = 0; i < m_numPoints; i++)
            {
                double x = m_points[i, 0] - c[0], y = m_points[i, 1] - c[1];
                sxx += x * x; syy += y * y; sxy += x * y;
            }
            if (sxx + syy <= 0.0)
                return (int)fit.SINGULAR;
            double a = 0.5 * Math.Atan2(2.0 * sxy, sxx - syy);
            double[] d = { Math.Cos(a), Math.Sin(a), 0.0 }, first = Pt(0), last = Pt(m_numPoints - 1), run = new double[3];
            first[2] = last[2] = 0.0;
            vminus(3, first, last, ref run);
            Orient(d, null, run);
            double[] e = new double[m_numPoints];
            for (int i = 0; i < m_numPoints; i++)
                e[i] = (m_points[i, 1] - c[1]) * d[0] - (m_points[i, 0] - c[0]) * d[1];
            px = c[0]; py = c[1]; dx = d[0]; dy = d[1];
            straightness = PeakToValley(e);
            Log("FitLine ({0}, {1}) dir ({2}, {3}) form {4}", px, py, dx, dy, straightness);
            return (int)fit.SUCCESS;
        }

        /// <summary>
        /// Least-squares 3D line (principal axis) of the buffer points (at least 2): point is the
        /// centroid, direction the unit axis, kept on the side of the incoming direction when that
        /// is not zero (else from the first toward the last point); formError is twice the largest
        /// distance of a point from the axis.
        /// </summary>
        public static int FitLine3D(ref double[] point, ref double[] direction, out double formError)
        {
            formError = 0.0;
            if (m_numPoints < 2)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] c = Centroid(3);
            double[][] vec;
            double[] val = ScatterEigen(c, out vec);
            if (val[2] <= 0.0)
                return (int)fit.SINGULAR;
            double[] d = vec[2], run = new double[3], foot = new double[3];
            vminus(3, Pt(0), Pt(m_numPoints - 1), ref run);
            Orient(d, direction, run);
            double max = 0.0;
            for (int i = 0; i < m_numPoints; i++)
                max = Math.Max(max, PointLineDistance(c, d, Pt(i), ref foot));
            formError = 2.0 * max;
            Put(c, ref point);
            Put(d, ref direction);
            Log("FitLine3D ({0}) dir ({1}) form {2}", Fmt(c), Fmt(d), formError);
            return (int)fit.SUCCESS;
        }

        /// <summary>
        /// Least-squares plane of the buffer points (at least 3, not on one line): point is the
        /// centroid, normal the unit normal, kept on the side of the incoming normal when that is
        /// not zero (else with its largest component positive); formError is the flatness.
        /// </summary>
        public static int FitPlane(ref double[] point, ref double[] normal, out double formError)
        {
            formError = 0.0;
            if (m_numPoints < 3)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] c = Centroid(3);
            double[][] vec;
            double[] val = ScatterEigen(c, out vec);
            // Points on one line leave two eigenvalues at zero: no unique plane.
            if (val[1] <= 1e-12 * val[2] || val[2] <= 0.0)
                return (int)fit.SINGULAR;
            double[] n = vec[0], fallback = new double[3];
            int k = 0;
            for (int i = 1; i < 3; i++)
                if (Math.Abs(n[i]) > Math.Abs(n[k]))
                    k = i;
            fallback[k] = 1.0;
            Orient(n, normal, fallback);
            double[] e = new double[m_numPoints], d = new double[3];
            for (int i = 0; i < m_numPoints; i++)
            {
                vminus(3, c, Pt(i), ref d);
                e[i] = dot(3, d, n);
            }
            formError = PeakToValley(e);
            Put(c, ref point);
            Put(n, ref normal);
            Log("FitPlane ({0}) normal ({1}) form {2}", Fmt(c), Fmt(n), formError);
            return (int)fit.SUCCESS;
        }

        /// <summary>
        /// Least-squares sphere of the buffer points (at least 4, not on one plane): centre,
        /// radius and sphericity. The incoming centre is not needed: an algebraic fit seeds the
        /// geometric one.
        /// </summary>
        public static int FitSphere(ref double[] center, out double radius, out double formError)
        {
            radius = formError = 0.0;
            if (m_numPoints < 4)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] c = Centroid(3);
            // x² + y² + z² + D·x + E·y + F·z + G = 0 about the centroid.
            double[,] A = new double[4, 4];
            double[] b = new double[4];
            for (int i = 0; i < m_numPoints; i++)
            {
                double[] p = Pt(i);
                vminus(3, c, p, ref p);
                double[] row = { p[0], p[1], p[2], 1.0 };
                for (int q = 0; q < 4; q++)
                {
                    for (int w = 0; w < 4; w++)
                        A[q, w] += row[q] * row[w];
                    b[q] -= row[q] * dot(3, p, p);
                }
            }
            if (!Solve(A, b, 4))
                return (int)fit.SINGULAR;
            double[] s = { c[0] - b[0] / 2.0, c[1] - b[1] / 2.0, c[2] - b[2] / 2.0, 0.0 };
            s[3] = Math.Sqrt(Math.Max(0.0, (b[0] * b[0] + b[1] * b[1] + b[2] * b[2]) / 4.0 - b[3]));
            Residuals res = (d, r) =>
            {
                for (int i = 0; i < m_numPoints; i++)
                {
                    double x = m_points[i, 0] - s[0] - d[0], y = m_points[i, 1] - s[1] - d[1], z = m_points[i, 2] - s[2] - d[2];
                    r[i] = Math.Sqrt(x * x + y * y + z * z) - s[3] - d[3];
                }
            };
            bool ok = Refine(4, res, d => { for (int k = 0; k < 4; k++) s[k] += d[k]; });
            double[] e = new double[m_numPoints];
            res(new double[4], e);
            radius = Math.Abs(s[3]);
            formError = PeakToValley(e);
            Put(s, ref center);
            Log("FitSphere ({0}) R {1} form {2}", Fmt(new[] { s[0], s[1], s[2] }), radius, formError);
            return ok && !double.IsNaN(radius) ? (int)fit.SUCCESS : (int)fit.NO_CONVERGENCE;
        }

        /// <summary>
        /// Least-squares cylinder of the buffer points (at least 5), iterated from the seed axis
        /// point, axis direction and radius, which come back fitted: axisPoint is moved only across
        /// the axis, axisDir stays a unit vector on the seed's side; formError is cylindricity.
        /// </summary>
        public static int FitCylinder(ref double[] axisPoint, ref double[] axisDir, ref double radius, out double formError)
        {
            formError = 0.0;
            if (m_numPoints < 5)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] P = { axisPoint[0], axisPoint[1], axisPoint[2] }, n = { axisDir[0], axisDir[1], axisDir[2] };
            if (normalize(3, ref n) <= 0.0)
                return (int)fit.SINGULAR;
            double[] u = new double[3], v = new double[3];
            double R = radius;
            GetPerpendicularVectors(n, ref u, ref v);
            // Step d = (move of P along u, v; tilt of n toward u, v; change of radius).
            Residuals res = (d, r) =>
            {
                double[] p = new double[3], a = new double[3], x = new double[3], t = new double[3];
                for (int k = 0; k < 3; k++)
                {
                    p[k] = P[k] + d[0] * u[k] + d[1] * v[k];
                    a[k] = n[k] + d[2] * u[k] + d[3] * v[k];
                }
                normalize(3, ref a);
                for (int i = 0; i < m_numPoints; i++)
                {
                    for (int k = 0; k < 3; k++)
                        x[k] = m_points[i, k] - p[k];
                    cross(x, a, ref t);
                    r[i] = Length(3, t) - R - d[4];
                }
            };
            bool ok = Refine(5, res, d =>
            {
                for (int k = 0; k < 3; k++)
                {
                    P[k] += d[0] * u[k] + d[1] * v[k];
                    n[k] += d[2] * u[k] + d[3] * v[k];
                }
                normalize(3, ref n);
                R += d[4];
                GetPerpendicularVectors(n, ref u, ref v);
            });
            double[] e = new double[m_numPoints];
            res(new double[5], e);
            formError = PeakToValley(e);
            if (!ok || double.IsNaN(R + P[0] + P[1] + P[2] + n[0] + n[1] + n[2]))
                return (int)fit.NO_CONVERGENCE;
            radius = Math.Abs(R);
            Put(P, ref axisPoint);
            Put(n, ref axisDir);
            Log("FitCylinder ({0}) dir ({1}) R {2} form {3}", Fmt(P), Fmt(n), radius, formError);
            return (int)fit.SUCCESS;
        }

        /// <summary>
        /// Least-squares cone of the buffer points (at least 6), iterated from the seed apex, axis
        /// direction (pointing from the apex into the cone) and half angle in degrees, which come
        /// back fitted; formError is the peak-to-valley of the distances to the cone surface.
        /// </summary>
        public static int FitCone(ref double[] apex, ref double[] axisDir, ref double halfAngleDeg, out double formError)
        {
            formError = 0.0;
            if (m_numPoints < 6)
                return (int)fit.NOT_ENOUGH_POINTS;
            double[] A = { apex[0], apex[1], apex[2] }, n = { axisDir[0], axisDir[1], axisDir[2] };
            if (normalize(3, ref n) <= 0.0)
                return (int)fit.SINGULAR;
            double[] u = new double[3], v = new double[3];
            double th = halfAngleDeg * DEG;
            GetPerpendicularVectors(n, ref u, ref v);
            // Step d = (move of the apex along x, y, z; tilt of n toward u, v; change of angle).
            // A point at axial distance h and radial distance q from the apex lies
            // q·cos(θ) − h·sin(θ) off the cone surface.
            Residuals res = (d, r) =>
            {
                double[] a = new double[3], x = new double[3];
                for (int k = 0; k < 3; k++)
                    a[k] = n[k] + d[3] * u[k] + d[4] * v[k];
                normalize(3, ref a);
                double c = Math.Cos(th + d[5]), s = Math.Sin(th + d[5]);
                for (int i = 0; i < m_numPoints; i++)
                {
                    for (int k = 0; k < 3; k++)
                        x[k] = m_points[i, k] - A[k] - d[k];
                    double h = dot(3, x, a), q = Math.Sqrt(Math.Max(0.0, dot(3, x, x) - h * h));
                    r[i] = q * c - h * s;
                }
            };
            bool ok = Refine(6, res, d =>
            {
                for (int k = 0; k < 3; k++)
                {
                    A[k] += d[k];
                    n[k] += d[3] * u[k] + d[4] * v[k];
                }
                normalize(3, ref n);
                th += d[5];
                GetPerpendicularVectors(n, ref u, ref v);
            });
            double[] e = new double[m_numPoints];
            res(new double[6], e);
            formError = PeakToValley(e);
            if (!ok || double.IsNaN(th + A[0] + A[1] + A[2] + n[0] + n[1] + n[2]))
                return (int)fit.NO_CONVERGENCE;
            // A negative angle is the same cone with the axis reversed.
            if (th < 0.0)
            {
                th = -th;
                dscale(3, -1.0, ref n);
            }
            halfAngleDeg = th / DEG;
            Put(A, ref apex);
            Put(n, ref axisDir);
            Log("FitCone apex ({0}) dir ({1}) angle {2} form {3}", Fmt(A), Fmt(n), halfAngleDeg, formError);
            return (int)fit.SUCCESS;
        }

        #endregion

        #region Probing patterns

        /// <summary>
        /// Spiral of numPoints probing directions spread evenly (equal area) over a hemisphere,
        /// from the equator toward the pole, each next to the one before. anglePairs[i, 0] is the
        /// elevation above the measuring plane (times dirFactor, so -1 gives the other
        /// hemisphere) and anglePairs[i, 1] the azimuth in [0, 360), both in degrees. Returns the
        /// number of points produced.
        /// </summary>
        public static int CreateSpiralSpherePoints(int numPoints, int dirFactor, out double[,] anglePairs)
        {
            int count = Math.Max(0, numPoints);
            anglePairs = new double[count, 2];
            double azimuth = 0.0;
            for (int i = 0; i < count; i++)
            {
                double z = (double)i / count;
                if (i > 0)
                    azimuth += 3.6 / Math.Sqrt(2.0 * count * (1.0 - z * z)) / DEG;
                anglePairs[i, 0] = dirFactor * Math.Asin(z) / DEG;
                anglePairs[i, 1] = MapAngle0To360(azimuth);
            }
            return count;
        }

        #endregion
    }
}
