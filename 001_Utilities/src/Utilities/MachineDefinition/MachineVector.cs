/*
 * An I, J, K vector backed by a three-element double array. Scaling by a number and component-wise
 * addition both return new vectors.
 */
using System;
using System.Collections.Generic;

namespace Utilities.MachineDefinition
{
    public class MachineVector
    {
        private double[] vector = new double[3];
        public MachineVector()
        {
            for (int i = 0; i < 3; i++)
                vector[i] = 0.0;
        }
        public MachineVector(double i, double j, double k)
        {
            vector[0] = i;
            vector[1] = j;
            vector[2] = k;
        }
        /// <summary>
        /// Copies the values into ma's own array, so ma keeps its identity and later changes to
        /// this vector don't reach it.
        /// </summary>
        public void CopyTo(ref MachineVector ma)
        {
            vector.CopyTo(ma.vector,0);
        }
        /// <summary>
        /// Each component is followed by one space and formatted for the current culture, so (1, 2,
        /// 3) gives "1 2 3 " with a trailing space.
        /// </summary>
        public string VectorString
        {
            get
            {
                string ss = "";
                for (int i = 0; i < 3; i++)
                    ss = ss + vector[i].ToString() + " ";
                return ss;
            }
        }

        public double I
        {
            get { return vector[0]; }
            set { vector[0] = value; }
        }
        public double J
        {
            get { return vector[1]; }
            set { vector[1] = value; }
        }
        public double K
        {
            get { return vector[2]; }
            set { vector[2] = value; }
        }

        /// <summary>
        /// Only the scalar-first form exists: 2 * (1, 0, 3) gives (2, 0, 6).
        /// </summary>
        public static MachineVector operator *(double scalar, MachineVector v)
        {
            MachineVector result = new MachineVector();
            result.I = v.I * scalar;
            result.J = v.J * scalar;
            result.K = v.K * scalar;
            return result;
        }
        /// <summary>
        /// Adds component by component: (1, 2, 3) + (4, 5, 6) gives (5, 7, 9), and neither operand
        /// changes.
        /// </summary>
        public static MachineVector operator +(MachineVector v1, MachineVector v2)
        {
            MachineVector result = new MachineVector();
            result.I = v1.I + v2.I;
            result.J = v1.J + v2.J;
            result.K = v1.K + v2.K;
            return result;
        }


    }
}
