/*
 * Operating-system queries that the .NET library does not answer directly.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Utilities
{
    public static class OSSystemUtility
    {
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWow64Process([In] IntPtr hProcess, [Out] out bool wow64Process);

        /// <summary>
        /// True when this 32-bit process runs on a 64-bit Windows (WOW64). Systems without the
        /// kernel call (older Windows, other operating systems) give false.
        /// </summary>
        public static bool InternalCheckIsWow64()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;
            if ((Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 1) ||
                Environment.OSVersion.Version.Major >= 6)
            {
                using (Process p = Process.GetCurrentProcess())
                {
                    bool retVal;
                    if (!IsWow64Process(p.Handle, out retVal))
                        return false;
                    return retVal;
                }
            }
            return false;
        }
    }
}
