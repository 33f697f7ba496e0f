/*
 * Checks whether a path's first letter names a ready drive. IsDirectory uses an unanchored pattern
 * with an optional drive prefix, so any string containing a backslash matches, for example C:\data
 * or a\b, while data/logs does not.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace Utilities
{
  public static class DriveUtility
  {
    public static bool IsDriveExist(string filePath)
    {
      // Only the first character is compared, so filePath must be non-empty.
      string sourceName = filePath.Substring(0, 1).ToUpper();

      //case " ./../... "
      if (sourceName.Equals("."))
      {
        // A path starting with a dot is resolved against the current directory to find its drive
        // letter.
        string thePath = Path.GetFullPath(filePath);
        if (!string.IsNullOrEmpty(thePath))
        {
          sourceName = thePath.Substring(0, 1).ToUpper();
        }
      }

      bool bExist = false;
      DriveInfo[] s = DriveInfo.GetDrives();
      for (int i = 0; i < s.Length; i++)
      {
        if (string.IsNullOrEmpty(s[i].Name))
          continue;
        // A drive that is not ready counts as missing.
        if (!s[i].IsReady)
          continue;
        string driveName = s[i].Name.Substring(0, 1).ToUpper();
        if (driveName.Equals(sourceName))
        {
          bExist = true;
          break;
        }
      }
      return bExist;
    }

    /// <summary>
    /// Determines whether the specified string is a file system directory.
    /// </summary>
    /// <param name="path">A candidate directory name.</param>
    /// <returns>true if the specified string is a directory; otherwise, false.</returns>
    public static bool IsDirectory(string path)
    {
      // Determines whether the specified string is a file system directory.
      return (Regex.IsMatch(path, "([a-z]:)?\\\\[^/:*?\"<>|\\r\\n]*", RegexOptions.IgnoreCase));
    }
  }
}
