/*
 * Holds toleranced dimensions and formats them as fixed-width text. A Dimension keeps the nominal,
 * actual, lower and upper tolerances for one axis and measures deviation as actual minus nominal.
 * Its ToString prints five padded numbers, then either a bar showing where the deviation lies or
 * the amount it is out by. ToleranceClass keeps a list of Dimensions keyed by axis, updating one
 * in place or adding a new one. It can also seed zeroed Dimensions chosen by feature type and
 * measurement face.
 */
using System;
using System.Collections.Generic;
using Utilities;

namespace NCLiteCore.Tolerance
{
    public class Dimension
    {
        private double m_nominal;

        /// <summary>
        /// Tolerances are offsets from the nominal and are compared with the deviation, not with
        /// the actual value.
        /// </summary>
        private double m_lowerTol;

        private double m_upperTol;

        private double m_actual;

        private DimensionAxes    m_dimensionAxis;

        // Formatting options.
        //
        private uint m_numPlaces;
        /// <summary>
        /// Width in characters of every formatted number and of the tolerance bar.
        /// </summary>
        private uint m_totalWidth;

        private string m_formatString;

        public Dimension()
        {
            m_nominal = 0.0;
            m_lowerTol = 0.0;
            m_upperTol = 0.0;
            m_actual = 0.0;

            // Defaults to axis Z and a format ten characters wide with four places.
            m_dimensionAxis = DimensionAxes.Z;

            SetFormat(10, 4);
        }
        public Dimension(double nom, double act, double lower, double upper, DimensionAxes axis)
        {
            m_nominal = nom;
            m_lowerTol = lower;
            m_upperTol = upper;
            m_actual = act;

            m_dimensionAxis = axis;
            SetFormat(10, 4);
        }

        /// <summary>
        /// Clamps the width to 8 through 20 before limiting places to 1 through width - 5, so the
        /// unsigned subtraction cannot wrap. The pattern has whole - 1 optional digits, one
        /// required units digit and numPlaces decimals. For example, 10 and 4 give whole = 5 and
        /// "####0.0000", while 8 and 4 cut places to 3 and give "###0.000".
        /// </summary>
        public void SetFormat(uint totalWidth, uint numPlaces)
        {
            m_totalWidth = totalWidth;
            m_numPlaces = numPlaces;

            // Initialize.
            //
            if (m_totalWidth > 20)
                m_totalWidth = 20;

            if (m_totalWidth < 8)
                m_totalWidth = 8;

            if (m_numPlaces < 1)
                m_numPlaces = 1;

            if (m_numPlaces > m_totalWidth - 5)
                m_numPlaces = m_totalWidth - 5;

            int minusSign = 1; // Outputs "-xxx"
            int whole = (int)(m_totalWidth - m_numPlaces) - minusSign;

            m_formatString = new String('#', whole - 1) + "0." + new String('0', (int)m_numPlaces);
        }

        #region Properties
        public DimensionAxes DimensionAxis
        {
            get { return m_dimensionAxis; }
            set { m_dimensionAxis = value; }
        }

        public double Nominal
        {
            get { return m_nominal; }
            set { m_nominal = value; }
        }

        public double Actual
        {
            get { return m_actual; }
            set { m_actual = value; }
        }
        public double LowerTol
        {
            get { return m_lowerTol; }
            set { m_lowerTol = value; }
        }

        public double UpperTol
        {
            get { return m_upperTol; }
            set { m_upperTol = value; }
        }

        public double Deviation
        {
            get { return m_actual - m_nominal; }
        }

        public double OutOfTol
        {
            get
            {
                // Returns the signed amount past the nearer limit, negative below and positive
                // above, or 0 inside the band including its limits. For example, nominal 10,
                // actual 10.03 and tolerances -0.01/+0.02 give 0.03 - 0.02, about 0.01.
                double dev = m_actual - m_nominal;

                if (dev < m_lowerTol)
                {
                    return dev - m_lowerTol;
                }
                else if (dev > m_upperTol)
                {
                    return dev - m_upperTol;
                }
                return 0;
            }
        }

        public bool IsOutOfTol
        {
            get
            {
                // The exact comparison holds because OutOfTol returns a literal 0 inside the band.
                return (OutOfTol != 0);
            }
        }
        #endregion

        private string Format(double value)
        {
            // Formats with the current culture, then pads on the left with spaces up to the total
            // width. A longer result is kept whole, because a custom numeric pattern never drops
            // integer digits. For example, 12.5 with the default pattern gives "12.5000", padded
            // with three spaces.
            string valueStr = value.ToString(m_formatString);

            int pad = (int)m_totalWidth - valueStr.Length;

            if (pad > 0)
            {
                valueStr = new string(' ', pad) + valueStr;
            }

            return valueStr;
        }

        // Tolerance is mapped to the width, so that if we have -1.0 to +1.0 => (-1.0-(-1.0))/(1.0-(-1.0)) * 10 = 0.0 -> 0
        // Max dim = (*)
        // Min dim = (-----*----)
        private string MapTolerance()
        {
            // The position is width × (deviation - lower) / (upper - lower), truncated toward zero and
            // clamped to 0 through width - 1. With width 10, tolerances -0.01/+0.02 and deviation
            // 0.012 it is 7, giving "-------*--". When upper is not above lower, the star stays at
            // position 0.
            int pos = 0;

            if ((m_upperTol > m_lowerTol) && (m_totalWidth > 1))
            {
                pos = (int)(m_totalWidth * ((Deviation - m_lowerTol) / (m_upperTol - m_lowerTol)));

                if (pos < 0)
                    pos = 0;

                if (pos >= (int)m_totalWidth)
                    pos = (int)m_totalWidth - 1;
            }
            string str;

            // The array of all dashes.
            //
            if (pos > 0)
                str = new String('-', pos);
            else
                str = "";

            // Bump index one. Indexing into a string so first character = pos 0.
            //
            str = str + "*";

            // The dashes after the star bring the bar to exactly the total width.
            int pad = (int)m_totalWidth - pos - 1;

            if (pad > 0)
                str = str + new String('-', pad);

            return str;
        }

        public override string ToString()
        {
            // Start the string as part of the class to minimize construction.
            //
            string str = Format(m_nominal) + " " + Format(m_actual) + " " + Format(m_lowerTol) + " " + Format(m_upperTol) + " " + Format(this.Deviation) + " ";

            if (IsOutOfTol == false)
            {
                str += MapTolerance();
            }
            else
            {
                str += Format(OutOfTol);
            }
            return str;
        }

    }

    public class ToleranceClass
    {
        /// <summary>
        /// SetDimension keeps one entry per axis, but BuildDefaultToleranceList appends without
        /// checking for an existing axis.
        /// </summary>
        List<Dimension> m_dimensionList = new List<Dimension>();

        /// <summary>
        /// Updates the first Dimension with the same axis and stops, or else appends a new one. The
        /// parameter order here (nominal, lower, upper, actual) differs from the Dimension
        /// constructor's (nom, act, lower, upper).
        /// </summary>
        public void SetDimension(DimensionAxes axis, double nominal, double lower, double upper, double actual)
        {
            bool isUpdated = false;

            foreach (Dimension d in m_dimensionList)
            {
                if (d.DimensionAxis == axis)
                {
                    isUpdated = true;

                    d.Nominal = nominal;
                    d.Actual = actual;
                    d.LowerTol = lower;
                    d.UpperTol = upper;

                    break;
                }
            }

            if (isUpdated == false)
            {
                Dimension newDim = new Dimension(nominal, actual, lower, upper, axis);

                newDim.Nominal = nominal;
                newDim.Actual = actual;
                newDim.LowerTol = lower;
                newDim.UpperTol = upper;

                m_dimensionList.Add(newDim);
            }
        }

        /// <summary>
        /// Adds zeroed Dimensions for a feature. The face decides which axes stand for x, y and z,
        /// the feature type sets the flags, and the flags pick what is added. For example, a Circle
        /// on FrntSideRight adds Y, Z and D, while a Point adds X, Y, Z and YZ. Feature types not
        /// listed add nothing.
        /// </summary>
        private void BuildDefaultToleranceList(CommandType featType, MeasurementFace face)
        {
            DimensionAxes x = DimensionAxes.X;
            DimensionAxes y = DimensionAxes.Y;
            DimensionAxes z = DimensionAxes.Z;

            // These faces rotate the axes, so x, y and z map to Y, Z and X, or to Z, X and Y.
            if (face == MeasurementFace.FrntSideRight || face == MeasurementFace.BackSideLeft)
            {
                // Y axsis is the center line.
                //
                x = DimensionAxes.Y;
                y = DimensionAxes.Z;
                z = DimensionAxes.X;
            }
            else if (face == MeasurementFace.SideFrntRight || face == MeasurementFace.SideBackLeft)
            {
                // X axsis is the center line.
                //
                x = DimensionAxes.Z;
                y = DimensionAxes.X;
                z = DimensionAxes.Y;
            }

            // Now build based on the request.
            //
            bool bAddElementOne = false, bAddElementTwo = false, bAddElementThree = false;
            bool bAddDProbeDimension = false;
            bool bPositionDimension=false;

            if (featType == CommandType.ARC || featType == CommandType.PCD_Circle || featType == CommandType.Zline)
            {
                bAddElementOne = true;
                bAddElementTwo = true;
            }
            else if (featType == CommandType.Caxis || featType == CommandType.Daxis)
            {
                bAddElementOne = true;
                bAddElementTwo = true;
            }
            else if (featType == CommandType.Pattern || featType == CommandType.PCD_Point)
            {
                bPositionDimension = true;
                bAddDProbeDimension = true;
            }
            else if (featType == CommandType.FaceX)
            {
                bAddElementThree = true;
            }
            else if (featType == CommandType.FaceY)
            {
                bAddElementThree = true;
            }
            else if (featType == CommandType.Spherical || featType == CommandType.Cornersphere || featType == CommandType.Conic)
            {
                bPositionDimension = true;
            }
            else if (featType == CommandType.Taper)
            {
                bAddElementOne = true;
                bAddDProbeDimension = true;
            }
            else if (featType == CommandType.TwoAxisToroidal || featType == CommandType.TwoAxisEllipse || featType == CommandType.TwoAxisParabola)
            {
                bAddDProbeDimension = true;
            }
            else if (featType == CommandType.SplitDimension)
            {
                bPositionDimension = true;
                bAddElementTwo = true;
            }
            else if (featType == CommandType.PointLoop || featType == CommandType.TipLoop)
            {
                bAddElementTwo = true;
            }

            // Position dimensions use fixed X, Y and Z regardless of the face and skip the element
            // one and element three branches.
            if (bPositionDimension == true)
            {
                Dimension xDim = new Dimension(0.0, 0.0, 0.0, 0.0, DimensionAxes.X);
                Dimension yDim = new Dimension(0.0, 0.0, 0.0, 0.0, DimensionAxes.Y);
                Dimension zDim = new Dimension(0.0, 0.0, 0.0, 0.0, DimensionAxes.Z);

                m_dimensionList.Add(xDim);
                m_dimensionList.Add(yDim);
                m_dimensionList.Add(zDim);
            }
            else
            {
                if (bAddElementOne == true)
                {
                    Dimension dim1 = new Dimension(0.0, 0.0, 0.0, 0.0, x);
                    Dimension dim2 = new Dimension(0.0, 0.0, 0.0, 0.0, y);
                    m_dimensionList.Add(dim1);
                    m_dimensionList.Add(dim2);
                }

                if (bAddElementThree == true)
                {
                    Dimension dim3 = new Dimension(0.0, 0.0, 0.0, 0.0, z);
                    m_dimensionList.Add(dim3);
                }
            }

            if (bAddElementTwo == true)
            {
                Dimension dimD = new Dimension(0.0, 0.0, 0.0, 0.0, DimensionAxes.Diam);
                m_dimensionList.Add(dimD);
            }

            if (bAddDProbeDimension == true)
            {
                Dimension dim = new Dimension(0.0, 0.0, 0.0, 0.0, DimensionAxes.YZ);
                m_dimensionList.Add(dim);
            }
        }
    }
}
