// Stands in for the machine control: the part on the table, the probe ball and the rotary axes
// that the simulated machine uses to find where a probing move touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// A plain 3D vector for the part geometry.
    /// </summary>
    public struct Vec3
    {
        public double X, Y, Z;

        public Vec3(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }

        public static Vec3 operator +(Vec3 a, Vec3 b) { return new Vec3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vec3 operator -(Vec3 a, Vec3 b) { return new Vec3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vec3 operator -(Vec3 a) { return new Vec3(-a.X, -a.Y, -a.Z); }
        public static Vec3 operator *(Vec3 a, double s) { return new Vec3(a.X * s, a.Y * s, a.Z * s); }
        public static double Dot(Vec3 a, Vec3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vec3 Cross(Vec3 a, Vec3 b)
        {
            return new Vec3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
        public double Length { get { return Math.Sqrt(Dot(this, this)); } }
        public Vec3 Normalized
        {
            get
            {
                double l = Length;
                return l > 0 ? this * (1.0 / l) : this;
            }
        }

        /// <summary>
        /// Turns v about the unit direction axis by angle (radians, right-hand rule), Rodrigues' formula.
        /// </summary>
        public static Vec3 Rotate(Vec3 v, Vec3 axis, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return v * c + Cross(axis, v) * s + axis * (Dot(axis, v) * (1 - c));
        }
    }

    /// <summary>
    /// A rotary axis of the simulated machine. A table axis turns the features mounted on it about
    /// the line through Pivot along Direction; a wrist axis turns the stylus.
    /// </summary>
    public class RotaryAxisDef
    {
        public int Index;          // 6, 7, 8 for A, B, C
        public bool IsTable;
        public Vec3 Pivot;
        public Vec3 Direction;     // unit
    }

    /// <summary>
    /// One feature of the part: a plane (half-space), a bore (hole), a boss (solid cylinder), a
    /// sphere, or a cone (solid) or cone bore (hole).
    /// </summary>
    public class PartFeature
    {
        public string Kind;        // plane, bore, boss, sphere, cone, conebore
        public Vec3 Point;         // plane: a point on it; bore/boss/cone: centre of the base; sphere: centre
        public Vec3 Direction;     // plane: outward normal (unit); bore/boss/cone: axis (unit)
        public double Radius;      // cone: radius at the base
        public double TopRadius;   // cone: radius at Length along Direction
        public double Length;      // bore/boss/cone height along Direction from Point
        public int Block;          // plane: the block it bounds (0 before the first "block" line)
        public int MountAxis = -1; // axis index it is mounted on, -1 when fixed
    }

    /// <summary>
    /// The part, the probe ball and the rotary axes read from the part file, and the touch search.
    /// The solid is the blocks, each bounded by its planes (material behind each normal), joined
    /// with the bosses, cones and spheres, less the bores and cone bores. Distances come from a signed distance that is exact on
    /// faces and never larger than the true distance, so stepping by it can't pass a face.
    /// </summary>
    public class PartModel
    {
        #region Fields
        private List<PartFeature> m_features = new List<PartFeature>();
        private Dictionary<int, RotaryAxisDef> m_rotary = new Dictionary<int, RotaryAxisDef>();
        private List<RotaryAxisDef> m_wrist = new List<RotaryAxisDef>();
        private double m_ballRadius = 1.0;
        private Vec3 m_stylus = new Vec3(0, 0, 0);
        private double[] m_home = new double[9];
        private int m_block = 0;

        /// <summary>Distance tolerance of a touch (mm).</summary>
        private const double TOUCH_TOL = 1e-9;
        private const double MIN_STEP = 1e-4;
        private const int MAX_STEPS = 2000000;
        #endregion

        #region Properties
        public double BallRadius { get { return m_ballRadius; } }
        public double[] Home { get { return (double[])m_home.Clone(); } }
        public int FeatureCount { get { return m_features.Count; } }
        #endregion

        #region Loading
        /// <summary>
        /// Axis letter X..C to index 0..8 (MachineConstants order).
        /// </summary>
        public static int AxisIndex(string name)
        {
            int i = "XYZUVWABC".IndexOf(name.Trim().ToUpperInvariant(), StringComparison.Ordinal);
            return (name.Trim().Length == 1) ? i : -1;
        }

        /// <summary>
        /// Reads the part file described in sample-part.txt. All lengths are in mm unless the file
        /// says "unit inch". A line that can't be read throws with its line number.
        /// </summary>
        public static PartModel Load(string path)
        {
            PartModel model = new PartModel();
            double scale = 1.0;
            string[] lines = File.ReadAllLines(path);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                int hash = line.IndexOf('#');
                if (hash >= 0)
                    line = line.Substring(0, hash);
                string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                    continue;
                try
                {
                    model.ReadLine(f, ref scale);
                }
                catch (Exception ex)
                {
                    throw new FormatException(string.Format("{0}:{1}: {2}", path, n + 1, ex.Message), ex);
                }
            }
            return model;
        }

        private static double Num(string[] f, int i)
        {
            if (i >= f.Length)
                throw new FormatException("'" + f[0] + "' needs more numbers");
            return double.Parse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static Vec3 Point(string[] f, int i, double scale)
        {
            return new Vec3(Num(f, i) * scale, Num(f, i + 1) * scale, Num(f, i + 2) * scale);
        }

        private static Vec3 Direction(string[] f, int i)
        {
            Vec3 d = new Vec3(Num(f, i), Num(f, i + 1), Num(f, i + 2));
            if (d.Length == 0)
                throw new FormatException("zero direction");
            return d.Normalized;
        }

        private int Mount(string[] f, int i)
        {
            if (f.Length <= i)
                return -1;
            if (f.Length != i + 2 || !f[i].Equals("on", StringComparison.OrdinalIgnoreCase))
                throw new FormatException("expected 'on <axis>' at the end");
            int axis = AxisIndex(f[i + 1]);
            if (!m_rotary.ContainsKey(axis) || !m_rotary[axis].IsTable)
                throw new FormatException("axis " + f[i + 1] + " is not a table axis declared above");
            return axis;
        }

        private void ReadLine(string[] f, ref double scale)
        {
            string key = f[0].ToLowerInvariant();
            switch (key)
            {
                case "unit":
                    if (f.Length < 2) throw new FormatException("unit mm|inch");
                    scale = f[1].StartsWith("in", StringComparison.OrdinalIgnoreCase) ? 25.4 : 1.0;
                    break;
                case "ball":
                    m_ballRadius = Num(f, 1) * scale;
                    break;
                case "stylus":
                    m_stylus = Point(f, 1, scale);
                    break;
                case "home":
                    for (int i = 1; i < f.Length && i <= 9; i++)
                        m_home[i - 1] = Num(f, i) * (i <= 6 ? scale : 1.0);
                    break;
                case "table":
                    {
                        int axis = AxisIndex(f.Length > 1 ? f[1] : "");
                        if (axis < 6) throw new FormatException("table needs a rotary axis A, B or C");
                        m_rotary[axis] = new RotaryAxisDef { Index = axis, IsTable = true, Pivot = Point(f, 2, scale), Direction = Direction(f, 5) };
                        break;
                    }
                case "wrist":
                    {
                        int axis = AxisIndex(f.Length > 1 ? f[1] : "");
                        if (axis < 6) throw new FormatException("wrist needs a rotary axis A, B or C");
                        RotaryAxisDef def = new RotaryAxisDef { Index = axis, IsTable = false, Direction = Direction(f, 2) };
                        m_rotary[axis] = def;
                        m_wrist.Add(def);
                        break;
                    }
                case "plane":
                    m_features.Add(new PartFeature { Kind = key, Point = Point(f, 1, scale), Direction = Direction(f, 4), MountAxis = Mount(f, 7), Block = m_block });
                    break;
                case "block":
                    m_block++;
                    break;
                case "cone":
                case "conebore":
                    m_features.Add(new PartFeature
                    {
                        Kind = key, Point = Point(f, 1, scale), Direction = Direction(f, 4), Radius = Num(f, 7) * scale,
                        TopRadius = Num(f, 8) * scale, Length = Num(f, 9) * scale, MountAxis = Mount(f, 10)
                    });
                    break;
                case "bore":
                case "boss":
                    m_features.Add(new PartFeature
                    {
                        Kind = key, Point = Point(f, 1, scale), Direction = Direction(f, 4),
                        Radius = Num(f, 7) * scale, Length = Num(f, 8) * scale, MountAxis = Mount(f, 9)
                    });
                    break;
                case "sphere":
                    m_features.Add(new PartFeature { Kind = key, Point = Point(f, 1, scale), Radius = Num(f, 4) * scale, MountAxis = Mount(f, 5) });
                    break;
                default:
                    throw new FormatException("unknown keyword '" + f[0] + "'");
            }
        }
        #endregion

        #region Geometry
        /// <summary>
        /// Ball centre for the machine axes (mm, degrees): the XYZ point plus the stylus vector
        /// turned by the probe rotation about Z and then by the wrist axes, the last listed wrist
        /// axis first (each wrist direction is given with the axes before it at zero).
        /// </summary>
        public Vec3 BallCentre(double[] axes, double probeRotation)
        {
            Vec3 s = Vec3.Rotate(m_stylus, new Vec3(0, 0, 1), probeRotation * Math.PI / 180.0);
            for (int i = m_wrist.Count - 1; i >= 0; i--)
            {
                Vec3 dir = m_wrist[i].Direction;
                for (int j = i - 1; j >= 0; j--)
                    dir = Vec3.Rotate(dir, m_wrist[j].Direction, axes[m_wrist[j].Index] * Math.PI / 180.0);
                s = Vec3.Rotate(s, dir, axes[m_wrist[i].Index] * Math.PI / 180.0);
            }
            return new Vec3(axes[0], axes[1], axes[2]) + s;
        }

        /// <summary>
        /// Brings a machine point into the frame of a feature: undoes the turn of its table axis.
        /// </summary>
        private Vec3 ToFeature(PartFeature f, Vec3 p, double[] axes)
        {
            if (f.MountAxis < 0)
                return p;
            RotaryAxisDef r = m_rotary[f.MountAxis];
            return Vec3.Rotate(p - r.Pivot, r.Direction, -axes[f.MountAxis] * Math.PI / 180.0) + r.Pivot;
        }

        /// <summary>
        /// Signed distance of a finite solid cylinder (exact).
        /// </summary>
        private static double CylinderDistance(PartFeature f, Vec3 q)
        {
            Vec3 v = q - f.Point;
            double h = Vec3.Dot(v, f.Direction);
            double radial = (v - f.Direction * h).Length;
            double dx = radial - f.Radius;
            double dy = Math.Abs(h - f.Length / 2) - f.Length / 2;
            double outside = Math.Sqrt(Math.Max(dx, 0) * Math.Max(dx, 0) + Math.Max(dy, 0) * Math.Max(dy, 0));
            return Math.Min(Math.Max(dx, dy), 0) + outside;
        }

        /// <summary>
        /// Signed distance of a solid cone frustum (exact): the nearer of its end discs and its
        /// slanted side, in the plane of the axis and the point. Open at its top (a conical hole
        /// cut from that face), it has no top disc and its side goes on past the top.
        /// </summary>
        private static double ConeDistance(PartFeature f, Vec3 q, bool openTop = false)
        {
            Vec3 v = q - f.Point;
            double half = f.Length / 2;
            double y = Vec3.Dot(v, f.Direction) - half;
            double x = (v - f.Direction * (y + half)).Length;
            double capX = x - Math.Min(x, y < 0 || openTop ? f.Radius : f.TopRadius);
            double capY = openTop ? -y - half : Math.Abs(y) - half;
            // Nearest point of the side, the segment from (Radius, -half) to (TopRadius, half).
            double kx = f.TopRadius - f.Radius, ky = f.Length;
            double t = Math.Max(openTop ? double.NegativeInfinity : 0, Math.Min(1, ((f.TopRadius - x) * kx + (half - y) * ky) / (kx * kx + ky * ky)));
            double sideX = x - f.TopRadius + kx * t, sideY = y - half + ky * t;
            double sign = (sideX < 0 && capY < 0) ? -1 : 1;
            return sign * Math.Sqrt(Math.Min(capX * capX + capY * capY, sideX * sideX + sideY * sideY));
        }

        /// <summary>
        /// Signed distance from p to the part with the machine at axes: positive outside. Infinity
        /// when the part is empty.
        /// </summary>
        public double Distance(Vec3 p, double[] axes)
        {
            double[] block = new double[m_block + 1];
            bool[] anyPlane = new bool[m_block + 1];
            double solid = double.PositiveInfinity;
            foreach (PartFeature f in m_features)
            {
                Vec3 q = ToFeature(f, p, axes);
                switch (f.Kind)
                {
                    case "plane":
                        block[f.Block] = anyPlane[f.Block] ? Math.Max(block[f.Block], Vec3.Dot(q - f.Point, f.Direction)) : Vec3.Dot(q - f.Point, f.Direction);
                        anyPlane[f.Block] = true;
                        break;
                    case "cone":
                        solid = Math.Min(solid, ConeDistance(f, q));
                        break;
                    case "boss":
                        solid = Math.Min(solid, CylinderDistance(f, q));
                        break;
                    case "sphere":
                        solid = Math.Min(solid, (q - f.Point).Length - f.Radius);
                        break;
                }
            }
            for (int b = 0; b <= m_block; b++)
            {
                if (anyPlane[b])
                    solid = Math.Min(solid, block[b]);
            }
            foreach (PartFeature f in m_features)
            {
                if (f.Kind == "bore")
                    solid = Math.Max(solid, -CylinderDistance(f, ToFeature(f, p, axes)));
                else if (f.Kind == "conebore")
                    solid = Math.Max(solid, -ConeDistance(f, ToFeature(f, p, axes), true));
            }
            return solid;
        }

        /// <summary>
        /// Outward surface normal of the part near p (central differences of the distance).
        /// </summary>
        public Vec3 Normal(Vec3 p, double[] axes)
        {
            const double e = 1e-6;
            Vec3 g = new Vec3(
                Distance(p + new Vec3(e, 0, 0), axes) - Distance(p - new Vec3(e, 0, 0), axes),
                Distance(p + new Vec3(0, e, 0), axes) - Distance(p - new Vec3(0, e, 0), axes),
                Distance(p + new Vec3(0, 0, e), axes) - Distance(p - new Vec3(0, 0, e), axes));
            return g.Normalized;
        }
        #endregion

        #region Touch search
        /// <summary>
        /// Result of a probing move.
        /// </summary>
        public enum TouchResult { Touched, NoTouch, AlreadyTouching }

        /// <summary>
        /// Gap between the ball and the part (negative when the ball is pressed into it).
        /// </summary>
        private double Gap(double[] axes, double probeRotation)
        {
            return Distance(BallCentre(axes, probeRotation), axes) - m_ballRadius;
        }

        /// <summary>
        /// Moves the XYZ axes in a straight line from their values in axes to target and stops at
        /// the first touch of the ball. On return axes holds where the motion stopped: the touch
        /// point, or the target when nothing was touched.
        /// </summary>
        public TouchResult ProbeLinear(double[] axes, Vec3 target, double probeRotation)
        {
            Vec3 start = new Vec3(axes[0], axes[1], axes[2]);
            Vec3 path = target - start;
            double length = path.Length;
            Func<double, double> gap = t =>
            {
                Vec3 p = length > 0 ? start + path * (t / length) : start;
                axes[0] = p.X; axes[1] = p.Y; axes[2] = p.Z;
                return Gap(axes, probeRotation);
            };
            // The ball moves as fast as the axes along a line, so a step of the gap can't pass a face.
            return Search(gap, length, t => 1.0);
        }

        /// <summary>
        /// Turns one rotary axis from its value in axes to target (degrees) and stops at the first
        /// touch: a table axis carries its features into the ball, a wrist axis swings the ball.
        /// </summary>
        public TouchResult ProbeRotary(double[] axes, int axis, double target, double probeRotation)
        {
            double start = axes[axis];
            double span = Math.Abs(target - start) * Math.PI / 180.0;
            double sign = target >= start ? 1 : -1;
            if (!m_rotary.ContainsKey(axis))
            {
                axes[axis] = target;
                return Gap(axes, probeRotation) < -TOUCH_TOL ? TouchResult.AlreadyTouching : TouchResult.NoTouch;
            }
            RotaryAxisDef def = m_rotary[axis];
            Func<double, double> gap = t =>
            {
                axes[axis] = start + sign * t * 180.0 / Math.PI;
                return Gap(axes, probeRotation);
            };
            // Largest speed (mm per radian) of anything that could meet the ball within one step.
            Func<double, double> reach = t =>
            {
                if (!def.IsTable)
                    return Math.Max(m_stylus.Length, 1e-9);
                Vec3 c = BallCentre(axes, probeRotation) - def.Pivot;
                double rho = (c - def.Direction * Vec3.Dot(c, def.Direction)).Length;
                return rho + Math.Max(Distance(BallCentre(axes, probeRotation), axes), 0) + 1e-9;
            };
            return Search(gap, span, reach);
        }

        /// <summary>
        /// Steps the parameter t from 0 to end by gap/reach (sphere tracing), then halves the last
        /// step down to the touch. gap(t) also leaves the axes at t.
        /// </summary>
        private TouchResult Search(Func<double, double> gap, double end, Func<double, double> reach)
        {
            double t = 0;
            double h = gap(0);
            if (double.IsInfinity(h))
            {
                gap(end);
                return TouchResult.NoTouch;
            }
            if (h < -1e-6)
                return TouchResult.AlreadyTouching;
            if (h <= 1e-6)
            {
                // In contact at the start: a touch only when the motion presses further in.
                double probe = Math.Min(end, 1e-5);
                if (probe > 0 && gap(probe) < h)
                {
                    gap(0);
                    return TouchResult.Touched;
                }
                // Moving away: step off the surface before the normal search.
                t = probe;
            }
            for (int i = 0; i < MAX_STEPS && t < end; i++)
            {
                h = gap(t);
                if (h <= TOUCH_TOL)
                    return Bisect(gap, Math.Max(0, t - MIN_STEP), t, h);
                double step = Math.Max(h / reach(t), MIN_STEP);
                double next = Math.Min(end, t + step);
                double hn = gap(next);
                if (hn <= TOUCH_TOL)
                    return Bisect(gap, t, next, hn);
                t = next;
            }
            gap(end);
            return TouchResult.NoTouch;
        }

        private static TouchResult Bisect(Func<double, double> gap, double lo, double hi, double hHi)
        {
            if (hHi >= -TOUCH_TOL)
            {
                gap(hi);
                return TouchResult.Touched;
            }
            for (int i = 0; i < 200 && hi - lo > 1e-12; i++)
            {
                double mid = (lo + hi) / 2;
                if (gap(mid) > 0)
                    lo = mid;
                else
                    hi = mid;
            }
            gap(hi);
            return TouchResult.Touched;
        }
        #endregion
    }
}
