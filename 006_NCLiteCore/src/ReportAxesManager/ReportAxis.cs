/*
 * One report axis of a command type: which value (X, Y, Z, diameter, angle, ...) the report can
 * show, and whether it is shown by default. ReportAxisObject keeps an ordered list of these and
 * updates setDefault from the user's report settings; ReportAxesManager saves AxisName and
 * setDefault of each entry.
 */
using Utilities;

namespace NCLiteCore.ReportAxesManager
{
    /// <summary>
    /// A report axis and its default-shown flag.
    /// </summary>
    public class ReportAxis
    {
        private ExpressionType m_axisName;
        private bool m_setDefault;

        /// <summary>
        /// The axis kind is fixed here; only the default flag changes later.
        /// </summary>
        /// <param name="axis">The value this axis reports.</param>
        /// <param name="useDefault">Whether the value is shown by default.</param>
        public ReportAxis(ExpressionType axis, bool useDefault)
        {
            m_axisName = axis;
            m_setDefault = useDefault;
        }

        /// <summary>
        /// The value this axis reports.
        /// </summary>
        public ExpressionType AxisName
        {
            get { return m_axisName; }
        }

        /// <summary>
        /// Whether the value is shown in the report by default.
        /// </summary>
        public bool setDefault
        {
            get { return m_setDefault; }
            set { m_setDefault = value; }
        }
    }
}
