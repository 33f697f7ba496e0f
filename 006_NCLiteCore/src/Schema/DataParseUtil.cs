/*
 * Converts values between the schema types read from stored calibration data and the program's own
 * types (the PCD side). Axis enums are matched by member name through Enum.Parse. Probe and
 * calibration kinds are mapped case by case, with a fixed fallback for any value that is not
 * listed. Points and number lists travel as text with values separated by spaces, always formatted
 * and parsed with the invariant culture. This keeps the decimal separator a point whatever the
 * machine's locale.
 */
using System;
using System.Globalization;

using Utilities;
using NCLiteCore.Schema.Probe;
using NCLiteCore.Schema.Wrist;
using MachineAxesType = NCLiteCore.Schema.Wrist.MachineAxesType;

namespace NCLiteCore.Schema
{
    //================================================================
    public class DataParseUtil
    {
        //----------------------------------------------------------------
        public static MachineAxesEnum ToPCDType(MachineAxesType type)
        {
            // The match is by name only: the text of the value is parsed into MachineAxesEnum, so
            // a member with no same-named counterpart makes Enum.Parse throw ArgumentException.
            return (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), type.ToString());
        }

        //----------------------------------------------------------------
        public static MachineAxesType ToXSDType(MachineAxesEnum type)
        {
            // Reverse of the conversion above, with the same rule: every MachineAxesEnum name must
            // also exist in MachineAxesType.
            return (MachineAxesType)Enum.Parse(typeof(MachineAxesType), type.ToString());
        }

        //----------------------------------------------------------------
        public static double[] ToPCDPoint(string txt)
        {
            IFormatProvider ifmt = CultureInfo.InvariantCulture;

            // A missing or empty point reads as the origin, so absent data yields {0, 0, 0}
            // instead of an exception.
            if (string.IsNullOrEmpty(txt))
            {
                return new double[] { 0, 0, 0 };
            }

            // The text is split on single spaces, and only the first three tokens are read.
            // Example: "1.5 -2 0" gives {1.5, -2, 0}. Fewer than three tokens throws
            // IndexOutOfRangeException, and an empty token from doubled spaces fails double.Parse.
            string[] splitData = txt.Split(' ');
            return new double[] { double.Parse(splitData[0], ifmt), double.Parse(splitData[1], ifmt), double.Parse(splitData[2], ifmt) };
        }

        //----------------------------------------------------------------
        public static string ToXSDPoint(double[] pt)
        {
            IFormatProvider ifmt = CultureInfo.InvariantCulture;

            // Only the first three elements are written; longer arrays are cut off, and shorter
            // ones throw. Example: {1.5, -2, 0} becomes "1.5 -2 0".
            return string.Format("{0} {1} {2}", pt[0].ToString(ifmt), pt[1].ToString(ifmt), pt[2].ToString(ifmt));
        }

        //----------------------------------------------------------------
        public static string ToXSDArray(double[] list)
        {
            IFormatProvider ifmt = CultureInfo.InvariantCulture;
            string result = string.Empty;
            // Adds a space after every element except the last, so there is no trailing separator.
            // Example: {1, 2.5, 3} becomes "1 2.5 3". An empty array gives the empty string.
            for (int i = 0; i < list.Length; i++)
            {
                if ((i + 1) < list.Length)
                {
                    result += list[i].ToString(ifmt) + " ";
                }
                else
                {
                    result += list[i].ToString(ifmt);
                }
            }
            return result;
        }

        //----------------------------------------------------------------
        public static double[] ToPCDArray(string txt)
        {
            // Empty text gives three zeros, not an empty array, so an empty array written by
            // ToXSDArray reads back as {0, 0, 0}.
            if (string.IsNullOrEmpty(txt))
            {
                return new double[] { 0, 0, 0 };
            }

            IFormatProvider ifmt = CultureInfo.InvariantCulture;

            string[] list = txt.Split(' ');
            // The result is as long as the token count, so any number of values round-trips; each
            // token must parse as a double, or FormatException is thrown.
            double[] numList = new double[list.Length];

            for (int i = 0; i < list.Length; i++)
            {
                numList[i] = double.Parse(list[i], ifmt);
            }

            return numList;
        }


        //----------------------------------------------------------------
        public static ProbeType ToXSDType(eProbeType type)
        {
            // The starting value is also the fallback: any probe type without a case comes back as
            // eSingle.
            ProbeType ptype = ProbeType.eSingle;
            switch (type)
            {
                case eProbeType.eSingle:
                    ptype = ProbeType.eSingle;
                    break;
                case eProbeType.eStar:
                    ptype = ProbeType.eStar;
                    break;
            }

            return ptype;
        }

        //----------------------------------------------------------------
        public static eProbeType ToPCDType(ProbeType type)
        {
            // As in the opposite mapping, any unlisted schema probe type falls back to eSingle.
            eProbeType ptype = eProbeType.eSingle;
            switch (type)
            {
                case ProbeType.eSingle:
                    ptype = eProbeType.eSingle;
                    break;
                case ProbeType.eStar:
                    ptype = eProbeType.eStar;
                    break;
            }

            return ptype;
        }

        //----------------------------------------------------------------
        public static CalibrationType ToXSDType(CalType type)
        {
            // The names differ on the two sides (TABLE against RotaryTable, WRIST against
            // WristHead), so a name-based Enum.Parse would not work and each value is mapped by
            // hand; unlisted values give NONE.
            CalibrationType ctype = CalibrationType.NONE;
            switch (type)
            {
                case CalType.NONE:
                    ctype = CalibrationType.NONE;
                    break;
                case CalType.RING:
                    ctype = CalibrationType.RING;
                    break;
                case CalType.SPHERE:
                    ctype = CalibrationType.SPHERE;
                    break;
                case CalType.RotaryTable:
                    ctype = CalibrationType.RotaryTable;
                    break;
                case CalType.WristHead:
                    ctype = CalibrationType.WristHead;
                    break;
            }

            return ctype;
        }

        //----------------------------------------------------------------
        public static CalType ToPCDType(CalibrationType type)
        {
            // Inverse of the mapping above; it turns RotaryTable back into TABLE and WristHead
            // into WRIST, and anything unlisted becomes NONE.
            CalType ctype = CalType.NONE;
            switch (type)
            {
                case CalibrationType.NONE:
                    ctype = CalType.NONE;
                    break;
                case CalibrationType.RING:
                    ctype = CalType.RING;
                    break;
                case CalibrationType.SPHERE:
                    ctype = CalType.SPHERE;
                    break;
                case CalibrationType.RotaryTable:
                    ctype = CalType.RotaryTable;
                    break;
                case CalibrationType.WristHead:
                    ctype = CalType.WristHead;
                    break;
            }

            return ctype;
        }

    }
}
