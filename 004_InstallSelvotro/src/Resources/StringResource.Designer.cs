//------------------------------------------------------------------------------
// Strongly typed access to the installer window's strings (StringResource.resx).
//------------------------------------------------------------------------------
namespace InstallSelvotro.Resources {
    using System.Globalization;
    using System.Resources;

    internal class StringResource {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("InstallSelvotro.Resources.StringResource", typeof(StringResource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string NCG_TEXT_CANCEL {
            get { return ResourceManager.GetString("NCG_TEXT_CANCEL", resourceCulture); }
        }

        internal static string NCG_TEXT_INSTALL {
            get { return ResourceManager.GetString("NCG_TEXT_INSTALL", resourceCulture); }
        }

        internal static string NCG_TEXT_FINISH {
            get { return ResourceManager.GetString("NCG_TEXT_FINISH", resourceCulture); }
        }

        internal static string NCG_VALID_PATH_DISK_SPACE {
            get { return ResourceManager.GetString("NCG_VALID_PATH_DISK_SPACE", resourceCulture); }
        }

        internal static string NCG_TEXT_NOT_FOUND {
            get { return ResourceManager.GetString("NCG_TEXT_NOT_FOUND", resourceCulture); }
        }

        internal static string NCG_TEXT_LAUNCH {
            get { return ResourceManager.GetString("NCG_TEXT_LAUNCH", resourceCulture); }
        }

        internal static string NCG_MSG_SETUP_MACHINE {
            get { return ResourceManager.GetString("NCG_MSG_SETUP_MACHINE", resourceCulture); }
        }

        internal static string NCG_EXECUTABLE_FILE_NOT_FOUND_IN {
            get { return ResourceManager.GetString("NCG_EXECUTABLE_FILE_NOT_FOUND_IN", resourceCulture); }
        }

        internal static string NCG_SELECT_A_FOLDER {
            get { return ResourceManager.GetString("NCG_SELECT_A_FOLDER", resourceCulture); }
        }

        internal static string NCG_MSG_ERROR_SERIAL_NOT_FOUND {
            get { return ResourceManager.GetString("NCG_MSG_ERROR_SERIAL_NOT_FOUND", resourceCulture); }
        }

        internal static string NCG_TEXT_QUIT {
            get { return ResourceManager.GetString("NCG_TEXT_QUIT", resourceCulture); }
        }

        internal static string NCG_7Z_NOT_FOUND {
            get { return ResourceManager.GetString("NCG_7Z_NOT_FOUND", resourceCulture); }
        }

        internal static string NCG_NOT_FOUND_INSTALL_PACKAGE {
            get { return ResourceManager.GetString("NCG_NOT_FOUND_INSTALL_PACKAGE", resourceCulture); }
        }
    }
}
