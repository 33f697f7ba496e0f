/*
 * Holds one machine position as nine doubles in fixed slots: X, Y, Z at 0–2, U, V, W at 3–5 and A,
 * B, C at 6–8. Named properties and the XYZ, UVW and ABC groups read and write those slots. The
 * array getters and GetAxesDirectory return new copies, so changing them never changes the
 * position. The + and - operators work slot by slot and return a new instance.
 * KinematicsMachineAxes fills and reads these through SetAxis and GetAxesDirectory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Utilities.Kinematics
{
    public class MachineAxes
    {
        /// <summary>
        /// Fixed length 9; every index check below relies on this bound.
        /// </summary>
        private double[] Axes = new double[9];

        /// <summary>
        /// Axis value meaning "not set"; compared with axis values to skip axes without a value.
        /// </summary>
        public const double UNINIT = -999999.0;

        public MachineAxes()
        {
            for (int idx = 0; idx < 9; idx++)
            {
                Axes[idx] = 0;
            }
        }
        public MachineAxes(double x, double y, double z)
        {
            Axes[0] = x;
            Axes[1] = y;
            Axes[2] = z;

            Axes[3] = 0;
            Axes[4] = 0;
            Axes[5] = 0;
            Axes[6] = 0;
            Axes[7] = 0;
            Axes[8] = 0;
        }

        /// <summary>
        /// Parameters come in a, b, c, u, v, w order but are stored by slot, so
        /// MachineAxes(1,2,3,10,20,30,4,5,6) gives U=4 and A=10.
        /// </summary>
        public MachineAxes(double x, double y, double z, double a, double b, double c,
            double u, double v, double w)
        {
            Axes[0] = x;
            Axes[1] = y;
            Axes[2] = z;
            Axes[3] = u;
            Axes[4] = v;
            Axes[5] = w;
            Axes[6] = a;
            Axes[7] = b;
            Axes[8] = c;
        }

        public MachineAxes(double[] values)
        {
            // Fills slots from the start: a shorter array leaves the rest at 0, and one longer
            // than 9 throws ArgumentException.
            values.CopyTo(Axes, 0);
        }

        public void CopyTo(ref MachineAxes ma)
        {
            // Copies into ma's existing array, so ma must already exist; the two objects still
            // keep separate arrays.
            Axes.CopyTo(ma.Axes, 0);
        }

        /// <summary>
        /// Returns false and changes nothing for an index outside 0–8.
        /// </summary>
        public bool SetAxis(int idx, double val)
        {
            bool res = false;

            if (idx >= 0 && idx < 9)
            {
                Axes[idx] = val;
                res = true;
            }

            return res;
        }

        /// <summary>
        /// On an out-of-range index val keeps whatever the caller passed in and false is returned.
        /// </summary>
        public bool GetAxis(int idx, ref double val)
        {
            bool res = false;

            if (idx >= 0 && idx < 9)
            {
                val = Axes[idx];
                res = true;
            }

            return res;
        }

        public bool GetAxis(MachineAxesEnum axis, ref double val)
        {
            return GetAxis((int)axis, ref val);
        }

        /// <summary>
        /// Sets the slot of the given axis; false for NONE.
        /// </summary>
        public bool SetAxis(MachineAxesEnum axis, double val)
        {
            return SetAxis((int)axis, val);
        }

        public void GetAxes(ref double[] axes)
        {
            // The caller's array must hold at least nine elements, or ArgumentException is thrown.
            Axes.CopyTo(axes, 0);
        }

        public Dictionary<MachineAxesEnum, double> GetAxesDirectory()
        {
            // A new dictionary holding the current values, so later changes to this position don't
            // change it.
            return new Dictionary<MachineAxesEnum, double>()
            {
                {MachineAxesEnum.X, X},{MachineAxesEnum.Y, Y},{MachineAxesEnum.Z, Z},{MachineAxesEnum.U, U},
                {MachineAxesEnum.V, V},{MachineAxesEnum.W, W},{ MachineAxesEnum.A, A},{MachineAxesEnum.B, B},{MachineAxesEnum.C, C}
             };
        }

        public void ZeroAll()
        {
            for (int idx = 0; idx < 9; idx++)
            {
                Axes[idx] = 0;
            }
        }

        public static MachineAxes operator +(MachineAxes m, MachineAxes n)
        {
            // Each slot is computed on its own and neither operand changes; for example X 5 minus
            // X 2 gives X 3 in a new instance.
            MachineAxes P = new MachineAxes();

            P.X = m.X + n.X;
            P.Y = m.Y + n.Y;
            P.Z = m.Z + n.Z;
            P.U = m.U + n.U;
            P.V = m.V + n.V;
            P.W = m.W + n.W;
            P.A = m.A + n.A;
            P.B = m.B + n.B;
            P.C = m.C + n.C;
            return P;
        }

        public static MachineAxes operator -(MachineAxes m, MachineAxes n)
        {
            MachineAxes P = new MachineAxes();

            P.X = m.X - n.X;
            P.Y = m.Y - n.Y;
            P.Z = m.Z - n.Z;
            P.U = m.U - n.U;
            P.V = m.V - n.V;
            P.W = m.W - n.W;
            P.A = m.A - n.A;
            P.B = m.B - n.B;
            P.C = m.C - n.C;
            return P;

        }

        public override bool Equals(object obj)
        {
            MachineAxes m = obj as MachineAxes;
            if (m == null) return false;
            // Exact comparison without tolerance, so two positions differing by 1e-12 on one axis
            // are not equal.
            if (X == m.X && Y == m.Y && Z == m.Z && U == m.U && V == m.V && W == m.W
                && A == m.A && B == m.B && C == m.C) return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            // The sum of all nine values, truncated toward zero; for example X=1.5 and Y=2.7 with
            // the rest 0 sum to 4.2 and hash to 4.
            return (int)(X + Y + Z + A + B + C + U + V + W);
        }

        public double X
        {
            set { Axes[0] = value; }
            get { return Axes[0]; }
        }

        public double Y
        {
            get { return Axes[1]; }
            set { Axes[1] = value; }
        }

        public double Z
        {
            get { return Axes[2]; }
            set { Axes[2] = value; }
        }

        public double U
        {
            get { return Axes[3]; }
            set { Axes[3] = value; }
        }

        public double V
        {
            get { return Axes[4]; }
            set { Axes[4] = value; }
        }

        public double W
        {
            get { return Axes[5]; }
            set { Axes[5] = value; }
        }

        public double A
        {
            get { return Axes[6]; }
            set { Axes[6] = value; }
        }

        public double B
        {
            get { return Axes[7]; }
            set { Axes[7] = value; }
        }
        public double C
        {
            get { return Axes[8]; }
            set { Axes[8] = value; }
        }

        public double[] ABC
        {
            get
            {
                // A new array each time, so writing into the result does not move the axis; assign
                // the whole property to change it.
                double[] re = new double[3];
                re[0] = Axes[6];
                re[1] = Axes[7];
                re[2] = Axes[8];
                return re;
            }
            set
            {
                // Only the first three elements are read; a shorter array throws
                // IndexOutOfRangeException before the rest are set.
                Axes[6] = value[0];
                Axes[7] = value[1];
                Axes[8] = value[2];
            }
        }

        public double[] XYZ
        {
            get
            {
                double[] re = new double[3];
                re[0] = Axes[0];
                re[1] = Axes[1];
                re[2] = Axes[2];
                return re;
            }
            set
            {
                Axes[0] = value[0];
                Axes[1] = value[1];
                Axes[2] = value[2];
            }
        }

        public double[] UVW
        {
            get
            {
                double[] re = new double[3];
                re[0] = Axes[3];
                re[1] = Axes[4];
                re[2] = Axes[5];
                return re;
            }
            set
            {
                Axes[3] = value[0];
                Axes[4] = value[1];
                Axes[5] = value[2];
            }
        }

        public double[] All
        {
            get
            {
                // A full copy in slot order X, Y, Z, U, V, W, A, B, C.
                double[] re = new double[9];
                re[0] = Axes[0];
                re[1] = Axes[1];
                re[2] = Axes[2];
                re[3] = Axes[3];
                re[4] = Axes[4];
                re[5] = Axes[5];
                re[6] = Axes[6];
                re[7] = Axes[7];
                re[8] = Axes[8];
                return re;
            }
        }

        public string AxesString
        {
            get
            {
                string str = "";
                for (int i = 0; i < 9; i++)
                    str += Axes[i].ToString(CultureInfo.InvariantCulture) + " ";
                return str;
            }
        }

        public string AxesXYZString
        {
            get
            {
                string str = "";
                for (int i = 0; i < 3; i++)
                    str += Axes[i].ToString(CultureInfo.InvariantCulture) + " ";
                return str;
            }
        }

        public string XYZDisplayString
        {
            get
            {
                IFormatProvider invCulture = CultureInfo.InvariantCulture;
                // Gives for example "(1.5 0 -2)" with invariant formatting and no rounding.
                string str = string.Format("({0} {1} {2})", Axes[0].ToString(invCulture),
                    Axes[1].ToString(invCulture), Axes[2].ToString(invCulture));
                return str;
            }
        }
    }
}
