/*
 * Holds the shared path fragments, file names, extensions and language names as public static
 * strings that other code joins into full paths. Folder fragments end in a backslash, so a folder
 * plus a file name joins directly, while schema and font paths are relative and have no trailing
 * separator. A few fields are built from earlier ones, and static initializers run in textual
 * order, so those fields must stay below the fields they read. None of the fields is readonly, so
 * any caller can reassign them, and the built fields do not follow such a change.
 */
namespace GlobalResource
{
    public class ConstantDef
    {
        /// <summary>
        /// Unlike the backslash-terminated folder fragments further down, this value and the one
        /// two lines below have no trailing separator, so a caller must add one before appending a
        /// name.
        /// </summary>
        public static string PCD_WAI_NCGAGE = "Metrology\\NC Gage";
        /// <summary>
        /// Copies the value above once, during type initialization, so reassigning the field above
        /// at runtime leaves this one unchanged.
        /// </summary>
        public static string PCD_WAI_NCGAGE_SubPath = PCD_WAI_NCGAGE;

        public static string PCD_WAI_SubPath = "Metrology";

        public static string EMBEDDED_APP_DATA_FOLDER = "System\\";
        public static string EMBEDDED_SETTINGS_FOLDER = "Settings\\";
        public static string EMBEDDED_DOCS_FOLDER = "Data Center\\";
        /// <summary>
        /// With the file name below, this gives the recovery path "PRG\____RECOVERY_FILE.NCG".
        /// </summary>
        public static string PCD_FILE_FOLDER = "PRG\\";
        public static string PCD_REPORT_FOLDER = "REPORT\\";
        public static string PCD_PROBE_FOLDER = "PROBE\\";
        public static string PCD_STATISTICS_FOLDER = "STAT\\";
        public static string PCD_MACROS_FOLDER = "MACROS\\";
        public static string PCD_CALIBRATION_FOLDER = "Calibration\\";

        public static string PCD_LOCAL_USER_TEST_REPORT = "TestReport\\";
        public static string PCD_LOCAL_USER_TEST_SETTING = "TestSetting\\";

        /// <summary>
        /// These four folders all sit under the same "PCDMIS\" parent and end in a backslash, ready
        /// for a file name to be appended.
        /// </summary>
        public static string PCD_DATACENTER_NC_MONITOR_JOURNAL_FOLDER   = "PCDMIS\\Journal\\";
        public static string PCD_DATACENTER_NC_MONITOR_REQUEST_FOLDER   = "PCDMIS\\Request\\";
        public static string PCD_DATACENTER_NC_MONITOR_NCPROGRAM_FOLDER = "PCDMIS\\NC Program\\";
        public static string PCD_DATACENTER_NC_MONITOR_UPLOADED_FOLDER  = "PCDMIS\\Uploaded\\";
 
        /// <summary>
        /// The extension has no leading dot, so the program name below adds one and gives
        /// "DEFAULT.NCG"; if this field were moved below its users, C# would join null as an empty
        /// string and produce "DEFAULT.".
        /// </summary>
        public static string PCD_FILE_EXTENSION = "NCG";
        public static string PCD_DEFAULT_PROGRAM_NAME = "DEFAULT." + PCD_FILE_EXTENSION;
        public static string PCD_PROBE_EXTENSION = "CAL";

        public static string CONSTANT_RECOVERY_FILE_NAME = "____RECOVERY_FILE." + PCD_FILE_EXTENSION;
        /// <summary>
        /// Depends on both fields above being initialized first, and is fixed to their values at
        /// that time.
        /// </summary>
        public static string CONSTANT_RECOVERY_SAVE_PATH = PCD_FILE_FOLDER + CONSTANT_RECOVERY_FILE_NAME;

        public static string CONFIG_UPLOAD_STATUS                = "UPLOADSTATUS.DAT";
        public static string CONFIG_CONTROLLER_SETTINGS          = "NCGAGE.DAT";
        /// <summary>
        /// The current, "legacy" and "legacy30" schemas keep separate relative paths, so the same
        /// file name such as NCData.xsd can exist in more than one folder.
        /// </summary>
        public static string CONFIG_CONTROLLER_SCHEMA            = @"Schema\NCData.xsd";
        public static string CONFIG_CONTROLLER_SCHEMA_LEGACY     = @"Schema\legacy\NCGageData.xsd";
        public static string CONFIG_CONTROLLER_SCHEMA_30LEGACY   = @"Schema\legacy30\NCData.xsd";
        public static string CONFIG_CONTROLLER_SCHEMA_34LEGACY   = @"Schema\legacy34\NCData.xsd";
        public static string CONFIG_CONTROLLER_SCHEMA_40LEGACY   = @"Schema\legacy40\NCData.xsd";
        public static string CONFIG_CONTROLLER_SCHEMA_41LEGACY   = @"Schema\legacy41\NCData.xsd";
        public static string PCD_WRIST_CAL_DATA_SCHEMA_30LEGACY  = @"Schema\legacy30\WristCalData.xsd";
        public static string CONFIG_STYLESHEET_SCHEMA            = @"Schema\StyleSheet.xsd";
        public static string PCD_SETUP_FILE                      = "Setup.xml";      
        public static string PCD_REPORT_AXES_FILE                = "ReportAxes.xml";
        public static string PCD_DEFAULT_SETTING_FILE_NAME       = "DefaultSettings.xml";
        public static string PCD_CALIBRATION_TEST_SETTING_FILE   = "CalibrationTestSetting.xml";
        public static string PCD_CALIBRATION_ROTARY_TABLE_FILE   = "RotaryTableCal.xml";
        public static string PCD_TABLE_CAL_DATA_SCHEMA           = @"Schema\TableCalData.xsd";
        public static string PCD_TABLE_CAL_DATA_SCHEMA_LEGACY    = @"Schema\legacy\TableCalData.xsd";
        public static string PCD_REPORT_TEMPLATE_FILE_NAME       = "Template.tpl";
        public static string PCD_LIC_FILE_NAME                   = "NCGageLicense.lic";
        public static string PCD_OKUMA_INI_FILE_NAME             = "OKUMA.ini";

        public static string PCD_MACHINE                         = "Machine";
        public static string PCD_THINC_API                       = "Thinc API";

        /// <summary>
        /// These values differ in case and in spacing, for example "english" against "Chinese
        /// Simplified", so any comparison uses each string exactly as written.
        /// </summary>
        public static string INSTALL_ENGLISH    = "english";
        public static string INSTALL_GERMAN     = "german";
        public static string INSTALL_JAPANESE   = "japanese";
        public static string INSTALL_CHINESE_SIMPLIFIED     = "Chinese Simplified";
        public static string INSTALL_CHINESE_TRADITIONAL    = "Chinese Traditional";
        public static string INSTALL_ITALIAN    = "italian";
        public static string INSTALL_FRENCH     = "french";
        public static string INSTALL_SPANISH    = "spanish";

        public static string PCD_REFERENCE = "Reference";

        public static string STORAGENAME     = "ncsys.dll";
        /// <summary>
        /// An absolute root that ends in a backslash, so joining it with the macro folder below
        /// gives "D:\MD1\".
        /// </summary>
        public static string EMBEDDED_INSTALL_PATH       = @"D:\";
        public static string EMBEDDED_MACRO_FOLDER       = @"MD1\";
        public static string PCD_PROBE_DATA_SCHEMA       = @"Schema\ProbeData.xsd";
        public static string PCD_PROBE_DATA_SCHEMA_30LEGACY = @"Schema\legacy30\ProbeData.xsd";

        public static string PCD_SEGOE_BOOT_MONO_FONT    = @"Font\Segoe-Mono-Boot.ttf";
        public static string PCD_MEIYRO_UI_FONT          = @"Font\MeiryoUI.ttf";
        public static string PCD_WRIST_CAL_DATA_SCHEMA   = @"Schema\WristCalData.xsd";
        public static string PCD_CALIBRATION_WRIST_FILE  = "WristHeadCal.xml";
        public static string PCD_GEAR_FILE                       = "gearDataSample.xml";

        public static string PCD_QDAS_ASQDEF_XSLT               = "AQDEF.xsl";
        public static string PCD_CSV_XSLT                       = "csv.xsl";

        public static string PCD_OKUMA_MAIN_SPINDLE_FILE_NAME = "NCGMain.min";
        public static string PCD_OKUMA_SUB_SPINDLE_FILE_NAME  = "NCGSub.min";
        public static string PCD_OKUMA_MAIN_TCL_FILE_NAME     = "OkumaMain.tcl";
        public static string PCD_OKUMA_SUB_TCL_FILE_NAME      = "OkumaSub.tcl";
        /// <summary>
        /// Spindle macro files that are copied from the macros folder into the control's macro
        /// folder, the sub-spindle one for a slave spindle and the main-spindle one otherwise.
        /// </summary>
        public static string PCD_LORVELIO_MAIN_SPINDLE_FILE_NAME = "LorvelioMain.mac";
        public static string PCD_LORVELIO_SUB_SPINDLE_FILE_NAME  = "LorvelioSub.mac";

        /// <summary>
        /// Shares the TableCalData.xsd name with the schema paths above but sits under
        /// "Schema\Ext\", so the folder is what tells them apart.
        /// </summary>
        public static string EXT_QGEAR_DATA_SCHEMA            = @"Schema\Ext\TableCalData.xsd";
        /// <summary>
        /// The IN and OUT fragments are meant to be appended to this one, giving "DATA
        /// EXCHANGE\IN\" and "DATA EXCHANGE\OUT\".
        /// </summary>
        public static string PCD_DATA_EXCHANGE                = @"DATA EXCHANGE\";
        public static string PCD_DATA_EXCHANGE_IN             = @"IN\";
        public static string PCD_DATA_EXCHANGE_OUT            = @"OUT\";
        public static string PCD_TABLE_GEAR_DATA_SCHEMA       = @"Schema\QGear.xsd";

        /// <summary>
        /// Like the program extension, these have no leading dot, so callers must add one when
        /// building a file name.
        /// </summary>
        public static string NCG_GEAR_DATA_SRC_EXTENSION      = "XMDF";
        public static string NCG_GEAR_DATA_RESULT_EXTENSION   = "XMRS";

        /// <summary>
        /// Number of coordinates of a Cartesian point or vector (X, Y and Z), used as an array
        /// length.
        /// </summary>
        public static int CARTESIAN_DIMENSION = 3;

    }
}
