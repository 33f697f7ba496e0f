/*
 * Holds direction vectors that carry an error value and a ranking. It also turns a measured
 * deviation into a percentage of its tolerance band and a seven-cell text bar. VectorError packs
 * i, j, k, error and ranking into one five-slot array. SetRanking scores the vector against a
 * reference direction, so sorting a list through CompareTo puts the lowest score first; for unit
 * vectors that is the closest direction. ToleranceDrawingUtility compares values with a small
 * slack, and DrawGraphic builds its bar from GetDimensionPercentage.
 */
using System;
using System.Collections.Generic;
using NCLiteCore.MathRoutines;
using Utilities.Kinematics;
using Utilities;

namespace NCLiteCore
{
    public class VectorError : IComparable
    {
        /// <summary>
        /// Copies every element of ijk from slot 0, then overwrites slots 3 and 4, so only the
        /// first three elements are kept. An array longer than five throws.
        /// </summary>
        public void Set(double[] ijk, double r)
        {
            ijk.CopyTo(m_vector, 0);
            m_vector[3] = r;
            m_vector[4] = 0.0;
        }
        public void Set(double i, double j, double k, double r)
        {
            m_vector[0] = i;
            m_vector[1] = j;
            m_vector[2] = k;
            m_vector[3] = r;
            m_vector[4] = 0.0;
        }
        public void Set(int i, double e)
        {
            // Leaves the direction untouched and stores i + 0.1 as the error and e as the ranking;
            // for example, i = 2 and e = 0.5 give Error 2.1 and Ranking 0.5.
            m_vector[3] = i + 0.1;
            m_vector[4] = e;
        }
        public void normalize()
        {
            NCMath.normalize(3, ref m_vector);
        }
        public void SetRanking(double[] vector)
        {
            // The ranking is 1 minus the dot product of the first three slots, so for unit vectors
            // the same direction scores 0, a perpendicular one 1 and the opposite one 2.
            m_vector[4] = 1.0 - NCMath.dot(3, vector, m_vector);
        }
        public double AngleBetween(double[] vector)
        {
            // Rounding can push the dot product just past ±1, outside the domain of the arc
            // cosine, so such values return 180 or 0 directly, the end angles in degrees.
            double c = NCMath.dot(3, vector, m_vector);
            if (c <= -1.0)
                return 180.0;
            else if (c >= 1.0)
                return 0.0;
            else
                return NCMath.DAcos(c);
        }
        public double I
        {
            get { return m_vector[0]; }
        }
        public double J
        {
            get { return m_vector[1]; }
        }
        public double K
        {
            get { return m_vector[2]; }
        }
        public double Error
        {
            get { return m_vector[3]; }
        }
        public double Ranking
        {
            get { return m_vector[4]; }
        }

        public int CompareTo(object obj)
        {
            // Orders by Ranking alone, ascending; an argument that is not a VectorError throws an
            // InvalidCastException.
            VectorError ver = (VectorError)obj;
            return this.Ranking.CompareTo(ver.Ranking);
        }

        /// <summary>
        /// Slots 0 to 2 are i, j and k, slot 3 is the error and slot 4 the ranking.
        /// </summary>
        double[] m_vector = new double[5];
    }
    public static class ToleranceDrawingUtility
    {
        const double DOUBLE_DIM_LSD = 1.0e-08;

        public static bool DOUBLE_DIM_GE(double a1, double a2)
        {
            return (a1 >= a2 - DOUBLE_DIM_LSD);
        }
        public static bool DOUBLE_DIM_GT(double a1, double a2)
        {
            return (a1 > a2 + DOUBLE_DIM_LSD);

        }
        public static bool DOUBLE_DIM_LT(double a1, double a2)
        {
            return (a1 < a2 - DOUBLE_DIM_LSD);
        }
        public static bool DOUBLE_DIM_LE(double a1, double a2)
        {
            return (a1 <= a2 + DOUBLE_DIM_LSD);
        }
        public static bool DOUBLE_DIM_EQ(double a1, double a2)
        {
            return (a1 >= a2 - DOUBLE_DIM_LSD) && (a1 <= a2 + DOUBLE_DIM_LSD);
        }

        /// <summary>
        /// Rounds all three inputs to four places. It then returns -150 at or below a negative
        /// lower tolerance, 150 above the upper one, and otherwise the deviation's place in the
        /// band from 0 to 100. For example, dev 0.005, ptol 0.01 and mtol -0.01 give 100 * 0.015 /
        /// 0.02 = 75. When no branch matches, the result stays 0.
        /// </summary>
        public static double GetDimensionPercentage(double dev, double ptol, double mtol)
        {
            int DISPLAY_ROUND_INDEX = 4;
            double percent = 0.0;
            double devR = MathRoutines.NCMath.Round(dev, DISPLAY_ROUND_INDEX);
            double ptolR = MathRoutines.NCMath.Round(ptol, DISPLAY_ROUND_INDEX);
            double mtolR = MathRoutines.NCMath.Round(mtol, DISPLAY_ROUND_INDEX);

            if (DOUBLE_DIM_LE(devR, mtolR) && mtolR < 0.0)
                percent = -150.0;
            else if (DOUBLE_DIM_GT(devR, ptolR))
                percent = 150.0;
            else if (devR > mtolR || DOUBLE_DIM_EQ(mtolR, 0.0))
                percent = 100.0 * (devR - mtolR) / (ptolR - mtolR);

            return percent;
        }
        /// <summary>
        /// sets the graphics showing the amount of deviation to tolerances
        /// </summary>
        public static string DrawGraphic(double dev, double ptol, double mtol)
        {
            int iChars;
            double dExtent, dPercent;

            string graph = " ";
            int NUM_CHARS = 7;


            // Floating-point division makes dExtent 100/7, so cell n marks a percentage in
            // (n * dExtent, (n+1) * dExtent]. A
            // percentage of 75 lands in cell 5 and yields " -----#-", eight characters with the
            // leading space.
            if (NUM_CHARS > 0)
                dExtent = 100.0 / NUM_CHARS;
            else
                dExtent = 0;
            dPercent = GetDimensionPercentage(dev, ptol, mtol);

            for (iChars = 0; iChars < NUM_CHARS; iChars++)
            {
                // The end cells show < for any negative percentage and > for one above 100, and #
                // at exactly 0 or 100.
                if (iChars == 0 && DOUBLE_DIM_LT(dPercent, 0.0) == true)
                {
                    graph += "<";
                }
                else if (iChars == 0 && DOUBLE_DIM_EQ(dPercent, 0.0) == true)
                {
                    graph += "#";
                }
                else if (iChars == NUM_CHARS - 1 && DOUBLE_DIM_GT(dPercent, 100.0) == true)
                {
                    graph += ">";
                }
                else if (iChars == NUM_CHARS - 1 && DOUBLE_DIM_EQ(dPercent, 100.0) == true)
                {
                    graph += "#";
                }
                else if (DOUBLE_DIM_LE(dPercent, ((iChars + 1) * dExtent)) == true && DOUBLE_DIM_GT(dPercent, iChars * dExtent) == true)
                {
                    graph += "#";
                }
                else
                {
                    graph += "-";
                }
            }

            return graph;
        }

    }
}
