/*
 * Tests of NCLiteCore.MathRoutines: points generated on a known circle, partial arc, line,
 * plane, sphere, cylinder and cone (general positions, ±2 µm noise) are loaded into the shared
 * NCMath buffer the way CommandPointBuffer does, and each fit must return that geometry within
 * the stated tolerance; frames must map there and back; too few points must fail.
 */
using System;
using System.Collections.Generic;
using NCLiteCore.MathRoutines;
using Xunit;

namespace NCLiteCore.Tests
{
    /// <summary>
    /// Each Fact loads the buffer again before each fit, so a fit sees only the points of the
    /// latest Load; the failure test relies on this when it reloads two, three and then one point.
    /// </summary>
    public class MathRoutinesTests
    {
        /// <summary>
        /// The noise moves a point at most 0.002 either way, so two points can differ by 0.004; the
        /// asserts allow a form value of up to 4 × NOISE = 0.008.
        /// </summary>
        const double NOISE = 0.002;
        /// <summary>
        /// Tolerance for positions and radii, five times the noise amplitude.
        /// </summary>
        const double TOL = 0.01;
        /// <summary>
        /// The fixed seed gives every run the same noise sequence, and so the same input for every
        /// fit; xUnit builds a new instance for each Fact, so each Fact starts that sequence
        /// afresh.
        /// </summary>
        readonly Random m_rand = new Random(7);

        /// <summary>
        /// NextDouble is in [0, 1), so scaling by 2 and subtracting 1 gives [-1, 1), and
        /// multiplying by NOISE gives [-0.002, 0.002).
        /// </summary>
        double Noise() { return (m_rand.NextDouble() * 2.0 - 1.0) * NOISE; }

        static double[] Unit(double x, double y, double z)
        {
            double[] v = { x, y, z };
            NCMath.normalize(3, ref v);
            return v;
        }

        /// <summary>
        /// Loads points like CommandPointBuffer.TransferBuffer2D/3D.
        /// </summary>
        static void Load(List<double[]> pts, int dim)
        {
            // The size is set before any point is added, from the count and the dimension: 2 for
            // the plane fits FitCircle and FitLine, 3 for the spatial ones.
            NCMath.SetPointBufferSize(pts.Count, dim);
            // Z is passed even when dim is 2; the circle points all carry Z 5.0.
            for (int i = 0; i < pts.Count; i++)
                NCMath.AddPointToMath(i, pts[i][0], pts[i][1], pts[i][2]);
        }

        /// <summary>
        /// Points at radial distance rad(h) from the axis (p, n), h along the axis, each moved by
        /// noise along its surface normal (radial for a cylinder, tilted for a cone).
        /// </summary>
        List<double[]> Around(double[] p, double[] n, double[] heights, int perLevel, Func<double, double> rad, double slope)
        {
            // u and v span the plane across the axis, and radial at angle a is cos a · u + sin a ·
            // v.
            double[] u = new double[3], v = new double[3];
            NCMath.GetPerpendicularVectors(n, ref u, ref v);
            var pts = new List<double[]>();
            foreach (double h in heights)
                for (int i = 0; i < perLevel; i++)
                {
                    // Angles are in degrees, as 360 for a full turn shows; each level is turned by
                    // 7 degrees per unit of h so levels do not line up, e.g. perLevel 6 at h 10
                    // gives 70, 130, 190 and so on.
                    double a = 360.0 * i / perLevel + 7.0 * h;
                    double[] radial = new double[3], q = new double[3];
                    for (int k = 0; k < 3; k++)
                        radial[k] = NCMath.DCos(a) * u[k] + NCMath.DSin(a) * v[k];
                    // q = p + h·n on the axis, then moved out by rad(h) along radial; q is passed
                    // as both input and result, and the later steps do the same.
                    NCMath.delta(p, h, n, ref q);
                    NCMath.delta(q, rad(h), radial, ref q);
                    // For a cone with rad = h·t, the generator direction n + t·radial is
                    // perpendicular to radial − t·n (t − t = 0), so this is the surface normal;
                    // with slope 0 it is just radial.
                    double[] sn = { radial[0] - slope * n[0], radial[1] - slope * n[1], radial[2] - slope * n[2] };
                    NCMath.normalize(3, ref sn);
                    NCMath.delta(q, Noise(), sn, ref q);
                    pts.Add(q);
                }
            return pts;
        }

        /// <summary>
        /// Distance from the true point to the fitted line, so a fitted axis passes wherever its
        /// own point lies along the true line; foot receives the closest point and is not used.
        /// </summary>
        static double AxisOffset(double[] truePoint, double[] fitPoint, double[] fitDir)
        {
            double[] foot = new double[3];
            return NCMath.PointLineDistance(fitPoint, fitDir, truePoint, ref foot);
        }

        [Fact]
        public void CircleFullAndPartialArc()
        {
            double cx = 123.4, cy = -56.7, r = 25.4;
            foreach (double range in new[] { 360.0, 60.0 })
            {
                var pts = new List<double[]>();
                int n = 12;
                for (int i = 0; i < n; i++)
                {
                    // A full circle divides by n, giving 30° steps from 17° so the last point does
                    // not repeat the first; the 60° arc divides by n − 1, so 12 points span
                    // exactly 17° to 77°.
                    double a = 17.0 + range * i / (range < 360.0 ? n - 1 : n), rr = r + Noise();
                    pts.Add(new[] { cx + rr * NCMath.DCos(a), cy + rr * NCMath.DSin(a), 5.0 });
                }
                Load(pts, 2);
                double x, y, rad, form;
                if (range < 360.0)
                {
                    // Seed as CommandRotTableCalibration does: chord / (2 sin(range / 2)).
                    rad = NCMath.Distance(pts[0], pts[n - 1]) / (2.0 * NCMath.DSin(range / 2.0)) * 1.2;
                    // A 60° chord equals r, and 2 sin 30° = 1, so the seed is about 1.2 × 25.4 ≈
                    // 30.5, which starts FitCircleR 20% off before it returns the fitted radius
                    // through rad.
                    Assert.Equal(0, NCMath.FitCircleR(out x, out y, ref rad, out form));
                }
                else
                    Assert.Equal(0, NCMath.FitCircle(out x, out y, out rad, out form));
                Assert.InRange(x, cx - TOL, cx + TOL);
                Assert.InRange(y, cy - TOL, cy + TOL);
                Assert.InRange(rad, r - TOL, r + TOL);
                // The form may be zero but no larger than twice the noise spread.
                Assert.InRange(form, 0.0, 4.0 * NOISE);
            }
        }

        [Fact]
        public void Lines2DAnd3D()
        {
            // d and n are perpendicular unit vectors in XY: 0.8·(−0.6) + 0.6·0.8 = 0.
            double[] p = { 10.0, -20.0, 3.0 }, d = Unit(0.8, 0.6, 0.0), n = { -0.6, 0.8, 0.0 };
            var pts = new List<double[]>();
            for (int i = 0; i < 9; i++)
            {
                double[] q = new double[3];
                // The nine points lie 7.5 apart, spanning 60 along d, with noise only across the
                // line.
                NCMath.delta(p, 7.5 * i, d, ref q);
                NCMath.delta(q, Noise(), n, ref q);
                pts.Add(q);
            }
            Load(pts, 2);
            double px, py, dx, dy, straightness;
            Assert.Equal(0, NCMath.FitLine(out px, out py, out dx, out dy, out straightness));
            // Only the angle from d is checked, so a direction fitted as −d (180°) would fail
            // here.
            Assert.InRange(NCMath.AngleBetween3D(new[] { dx, dy, 0.0 }, d), 0.0, 0.01);
            // The fitted 2D point takes p's Z, so the offset is measured in the XY plane.
            Assert.InRange(AxisOffset(p, new[] { px, py, p[2] }, d), 0.0, TOL);
            Assert.InRange(straightness, 0.0, 4.0 * NOISE);

            // d3 is (1, −2, 3)/√14.
            double[] p3 = { -4.0, 8.0, 30.0 }, d3 = Unit(1.0, -2.0, 3.0), n3 = new double[3], w3 = new double[3];
            NCMath.GetPerpendicularVectors(d3, ref n3, ref w3);
            pts.Clear();
            for (int i = 0; i < 9; i++)
            {
                double[] q = new double[3];
                // The points step 6 against d3, starting at p3.
                NCMath.delta(p3, -6.0 * i, d3, ref q);
                // The noise alternates between the two perpendiculars, so the scatter does not lie
                // in one plane.
                NCMath.delta(q, Noise(), i % 2 == 0 ? n3 : w3, ref q);
                pts.Add(q);
            }
            Load(pts, 3);
            double[] lp = new double[3], ld = new double[3];
            double form;
            // This call is compared with fit.SUCCESS cast to int, where the other fits are
            // compared with 0.
            Assert.Equal((int)fit.SUCCESS, NCMath.FitLine3D(ref lp, ref ld, out form));
            // The fitted direction is expected to point against d3, the way the points were
            // generated, within 0.01°.
            Assert.InRange(NCMath.AngleBetween3D(ld, d3), 179.99, 180.0);
            Assert.InRange(AxisOffset(p3, lp, ld), 0.0, TOL);
            Assert.InRange(form, 0.0, 4.0 * NOISE);
        }

        [Fact]
        public void PlaneAndSphere()
        {
            double[] c = { 40.0, -25.0, 12.0 }, nrm = Unit(0.2, -0.3, 0.93), u = new double[3], v = new double[3];
            NCMath.GetPerpendicularVectors(nrm, ref u, ref v);
            var pts = new List<double[]>();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double[] q = new double[3];
                    // A 4×4 grid centred on c: −15 to 15 in steps of 10 along u and −12 to 12 in
                    // steps of 8 along v.
                    NCMath.delta(c, 10.0 * i - 15.0, u, ref q);
                    NCMath.delta(q, 8.0 * j - 12.0, v, ref q);
                    NCMath.delta(q, Noise(), nrm, ref q);
                    pts.Add(q);
                }
            Load(pts, 3);
            // pn enters as a Z seed because FitPlane takes it by ref.
            double[] pp = new double[3], pn = { 0.0, 0.0, 1.0 };
            double flatness;
            Assert.Equal(0, NCMath.FitPlane(ref pp, ref pn, out flatness));
            Assert.InRange(NCMath.AngleBetween3D(pn, nrm), 0.0, 0.01);
            double[] d = new double[3];
            // pp need not be c; only its offset along nrm must be small, which puts it on the true
            // plane.
            NCMath.vminus(3, pp, c, ref d);
            Assert.InRange(Math.Abs(NCMath.dot(3, d, nrm)), 0.0, TOL);
            Assert.InRange(flatness, 0.0, 4.0 * NOISE);

            // Upper hemisphere only, as a sphere calibration probes it; the centre seed is zero.
            double R = 12.7;
            // Four levels of 8 points each, from h 0 to 11 with radius √(R² − h²), all on the nrm
            // side of c; with slope 0 the noise goes along radial.
            pts = Around(c, nrm, new[] { 0.0, 4.0, 8.0, 11.0 }, 8, h => Math.Sqrt(R * R - h * h), 0.0);
            // The pole is added without noise, making 33 points.
            pts.Add(new[] { c[0] + R * nrm[0], c[1] + R * nrm[1], c[2] + R * nrm[2] });
            Load(pts, 3);
            double[] center = new double[3];
            double radius, sphericity;
            // center enters all zeros as the seed.
            Assert.Equal(0, NCMath.FitSphere(ref center, out radius, out sphericity));
            Assert.InRange(NCMath.PointPointDistance(center, c), 0.0, TOL);
            Assert.InRange(radius, R - TOL, R + TOL);
            Assert.InRange(sphericity, 0.0, 4.0 * NOISE);
        }

        [Fact]
        public void CylinderAndConeIterateFromSeed()
        {
            // Cylinder: seed axis tilted about 3 degrees, centre 0.5 off, radius 0.3 off.
            double[] p = { 100.0, 50.0, -20.0 }, n = Unit(0.05, -0.04, 1.0);
            double R = 20.0;
            // Four levels of 6 points from h 0 to 30, 24 points at constant radius R.
            Load(Around(p, n, new[] { 0.0, 10.0, 20.0, 30.0 }, 6, h => R, 0.0), 3);
            // The seed axis is Z, about 3.7° from n, because atan √(0.05² + 0.04²) ≈ 3.66°.
            double[] ap = { p[0] + 0.5, p[1] - 0.4, p[2] }, ad = { 0.0, 0.0, 1.0 };
            double radius = R + 0.3, cylindricity;
            Assert.Equal(0, NCMath.FitCylinder(ref ap, ref ad, ref radius, out cylindricity));
            Assert.InRange(NCMath.AngleBetween3D(ad, n), 0.0, 0.01);
            Assert.InRange(AxisOffset(p, ap, ad), 0.0, TOL);
            Assert.InRange(radius, R - TOL, R + TOL);
            Assert.InRange(cylindricity, 0.0, 4.0 * NOISE);

            // Cone of half angle 30 degrees, axis from the apex into the cone; seed as CommandCone
            // builds it (axis along Z, apex and angle slightly off).
            double[] apex = { -30.0, 15.0, 60.0 }, axis = Unit(-0.03, 0.06, -1.0);
            double th = 30.0, t = NCMath.DTan(th);
            // The level radii at h 10, 20 and 30 are about 5.77, 11.55 and 17.32; slope t tilts
            // the noise onto the cone's normal.
            Load(Around(apex, axis, new[] { 10.0, 20.0, 30.0 }, 6, h => h * t, t), 3);
            double[] sp = { apex[0] + 0.3, apex[1] - 0.3, apex[2] + 1.0 }, sd = { 0.0, 0.0, -1.0 };
            double angle = 28.0, coneForm;
            Assert.Equal(0, NCMath.FitCone(ref sp, ref sd, ref angle, out coneForm));
            // The apex itself must come back, whereas the cylinder accepts any point on its axis.
            Assert.InRange(NCMath.PointPointDistance(sp, apex), 0.0, TOL);
            Assert.InRange(NCMath.AngleBetween3D(sd, axis), 0.0, 0.01);
            Assert.InRange(angle, th - 0.01, th + 0.01);
            Assert.InRange(coneForm, 0.0, 4.0 * NOISE);
        }

        [Fact]
        public void TooFewOrDegeneratePointsFail()
        {
            double x, y, r, f;
            double[] a = new double[3], b = new double[3];
            var pts = new List<double[]> { new[] { 0.0, 0.0, 0.0 }, new[] { 1.0, 1.0, 0.0 } };
            Load(pts, 2);
            // Two points are too few for a circle or a plane.
            Assert.NotEqual(0, NCMath.FitCircle(out x, out y, out r, out f));
            Assert.NotEqual(0, NCMath.FitPlane(ref a, ref b, out f));
            // Three points on one line: no circle, no plane.
            pts.Add(new[] { 2.0, 2.0, 0.0 });
            Load(pts, 3);
            Assert.NotEqual(0, NCMath.FitCircle(out x, out y, out r, out f));
            Assert.NotEqual(0, NCMath.FitPlane(ref a, ref b, out f));
            Assert.NotEqual(0, NCMath.FitSphere(ref a, out r, out f));
            // b is set again because the fits before this one received it by ref.
            b = new[] { 0.0, 0.0, 1.0 };
            Assert.NotEqual(0, NCMath.FitCylinder(ref a, ref b, ref r, out f));
            Assert.NotEqual(0, NCMath.FitCone(ref a, ref b, ref r, out f));
            // A single point is too few for a line in 3D or in 2D.
            Load(pts.GetRange(0, 1), 3);
            Assert.NotEqual(0, NCMath.FitLine3D(ref a, ref b, out f));
            // r receives both direction components; only the non-zero return is checked.
            Assert.NotEqual(0, NCMath.FitLine(out x, out y, out r, out r, out f));
        }

        [Fact]
        public void FrameRoundTrip()
        {
            double[] o = { 12.0, -7.0, 3.5 }, z = Unit(0.3, -0.2, 0.9), x = new double[3], yv = new double[3];
            double[] refX = { 1.0, 0.0, 0.0 };
            Transform t = new Transform();
            t.NewMat(z, o, 2);
            t.BuildMat(refX, 2);
            // Orthonormal, right-handed, Z kept, X from the reference direction.
            NCMath.cross(t.ZVector, t.XVector, ref yv);
            Assert.InRange(NCMath.PointPointDistance(yv, t.YVector), 0.0, 1e-12);
            Assert.InRange(NCMath.PointPointDistance(t.ZVector, z), 0.0, 1e-12);
            // Below 90° means X points toward refX and not away from it.
            Assert.InRange(NCMath.AngleBetween3D(t.XVector, refX), 0.0, 90.0 - 1e-6);
            Assert.InRange(Math.Abs(NCMath.dot(3, t.XVector, z)), 0.0, 1e-12);

            double[] p = { 5.0, 6.0, -7.0 }, local = new double[3], back = new double[3];
            t.aaforw(true, o, ref local);
            Assert.InRange(NCMath.Length(3, local), 0.0, 1e-12);
            t.aaforw(true, p, ref local);
            // A forward mapping keeps the distance from the origin unchanged.
            Assert.InRange(Math.Abs(NCMath.PointPointDistance(p, o) - NCMath.Length(3, local)), 0.0, 1e-12);
            t.aaback(true, local, ref back);
            Assert.InRange(NCMath.PointPointDistance(back, p), 0.0, 1e-12);
            // Vectors ignore the origin; z itself maps to local Z. The result may alias the input.
            t.aaforw(false, z, ref x);
            Assert.InRange(NCMath.PointPointDistance(x, new[] { 0.0, 0.0, 1.0 }), 0.0, 1e-12);
            double[] v = (double[])p.Clone();
            // The same array serves as input and result, both forward and back.
            t.aaforw(false, v, ref v);
            t.aaback(false, v, ref v);
            Assert.InRange(NCMath.PointPointDistance(v, p), 0.0, 1e-12);

            // A copy maps the same way; Transform(z) puts Z along z at the parent origin.
            Transform c = null;
            // c starts null and CopyTo must fill it, since c is used immediately after.
            t.CopyTo(ref c);
            c.aaback(true, local, ref back);
            Assert.InRange(NCMath.PointPointDistance(back, p), 0.0, 1e-12);
            Transform tz = new Transform(new[] { 0.0, 0.0, -2.0 });
            tz.aaforw(true, new[] { 1.0, 2.0, 3.0 }, ref local);
            // With Z along −Z at the parent origin, the point (1, 2, 3) has local Z −3.
            Assert.InRange(Math.Abs(local[2] + 3.0), 0.0, 1e-12);
        }
    }
}
