/*
 * Windows helpers the program uses: reading and writing keys of .ini files (as the kernel32
 * profile-string calls do), the all-users documents folder, and event objects that a worker thread
 * waits on together. The .ini access and the events are done in managed code, so they behave the
 * same on every runtime; handles of events are small numbers that map to managed wait handles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Utilities
{
    public static class Win32API
    {
        #region Constants
        /// <summary>
        /// WaitForMultipleObjects result when the time-out elapsed.
        /// </summary>
        public const uint WAIT_TIMEOUT = 0x00000102;
        /// <summary>
        /// WaitForMultipleObjects result for a handle that is not known.
        /// </summary>
        public const uint WAIT_FAILED = 0xFFFFFFFF;
        /// <summary>
        /// Time-out value meaning "wait without limit".
        /// </summary>
        public const int INFINITE = -1;
        #endregion

        #region Profile (.ini) files
        private static readonly object m_iniLock = new object();

        /// <summary>
        /// Copies the value of key in section of the .ini file into retVal (at most size - 1
        /// characters) and returns its length. The default is copied when the file, the section or
        /// the key is missing. Section and key names ignore case.
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
        {
            string value = def ?? string.Empty;
            lock (m_iniLock)
            {
                if (File.Exists(filePath))
                {
                    string current = null;
                    foreach (string raw in File.ReadAllLines(filePath))
                    {
                        string line = raw.Trim();
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            current = line.Substring(1, line.Length - 2).Trim();
                            continue;
                        }
                        if (current == null || string.Compare(current, section, StringComparison.OrdinalIgnoreCase) != 0)
                            continue;
                        int eq = line.IndexOf('=');
                        if (eq <= 0 || line.StartsWith(";"))
                            continue;
                        if (string.Compare(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            value = line.Substring(eq + 1).Trim();
                            break;
                        }
                    }
                }
            }

            if (size > 0 && value.Length > size - 1)
                value = value.Substring(0, size - 1);
            retVal.Length = 0;
            retVal.Append(value);
            return value.Length;
        }

        /// <summary>
        /// Sets key in section of the .ini file to value, creating the file, section or key as
        /// needed; a null value removes the key. Returns false when the file can't be written.
        /// </summary>
        public static bool WritePrivateProfileString(string section, string key, string value, string filePath)
        {
            lock (m_iniLock)
            {
                try
                {
                    List<string> lines = File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath)) : new List<string>();
                    int sectionLine = -1;
                    int insertAt = -1;
                    bool done = false;
                    for (int i = 0; i < lines.Count; i++)
                    {
                        string line = lines[i].Trim();
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            if (sectionLine >= 0)
                                break;
                            if (string.Compare(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                sectionLine = i;
                                insertAt = i + 1;
                            }
                            continue;
                        }
                        if (sectionLine < 0)
                            continue;
                        if (line.Length > 0)
                            insertAt = i + 1;
                        int eq = line.IndexOf('=');
                        if (eq > 0 && string.Compare(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (value == null)
                                lines.RemoveAt(i);
                            else
                                lines[i] = key + "=" + value;
                            done = true;
                            break;
                        }
                    }

                    if (!done && value != null)
                    {
                        if (sectionLine < 0)
                        {
                            lines.Add("[" + section + "]");
                            lines.Add(key + "=" + value);
                        }
                        else
                        {
                            lines.Insert(insertAt, key + "=" + value);
                        }
                    }

                    string folder = Path.GetDirectoryName(filePath);
                    if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    File.WriteAllLines(filePath, lines.ToArray());
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion

        #region Folders
        /// <summary>
        /// The documents folder shared by all users (CSIDL_COMMON_DOCUMENTS). Where the system has
        /// none (some non-Windows runtimes) the user's own documents folder is used.
        /// </summary>
        public static string GetAllUsersDocumentsFolderPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            if (string.IsNullOrEmpty(path))
                path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return path;
        }
        #endregion

        #region Events
        private static readonly Dictionary<long, EventWaitHandle> m_events = new Dictionary<long, EventWaitHandle>();
        private static long m_nextHandle = 0;

        /// <summary>
        /// Creates an event object and returns its handle. lpEventAttributes and lpName are ignored
        /// (the events are local to the process).
        /// </summary>
        public static IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            EventWaitHandle ev = new EventWaitHandle(bInitialState, bManualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset);
            lock (m_events)
            {
                long handle = Interlocked.Increment(ref m_nextHandle);
                m_events.Add(handle, ev);
                return new IntPtr(handle);
            }
        }

        private static EventWaitHandle GetEvent(IntPtr hEvent)
        {
            lock (m_events)
            {
                EventWaitHandle ev;
                m_events.TryGetValue(hEvent.ToInt64(), out ev);
                return ev;
            }
        }

        /// <summary>
        /// Sets the event to non-signalled.
        /// </summary>
        public static bool ResetEvent(IntPtr hEvent)
        {
            EventWaitHandle ev = GetEvent(hEvent);
            return ev != null && ev.Reset();
        }

        /// <summary>
        /// Waits until one (or, with bWaitAll, every) of the first nCount events is signalled.
        /// Returns the index of the signalled event (0 for wait-all), WAIT_TIMEOUT, or WAIT_FAILED
        /// for an unknown handle. dwMilliseconds -1 waits without limit.
        /// </summary>
        public static uint WaitForMultipleObjects(uint nCount, IntPtr[] lpHandles, bool bWaitAll, int dwMilliseconds)
        {
            WaitHandle[] handles = new WaitHandle[nCount];
            for (int i = 0; i < nCount; i++)
            {
                handles[i] = GetEvent(lpHandles[i]);
                if (handles[i] == null)
                    return WAIT_FAILED;
            }

            if (bWaitAll)
                return WaitHandle.WaitAll(handles, dwMilliseconds) ? 0u : WAIT_TIMEOUT;

            int index = WaitHandle.WaitAny(handles, dwMilliseconds);
            return index == WaitHandle.WaitTimeout ? WAIT_TIMEOUT : (uint)index;
        }
        #endregion
    }
}
