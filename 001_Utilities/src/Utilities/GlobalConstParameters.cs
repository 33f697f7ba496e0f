/*
 * Holds application-wide constants and shared settings as static members, used without creating an
 * instance. const members are fixed at compile time. The static fields and properties can be
 * reassigned at run time, and every caller in the process then sees the new value.
 */
using System;
using GlobalResource;
using System.Drawing;

namespace Utilities
{
  public class GlobalConstParameters
  {
    #region Define Number

    public const double ImpossibleRotationAxisValue = 9999;
    public const double IgnoreValue = -1e+20;
    public const double AccuracyNumber = -100000;
    public const double IgnoreControlValue = -10000000000;
    /// <summary>
    /// static readonly instead of const because StringRes.PCD_NONE_VALUE is not a compile-time
    /// constant; it is read once, when the class is first used.
    /// </summary>
    public static readonly string NONE_SYMBOL = "-" + StringRes.PCD_NONE_VALUE + "-";
    public const string US0 = "US0";
    public const string US1 = "US1";

    public const string VERSION_NUMBER = "V3.4";

    public const string COLON_SYMBOL = ":";

    public const string PLUS_SYMBOL = "+";
    public const string MINUS_SYMBOL = "-";

    public const string X_AXIS = "X";
    public const string Y_AXIS = "Y";
    public const string Z_AXIS = "Z";

    public const string A_AXIS = "A";
    public const string B_AXIS = "B";
    public const string C_AXIS = "C";
    public const string U_AXIS = "U";
    public const string C1_AXIS = "C1";
    public const string C2_AXIS = "C2";

    public static int WristPositionLimit = 3;
    public static DateTime DateTime_InitValue = new DateTime(1000, 1, 1);
    public static DateTime DateTime_InitCalibration = new DateTime(1900, 1, 1, 0, 0, 0);

    public static double CalibrationJogTolerance = 6;

    public static string CounterName { set { ConstCounter = value; } get { return ConstCounter; } }

    public static int NominalRoundDecimalDigit = 3;

    /// <summary>
    /// Pseudo work-offset name that stands for the machine coordinates (the counters); CounterName
    /// is the same value under the name the controller layer reads.
    /// </summary>
    public static string ConstCounter { set; get; } = "Counter";

    /// <summary>
    /// Stays null until some other code assigns a font.
    /// </summary>
    public static Font NumericFont;

    public static int MAX_TOOLS = 32;

    public static Color SubSpindleBarBackColor = Color.FromArgb(138, 160, 176);
    public static Color SubSpindleTreeviewBackColor = Color.FromArgb(165, 185, 200);
    #endregion Define Number

    /// <summary>
    /// The constructor sets nothing, because every member is static or const.
    /// </summary>
    public GlobalConstParameters()
    {
    }
  }
}
