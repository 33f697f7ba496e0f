/*
 * Collects menu-activity lines in memory and appends them to one of three rotating files in the
 * local user folder. WriteHeader and Write only add text to the m_outString buffer.
 * m_writeTimer_Elapsed opens the current file, writes the whole buffer and empties it, so lines
 * reach disk only when that handler runs. CreateLogFile chooses the target file and has to run
 * before the first write for the path to point into the user folder.
 */
using System;
using System.IO;
using System.Timers;

namespace Utilities.LogFileOutput
{
    public class MenuLogOut
    {
        public static System.IO.StreamWriter m_sw = null;
        /// <summary>
        /// Until CreateLogFile runs, this bare name resolves against the process's current
        /// directory.
        /// </summary>
        public static string m_logFileName = "MenuLogFile1.txt";

        private static string m_outString = "";
        private static readonly object m_outLock = new object();
        public static System.DateTime m_startTime;

        public static void WriteHeader(string outstr)
        {
            string timestr = "[" + DateTime.Now.ToLocalTime() + "]";
            lock (m_outLock)
            {
                m_outString += Environment.NewLine;
                m_outString += timestr + " " + outstr;
            }
        }

        public static void Write(string outstr)
        {
            lock (m_outLock)
            {
                m_outString += Environment.NewLine;
                m_outString += outstr;
            }
        }

        public static void CreateLogFile()
        {
            string file1 = NCGUtility.LocalUserPath + "MenuLogFile1.txt";//MenuLogFile1.txt is always initial log file
            string file2 = NCGUtility.LocalUserPath + "MenuLogFile2.txt";
            string file3 = NCGUtility.LocalUserPath + "MenuLogFile3.txt";

            // Keeps at most three files with the newest in MenuLogFile3.txt: with files 1–3
            // present, 2 overwrites 1, 3 becomes 2, and writing starts over in a fresh 3.
            if (File.Exists(file3))
            {
                File.Copy(file2, file1, true);
                File.Copy(file3, file2, true);
                File.Delete(file3);
                m_logFileName = file3;
            }
            else if (File.Exists(file2))
            {
                m_logFileName = file3;
            }
            else if (File.Exists(file1))
            {
                m_logFileName = file2;
            }
            else
                m_logFileName = file1;
        }

        private static void m_writeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The file is opened and closed again for every flush, so it is never held open
                // between flushes.
                using (m_sw = File.AppendText(m_logFileName))
                {
                    lock (m_outLock)
                    {
                        m_sw.Write(m_outString);
                        m_outString = "";
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure is reported through Bugout.CreateException, and the buffer is kept,
                // because clearing happens only after a successful write.
                Bugout.CreateException(ex);
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
