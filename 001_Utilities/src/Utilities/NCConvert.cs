/*
 * Conversions between the text kept in machine-definition and calibration files and numbers.
 * Numbers are read with the invariant culture first and with the current culture as fallback;
 * vectors are written as space-separated invariant numbers ("1 0 0"), the form StringToVector
 * reads back. A conversion that fails gives 0 (or an empty vector) and reports false through its
 * flag.
 */
using System;
using System.Globalization;
using System.Text;

namespace Utilities
{
    public static class NCConvert
    {
        #region Numbers
        /// <summary>
        /// Integer value of the text; 0 when it is not an integer.
        /// </summary>
        public static int StringToInt(string str)
        {
            bool ok;
            return StringToInt(str, out ok);
        }

        /// <summary>
        /// Integer value of the text; ok is false (and 0 returned) when it is not an integer.
        /// </summary>
        public static int StringToInt(string str, out bool ok)
        {
            int value = 0;
            ok = str != null &&
                (int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ||
                 int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out value));
            if (!ok)
                value = 0;
            return value;
        }

        /// <summary>
        /// Short value of the text; ok is false (and 0 returned) when it is not a short.
        /// </summary>
        public static short StringToShort(string str, ref bool ok)
        {
            short value = 0;
            ok = str != null && short.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            if (!ok)
                value = 0;
            return value;
        }

        /// <summary>
        /// Number value of the text; 0 when it is not a number.
        /// </summary>
        public static double StringToDouble(string str)
        {
            bool ok = false;
            return StringToDouble(str, ref ok);
        }

        /// <summary>
        /// Number value of the text (invariant culture, then current culture); ok is false (and 0
        /// returned) when it is not a number.
        /// </summary>
        public static double StringToDouble(string str, ref bool ok)
        {
            double value = 0;
            ok = str != null &&
                (double.TryParse(str.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ||
                 double.TryParse(str.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out value));
            if (!ok)
                value = 0;
            return value;
        }

        /// <summary>
        /// Number value of the text in the given culture only.
        /// </summary>
        public static double StringToDouble(string str, CultureInfo culture, ref bool ok)
        {
            double value = 0;
            ok = str != null && double.TryParse(str.Trim(), NumberStyles.Float, culture, out value);
            if (!ok)
                value = 0;
            return value;
        }
        #endregion

        #region Vectors
        /// <summary>
        /// Numbers of a space- (or comma-) separated text; an empty array for empty text. A part
        /// that is not a number gives 0 in its place.
        /// </summary>
        public static double[] StringToVector(string str)
        {
            if (string.IsNullOrEmpty(str))
                return new double[0];

            string[] parts = str.Split(new char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            double[] values = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                bool ok = false;
                values[i] = StringToDouble(parts[i], CultureInfo.InvariantCulture, ref ok);
            }
            return values;
        }

        /// <summary>
        /// The numbers as invariant text separated by single spaces, e.g. {1, 0.5, -2} gives
        /// "1 0.5 -2"; a null vector gives an empty string.
        /// </summary>
        public static string VectorToString(double[] vector)
        {
            if (vector == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < vector.Length; i++)
            {
                if (i > 0)
                    sb.Append(' ');
                sb.Append(vector[i].ToString("R", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        public static string VectorToString(double x, double y, double z)
        {
            return VectorToString(new double[] { x, y, z });
        }
        #endregion

        #region Dates and angles
        /// <summary>
        /// Date of a legacy calibration record (the invariant form, e.g. "01/31/2012 15:45:02", or
        /// the current culture's); DateTime.MinValue when the text is not a date.
        /// </summary>
        public static DateTime CSVToDateTime(string str)
        {
            DateTime value;
            if (string.IsNullOrEmpty(str))
                return DateTime.MinValue;
            if (DateTime.TryParse(str.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ||
                DateTime.TryParse(str.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                return value;
            return DateTime.MinValue;
        }

        /// <summary>
        /// The actual angle (degrees) shifted by whole turns so that it lies within half a turn of
        /// the nominal, e.g. nominal 359 and actual 1 give 361, so a report shows a deviation of 2
        /// and not of -358.
        /// </summary>
        public static double ConvertReportAngleClose(double nominal, double actual)
        {
            double diff = actual - nominal;
            double turns = Math.Round(diff / 360.0);
            return actual - turns * 360.0;
        }
        #endregion
    }
}
