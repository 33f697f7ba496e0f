/*
 * Wear of one tool axis as read from the control: the current wear value and the two limits the
 * control checks it against. UpdateToolWear takes a newer reading and reports whether anything
 * changed, so ToolTable can tell listeners about real changes only.
 */
namespace Utilities.ToolData
{
    public class ToolWear
    {
        private double m_value = 0.0;
        private double m_warningLimit = 0.0;
        private double m_alarmLimit = 0.0;

        public ToolWear()
        {
        }

        /// <summary>
        /// Takes the values of the newer reading; true when any of them differs.
        /// </summary>
        public bool UpdateToolWear(ToolWear newer)
        {
            if (newer == null)
                return false;
            return UpdateToolWear(newer.m_value, newer.m_warningLimit, newer.m_alarmLimit);
        }

        /// <summary>
        /// Takes wear, warning limit and alarm limit; true when any of them differs.
        /// </summary>
        public bool UpdateToolWear(double value, double warningLimit, double alarmLimit)
        {
            bool changed = value != m_value || warningLimit != m_warningLimit || alarmLimit != m_alarmLimit;
            m_value = value;
            m_warningLimit = warningLimit;
            m_alarmLimit = alarmLimit;
            return changed;
        }
    }
}
