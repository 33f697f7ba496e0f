/*
 * Holder of the current machine's settings, created once by NCGUtility and handed out through
 * NCGUtility.MachineSetup. The machine definition itself lives in the controller interface part;
 * the axis definitions it reports are kept here (AxesSettings) once the machine interface has been
 * created.
 */
using Utilities.Kinematics;

namespace Utilities
{
    public class MachineSettings
    {
        /// <summary>
        /// Axis definitions of the machine, as the machine interface reports them after it is
        /// created; null before that.
        /// </summary>
        private static AxisDef[] m_axesSettings;

        public MachineSettings()
        {
        }

        /// <summary>
        /// Axis definitions of the current machine.
        /// </summary>
        public static AxisDef[] AxesSettings
        {
            get { return m_axesSettings; }
            set { m_axesSettings = value; }
        }
    }
}
