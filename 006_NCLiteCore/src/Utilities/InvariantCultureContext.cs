/*
 * A using-scope in which the current thread formats and parses with the invariant culture, so
 * numbers and dates written to or read from XML files do not depend on the operator's regional
 * settings (decimal comma, for example). The thread's previous culture is restored on Dispose.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Utilities
{
    /// <summary>
    /// Switches the current thread to the invariant culture until disposed.
    /// </summary>
    public sealed class InvariantCultureContext : IDisposable
    {
        private readonly Thread m_thread;
        private readonly CultureInfo m_previousCulture;
        private bool m_disposed;

        /// <summary>
        /// Remembers the current thread's culture and switches it to the invariant culture.
        /// </summary>
        public InvariantCultureContext()
        {
            m_thread = Thread.CurrentThread;
            m_previousCulture = m_thread.CurrentCulture;
            m_thread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Puts the remembered culture back; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_disposed)
            {
                m_thread.CurrentCulture = m_previousCulture;
                m_disposed = true;
            }
        }
    }
}
