/*
 * Holder of the current machine's settings, created once by NCGUtility and handed out through
 * NCGUtility.MachineSetup. The axis definitions read from the control are shared by every user of
 * the class; the machine definition itself lives in the controller interface part.
 */
using Utilities.Kinematics;

namespace Utilities
{
    public class MachineSettings
    {
        public MachineSettings()
        {
        }

        /// <summary>
        /// Axis definitions of the connected machine, as read from the control after it is created.
        /// </summary>
        public static AxisDef[] AxesSettings { get; set; }
    }
}
