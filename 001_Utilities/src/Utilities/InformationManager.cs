/*
 * Collects the error, notification and warning lines produced during an operation. Lines added
 * with AddInformation are the ones meant for the user; AddBasicInformation records the routine
 * steps (moves, probing) that only matter when tracing. Every line is also written to the log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Utilities.LogFileOutput;

namespace Utilities
{
    public class InformationManager
    {
        #region Variables
        /// <summary>
        /// One collected line with the time it was added and whether it is a routine step.
        /// </summary>
        public class InformationItem
        {
            public DateTime Time { get; private set; }
            public string Text { get; private set; }
            public bool IsBasic { get; private set; }

            public InformationItem(DateTime time, string text, bool isBasic)
            {
                Time = time;
                Text = text;
                IsBasic = isBasic;
            }
        }

        private readonly object m_lock = new object();
        private readonly List<InformationItem> m_items = new List<InformationItem>();
        #endregion

        #region Methods
        /// <summary>
        /// Adds a line for the user. With arguments the text is a composite format string.
        /// </summary>
        public void AddInformation(string format, params object[] args)
        {
            Add(Format(format, args), false);
        }

        /// <summary>
        /// Adds a routine-step line. With arguments the text is a composite format string.
        /// </summary>
        public void AddBasicInformation(string format, params object[] args)
        {
            Add(Format(format, args), true);
        }

        /// <summary>
        /// The collected lines, oldest first.
        /// </summary>
        public List<InformationItem> Items
        {
            get
            {
                lock (m_lock)
                {
                    return new List<InformationItem>(m_items);
                }
            }
        }

        /// <summary>
        /// Forgets the collected lines, e.g. when a new operation starts.
        /// </summary>
        public void Clear()
        {
            lock (m_lock)
            {
                m_items.Clear();
            }
        }

        private static string Format(string format, object[] args)
        {
            if (format == null)
                return string.Empty;
            if (args == null || args.Length == 0)
                return format;
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        private void Add(string text, bool isBasic)
        {
            lock (m_lock)
            {
                m_items.Add(new InformationItem(DateTime.Now, text, isBasic));
            }
            Bugout.WriteFile(isBasic ? DebugLevels.Debug : DebugLevels.Information, text);
        }
        #endregion
    }
}
