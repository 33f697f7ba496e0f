/*
 * Writes diagnostic text to one log file that the whole process shares through static fields. Each
 * public writer builds an entry that starts with a newline and passes it to WriteLogMessage. On
 * first use, WriteLogMessage names and prepares the file through CreateLogFile. Once the file
 * reaches 200 MB, it switches to a timestamped file from CreateSeparateLogFile. WriteFile and
 * WriteFileTimer check entries against the m_debugLevel bit mask, WriteException always writes,
 * and WriteFocasReturn writes any non-zero status. CreateException works apart from all this: it
 * puts each exception report in its own file under a LogMessage folder and skips a report whose
 * stack trace matches the previous one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace Utilities.LogFileOutput
{
    /// <summary>
    /// All members are static, so every caller in the process shares one writer, one file name and
    /// one debug mask.
    /// </summary>
    public class Bugout
    {
        /// <summary>
        /// Notes: The file handle for the debug output file.  
        /// </summary> 
        public static System.IO.StreamWriter m_sw = null;
        private static readonly object m_logLock = new object();
        // It's a bit mask of debug level.  
        public static uint m_debugLevel = 0;

        /// <summary>
        /// Reference time for WriteFileTimer, which subtracts it from the current time; nothing in
        /// this class assigns it.
        /// </summary>
        public static System.DateTime m_startTime;

        /// <summary>
        /// Set by CreateLogFile or CreateSeparateLogFile; WriteLogMessage opens and size-checks
        /// whatever path it holds.
        /// </summary>
        public static string m_logFileName = "";
        /// <summary>
        /// When false, an existing file with the chosen name is deleted before logging starts, so
        /// each run begins with an empty LogFile.txt; when true, new entries go after the old ones.
        /// </summary>
        public static bool m_bAppendText = false;

        public static void WriteFile(DebugLevels level, string strFormat, params object[] subparams)
        {
            // Formatting runs before the level filter, so a bad format string throws
            // FormatException even for a level that is masked out.
            string pStr = string.Format(strFormat, subparams);
            WriteFile(level, pStr);
        }

        public static void WriteFile(DebugLevels level, string strFormat, double[] value)
        {
            // Reads only the first three elements, each with four decimals in the current culture;
            // for example {1.5, 2, -0.25} becomes "(1.5000, 2.0000, -0.2500)", which fills {0} of
            // strFormat.
            string x = string.Format("({0}, {1}, {2})", value[0].ToString("F4"), value[1].ToString("F4"), value[2].ToString("F4"));
            string pStr = string.Format(strFormat, x);
            WriteFile(level, pStr);
        }

        public static void WriteFile(DebugLevels level, string strFormat, double value)
        {
            // Four fixed decimals, so 3.14159 is logged as 3.1416.
            string x = string.Format("{0}", value.ToString("F4"));
            string pStr = string.Format(strFormat, x);
            WriteFile(level, pStr);
        }

        /// <summary>
        /// Notes: Output a debug string to debug file.  
        /// </summary> 
        public static void WriteFile(DebugLevels level, string outstr)
        {
            // A level passes when its bit is set in m_debugLevel; PersonalUse passes whatever the
            // mask holds.
            if (level != DebugLevels.PersonalUse && (m_debugLevel & (uint)level) == 0)
                return;

            string levelinfo;

            // The short tag marks the entry's category in the file; any level not listed here,
            // PersonalUse included, is tagged "??? ".
            switch (level)
            {
                case DebugLevels.DebugEnabled:
                    levelinfo = "Gen ";
                    break;

                case DebugLevels.MachineIO:
                    levelinfo = "Mach ";
                    break;

                case DebugLevels.PointCompensation:
                    levelinfo = "Comp ";
                    break;

                case DebugLevels.GeomFit:
                    levelinfo = "GeomFit ";
                    break;
                default:
                    levelinfo = "??? ";
                    break;
            }

            // DateTime.Now is already local time, so ToLocalTime leaves it unchanged; it is
            // printed in the current culture's default date-time format.
            string timestr = "[" + DateTime.Now.ToLocalTime() + "]";
            string outContent = string.Empty;


            // Entries start with a newline instead of ending with one, so the file begins with an
            // empty line and the last entry has no line break after it.
            outContent += Environment.NewLine;
            outContent += levelinfo + timestr + " " + outstr;

            WriteLogMessage(outContent);
        }

        /// <summary>
        /// The entry goes through the normal level filter, but when bmsgboxrequired is true the
        /// modal box titled "Exception" always appears and blocks the calling thread until it is
        /// closed.
        /// </summary>
        public static void WriteFile(DebugLevels level, string outstr, bool bmsgboxrequired)
        {
            WriteFile(level, outstr);

            if (bmsgboxrequired)
            {
                if (MessageBox.Show(outstr, "Exception", MessageBoxButtons.OK) == DialogResult.OK)
                {
                }
            }
        }

        public static void WriteFileTimer(DebugLevels level, string outstr)
        {
            if (level != DebugLevels.PersonalUse && (m_debugLevel & (uint)level) == 0)
                return;

            // Besides the level's own bit, timing entries also need bit value 8 set in
            // m_debugLevel, PersonalUse included.
            if ((m_debugLevel & 8u) == 0)
                return;

            string outContent = string.Empty;
            TimeSpan sp = DateTime.Now - m_startTime;

            // Whole elapsed seconds plus milliseconds, so an elapsed 1 min 5.250 s is written as
            // 65.25.
            System.Double tt = (long)sp.TotalSeconds + 0.001 * sp.Milliseconds;

            outContent += Environment.NewLine;
            outContent += outstr + " " + tt.ToString();

            WriteLogMessage(outContent);
        }

        /// <summary>
        /// Always writes an entry, whatever m_debugLevel holds; a null exception gives a fixed
        /// placeholder line instead of details.
        /// </summary>
        public static void WriteException(Exception e)
        {
            bool istoScreen = false;

            istoScreen = true;

            if (m_debugLevel != 0)
                istoScreen = true;

            if (istoScreen)
            {
                string outContent = string.Empty;

                if (e == null)
                {
                    outContent += Environment.NewLine;
                    outContent += ">>> Unknown Exception Handled <<<";

                }
                else
                {
                    outContent += Environment.NewLine;

                    string timestr = "[" + DateTime.Now.ToLocalTime() + "]";
                    // The parts are joined with no separator, so the timestamp, message, source
                    // and call stack run together on one line until the stack trace's own line
                    // breaks.
                    outContent += ">>> Exception " + timestr;
                    outContent += "+++ " + e.Message;
                    outContent += "+++ From " + e.Source;
                    // This is the stack trace.  
                    outContent += "<<< Call Stack " + e.StackTrace;
                }
                WriteLogMessage(outContent);
            }
        }

        /// <summary>
        /// The only place the shared writer is opened, size-checked and written; every logging
        /// method except CreateException ends here.
        /// </summary>
        private static void WriteLogMessage(string msg)
        {
            lock (m_logLock)
            {
            try
            {
                // First call: CreateLogFile sets m_logFileName and clears any old file, then the
                // file is opened for appending with AutoFlush so each entry reaches disk at once.
                if (m_sw == null)
                {
                    CreateLogFile();
                    m_sw = File.AppendText(m_logFileName);
                    m_sw.AutoFlush = true;
                }
                else
                {
                    FileInfo f = new FileInfo(m_logFileName);
                    // Integer division gives whole kilobytes, compared with 200*1024 KB (200 MB);
                    // for example, 209,715,200 bytes gives 204,800 and triggers the switch.
                    double m = f.Length / 1024;
                    if (m >= 200 * 1024)
                    {
                        // The old writer is closed before m_logFileName is changed, so the full
                        // file is released and later entries go only to the new timestamped file.
                        m_sw.Flush();
                        m_sw.Close();
                        CreateSeparateLogFile();
                        m_sw = File.AppendText(m_logFileName);
                        m_sw.AutoFlush = true;
                    }
                }

                m_sw.Write(msg);
            }
            catch (System.Exception ex)
            {
                // Any open or write failure is only printed to the console and the entry is lost;
                // the 100 ms pause slows repeated failures.
                System.Console.WriteLine(ex.Message);
                System.Threading.Thread.Sleep(100);
            }
            }
        }

        /// <summary>
        /// Records the start of a worker thread: its name, the managed thread ID and the thread's
        /// own name, under DbgLevelThreadState.
        /// </summary>
        public static void LogThread(string threadName)
        {
            WriteFile(DebugLevels.DbgLevelThreadState, string.Format("Thread {0} started, ThreadID {1} {2}",
                threadName, Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name));
        }

        public static void WriteFocasReturn(short status, string str)
        {
            // Status 0 is not logged; any other value is written whatever the debug mask holds,
            // with the thread ID and name for tracing the calling thread.
            if (status == 0)
                return;

            string outContent = string.Empty;

            string timestr = "[" + DateTime.Now.ToLocalTime() + "]";

            outContent += Environment.NewLine;
            outContent += "##### Focas " + timestr + " status = " + status.ToString() + " in " + str
                + " ThreadID " + Thread.CurrentThread.ManagedThreadId.ToString()
                + " " + Thread.CurrentThread.Name;

            WriteLogMessage(outContent);
        }

        public static void CreateLogFile()
        {
            // Fixed name in the local user folder; with m_bAppendText false the file from the
            // previous run is deleted here before WriteLogMessage opens it again.
            m_logFileName = NCGUtility.LocalUserPath + "LogFile.txt";

            try
            {
                if (!m_bAppendText && File.Exists(m_logFileName))
                    File.Delete(m_logFileName);
                else
                {
                    // The folder is created only in this branch; if a file was just deleted, the
                    // folder must already exist.
                    if (!System.IO.Directory.Exists(NCGUtility.LocalUserPath))
                        System.IO.Directory.CreateDirectory(NCGUtility.LocalUserPath);
                }
            }
            catch (System.Exception e)
            {
                // Failures are printed to the console only; WriteLogMessage then tries to open the
                // file anyway and handles any error there.
                System.Console.WriteLine(e.Message);
            }
        }

        public static void CreateSeparateLogFile()
        {
            // The name carries the time to the second, for example LogFile_20240131154502.txt,
            // which separates it from the fixed startup file.
            string filename = string.Format("LogFile_{0}.txt", DateTime.Now.ToString("yyyyMMddHHmmss")); 
            m_logFileName = NCGUtility.LocalUserPath + filename;

            try
            {
                if (!m_bAppendText && File.Exists(m_logFileName))
                    File.Delete(m_logFileName);
                else
                {
                    if (!System.IO.Directory.Exists(NCGUtility.LocalUserPath))
                        System.IO.Directory.CreateDirectory(NCGUtility.LocalUserPath);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Stack trace of the last exception CreateException wrote, used to skip an immediate
        /// repeat.
        /// </summary>
        private static string _repeatMessage = string.Empty;

        public static void CreateException(Exception ex)
        {
            // Only back-to-back repeats are skipped: a different exception in between resets
            // _repeatMessage, and an empty or null stack trace never matches.
            if (!string.IsNullOrEmpty(_repeatMessage))
            {
                if (string.Compare(_repeatMessage, ex.StackTrace) == 0)
                    return;
            }

            _repeatMessage = ex.StackTrace;

            // Reports go to a LogMessage subfolder, one file per report, named by the second it
            // was written.
            string path = NCGUtility.LocalUserPath + @"LogMessage\";
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            string filename = string.Format("Exception_{0}.txt", DateTime.Now.ToString("yyyyMMddHHmmss"));
            string logname = path + filename;

            // The header frames the report for a user to pass on, ahead of the message, source and
            // call stack.
            string strSeparator = "--------------------------NCGage Exception-------------------------";
            strSeparator += Environment.NewLine + "--------Please report the below information to your contact--------";
            strSeparator += Environment.NewLine + "-------------------------------------------------------------------";

            string timestr = "[" + DateTime.Now.ToLocalTime() + "]";
            string strMessage = strSeparator;
            strMessage += Environment.NewLine + ">>> Exception occured at " + timestr;
            strMessage += Environment.NewLine; 
            strMessage += "[Message] " + Environment.NewLine+ ex.Message;
            strMessage += Environment.NewLine;
            strMessage += "[Source] " + Environment.NewLine + ex.Source;
            strMessage += Environment.NewLine;
            strMessage += "[Call Stack] " + Environment.NewLine + ex.StackTrace;
            // Only the first inner exception is included; deeper inner exceptions are not written.
            if (ex.InnerException != null)
            {
                Exception iex = ex.InnerException;
                strMessage += Environment.NewLine;
                strMessage += "------------***Inner Exception***---------------";
                strMessage += "Message: " + iex.Message;
                strMessage += Environment.NewLine;
                strMessage += "Source: " + iex.Source;
                strMessage += Environment.NewLine;
                strMessage += "Call Stack: " + iex.StackTrace;
            }
            // A local writer that hides the shared m_sw field, so writing a report never touches
            // the main log file.
            StreamWriter m_sw = File.AppendText(logname);
            m_sw.AutoFlush = true;
            m_sw.Write(strMessage);
            m_sw.Close();
           
            return;
        }
    }
}
