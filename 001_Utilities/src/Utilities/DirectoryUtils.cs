/*
 * Folder helpers for files copied to and from the control.
 */
using System.IO;

namespace Utilities
{
    public static class DirectoryUtils
    {
        /// <summary>
        /// Creates the folder and every missing parent; an existing folder is left as it is.
        /// </summary>
        public static void CreateDirectoryRecursive(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
