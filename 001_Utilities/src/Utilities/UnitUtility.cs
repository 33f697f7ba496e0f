/*
 * Converts between MeasurementUnits values and their text form, "Inch" or "mm". The two methods
 * round-trip for those two values. Matching is case-sensitive. An enum value that is not handled
 * gives an empty string. Any string that is not matched, such as "inch", an empty string or null,
 * gives mm.
 */
namespace Utilities
{
    public static class UnitUtility
    {
        #region Measurement Unit
        /// <summary>
        /// メジャメント単位を文字列に変換する
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string GetMeasurementUnitString(MeasurementUnits unit)
        {
            string ret = string.Empty;

            if (unit == MeasurementUnits.Inch)
            {
                ret = "Inch";
            }
            else if (unit == MeasurementUnits.mm)
            {
                ret = "mm";
            }
            return ret;
        }

        /// <summary>
        /// 文字列をメジャメント単位に変換する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static MeasurementUnits GetMeasurementUnit(string str)
        {
            // mm is returned for every string other than an exact "Inch".
            MeasurementUnits unit = MeasurementUnits.mm;
            if (str == "Inch")
            {
                unit = MeasurementUnits.Inch;
            }
            else if (str == "mm")
            {
                unit = MeasurementUnits.mm;
            }
            return unit;
        }
        #endregion
    }
}
