/*
 * NCGUtility's static set-up reads the installation values from the registry and creates the data
 * folders. Before the first test touches it, the current user's registry (kept under HOME by Mono)
 * is given an installed-program record whose data drive is a folder of HOME, so every file the
 * tests make stays in the fresh temporary folder the tests run in (the runner sets the working
 * directory to the test assembly's folder). Init must run before any test method that uses a
 * settings class is compiled, so the test class calls it from its constructor.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace CtrlrInterface.Tests
{
    internal static class TestEnvironment
    {
        private const string SubKey = @"Software\Metrology\NC Gage";
        private static readonly object m_lock = new object();
        private static string m_dataDrive;

        /// <summary>
        /// Folder under the working directory that holds the installation's data.
        /// </summary>
        public static string DataDrive
        {
            get
            {
                Init();
                return m_dataDrive;
            }
        }

        public static void Init()
        {
            lock (m_lock)
            {
                if (m_dataDrive != null)
                    return;
                m_dataDrive = Path.Combine(BaseFolder, "data");
                Directory.CreateDirectory(m_dataDrive);
                // Written and flushed through one key, so every later opening of the key (the
                // program also opens it with a trailing separator) sees the values.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SubKey))
                {
                    key.SetValue("InstallInfo", "installed");
                    key.SetValue("OEM", "Selvotro");
                    key.SetValue("DataDrive", m_dataDrive);
                    key.SetValue("Language", "en-US");
                    key.Flush();
                }
            }
        }

        /// <summary>
        /// The fresh temporary folder the tests run in (HOME).
        /// </summary>
        private static string BaseFolder
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("HOME");
                return string.IsNullOrEmpty(home) ? Environment.CurrentDirectory : home;
            }
        }

        /// <summary>
        /// A new empty folder under the temporary folder.
        /// </summary>
        public static string NewFolder(string name)
        {
            string path = Path.Combine(BaseFolder, name + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
