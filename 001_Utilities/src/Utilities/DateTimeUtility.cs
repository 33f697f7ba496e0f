/*
 * Builds timestamp strings for file names by joining date parts. MakeDouble adds one leading zero
 * to values below 10, so milliseconds come out with two or three digits: 7 gives 07, 123 stays
 * 123.
 */
using System;

namespace Utilities
{
  public static class DateTimeUtility
  {
    public static string FileDateTimeString(DateTime date)
    {
      string sDate = string.Format("{0}{1}{2}{3}{4}{5}{6}", date.Year, MakeDouble(date.Month), MakeDouble(date.Day),
        MakeDouble(date.Hour), MakeDouble(date.Minute), MakeDouble(date.Second), MakeDouble(date.Millisecond));
      return sDate;
    }

    public static string FileDateTimeNow()
    {
      return FileDateTimeString(DateTime.Now);
    }

    public static string FileDateTimeUtcNow()
    {
      return FileDateTimeString(DateTime.UtcNow);
    }

    /// <summary>
    /// Joins year, month, day, hour and minute with underscores. Seconds are dropped, so every call
    /// within the same minute gives the same text.
    /// </summary>
    public static string DateTimeString(DateTime dt)
    {
      string sDateTime = string.Format("{0}_{1}_{2}_{3}_{4}", dt.Year, MakeDouble(dt.Month), MakeDouble(dt.Day), MakeDouble(dt.Hour), MakeDouble(dt.Minute));
      return sDateTime;
    }

    private static string MakeDouble(int num)
    {
      string v = num.ToString();
      if(num < 10)
      {
        v = string.Format("0{0}", num);
      }
      return v;
    }
  }
}
