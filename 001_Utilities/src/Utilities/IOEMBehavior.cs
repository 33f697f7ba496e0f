/*
 * Names that depend on the machine builder the program is installed for: the product name shown
 * in messages and the name of the machine-definition data file.
 */
using System.IO;
using GlobalResource;

namespace Utilities
{
    public interface IOEMBehavior
    {
        /// <summary>
        /// Product name for messages to the user.
        /// </summary>
        string ProductName();

        /// <summary>
        /// File name of the machine-definition data file.
        /// </summary>
        string DataFileName();
    }

    /// <summary>
    /// Behaviour of an installation; every builder currently shares the product folder name and
    /// the data file name.
    /// </summary>
    public class InstallationBehavior : IOEMBehavior
    {
        /// <summary>
        /// Last part of the product folder, e.g. "...\Product" gives "Product".
        /// </summary>
        public string ProductName()
        {
            return Path.GetFileName(ConstantDef.PCD_WAI_NCGAGE.TrimEnd('\\').Replace('\\', Path.DirectorySeparatorChar));
        }

        public string DataFileName()
        {
            return ConstantDef.CONFIG_CONTROLLER_SETTINGS;
        }
    }
}
