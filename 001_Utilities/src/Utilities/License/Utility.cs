/*
 * Static helpers that fill licence combo boxes, convert between integers and up to three uppercase
 * hex digits, and draw cryptographic random integers. DecToHex and HexToDec build on the
 * single-digit ValueToHex and ValueToDec. GetRandomValueArray builds on GetRandomValue, which uses
 * one shared generator guarded by a lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Utilities.License {
  public class Utility {
    public const string LicGuid = "B05189C7-D651-41EF-B918-6D2EEEBDACD4";
    /// <summary>
    /// Shared by every caller; each draw locks on it.
    /// </summary>
    static readonly RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();

    /// <summary>
    /// Enabled lands at index 0 and Disabled at index 1, so callers map the selected index by that
    /// order.
    /// </summary>
    public static void SetupBoolOption(ComboBox cb) {
      cb.Items.Clear();
      cb.Items.Add(GlobalResource.StringRes.LIC_OPTION_ENABLED);
      cb.Items.Add(GlobalResource.StringRes.LIC_OPTION_DISABLED);
    }
    /// <summary>
    /// Enum.GetNames returns names ordered by their underlying values, so each item's index follows
    /// that order.
    /// </summary>
    public static void SetupPackOptions(ComboBox cb) {
      cb.Items.Clear();
      string[] strs = Enum.GetNames(typeof(LicensePack));
      for (int i = 0; i < strs.Length; ++i) {
        cb.Items.Add(strs[i]);
      }
    }
    /// <summary>
    /// Covers 0 to 4095 with no leading zeros; 4096 and above give an empty string. Example: 300
    /// gives 300/256 = 1, then 44/16 = 2 and 44%16 = 12, so "12C".
    /// </summary>
    public static string DecToHex(int value) {
      if (value < 16)
        return ValueToHex(value % 16);
      else if ((value < 256) && (value > 15))
        return ValueToHex(value / 16) + ValueToHex(value % 16);
      else if ((value < 4096) && (value > 255))
        return ValueToHex(value / (16 * 16)) + ValueToHex((value % (16 * 16)) / 16) + ValueToHex((value % (16 * 16)) % 16);
      else
        return string.Empty;
    }

    /// <summary>
    /// Reads one to three digits, most significant first; four or more characters give 0. Example:
    /// "12C" gives 1*256 + 2*16 + 12 = 300.
    /// </summary>
    public static int HexToDec(string value) {
      if (value.Length < 2)
        return ValueToDec(value); // 1 digit
      else if (value.Length < 3)
        return ValueToDec(value.Substring(0, 1)) * 16 + ValueToDec(value.Substring(1, 1)); // 2 digit
      else if (value.Length < 4)
        return ValueToDec(value.Substring(0, 1)) * 16 * 16 + ValueToDec(value.Substring(1, 1)) * 16 + ValueToDec(value.Substring(2, 1)); // 3 digit
      else
        return 0;
    }
    /// <summary>
    /// Values 0 to 9 come back as their decimal text, and 10 to 15 as uppercase A to F.
    /// </summary>
    public static string ValueToHex(int value) {
      string retString = value.ToString();
      if (value > 9) {
        switch (value) {
          case 10: // value == 10
            retString = "A";
            break;
          case 11: // value == 11
            retString = "B";
            break;
          case 12: // value == 12
            retString = "C";
            break;
          case 13: // value == 13
            retString = "D";
            break;
          case 14: // value == 14
            retString = "E";
            break;
          case 15: // value == 15
            retString = "F";
            break;
        }
      }
      return retString;
    }
    /// <summary>
    /// Digits parse directly and only uppercase A to F map to 10 to 15. Anything else, including
    /// lowercase letters and the empty string, gives 0.
    /// </summary>
    public static int ValueToDec(string value) {
      int retValue = 0;
      if (!Int32.TryParse(value, out retValue)) {
        switch (value) {
          case "A": // value == 10
            retValue = 10;
            break;
          case "B": // value == 11
            retValue = 11;
            break;
          case "C": // value == 12
            retValue = 12;
            break;
          case "D": // value == 13
            retValue = 13;
            break;
          case "E": // value == 14
            retValue = 14;
            break;
          case "F": // value == 15
            retValue = 15;
            break;
        }
      }
      return retValue;
    }
    static internal int GetRandomValue(int minValue, int maxValue) {
      // Computed as a long so that max minus min can't overflow int.
      long range = (long)maxValue - minValue;
      if (range <= 0) return minValue;
      byte[] bytes = new byte[4];
      lock (_rng) { _rng.GetBytes(bytes); }
      // The result lies in [minValue, maxValue), so maxValue itself never comes out. Example: 0
      // and 10 take the random unsigned value modulo 10, giving 0 to 9.
      return (int)(minValue + (BitConverter.ToUInt32(bytes, 0) % range));
    }
    /// <summary>
    /// Fills randomList with num distinct values from [minValue, maxValue), redrawing on
    /// duplicates. It returns false with an empty list when the range holds fewer than num values.
    /// Example: 1, 4, 3 returns 1, 2 and 3 in random order.
    /// </summary>
    static internal bool GetRandomValueArray(int minValue, int maxValue, int num, out List<int> randomList) {
      randomList = new List<int>();
      if ((maxValue - minValue) < (num)) {
        return false;
      }
      else {
        int count = 0;
        while (count < num) {
          int arb = GetRandomValue(minValue, maxValue);
          bool badd = true;
          for (int i = 0; i < randomList.Count; i++) {
            if (arb == randomList[i]) {
              badd = false;
              break;
            }
          }
          if (badd) {
            randomList.Add(arb);
            count++;
          }
        }
        return true;
      }
    }
  }
}
