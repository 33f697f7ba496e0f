/*
 * Keeps small values of the program in the registry service (the Windows registry, or the XML
 * registry file where that is in use), each under a fixed value name.
 */
namespace Utilities
{
    public static class RegUtility
    {
        /// <summary>
        /// The value names kept; eSoftwareBuildVersion is the last version run inside the free
        /// upgrade year.
        /// </summary>
        public enum RootValueNameEnum
        {
            eSoftwareBuildVersion
        }

        public static bool GetClassKeyValueData(RootValueNameEnum name, ref string value)
        {
            string read;
            if (!NCGUtility.RegistryServiceInstance.ReadRegistryInfo(name.ToString(), out read))
                return false;
            value = read;
            return true;
        }

        public static bool SetClassKeyValueData(RootValueNameEnum name, string value)
        {
            return NCGUtility.RegistryServiceInstance.WriteRegistryInfo(name.ToString(), value);
        }
    }
}
