/*
 * Formats the product version of the executing assembly's file as "major.minor", adding " MR" and
 * the build number when the build is above zero. For example, 3.2.5 gives "3.2 MR5" and 3.2.0
 * gives "3.2".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Utilities
{
    public static class VersionUtility
    {
        #region Version
        /// <summary>
        /// バージョン情報を取得する
        /// </summary>
        /// <returns></returns>
        public static string GetVersionInfo()
        {
            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            FileInfo f = new FileInfo(ver.FileName);
            string verStr = ver.ProductMajorPart + "." + ver.ProductMinorPart;
            if (ver.ProductBuildPart > 0)
                verStr = verStr + " MR" + ver.ProductBuildPart;

            return verStr;
        }
        #endregion
    }
}
