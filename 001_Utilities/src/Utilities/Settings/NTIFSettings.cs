/*
 * Keeps the connection timeout and three polling intervals in static fields and persists them as a
 * small text file in the local user folder. CreateTimeout rewrites the file with four "Name:
 * value" lines. ReadSettings parses those lines back by position into the static fields, which
 * keep their initial values of 0 and 10 when the file is missing.
 */
using System;
using System.IO;
using Utilities.LogFileOutput;

namespace Utilities.Settings
{
    public class NTIFSettings
    {
        private static string TargetFileName = "NTIFSETTINGS.DAT";
        /// <summary>
        /// Computed once, on first use of the class, by appending the file name to
        /// NCGUtility.LocalUserPath.
        /// </summary>
        private static string FilePath = NCGUtility.LocalUserPath + TargetFileName;
        public static int ConnectTimeout=0;
        public static int GetInterval=10;
        public static int SetInterval=10;
        public static int GetSetInterval = 10;
        /// <summary>
        /// Retries of a control API call that timed out.
        /// </summary>
        public static int APIRetryTimes = 10;
        /// <summary>
        /// Time-out passed to the control when tool data is written.
        /// </summary>
        public static int SetTDTimeout = 10;
        /// <summary>
        /// First common macro variable of the machine builder's area, used for the persisted
        /// monitor settings when the machine uses the builder's macro variables.
        /// </summary>
        public static int MKCmnAddress = 500;
        /// <summary>
        /// First local macro variable of the machine builder's area, used for the interactive
        /// monitor variables when the machine uses the builder's macro variables.
        /// </summary>
        public static int MKLclAddress = 100;

        public static bool SettingEnabled
        {
            get
            {
                if( File.Exists(FilePath))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// The interval arguments default to 0, so a call with only a timeout writes zero
        /// intervals; the static fields are not changed here.
        /// </summary>
        public static void CreateTimeout(int timeout, int getInterval=0, int setInterval=0, int getsetInterval=0)
        {
            try
            {
                FileStream fs = null;
                StreamWriter sr = null;
                if (!File.Exists(FilePath))
                {
                    string localSettingPath = NCGUtility.LocalUserPath;
                    if (!Directory.Exists(localSettingPath))
                    {
                        Directory.CreateDirectory(localSettingPath);
                    }
                }
                else
                {
                    File.Delete(FilePath);
                }

                fs = File.Create(FilePath);
                sr = new StreamWriter(fs);
                // Write order matters: ReadSettings takes the first to fourth lines by position,
                // not by the names before the colons.
                sr.WriteLine("ConnectTimeout: {0}", timeout);
                sr.WriteLine("GetInterval: {0}", getInterval);
                sr.WriteLine("SetInterval: {0}", setInterval);
                sr.WriteLine("GetSetInterval: {0}", getsetInterval);
                sr.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);   
            }

        }

        public static bool ReadSettings()
        {
            bool bReturn=false;
            try
            {
                if (SettingEnabled)
                {
                    using (FileStream fs = File.OpenRead(FilePath))
                    {
                        // Only the first 128 bytes are read; the four lines written above fit well
                        // within that, and anything beyond is ignored.
                        int count = 128;
                        byte[] b = new byte[count];
                        fs.Read(b, 0, count);
                        fs.Close();

                        string Details = System.Text.Encoding.Default.GetString(b);
                        char[] spliter = { '\r', '\n' };

                        // Bytes past the end of a short file stay zero in the buffer, so trailing
                        // NUL characters are trimmed before splitting.
                        Details = Details.Trim('\0');
                        if (!String.IsNullOrEmpty(Details))
                        {
                            string[] words = Details.Split(spliter, StringSplitOptions.RemoveEmptyEntries);
                            if (words.Length > 0)
                            {
                                // Each value is the text after the first colon, parsed as int;
                                // fewer than four lines or a non-number throws and the catch
                                // returns false, possibly after earlier fields have already
                                // changed.
                                string word = words[0];
                                string[] property = word.Split(':');
                                ConnectTimeout = int.Parse(property[1].Trim());
                                word = words[1];
                                property = word.Split(':');
                                GetInterval = int.Parse(property[1].Trim());
                                word = words[2];
                                property = word.Split(':');
                                SetInterval = int.Parse(property[1].Trim());
                                word = words[3];
                                property = word.Split(':');
                                GetSetInterval = int.Parse(property[1].Trim());
                                bReturn = true;
                            }
                        }
                    }
                }
                
            }
            catch(Exception ex)
            {
                bReturn = false;
                Bugout.WriteException(ex);   
            }

            return bReturn;
        }
    }
}
