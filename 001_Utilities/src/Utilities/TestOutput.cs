/*
 * Writes a plain-text test report into the user report folder. CreateFile must run first: it
 * records the file name in shared static state and removes any earlier report of that name. Each
 * AppendText call then opens the file, writes one line and closes it again.
 */
using System.IO;

namespace Utilities
{
    public class TestOutput
    {

        private static string SavedPath = NCGUtility.LocalUserPath + GlobalResource.ConstantDef.PCD_LOCAL_USER_TEST_REPORT;
        private static string FileName = string.Empty;

        public static void CreateFile(string name)
        {
            FileName = name;
            if (!Directory.Exists(SavedPath))
            {
                Directory.CreateDirectory(SavedPath);
            }
            string filepath = SavedPath  + FileName;
            if (System.IO.File.Exists(filepath))
            {
                System.IO.File.Delete(filepath);//刪除原有文件 	
            }
        }

        public static void AppendText(string message)
        {
            string filepath = SavedPath  + FileName;
            // AppendText creates the file if it is absent, so the first line needs no prior
            // create.
            StreamWriter sw = File.AppendText(filepath);
            sw.AutoFlush = true;
            sw.WriteLine(message);
            sw.Close();
        }
    }
}
