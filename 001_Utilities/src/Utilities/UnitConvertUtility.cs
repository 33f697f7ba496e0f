/*
 * Chooses the conversion category for a dimension type. No dimension maps to NoUnits, and I, J, K
 * and the angle types map to Angle. Every other type falls through to the SizePos default. For
 * example, ANGLETOX gives Angle, while any type not listed gives SizePos.
 */
namespace Utilities
{
    public static class UnitConvertUtility
    {
        #region 換算を表す辞書
        /// <summary>
        /// 換算テーブルを取得する
        /// </summary>
        /// <param name="dimensionType">次元タイプ</param>
        /// <returns></returns>
        public static ConvertType GetConvertType(ExpressionType dimensionType)
        {
            // Default used for every dimension type the switch does not name.
            ConvertType convert = ConvertType.SizePos;

            switch (dimensionType)
            {
                // 次元なし
                case ExpressionType.None:
                    convert = ConvertType.NoUnits;
                    break;

                // 角度
                case ExpressionType.I:
                case ExpressionType.J:
                case ExpressionType.K:
                case ExpressionType.ANGLE:
                case ExpressionType.STARTANGLE:
                case ExpressionType.ANGLETOX:
                case ExpressionType.ANGLETOY:
                case ExpressionType.ANGLETOZ:
                    convert = ConvertType.Angle;
                    break;
            }
            return convert;
        }
        #endregion
    }

}
