/*
 * Keeps a test timeout in a text file under the local user test-setting folder, and treats the
 * presence of that file as the switch that turns test mode on. CreateTimeout writes the file.
 * TestEnabled checks that it exists. ReadTestSetting returns its text, and ReadTestSettingInt
 * parses that text. FilePath is built once, when the type is first used, so later changes to the
 * user path do not move it.
 */
using System;
using System.Text;
using System.IO;

namespace Utilities
{
    public class TestSetting
    { 
        private static string TargetFileName="Timeout.txt";
        /// <summary>
        /// Joined by plain concatenation, so any path separator has to come from the setting-folder
        /// constant.
        /// </summary>
        private static string FilePath = NCGUtility.LocalUserPath + GlobalResource.ConstantDef.PCD_LOCAL_USER_TEST_SETTING + TargetFileName;


        public static string TestDirectory
        {
            get
            {
                return NCGUtility.LocalUserPath + GlobalResource.ConstantDef.PCD_LOCAL_USER_TEST_SETTING;
            }
        }

        /// <summary>
        /// Makes the folder if it is missing, or deletes an old file, so each call leaves exactly
        /// one value. For example, CreateTimeout(30) leaves the text "30".
        /// </summary>
        public static void CreateTimeout(int nSec)
        {
            if (!File.Exists(FilePath))
            { 
                string fileDir = NCGUtility.LocalUserPath + GlobalResource.ConstantDef.PCD_LOCAL_USER_TEST_SETTING;
                if (!Directory.Exists(fileDir))
                {
                    Directory.CreateDirectory(fileDir);
                }
            }
            else
                File.Delete(FilePath);

            FileStream fs = File.Create(FilePath);
            StreamWriter wr = new StreamWriter(fs); 
            wr.Write(nSec);
            wr.Close();
            fs.Close();
        }
        public static bool TestEnabled
        {
            get
            {
                // Only existence counts; an empty file still enables test mode.
                if (File.Exists(FilePath))
                    return true;
                else
                    return false;
            }
        }

        public static string ReadTestSetting()
        {
            string temp = string.Empty;
            if (TestEnabled)
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(FilePath))
                {
                    // At most the first 128 bytes are read. Bytes that are not filled stay zero,
                    // and the trim of NUL characters below strips them.
                    int length = 128; // set 128 bytes for test
                    byte[] ba = new byte[length];
                    fs.Read(ba, 0, length);
                    fs.Close();

                    // Decodes with the system ANSI code page. A digit-only timeout reads back the
                    // same either way.
                    string str = System.Text.Encoding.Default.GetString(ba);
                    str = str.Trim(new Char[] { '\0' });
                    if (!string.IsNullOrEmpty(str))
                    {
                        temp = str;
                    }
                }
            }
            return temp;
        }
        public static int ReadTestSettingInt()
        {
            int temp = 0;
            string asf = ReadTestSetting();
            // A missing, empty or non-numeric file all give 0. For example, "30" gives 30 and
            // "abc" gives 0.
            if (!Int32.TryParse(asf, out temp))
            {
                temp = 0;
            }
            return temp;
        }
    }
}
