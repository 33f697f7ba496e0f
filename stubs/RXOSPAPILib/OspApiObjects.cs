// Stand-in for the OSP API COM objects of an Okuma lathe control (RXOSPAPI.DATAL, RXOSPAPI.CMDL)
// and of the machining-centre command object (RXOSPAPI.CMDM), which cannot be had here. Only the
// members the project's OSP wrappers call are present. The data object keeps its values in memory,
// addressed by subsystem, major index, subscript, minor index and style, so a value written can be
// read back; the command objects remember the selected program.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RXOSPAPILib
{
    /// <summary>
    /// Lathe data object (RXOSPAPI.DATAL).
    /// </summary>
    public class DataL
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
        private int m_lastError = 0;
        private bool m_interLocked = true;

        private static string Key(short ss, short major, short subscript, short minor, short style)
        {
            return string.Join(",", ss, major, subscript, minor, style);
        }

        /// <summary>
        /// Version of this stand-in.
        /// </summary>
        public string GetVersion()
        {
            return typeof(DataL).Assembly.GetName().Version.ToString();
        }

        public int StartUpdate(int type = 0, int autowait = 1)
        {
            return 0;
        }

        public int NcRunInterLockRelease(int releaseFlag)
        {
            m_interLocked = releaseFlag == 0;
            return 0;
        }

        public string GetByString(short ss, short major, short subscript, short minor, short style)
        {
            string value;
            lock (m_values)
            {
                m_values.TryGetValue(Key(ss, major, subscript, minor, style), out value);
                m_lastError = 0;
            }
            return value ?? "0";
        }

        public int GetByLastError()
        {
            return m_lastError;
        }

        public int SetByString(short ss, short major, short subscript, short minor, short style, string data)
        {
            lock (m_values)
            {
                m_values[Key(ss, major, subscript, minor, style)] = data;
            }
            return 0;
        }

        /// <summary>
        /// Adds the value to the one stored at the address.
        /// </summary>
        public int AddByString(short ss, short major, short subscript, short minor, short style, string data)
        {
            double add;
            if (!double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out add))
                return -1;
            lock (m_values)
            {
                string key = Key(ss, major, subscript, minor, style);
                string old;
                double value = 0.0;
                if (m_values.TryGetValue(key, out old))
                    double.TryParse(old, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                m_values[key] = (value + add).ToString(CultureInfo.InvariantCulture);
            }
            return 0;
        }

        /// <summary>
        /// Stores the calculated value given as text at the address.
        /// </summary>
        public int CalByString(short ss, short major, short subscript, short minor, short style, string data)
        {
            return SetByString(ss, major, subscript, minor, style, data);
        }

        public string GetErrMsg(short ss, int result, string buf = "")
        {
            return result == 0 ? string.Empty : "error " + result;
        }

        public int GetErrData(short ss, int result, string buf = "")
        {
            return result;
        }

        public string GetErrStr(short ss, int result, string buf = "")
        {
            return result == 0 ? string.Empty : result.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Base of the command objects: the selected program and the last error.
    /// </summary>
    public abstract class CmdBase
    {
        protected int m_lastError = 0;

        public string MainProgram { get; protected set; }

        public string ProgramName { get; protected set; }

        public string GetLastErrorMsg()
        {
            return m_lastError == 0 ? string.Empty : "error " + m_lastError;
        }

        public int GetLastErrorData()
        {
            return m_lastError;
        }

        public string GetLastErrorStr()
        {
            return m_lastError == 0 ? string.Empty : m_lastError.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Machining-centre command object (RXOSPAPI.CMDM).
    /// </summary>
    public class CmdM : CmdBase
    {
        public int SelectMainProgram(string mainProg, string subProg, string progName, short mode)
        {
            m_lastError = string.IsNullOrEmpty(mainProg) ? -1 : 0;
            if (m_lastError == 0)
            {
                MainProgram = mainProg;
                ProgramName = progName;
            }
            return m_lastError;
        }
    }

    /// <summary>
    /// Lathe command object (RXOSPAPI.CMDL).
    /// </summary>
    public class CmdL : CmdBase
    {
        public int SelectMainProgram(string mainProg, string subProg, string ssbProg, string progName, short spindle)
        {
            m_lastError = string.IsNullOrEmpty(mainProg) ? -1 : 0;
            if (m_lastError == 0)
            {
                MainProgram = mainProg;
                ProgramName = progName;
            }
            return m_lastError;
        }
    }
}
