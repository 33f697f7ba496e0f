/*
 * Holder of the current machine's settings, created once by NCGUtility and handed out through
 * NCGUtility.MachineSetup. No setting is kept here yet; the machine definition itself lives in the
 * controller interface part.
 */
namespace Utilities
{
    public class MachineSettings
    {
        public MachineSettings()
        {
        }
    }
}
