/*
 * Scope in which the current thread formats and parses with the invariant culture, used around
 * loading and saving files: `using (new InvariantCultureContext()) { ... }`. Dispose restores the
 * thread's previous cultures.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Utilities
{
    public class InvariantCultureContext : IDisposable
    {
        private readonly CultureInfo m_culture;
        private readonly CultureInfo m_uiCulture;
        private bool m_disposed = false;

        public InvariantCultureContext()
        {
            m_culture = Thread.CurrentThread.CurrentCulture;
            m_uiCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            if (m_disposed)
                return;
            Thread.CurrentThread.CurrentCulture = m_culture;
            Thread.CurrentThread.CurrentUICulture = m_uiCulture;
            m_disposed = true;
        }
    }
}
