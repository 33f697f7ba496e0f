/*
 * Where the program keeps its installation values (language, OEM, data drive, window size...):
 * the Windows registry (RealRegistryService) or a Registry.xml file beside the program
 * (XmlRegistryService). NCGUtility picks one at first use.
 */
namespace Utilities.OEMInstallation.RegistryInfo
{
    public interface IRegistryService
    {
        /// <summary>
        /// Handle of the running program's main window, kept for other processes.
        /// </summary>
        int NCGHandle { get; set; }

        bool SetOEMTreeNodeColors(string backcolor, string forecolor);

        bool ReadOEMTreeNodeColors(out string backcolor, out string forecolor);

        bool SetMainFormHandle(int mainHandle);

        bool ReadMainFormHandle(out int mainHandle);

        bool SetWindowSize(int width, int height);

        bool ReadWindowSize(out int width, out int height);

        /// <summary>
        /// Reads the value called name; false (and an empty or null value) when it is missing.
        /// </summary>
        bool ReadRegistryInfo(string name, out string value);

        /// <summary>
        /// Writes the value called name, creating it when missing.
        /// </summary>
        bool WriteRegistryInfo(string name, string value);

        /// <summary>
        /// Drive or folder under which an OEM installation keeps its data.
        /// </summary>
        string ReadRegKeyDataDrive();

        /// <summary>
        /// Reads the encrypted installation date written by the installer.
        /// </summary>
        bool ReadInstallationInfo(out string dtCreated);
    }
}
