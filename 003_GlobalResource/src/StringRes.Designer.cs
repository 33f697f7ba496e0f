/*
 * Strongly typed access to the shared texts in StringRes.resx and to the default data files
 * embedded from the Resources folder. Each string property reads its entry through the
 * ResourceManager, so a satellite assembly for the current UI culture overrides the neutral
 * English text. Several strings are composite formats, and their placeholders must match the
 * arguments the callers pass. The byte[] properties return a new copy of the embedded file on
 * each call, so a caller may wrap or change the array freely.
 */
#pragma warning disable 1591

namespace GlobalResource {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class StringRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GlobalResource.StringRes", typeof(StringRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Reads a file embedded in this assembly under the given manifest resource name and
        ///   returns its bytes. Throws MissingManifestResourceException when the assembly does
        ///   not hold that resource.
        /// </summary>
        private static byte[] ReadManifestBytes(string manifestName) {
            using (global::System.IO.Stream stream = typeof(StringRes).Assembly.GetManifestResourceStream(manifestName)) {
                if (object.ReferenceEquals(stream, null)) {
                    throw new global::System.Resources.MissingManifestResourceException(manifestName);
                }
                using (global::System.IO.MemoryStream copy = new global::System.IO.MemoryStream()) {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not connect to the controller..
        /// </summary>
        public static string CONFIG_CONTROLLER_CONNECT_FAILED {
            get {
                return ResourceManager.GetString("CONFIG_CONTROLLER_CONNECT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading the settings from the controller failed..
        /// </summary>
        public static string CONFIG_CONTROLLER_READFAILED {
            get {
                return ResourceManager.GetString("CONFIG_CONTROLLER_READFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings were read from the controller..
        /// </summary>
        public static string CONFIG_CONTROLLER_READOK {
            get {
                return ResourceManager.GetString("CONFIG_CONTROLLER_READOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The macro variable addresses are valid..
        /// </summary>
        public static string CONFIG_MACRO_ADDRESS_OK {
            get {
                return ResourceManager.GetString("CONFIG_MACRO_ADDRESS_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The macro variable addresses overlap. Choose addresses that  ....
        /// </summary>
        public static string CONFIG_MACRO_CONFLICTED {
            get {
                return ResourceManager.GetString("CONFIG_MACRO_CONFLICTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploading the settings to the controller failed..
        /// </summary>
        public static string CONFIG_UPLOADFAILED {
            get {
                return ResourceManager.GetString("CONFIG_UPLOADFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings were uploaded to the controller..
        /// </summary>
        public static string CONFIG_UPLOADOK {
            get {
                return ResourceManager.GetString("CONFIG_UPLOADOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[] (file Resources\DefaultWristCalData.xml, embedded as
        ///   manifest resource "GlobalResource.Resources.DefaultWristCalData.xml").
        /// </summary>
        public static byte[] DEFAULT_MACHINE_WRIST_CAL_DATA {
            get {
                return ReadManifestBytes("GlobalResource.Resources.DefaultWristCalData.xml");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[] (file Resources\NCGAGE.DAT, embedded as
        ///   manifest resource "GlobalResource.Resources.NCGAGE.DAT").
        /// </summary>
        public static byte[] DEFAULT_NCGAGE_DAT {
            get {
                return ReadManifestBytes("GlobalResource.Resources.NCGAGE.DAT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[] (file Resources\DefaultProbeData.xml, embedded as
        ///   manifest resource "GlobalResource.Resources.DefaultProbeData.xml").
        /// </summary>
        public static byte[] DEFAULT_PROBE_DATA {
            get {
                return ReadManifestBytes("GlobalResource.Resources.DefaultProbeData.xml");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[] (file Resources\DefaultTableCalData.xml, embedded as
        ///   manifest resource "GlobalResource.Resources.DefaultTableCalData.xml").
        /// </summary>
        public static byte[] DEFAULT_TABLE_CAL_DATA {
            get {
                return ReadManifestBytes("GlobalResource.Resources.DefaultTableCalData.xml");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This program uses rotary axes, which this machine does not s ....
        /// </summary>
        public static string ERROR_5AXES_PRG_NOT_SUPPORT {
            get {
                return ResourceManager.GetString("ERROR_5AXES_PRG_NOT_SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to connect to the machine. Attempts: .
        /// </summary>
        public static string ERROR_FAILE_CONNECTED {
            get {
                return ResourceManager.GetString("ERROR_FAILE_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} is corrupt. The default settings are used..
        /// </summary>
        public static string ERROR_FAILE_CORRUPT_FILE {
            get {
                return ResourceManager.GetString("ERROR_FAILE_CORRUPT_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to execute the command {0}..
        /// </summary>
        public static string ERROR_FAILE_EXECUTE_COMMAND {
            get {
                return ResourceManager.GetString("ERROR_FAILE_EXECUTE_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get the last probe hit position from the machine..
        /// </summary>
        public static string ERROR_FAILE_GET_LAST_HIT_POSITION {
            get {
                return ResourceManager.GetString("ERROR_FAILE_GET_LAST_HIT_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get the last manually taken point from the machine ....
        /// </summary>
        public static string ERROR_FAILE_GET_LAST_MANUAL_POINT {
            get {
                return ResourceManager.GetString("ERROR_FAILE_GET_LAST_MANUAL_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} is missing..
        /// </summary>
        public static string ERROR_FAILE_MISSING_FILE {
            get {
                return ResourceManager.GetString("ERROR_FAILE_MISSING_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get the machine configuration information..
        /// </summary>
        public static string ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION {
            get {
                return ResourceManager.GetString("ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The machine monitor program has stopped..
        /// </summary>
        public static string ERROR_MONITOR_STOPPED {
            get {
                return ResourceManager.GetString("ERROR_MONITOR_STOPPED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The repeated touches differ by more than the allowed range..
        /// </summary>
        public static string ERROR_OUT_MULTI_TOUCH_DEVIATION_RANGE {
            get {
                return ResourceManager.GetString("ERROR_OUT_MULTI_TOUCH_DEVIATION_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The probe touched something before reaching the target (path ....
        /// </summary>
        public static string ERROR_PATH_OBSTRUCTION {
            get {
                return ResourceManager.GetString("ERROR_PATH_OBSTRUCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No surface was found: the probe reached the end of its trave ....
        /// </summary>
        public static string ERROR_POINT_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_POINT_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The program uses a different measurement unit than the curre ....
        /// </summary>
        public static string ERROR_PROGRAM_USE_DIFFERENT_UNIT {
            get {
                return ResourceManager.GetString("ERROR_PROGRAM_USE_DIFFERENT_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probe file not found: {0}.
        /// </summary>
        public static string ERR_FMT_NOT_FOUND_PROBE_FILE {
            get {
                return ResourceManager.GetString("ERR_FMT_NOT_FOUND_PROBE_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone Form.
        /// </summary>
        public static string FORM_ConeForm {
            get {
                return ResourceManager.GetString("FORM_ConeForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylindricity.
        /// </summary>
        public static string FORM_Cylindricity {
            get {
                return ResourceManager.GetString("FORM_Cylindricity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Form.
        /// </summary>
        public static string FORM_Default {
            get {
                return ResourceManager.GetString("FORM_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flatness.
        /// </summary>
        public static string FORM_Flatness {
            get {
                return ResourceManager.GetString("FORM_Flatness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roundness.
        /// </summary>
        public static string FORM_Roundness {
            get {
                return ResourceManager.GetString("FORM_Roundness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sphericity.
        /// </summary>
        public static string FORM_Sphericity {
            get {
                return ResourceManager.GetString("FORM_Sphericity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Straightness.
        /// </summary>
        public static string FORM_Straightness {
            get {
                return ResourceManager.GetString("FORM_Straightness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to japanese.
        /// </summary>
        public static string LANGUAGE_JA {
            get {
                return ResourceManager.GetString("LANGUAGE_JA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license has a bad format. Please request a new license..
        /// </summary>
        public static string LIC_BAD_FORMAT_REQUEST_NEW {
            get {
                return ResourceManager.GetString("LIC_BAD_FORMAT_REQUEST_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to less than one day.
        /// </summary>
        public static string LIC_DEMO_LESS_THAN_A_DAY {
            get {
                return ResourceManager.GetString("LIC_DEMO_LESS_THAN_A_DAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allowed number of uses: {0}.
        /// </summary>
        public static string LIC_FMT_ALLOWED_TIMES {
            get {
                return ResourceManager.GetString("LIC_FMT_ALLOWED_TIMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current version: {0}.
        /// </summary>
        public static string LIC_FMT_CURRENT_VERSION {
            get {
                return ResourceManager.GetString("LIC_FMT_CURRENT_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trial days left: {0}.
        /// </summary>
        public static string LIC_FMT_DEMO_LEFT_DAYS {
            get {
                return ResourceManager.GetString("LIC_FMT_DEMO_LEFT_DAYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective from: {0}.
        /// </summary>
        public static string LIC_FMT_EFFECTIVE_DATE {
            get {
                return ResourceManager.GetString("LIC_FMT_EFFECTIVE_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expires on: {0}.
        /// </summary>
        public static string LIC_FMT_EXPIRED_DATE {
            get {
                return ResourceManager.GetString("LIC_FMT_EXPIRED_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license has expired for version {0}..
        /// </summary>
        public static string LIC_FMT_EXPIRED_FOR_VERSION {
            get {
                return ResourceManager.GetString("LIC_FMT_EXPIRED_FOR_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free upgrade period: {0} days.
        /// </summary>
        public static string LIC_FMT_FREE_UPGRADE {
            get {
                return ResourceManager.GetString("LIC_FMT_FREE_UPGRADE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free upgrade days left: {0}.
        /// </summary>
        public static string LIC_FMT_FREE_UPGRADE_LEFT {
            get {
                return ResourceManager.GetString("LIC_FMT_FREE_UPGRADE_LEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uses left: {0}.
        /// </summary>
        public static string LIC_FMT_LEFT_TIMES {
            get {
                return ResourceManager.GetString("LIC_FMT_LEFT_TIMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed up to version: {0}.
        /// </summary>
        public static string LIC_FMT_LIMITED_VERSION {
            get {
                return ResourceManager.GetString("LIC_FMT_LIMITED_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extra axis.
        /// </summary>
        public static string LIC_FUNC_ITEM_EXTRA_AXIS {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_EXTRA_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematics analysis.
        /// </summary>
        public static string LIC_FUNC_ITEM_KINEMATICS_ANALYSIS {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_KINEMATICS_ANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematics only.
        /// </summary>
        public static string LIC_FUNC_ITEM_KINE_ONLY {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_KINE_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D curve measurement.
        /// </summary>
        public static string LIC_FUNC_ITEM_MEASURE_3D_CURVE {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_MEASURE_3D_CURVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Three axes only.
        /// </summary>
        public static string LIC_FUNC_ITEM_THREE_AXIS_ONLY {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_THREE_AXIS_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option enabled: {0}.
        /// </summary>
        public static string LIC_MSG_AUTHORIZED_OPTION {
            get {
                return ResourceManager.GetString("LIC_MSG_AUTHORIZED_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The demo period has expired..
        /// </summary>
        public static string LIC_MSG_DEMO_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_DEMO_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option disabled: {0}.
        /// </summary>
        public static string LIC_MSG_DISABLED_OPTION {
            get {
                return ResourceManager.GetString("LIC_MSG_DISABLED_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The free upgrade period of the license has expired..
        /// </summary>
        public static string LIC_MSG_FREE_UPGRADE_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_FREE_UPGRADE_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free upgrades for one year..
        /// </summary>
        public static string LIC_MSG_FREE_YEAR {
            get {
                return ResourceManager.GetString("LIC_MSG_FREE_YEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The one-year free upgrade period has expired for this versio ....
        /// </summary>
        public static string LIC_MSG_FREE_YEAR_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_FREE_YEAR_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A license is required..
        /// </summary>
        public static string LIC_MSG_LIC_REQUIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_LIC_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license system file must be updated..
        /// </summary>
        public static string LIC_MSG_NEED_UPDATE {
            get {
                return ResourceManager.GetString("LIC_MSG_NEED_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license does not belong to this computer..
        /// </summary>
        public static string LIC_MSG_PC_NOT_MATCH {
            get {
                return ResourceManager.GetString("LIC_MSG_PC_NOT_MATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The trial period has expired..
        /// </summary>
        public static string LIC_MSG_TRIAL_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_TRIAL_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string LIC_OPTION_DISABLED {
            get {
                return ResourceManager.GetString("LIC_OPTION_DISABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string LIC_OPTION_ENABLED {
            get {
                return ResourceManager.GetString("LIC_OPTION_ENABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License type: Full.
        /// </summary>
        public static string LIC_TYPE_FULL {
            get {
                return ResourceManager.GetString("LIC_TYPE_FULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License type: Limited.
        /// </summary>
        public static string LIC_TYPE_LIMITED {
            get {
                return ResourceManager.GetString("LIC_TYPE_LIMITED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License type: Trial.
        /// </summary>
        public static string LIC_TYPE_TRIAL {
            get {
                return ResourceManager.GetString("LIC_TYPE_TRIAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string LINE_FEATURE {
            get {
                return ResourceManager.GetString("LINE_FEATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input parameter error..
        /// </summary>
        public static string MAZERR_ARG_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_ARG_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the parameters sent to the controller..
        /// </summary>
        public static string MAZERR_ARG_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_ARG_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The axis flag was declined by the controller..
        /// </summary>
        public static string MAZERR_AXIS_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_AXIS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the axis configuration of the machine..
        /// </summary>
        public static string MAZERR_AXIS_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_AXIS_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The communication device or controller server is busy..
        /// </summary>
        public static string MAZERR_BUSY_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_BUSY_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait a moment and try again..
        /// </summary>
        public static string MAZERR_BUSY_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_BUSY_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The flag exists, but part of the data is uncertain..
        /// </summary>
        public static string MAZERR_CERTIFY_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_CERTIFY_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read the data again..
        /// </summary>
        public static string MAZERR_CERTIFY_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_CERTIFY_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum number of concurrent clients was exceeded..
        /// </summary>
        public static string MAZERR_CLIMAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_CLIMAX_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close other connections to the controller and try again..
        /// </summary>
        public static string MAZERR_CLIMAX_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_CLIMAX_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The display cannot be changed..
        /// </summary>
        public static string MAZERR_DISPLAY_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_DISPLAY_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the controller screen and try again..
        /// </summary>
        public static string MAZERR_DISPLAY_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_DISPLAY_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The program cannot be edited..
        /// </summary>
        public static string MAZERR_EDIT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_EDIT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make sure the program is not running or protected..
        /// </summary>
        public static string MAZERR_EDIT_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_EDIT_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File size error while running the NC program..
        /// </summary>
        public static string MAZERR_FILE_SIZE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_FILE_SIZE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce the size of the program file..
        /// </summary>
        public static string MAZERR_FILE_SIZE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_FILE_SIZE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This function is not supported on this model..
        /// </summary>
        public static string MAZERR_FUNC_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_FUNC_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the controller model and its options..
        /// </summary>
        public static string MAZERR_FUNC_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_FUNC_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid connection handle..
        /// </summary>
        public static string MAZERR_HNDL_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_HNDL_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reconnect to the controller..
        /// </summary>
        public static string MAZERR_HNDL_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_HNDL_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interference check setting error..
        /// </summary>
        public static string MAZERR_INTERFERING_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_INTERFERING_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the interference check settings on the controller..
        /// </summary>
        public static string MAZERR_INTERFERING_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_INTERFERING_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The memory capacity has been exceeded..
        /// </summary>
        public static string MAZERR_MEM_CAP_EXC_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_MEM_CAP_EXC_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete unused programs from the controller memory..
        /// </summary>
        public static string MAZERR_MEM_CAP_EXC_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_MEM_CAP_EXC_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This program number is not supported..
        /// </summary>
        public static string MAZERR_NONE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_NONE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a different program number..
        /// </summary>
        public static string MAZERR_NONE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_NONE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success..
        /// </summary>
        public static string MAZERR_OK_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_OK_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option setting error..
        /// </summary>
        public static string MAZERR_OPTION_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_OPTION_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the option settings on the controller..
        /// </summary>
        public static string MAZERR_OPTION_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_OPTION_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This program number is not supported..
        /// </summary>
        public static string MAZERR_OVER_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_OVER_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a program number within the supported range..
        /// </summary>
        public static string MAZERR_OVER_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_OVER_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The program number does not match..
        /// </summary>
        public static string MAZERR_PRONUM_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_PRONUM_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the program number..
        /// </summary>
        public static string MAZERR_PRONUM_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_PRONUM_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The program size exceeds the capacity..
        /// </summary>
        public static string MAZERR_PROSIZE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_PROSIZE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce the program size or free controller memory..
        /// </summary>
        public static string MAZERR_PROSIZE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_PROSIZE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart search is not possible now..
        /// </summary>
        public static string MAZERR_RESTARTSEACH_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_RESTARTSEACH_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try again when the machine is stopped..
        /// </summary>
        public static string MAZERR_RESTARTSEACH_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_RESTARTSEACH_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller is in the wrong operation mode..
        /// </summary>
        public static string MAZERR_RUNMODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNMODE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch the controller to the required operation mode..
        /// </summary>
        public static string MAZERR_RUNMODE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNMODE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machining is in progress..
        /// </summary>
        public static string MAZERR_RUNNING_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNNING_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait until machining has finished..
        /// </summary>
        public static string MAZERR_RUNNING_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNNING_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The request buffer of the controller server overflowed..
        /// </summary>
        public static string MAZERR_SERVERMAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SERVERMAX_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait a moment and try again..
        /// </summary>
        public static string MAZERR_SERVERMAX_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SERVERMAX_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool data error while editing the program..
        /// </summary>
        public static string MAZERR_SET_TDATA_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SET_TDATA_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the tool data on the controller..
        /// </summary>
        public static string MAZERR_SET_TDATA_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SET_TDATA_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The communication device could not be initialized..
        /// </summary>
        public static string MAZERR_SOCK_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SOCK_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the network connection and settings..
        /// </summary>
        public static string MAZERR_SOCK_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SOCK_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller internal error..
        /// </summary>
        public static string MAZERR_SYS_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SYS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart the controller. If the error remains, contact servic ....
        /// </summary>
        public static string MAZERR_SYS_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SYS_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timed out waiting for the controller response..
        /// </summary>
        public static string MAZERR_TIMEOUT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_TIMEOUT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the connection and try again..
        /// </summary>
        public static string MAZERR_TIMEOUT_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_TIMEOUT_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User variable type error..
        /// </summary>
        public static string MAZERR_TYPE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_TYPE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the type of the user variable..
        /// </summary>
        public static string MAZERR_TYPE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_TYPE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error..
        /// </summary>
        public static string MAZERR_UNKNOWN {
            get {
                return ResourceManager.GetString("MAZERR_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting value error..
        /// </summary>
        public static string MAZERR_VALUE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_VALUE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the value that was sent to the controller..
        /// </summary>
        public static string MAZERR_VALUE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_VALUE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller communication error.
        /// </summary>
        public static string MAZ_API_COMM_ERROR {
            get {
                return ResourceManager.GetString("MAZ_API_COMM_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BCK FACE.
        /// </summary>
        public static string MAZ_TD_NAME_10_BCK_FACE {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_10_BCK_FACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BOR BAR.
        /// </summary>
        public static string MAZ_TD_NAME_11_BOR_BAR {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_11_BOR_BAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B B BAR.
        /// </summary>
        public static string MAZ_TD_NAME_12_B_B_BAR {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_12_B_B_BAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CHAMFER.
        /// </summary>
        public static string MAZ_TD_NAME_13_CHAMFER {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_13_CHAMFER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FCE MILL.
        /// </summary>
        public static string MAZ_TD_NAME_14_FCE_MILL {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_14_FCE_MILL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to END MILL.
        /// </summary>
        public static string MAZ_TD_NAME_15_END_MILL {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_15_END_MILL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OTHER.
        /// </summary>
        public static string MAZ_TD_NAME_16_OTHER {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_16_OTHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CHIP VAC.
        /// </summary>
        public static string MAZ_TD_NAME_17_CHIP_VAC {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_17_CHIP_VAC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOQ SENS.
        /// </summary>
        public static string MAZ_TD_NAME_18_TOL_SENS {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_18_TOL_SENS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BAL EMIL.
        /// </summary>
        public static string MAZ_TD_NAME_19_BAL_EMIL {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_19_BAL_EMIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CEN DRIL.
        /// </summary>
        public static string MAZ_TD_NAME_1_CTR_DR {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_1_CTR_DR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DRILL.
        /// </summary>
        public static string MAZ_TD_NAME_2_DRILL {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_2_DRILL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GENERAL.
        /// </summary>
        public static string MAZ_TD_NAME_33_GENERAL {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_33_GENERAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GROOVE.
        /// </summary>
        public static string MAZ_TD_NAME_34_GROOVE {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_34_GROOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to REAM.
        /// </summary>
        public static string MAZ_TD_NAME_3_REAMER {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_3_REAMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPECIAL.
        /// </summary>
        public static string MAZ_TD_NAME_43_SPECIAL {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_43_SPECIAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TAP.
        /// </summary>
        public static string MAZ_TD_NAME_456789_TAP {
            get {
                return ResourceManager.GetString("MAZ_TD_NAME_456789_TAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OUT.
        /// </summary>
        public static string MAZ_TD_PART_1_OUT {
            get {
                return ResourceManager.GetString("MAZ_TD_PART_1_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IN.
        /// </summary>
        public static string MAZ_TD_PART_2_IN {
            get {
                return ResourceManager.GetString("MAZ_TD_PART_2_IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EDGE.
        /// </summary>
        public static string MAZ_TD_PART_3_EDGE {
            get {
                return ResourceManager.GetString("MAZ_TD_PART_3_EDGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IN BACK.
        /// </summary>
        public static string MAZ_TD_PART_4_IN_BACK {
            get {
                return ResourceManager.GetString("MAZ_TD_PART_4_IN_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EDGE BACK.
        /// </summary>
        public static string MAZ_TD_PART_5_EDGE_BACK {
            get {
                return ResourceManager.GetString("MAZ_TD_PART_5_EDGE_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting to the {0} machine at {1}....
        /// </summary>
        public static string MSG_ATTEMPT_CONNECT_MACHINE_CTLTYPE_ADDR {
            get {
                return ResourceManager.GetString("MSG_ATTEMPT_CONNECT_MACHINE_CTLTYPE_ADDR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The calibration height is too low..
        /// </summary>
        public static string MSG_BAD_CALIBRATION_HEIGHT {
            get {
                return ResourceManager.GetString("MSG_BAD_CALIBRATION_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The calibration height is too high..
        /// </summary>
        public static string MSG_BAD_CALIBRATION_HEIGHT_TOO_HIGH {
            get {
                return ResourceManager.GetString("MSG_BAD_CALIBRATION_HEIGHT_TOO_HIGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The probe must be within {0} {1} of the calibration position ....
        /// </summary>
        public static string MSG_BAD_CALIBRATION_POSITION {
            get {
                return ResourceManager.GetString("MSG_BAD_CALIBRATION_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected features cannot be used for this command..
        /// </summary>
        public static string MSG_BAD_COMMAND {
            get {
                return ResourceManager.GetString("MSG_BAD_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program execution was canceled..
        /// </summary>
        public static string MSG_CANCEL_PRG_EXEC {
            get {
                return ResourceManager.GetString("MSG_CANCEL_PRG_EXEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe in the center of the bore..
        /// </summary>
        public static string MSG_CIRCLE_BORE_POSITION_CENTER {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BORE_POSITION_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the bore edge, or press Execute..
        /// </summary>
        public static string MSG_CIRCLE_BORE_POSITION_EDGE_OR_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BORE_POSITION_EDGE_OR_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the bore edge, or press Execute to set ....
        /// </summary>
        public static string MSG_CIRCLE_BORE_WORK_OFFSET_EDGE_OR_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BORE_WORK_OFFSET_EDGE_OR_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point on the boss edge..
        /// </summary>
        public static string MSG_CIRCLE_BOSS_MEASURE_EDGE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BOSS_MEASURE_EDGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point on top of the boss..
        /// </summary>
        public static string MSG_CIRCLE_BOSS_MEASURE_TOP {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BOSS_MEASURE_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe beside the boss edge..
        /// </summary>
        public static string MSG_CIRCLE_BOSS_POSITION_EDGE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BOSS_POSITION_EDGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe beside the shaft..
        /// </summary>
        public static string MSG_CIRCLE_SHAFT_POSITION {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_SHAFT_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the side of the shaft..
        /// </summary>
        public static string MSG_CIRCLE_SHAFT_POSITION_SIDE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_SHAFT_POSITION_SIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the shaft..
        /// </summary>
        public static string MSG_CIRCLE_SHAFT_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_SHAFT_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the bottom level..
        /// </summary>
        public static string MSG_CONE_INSIDE_POSITION_BOTTOM {
            get {
                return ResourceManager.GetString("MSG_CONE_INSIDE_POSITION_BOTTOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the top level..
        /// </summary>
        public static string MSG_CONE_INSIDE_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_CONE_INSIDE_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point at the bottom level..
        /// </summary>
        public static string MSG_CONE_OUTSIDE_MEASURE_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_MEASURE_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point on top at the center..
        /// </summary>
        public static string MSG_CONE_OUTSIDE_MEASURE_TOP_CENTER {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_MEASURE_TOP_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point at the top level..
        /// </summary>
        public static string MSG_CONE_OUTSIDE_MEASURE_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_MEASURE_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe beside the bottom level..
        /// </summary>
        public static string MSG_CONE_OUTSIDE_POSITION_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_POSITION_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe beside the top level..
        /// </summary>
        public static string MSG_CONE_OUTSIDE_POSITION_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_POSITION_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No USB port is configured for {0}..
        /// </summary>
        public static string MSG_CONFIG_USB_PORT {
            get {
                return ResourceManager.GetString("MSG_CONFIG_USB_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected..
        /// </summary>
        public static string MSG_CONNECTED {
            get {
                return ResourceManager.GetString("MSG_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to the {0} machine..
        /// </summary>
        public static string MSG_CONNECTED_TO_MACHINE_TYPE {
            get {
                return ResourceManager.GetString("MSG_CONNECTED_TO_MACHINE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A feature this command is built from has not been learned..
        /// </summary>
        public static string MSG_CONSISTED_FEATURE_NOT_LEARNED {
            get {
                return ResourceManager.GetString("MSG_CONSISTED_FEATURE_NOT_LEARNED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The construction failed..
        /// </summary>
        public static string MSG_CONSTRUCTION_FAILED {
            get {
                return ResourceManager.GetString("MSG_CONSTRUCTION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the first point on the first side..
        /// </summary>
        public static string MSG_CORNER_MEASURE_FIRST_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_FIRST_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the second point on the first side..
        /// </summary>
        public static string MSG_CORNER_MEASURE_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the first point on the second side..
        /// </summary>
        public static string MSG_CORNER_MEASURE_SECOND_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_SECOND_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the second point on the second side..
        /// </summary>
        public static string MSG_CORNER_MEASURE_SECOND_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_SECOND_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the first point on the first side..
        /// </summary>
        public static string MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate the wrist to the measuring angle, then position the p ....
        /// </summary>
        public static string MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT1_FOR_WRIST {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT1_FOR_WRIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the second point on the first side..
        /// </summary>
        public static string MSG_CORNER_POSITION_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the first point on the second side..
        /// </summary>
        public static string MSG_CORNER_POSITION_SECOND_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_SECOND_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the second point on the second side..
        /// </summary>
        public static string MSG_CORNER_POSITION_SECOND_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_SECOND_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the bottom edge of the bore, or press  ....
        /// </summary>
        public static string MSG_CYLINDER_BORE_POSITION_BOTTOM_EDGE_OR_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BORE_POSITION_BOTTOM_EDGE_OR_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point at the bottom level of the boss..
        /// </summary>
        public static string MSG_CYLINDER_BOSS_MEASURE_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_MEASURE_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point at the top level of the boss..
        /// </summary>
        public static string MSG_CYLINDER_BOSS_MEASURE_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_MEASURE_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe beside the boss at the bottom level..
        /// </summary>
        public static string MSG_CYLINDER_BOSS_POSITION_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_POSITION_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe beside the boss at the top level..
        /// </summary>
        public static string MSG_CYLINDER_BOSS_POSITION_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_POSITION_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default probe file does not exist..
        /// </summary>
        public static string MSG_DEFAULT_PROBE_FILE_NOT_EXIST {
            get {
                return ResourceManager.GetString("MSG_DEFAULT_PROBE_FILE_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} was not found..
        /// </summary>
        public static string MSG_DRIVE_NOT_FOUND {
            get {
                return ResourceManager.GetString("MSG_DRIVE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The rotary search failed..
        /// </summary>
        public static string MSG_ERROR_ROTARY_SEARCH_FAILED {
            get {
                return ResourceManager.GetString("MSG_ERROR_ROTARY_SEARCH_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The wrist angles have changed since the feature was learned..
        /// </summary>
        public static string MSG_ERROR_WRIST_HAVE_CHANGED {
            get {
                return ResourceManager.GetString("MSG_ERROR_WRIST_HAVE_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error reading the {0} command "{1}": {2}.
        /// </summary>
        public static string MSG_ERR_SERIALIZATION {
            get {
                return ResourceManager.GetString("MSG_ERR_SERIALIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executing....
        /// </summary>
        public static string MSG_EXECUTING {
            get {
                return ResourceManager.GetString("MSG_EXECUTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to connect to the machine..
        /// </summary>
        public static string MSG_FAILED_TO_CONNECT {
            get {
                return ResourceManager.GetString("MSG_FAILED_TO_CONNECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the rotary axes to the required angles..
        /// </summary>
        public static string MSG_FEATURE_FRAME_LEARN1 {
            get {
                return ResourceManager.GetString("MSG_FEATURE_FRAME_LEARN1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Execute to save the rotary axes position..
        /// </summary>
        public static string MSG_FEATURE_FRAME_LEARN2 {
            get {
                return ResourceManager.GetString("MSG_FEATURE_FRAME_LEARN2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure points on the flat..
        /// </summary>
        public static string MSG_FLAT_LEARN {
            get {
                return ResourceManager.GetString("MSG_FLAT_LEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The free upgrade period expired on {0}..
        /// </summary>
        public static string MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM {
            get {
                return ResourceManager.GetString("MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Execute to measure the key..
        /// </summary>
        public static string MSG_GO_EXECUTE_KEY {
            get {
                return ResourceManager.GetString("MSG_GO_EXECUTE_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the next point..
        /// </summary>
        public static string MSG_GO_MEASURE {
            get {
                return ResourceManager.GetString("MSG_GO_MEASURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure a point, or press Execute..
        /// </summary>
        public static string MSG_GO_MEASURE_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_GO_MEASURE_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to initialize the machine..
        /// </summary>
        public static string MSG_INIT_MACHINE_OBJ_FAILED {
            get {
                return ResourceManager.GetString("MSG_INIT_MACHINE_OBJ_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert the USB memory into the port configured for {0}..
        /// </summary>
        public static string MSG_INSET_CORRECT_USB {
            get {
                return ResourceManager.GetString("MSG_INSET_CORRECT_USB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The clearance height is not valid..
        /// </summary>
        public static string MSG_INVALIDCLEARANCEHEIGHT {
            get {
                return ResourceManager.GetString("MSG_INVALIDCLEARANCEHEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The clearance plane is not valid..
        /// </summary>
        public static string MSG_INVALIDCLEARANCEPLANE {
            get {
                return ResourceManager.GetString("MSG_INVALIDCLEARANCEPLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure points on both sides of the keyway..
        /// </summary>
        public static string MSG_KEYWAY_LEARN {
            get {
                return ResourceManager.GetString("MSG_KEYWAY_LEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align the probe with the key. .
        /// </summary>
        public static string MSG_KEY_POSITION_ALIGN {
            get {
                return ResourceManager.GetString("MSG_KEY_POSITION_ALIGN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the first side of the key..
        /// </summary>
        public static string MSG_KEY_POSITION_SIDE {
            get {
                return ResourceManager.GetString("MSG_KEY_POSITION_SIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the second side of the key..
        /// </summary>
        public static string MSG_KEY_POSITION_SIDE2 {
            get {
                return ResourceManager.GetString("MSG_KEY_POSITION_SIDE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning....
        /// </summary>
        public static string MSG_LEARNING {
            get {
                return ResourceManager.GetString("MSG_LEARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the probe to the clearance plane height..
        /// </summary>
        public static string MSG_LEARN_CLEARANCE_PLANE {
            get {
                return ResourceManager.GetString("MSG_LEARN_CLEARANCE_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the probe to the clearance cylinder diameter..
        /// </summary>
        public static string MSG_LEARN_CYLINDER_CLEARANCE_PLANE_DIAMETER {
            get {
                return ResourceManager.GetString("MSG_LEARN_CYLINDER_CLEARANCE_PLANE_DIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the probe to the clearance cylinder height..
        /// </summary>
        public static string MSG_LEARN_CYLINDER_CLEARANCE_PLANE_HEIGHT {
            get {
                return ResourceManager.GetString("MSG_LEARN_CYLINDER_CLEARANCE_PLANE_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the probe to the target point..
        /// </summary>
        public static string MSG_LEARN_MOVE_POINT {
            get {
                return ResourceManager.GetString("MSG_LEARN_MOVE_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the probe to a safe point..
        /// </summary>
        public static string MSG_LEARN_SAFE_POINT {
            get {
                return ResourceManager.GetString("MSG_LEARN_SAFE_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license has expired..
        /// </summary>
        public static string MSG_LICENSE_EXPIRED {
            get {
                return ResourceManager.GetString("MSG_LICENSE_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license key code is not valid..
        /// </summary>
        public static string MSG_LIC_CODE_INVALID {
            get {
                return ResourceManager.GetString("MSG_LIC_CODE_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to read the serial number of this computer..
        /// </summary>
        public static string MSG_LIC_FAILED_GET_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("MSG_LIC_FAILED_GET_SERIAL_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license file is missing or corrupted..
        /// </summary>
        public static string MSG_LIC_FILE_CORRUPTED {
            get {
                return ResourceManager.GetString("MSG_LIC_FILE_CORRUPTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license does not match the system file..
        /// </summary>
        public static string MSG_LIC_NOT_MATCH_SYS {
            get {
                return ResourceManager.GetString("MSG_LIC_NOT_MATCH_SYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This license type is not supported..
        /// </summary>
        public static string MSG_LIC_TYPE_UNSUPPORTED {
            get {
                return ResourceManager.GetString("MSG_LIC_TYPE_UNSUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The line sets the zero angle of the alignment..
        /// </summary>
        public static string MSG_LINE_ALIGNMENT_ZERO {
            get {
                return ResourceManager.GetString("MSG_LINE_ALIGNMENT_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the first point on the line..
        /// </summary>
        public static string MSG_LINE_MEASURE_FIRST {
            get {
                return ResourceManager.GetString("MSG_LINE_MEASURE_FIRST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the second point on the line..
        /// </summary>
        public static string MSG_LINE_MEASURE_SECOND {
            get {
                return ResourceManager.GetString("MSG_LINE_MEASURE_SECOND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe in the direction of the line..
        /// </summary>
        public static string MSG_LINE_POSITION_DIRECTION {
            get {
                return ResourceManager.GetString("MSG_LINE_POSITION_DIRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the first point on the line..
        /// </summary>
        public static string MSG_LINE_POSITION_FIRST {
            get {
                return ResourceManager.GetString("MSG_LINE_POSITION_FIRST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the second point on the line..
        /// </summary>
        public static string MSG_LINE_POSITION_SECOND {
            get {
                return ResourceManager.GetString("MSG_LINE_POSITION_SECOND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading the probe file..
        /// </summary>
        public static string MSG_LOAD_PROBE_FILE_ERROR {
            get {
                return ResourceManager.GetString("MSG_LOAD_PROBE_FILE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A local clearance plane is not supported for arc learning..
        /// </summary>
        public static string MSG_LOCAL_CLEARANCE_PLANE_NOT_SUPPORT_FOR_ARCLEARN {
            get {
                return ResourceManager.GetString("MSG_LOCAL_CLEARANCE_PLANE_NOT_SUPPORT_FOR_ARCLEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The logo image file is missing..
        /// </summary>
        public static string MSG_LOGO_MISSING {
            get {
                return ResourceManager.GetString("MSG_LOGO_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math error: the fit could not be calculated..
        /// </summary>
        public static string MSG_MATHERROR {
            get {
                return ResourceManager.GetString("MSG_MATHERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure width points..
        /// </summary>
        public static string MSG_MEASURE_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_MEASURE_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough points..
        /// </summary>
        public static string MSG_NOTENOUGHPOINTS {
            get {
                return ResourceManager.GetString("MSG_NOTENOUGHPOINTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The features are not in the same work plane..
        /// </summary>
        public static string MSG_NOT_SAME_WORK_PLANE {
            get {
                return ResourceManager.GetString("MSG_NOT_SAME_WORK_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Execute to save..
        /// </summary>
        public static string MSG_OK_TO_SAVE {
            get {
                return ResourceManager.GetString("MSG_OK_TO_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Too many features are selected..
        /// </summary>
        public static string MSG_OVER_FEATURE_COUNT {
            get {
                return ResourceManager.GetString("MSG_OVER_FEATURE_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The wrist angle is not valid for a shaft..
        /// </summary>
        public static string MSG_PARAM_BAD_WRIST_FOR_SHAFT {
            get {
                return ResourceManager.GetString("MSG_PARAM_BAD_WRIST_FOR_SHAFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the first grid point..
        /// </summary>
        public static string MSG_PLANE_MEASURE_FIRST_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_FIRST_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the first point on the circle..
        /// </summary>
        public static string MSG_PLANE_MEASURE_FIRST_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_FIRST_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the opposite point on the circle..
        /// </summary>
        public static string MSG_PLANE_MEASURE_OPPOSITE_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_OPPOSITE_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the second grid point..
        /// </summary>
        public static string MSG_PLANE_MEASURE_SECOND_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_SECOND_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the second point on the circle..
        /// </summary>
        public static string MSG_PLANE_MEASURE_SECOND_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_SECOND_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the third grid point..
        /// </summary>
        public static string MSG_PLANE_MEASURE_THIRD_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_THIRD_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the first grid point..
        /// </summary>
        public static string MSG_PLANE_POSITION_FIRST_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_FIRST_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the first point on the circle..
        /// </summary>
        public static string MSG_PLANE_POSITION_FIRST_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_FIRST_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the opposite point on the circle..
        /// </summary>
        public static string MSG_PLANE_POSITION_OPPOSITE_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_OPPOSITE_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the second grid point..
        /// </summary>
        public static string MSG_PLANE_POSITION_SECOND_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_SECOND_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the second point on the circle..
        /// </summary>
        public static string MSG_PLANE_POSITION_SECOND_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_SECOND_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the third grid point..
        /// </summary>
        public static string MSG_PLANE_POSITION_THIRD_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_THIRD_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position width points.
        /// </summary>
        public static string MSG_POCKET_POSITION_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_POCKET_POSITION_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the point..
        /// </summary>
        public static string MSG_POINT_MEASURE {
            get {
                return ResourceManager.GetString("MSG_POINT_MEASURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe near the point..
        /// </summary>
        public static string MSG_POINT_POSITION {
            get {
                return ResourceManager.GetString("MSG_POINT_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probe calibrated at {0}, type {1}..
        /// </summary>
        public static string MSG_PROBE_CALI_DATETIME_TYPE {
            get {
                return ResourceManager.GetString("MSG_PROBE_CALI_DATETIME_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The probe is not calibrated..
        /// </summary>
        public static string MSG_PROBE_NOT_CALIBRATED {
            get {
                return ResourceManager.GetString("MSG_PROBE_NOT_CALIBRATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The program does not exist..
        /// </summary>
        public static string MSG_PROGRAM_NOT_EXIST {
            get {
                return ResourceManager.GetString("MSG_PROGRAM_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ring.
        /// </summary>
        public static string MSG_RING {
            get {
                return ResourceManager.GetString("MSG_RING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jog the probe into the center of the ring, then press Execut ....
        /// </summary>
        public static string MSG_RING_CALIBRATION_JOG {
            get {
                return ResourceManager.GetString("MSG_RING_CALIBRATION_JOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Execute to find the ring center..
        /// </summary>
        public static string MSG_RING_CAL_FIND_CENTER {
            get {
                return ResourceManager.GetString("MSG_RING_CAL_FIND_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate the head to the required angle..
        /// </summary>
        public static string MSG_ROTATE_HEAD_LEARN {
            get {
                return ResourceManager.GetString("MSG_ROTATE_HEAD_LEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command saved. Start a new command..
        /// </summary>
        public static string MSG_SAVE_COMMAND_START_NEW {
            get {
                return ResourceManager.GetString("MSG_SAVE_COMMAND_START_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error reading the program: {0}.
        /// </summary>
        public static string MSG_SERIALIZATION_PROBLEM {
            get {
                return ResourceManager.GetString("MSG_SERIALIZATION_PROBLEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the tool length reference surface..
        /// </summary>
        public static string MSG_SET_TOOL_LENGTH_GUIDE1 {
            get {
                return ResourceManager.GetString("MSG_SET_TOOL_LENGTH_GUIDE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure the second point..
        /// </summary>
        public static string MSG_SKEWED_POINT_MEASURE2 {
            get {
                return ResourceManager.GetString("MSG_SKEWED_POINT_MEASURE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the first point..
        /// </summary>
        public static string MSG_SKEWED_POINT_POS1 {
            get {
                return ResourceManager.GetString("MSG_SKEWED_POINT_POS1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe at the second point..
        /// </summary>
        public static string MSG_SKEWED_POINT_POS2 {
            get {
                return ResourceManager.GetString("MSG_SKEWED_POINT_POS2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sphere.
        /// </summary>
        public static string MSG_SPHERE {
            get {
                return ResourceManager.GetString("MSG_SPHERE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jog the probe above the center of the sphere, then press Exe ....
        /// </summary>
        public static string MSG_SPHERE_CALIBRATION_JOG {
            get {
                return ResourceManager.GetString("MSG_SPHERE_CALIBRATION_JOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Execute to find the sphere center..
        /// </summary>
        public static string MSG_SPHERE_CAL_FIND_CENTER {
            get {
                return ResourceManager.GetString("MSG_SPHERE_CAL_FIND_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the sphere..
        /// </summary>
        public static string MSG_SPHERE_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_SPHERE_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the sphere to find its center..
        /// </summary>
        public static string MSG_SPHERE_POSITION_TOP_WRIST_FIND_CENTER {
            get {
                return ResourceManager.GetString("MSG_SPHERE_POSITION_TOP_WRIST_FIND_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The upper angle of the sphere must be 90 degrees..
        /// </summary>
        public static string MSG_SPHERE_UPPER_ANGLE_NOT_90DEGREE {
            get {
                return ResourceManager.GetString("MSG_SPHERE_UPPER_ANGLE_NOT_90DEGREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point the probe along the stem direction of the sphere..
        /// </summary>
        public static string MSG_SPH_TOOL_READ_STEM_DIR {
            get {
                return ResourceManager.GetString("MSG_SPH_TOOL_READ_STEM_DIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close {0}, check the machine connection and start it again..
        /// </summary>
        public static string MSG_STOP_CHECK_RESTART {
            get {
                return ResourceManager.GetString("MSG_STOP_CHECK_RESTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system file has been changed..
        /// </summary>
        public static string MSG_SYS_FILE_CHANGED {
            get {
                return ResourceManager.GetString("MSG_SYS_FILE_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system file is missing..
        /// </summary>
        public static string MSG_SYS_FILE_MISSING {
            get {
                return ResourceManager.GetString("MSG_SYS_FILE_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system time is wrong. Set the date to {0} or later..
        /// </summary>
        public static string MSG_SYS_TIME_NEED_CHANGE {
            get {
                return ResourceManager.GetString("MSG_SYS_TIME_NEED_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The rotary table is not at the position the program was lear ....
        /// </summary>
        public static string MSG_TABLE_WRONG_POS_UNDER_FFM {
            get {
                return ResourceManager.GetString("MSG_TABLE_WRONG_POS_UNDER_FFM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The trial has expired. The program falls back to the basic v ....
        /// </summary>
        public static string MSG_TRIAL_EXPIRED_DROP_BASIC {
            get {
                return ResourceManager.GetString("MSG_TRIAL_EXPIRED_DROP_BASIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The trial has expired. Switched to the basic version..
        /// </summary>
        public static string MSG_TRIAL_EXPIRED_DROP_TO_BASIC {
            get {
                return ResourceManager.GetString("MSG_TRIAL_EXPIRED_DROP_TO_BASIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown command status.
        /// </summary>
        public static string MSG_UNKNOWN {
            get {
                return ResourceManager.GetString("MSG_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report created with a trial version..
        /// </summary>
        public static string MSG_USE_TRIAL_VERSION_REPORT {
            get {
                return ResourceManager.GetString("MSG_USE_TRIAL_VERSION_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure from (+) to (-).
        /// </summary>
        public static string MSG_WEB_MEASURE_FIRST_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_WEB_MEASURE_FIRST_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure from (-) to (+).
        /// </summary>
        public static string MSG_WEB_MEASURE_SECOND_SIDE {
            get {
                return ResourceManager.GetString("MSG_WEB_MEASURE_SECOND_SIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position from (+) to (-).
        /// </summary>
        public static string MSG_WEB_POSITION_FIRST_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_WEB_POSITION_FIRST_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position width points.
        /// </summary>
        public static string MSG_WEB_POSITION_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_WEB_POSITION_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position from (-) to (+).
        /// </summary>
        public static string MSG_WEB_POSITION_SECOND_SIDE {
            get {
                return ResourceManager.GetString("MSG_WEB_POSITION_SECOND_SIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the probe above the sphere to find the center..
        /// </summary>
        public static string MSG_WRIST_FIND_CENTER_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_WRIST_FIND_CENTER_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate the wrist to the required angle..
        /// </summary>
        public static string MSG_WRIST_FIND_CENTER_WRIST_TO_ANGLE {
            get {
                return ResourceManager.GetString("MSG_WRIST_FIND_CENTER_WRIST_TO_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The W axis is not at the stroke end position the program use ....
        /// </summary>
        public static string MSG_W_POSITION_WRONG_UNDER_MOVE_AXES {
            get {
                return ResourceManager.GetString("MSG_W_POSITION_WRONG_UNDER_MOVE_AXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module.
        /// </summary>
        public static string OPT_LIC_CATEGORY_MODULE {
            get {
                return ResourceManager.GetString("OPT_LIC_CATEGORY_MODULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        public static string OPT_LIC_POWER_ADVANCED {
            get {
                return ResourceManager.GetString("OPT_LIC_POWER_ADVANCED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        public static string OPT_LIC_POWER_BASIC {
            get {
                return ResourceManager.GetString("OPT_LIC_POWER_BASIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Execute to add the command..
        /// </summary>
        public static string PCD_ADD_COMMAND {
            get {
                return ResourceManager.GetString("PCD_ADD_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle.
        /// </summary>
        public static string PCD_ANGLE {
            get {
                return ResourceManager.GetString("PCD_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle to X.
        /// </summary>
        public static string PCD_ANGLE_TO_X {
            get {
                return ResourceManager.GetString("PCD_ANGLE_TO_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle to Y.
        /// </summary>
        public static string PCD_ANGLE_TO_Y {
            get {
                return ResourceManager.GetString("PCD_ANGLE_TO_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle to Z.
        /// </summary>
        public static string PCD_ANGLE_TO_Z {
            get {
                return ResourceManager.GetString("PCD_ANGLE_TO_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis.
        /// </summary>
        public static string PCD_AXIS {
            get {
                return ResourceManager.GetString("PCD_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string PCD_AXIS_TYPE_LINER {
            get {
                return ResourceManager.GetString("PCD_AXIS_TYPE_LINER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrist.
        /// </summary>
        public static string PCD_AXIS_TYPE_WRIST {
            get {
                return ResourceManager.GetString("PCD_AXIS_TYPE_WRIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string PCD_BACK {
            get {
                return ResourceManager.GetString("PCD_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The circles do not have the same normal direction..
        /// </summary>
        public static string PCD_CIRCLES_WITH_DIFFERENT_ANGLE {
            get {
                return ResourceManager.GetString("PCD_CIRCLES_WITH_DIFFERENT_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The circles have different diameters..
        /// </summary>
        public static string PCD_CIRCLES_WITH_DIFFERENT_DIAMETER {
            get {
                return ResourceManager.GetString("PCD_CIRCLES_WITH_DIFFERENT_DIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clearance Plane.
        /// </summary>
        public static string PCD_CLEARANCE_PLANE {
            get {
                return ResourceManager.GetString("PCD_CLEARANCE_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string PCD_COMMENT {
            get {
                return ResourceManager.GetString("PCD_COMMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CONE.
        /// </summary>
        public static string PCD_CONE {
            get {
                return ResourceManager.GetString("PCD_CONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CORNER.
        /// </summary>
        public static string PCD_CORNER {
            get {
                return ResourceManager.GetString("PCD_CORNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CURVE.
        /// </summary>
        public static string PCD_CURVE {
            get {
                return ResourceManager.GetString("PCD_CURVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CYL.
        /// </summary>
        public static string PCD_CYLINDER {
            get {
                return ResourceManager.GetString("PCD_CYLINDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CLEARANCE CYL.
        /// </summary>
        public static string PCD_CYLINDER_CLEARANCE_PLANE {
            get {
                return ResourceManager.GetString("PCD_CYLINDER_CLEARANCE_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual Table.
        /// </summary>
        public static string PCD_DUAL_TABLE {
            get {
                return ResourceManager.GetString("PCD_DUAL_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EIA Tool Offset.
        /// </summary>
        public static string PCD_EIAToolOffset {
            get {
                return ResourceManager.GetString("PCD_EIAToolOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string PCD_EXIT {
            get {
                return ResourceManager.GetString("PCD_EXIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First.
        /// </summary>
        public static string PCD_FIRST {
            get {
                return ResourceManager.GetString("PCD_FIRST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FLAT.
        /// </summary>
        public static string PCD_FLAT {
            get {
                return ResourceManager.GetString("PCD_FLAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Length.
        /// </summary>
        public static string PCD_GeoLength {
            get {
                return ResourceManager.GetString("PCD_GeoLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry R.
        /// </summary>
        public static string PCD_GeoR {
            get {
                return ResourceManager.GetString("PCD_GeoR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Radius.
        /// </summary>
        public static string PCD_GeoRadius {
            get {
                return ResourceManager.GetString("PCD_GeoRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry X.
        /// </summary>
        public static string PCD_GeoX {
            get {
                return ResourceManager.GetString("PCD_GeoX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Y.
        /// </summary>
        public static string PCD_GeoY {
            get {
                return ResourceManager.GetString("PCD_GeoY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Z.
        /// </summary>
        public static string PCD_GeoZ {
            get {
                return ResourceManager.GetString("PCD_GeoZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interchangeable Head.
        /// </summary>
        public static string PCD_INTER_CHANGEABLE_HEAD {
            get {
                return ResourceManager.GetString("PCD_INTER_CHANGEABLE_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I have a license.
        /// </summary>
        public static string PCD_I_HAVE_A_LICENSE {
            get {
                return ResourceManager.GetString("PCD_I_HAVE_A_LICENSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key.
        /// </summary>
        public static string PCD_KEY {
            get {
                return ResourceManager.GetString("PCD_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to KEYWAY.
        /// </summary>
        public static string PCD_KEYWAY {
            get {
                return ResourceManager.GetString("PCD_KEYWAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower.
        /// </summary>
        public static string PCD_LOWER {
            get {
                return ResourceManager.GetString("PCD_LOWER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower Turret.
        /// </summary>
        public static string PCD_LOWER_TURRET {
            get {
                return ResourceManager.GetString("PCD_LOWER_TURRET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length B.
        /// </summary>
        public static string PCD_LengthB {
            get {
                return ResourceManager.GetString("PCD_LengthB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine Coordinates.
        /// </summary>
        public static string PCD_MACHINE_COORDS {
            get {
                return ResourceManager.GetString("PCD_MACHINE_COORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm.
        /// </summary>
        public static string PCD_MACHINE_STATE_ALARM {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_ALARM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Idle.
        /// </summary>
        public static string PCD_MACHINE_STATE_IDLE {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_IDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline.
        /// </summary>
        public static string PCD_MACHINE_STATE_OFFLINE {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_OFFLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running.
        /// </summary>
        public static string PCD_MACHINE_STATE_RUNNING {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main Spindle.
        /// </summary>
        public static string PCD_MAIN_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_MAIN_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MOVE.
        /// </summary>
        public static string PCD_MOVE {
            get {
                return ResourceManager.GetString("PCD_MOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MOVE ROTARY.
        /// </summary>
        public static string PCD_MOVE_ROTARY_AXES {
            get {
                return ResourceManager.GetString("PCD_MOVE_ROTARY_AXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Concentricity.
        /// </summary>
        public static string PCD_MSG_CONCENTRICITY {
            get {
                return ResourceManager.GetString("PCD_MSG_CONCENTRICITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning....
        /// </summary>
        public static string PCD_MSG_LEARNING {
            get {
                return ResourceManager.GetString("PCD_MSG_LEARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parallelism.
        /// </summary>
        public static string PCD_MSG_PARALLELISM {
            get {
                return ResourceManager.GetString("PCD_MSG_PARALLELISM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perpendicularity.
        /// </summary>
        public static string PCD_MSG_PERPENDICULARITY {
            get {
                return ResourceManager.GetString("PCD_MSG_PERPENDICULARITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pocket.
        /// </summary>
        public static string PCD_MSG_POCKET {
            get {
                return ResourceManager.GetString("PCD_MSG_POCKET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string PCD_MSG_POINT {
            get {
                return ResourceManager.GetString("PCD_MSG_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate the probe to point along the machine axis. .
        /// </summary>
        public static string PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS {
            get {
                return ResourceManager.GetString("PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runout.
        /// </summary>
        public static string PCD_MSG_RUNOUTCENTERLINE {
            get {
                return ResourceManager.GetString("PCD_MSG_RUNOUTCENTERLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mazatrol Tool Data.
        /// </summary>
        public static string PCD_MazatrolToolData {
            get {
                return ResourceManager.GetString("PCD_MazatrolToolData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _BORE.
        /// </summary>
        public static string PCD_NAME_BORE {
            get {
                return ResourceManager.GetString("PCD_NAME_BORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _BOSS.
        /// </summary>
        public static string PCD_NAME_BOSS {
            get {
                return ResourceManager.GetString("PCD_NAME_BOSS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CIR.
        /// </summary>
        public static string PCD_NAME_CIRCLE {
            get {
                return ResourceManager.GetString("PCD_NAME_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _CONST.
        /// </summary>
        public static string PCD_NAME_CIRCLE_CONSTRUCTED {
            get {
                return ResourceManager.GetString("PCD_NAME_CIRCLE_CONSTRUCTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance.
        /// </summary>
        public static string PCD_NAME_DISTANCE {
            get {
                return ResourceManager.GetString("PCD_NAME_DISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to G68_.
        /// </summary>
        public static string PCD_NAME_G68 {
            get {
                return ResourceManager.GetString("PCD_NAME_G68", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _IN.
        /// </summary>
        public static string PCD_NAME_INSIDE {
            get {
                return ResourceManager.GetString("PCD_NAME_INSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program not available:.
        /// </summary>
        public static string PCD_NAME_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("PCD_NAME_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _OUT.
        /// </summary>
        public static string PCD_NAME_OUTSIDE {
            get {
                return ResourceManager.GetString("PCD_NAME_OUTSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _SHAFT.
        /// </summary>
        public static string PCD_NAME_SHAFT {
            get {
                return ResourceManager.GetString("PCD_NAME_SHAFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WORK_OFFSET_.
        /// </summary>
        public static string PCD_NAME_UPDATE_WORK_OFFSET {
            get {
                return ResourceManager.GetString("PCD_NAME_UPDATE_WORK_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WRITE_VAR_.
        /// </summary>
        public static string PCD_NAME_WRITE_VAR {
            get {
                return ResourceManager.GetString("PCD_NAME_WRITE_VAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Manager.
        /// </summary>
        public static string PCD_NC_GAGE_LICENSE_MANAGER {
            get {
                return ResourceManager.GetString("PCD_NC_GAGE_LICENSE_MANAGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Request.
        /// </summary>
        public static string PCD_NC_GAGE_LICENSE_REQUEST {
            get {
                return ResourceManager.GetString("PCD_NC_GAGE_LICENSE_REQUEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string PCD_NEXT {
            get {
                return ResourceManager.GetString("PCD_NEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string PCD_NONE {
            get {
                return ResourceManager.GetString("PCD_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to none.
        /// </summary>
        public static string PCD_NONE_VALUE {
            get {
                return ResourceManager.GetString("PCD_NONE_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine (no tool).
        /// </summary>
        public static string PCD_NOTOOL {
            get {
                return ResourceManager.GetString("PCD_NOTOOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset.
        /// </summary>
        public static string PCD_OFFSET {
            get {
                return ResourceManager.GetString("PCD_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrist Center.
        /// </summary>
        public static string PCD_PIVOT_WRIST_CENTER {
            get {
                return ResourceManager.GetString("PCD_PIVOT_WRIST_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrist Zero.
        /// </summary>
        public static string PCD_PIVOT_WRIST_ZERO {
            get {
                return ResourceManager.GetString("PCD_PIVOT_WRIST_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PLANE.
        /// </summary>
        public static string PCD_PLANE {
            get {
                return ResourceManager.GetString("PCD_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string PCD_POINT_NUMBER {
            get {
                return ResourceManager.GetString("PCD_POINT_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position.
        /// </summary>
        public static string PCD_POSITIONAL_TOLERANCE {
            get {
                return ResourceManager.GetString("PCD_POSITIONAL_TOLERANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary Axis.
        /// </summary>
        public static string PCD_PRIMARY_AXIS {
            get {
                return ResourceManager.GetString("PCD_PRIMARY_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PROBE.
        /// </summary>
        public static string PCD_PROBE {
            get {
                return ResourceManager.GetString("PCD_PROBE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align.
        /// </summary>
        public static string PCD_REPORT_ALIGN {
            get {
                return ResourceManager.GetString("PCD_REPORT_ALIGN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment: {0}.
        /// </summary>
        public static string PCD_REPORT_COMMENT_INFO {
            get {
                return ResourceManager.GetString("PCD_REPORT_COMMENT_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to D.
        /// </summary>
        public static string PCD_REPORT_D {
            get {
                return ResourceManager.GetString("PCD_REPORT_D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I.
        /// </summary>
        public static string PCD_REPORT_I {
            get {
                return ResourceManager.GetString("PCD_REPORT_I", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to J.
        /// </summary>
        public static string PCD_REPORT_J {
            get {
                return ResourceManager.GetString("PCD_REPORT_J", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to K.
        /// </summary>
        public static string PCD_REPORT_K {
            get {
                return ResourceManager.GetString("PCD_REPORT_K", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1} - {2}).
        /// </summary>
        public static string PCD_REPORT_NAME_FORMAT {
            get {
                return ResourceManager.GetString("PCD_REPORT_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program: {0}.
        /// </summary>
        public static string PCD_REPORT_PRG_NAME {
            get {
                return ResourceManager.GetString("PCD_REPORT_PRG_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit: {0}.
        /// </summary>
        public static string PCD_REPORT_UNIT_INFO {
            get {
                return ResourceManager.GetString("PCD_REPORT_UNIT_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotary Table.
        /// </summary>
        public static string PCD_ROTARY_TABLE {
            get {
                return ResourceManager.GetString("PCD_ROTARY_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ROTATE HEAD.
        /// </summary>
        public static string PCD_ROTATE_HEAD {
            get {
                return ResourceManager.GetString("PCD_ROTATE_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ROTATE TABLE.
        /// </summary>
        public static string PCD_ROTATE_TABLE {
            get {
                return ResourceManager.GetString("PCD_ROTATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ROTARY TABLE CALIBRATION.
        /// </summary>
        public static string PCD_ROTTABLE_CALIBRATION {
            get {
                return ResourceManager.GetString("PCD_ROTTABLE_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotary.
        /// </summary>
        public static string PCD_Rotary {
            get {
                return ResourceManager.GetString("PCD_Rotary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second.
        /// </summary>
        public static string PCD_SECOND {
            get {
                return ResourceManager.GetString("PCD_SECOND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the features to construct from..
        /// </summary>
        public static string PCD_SELECT_FEATURES_TO_CONSTRUCT {
            get {
                return ResourceManager.GetString("PCD_SELECT_FEATURES_TO_CONSTRUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the features that define the G68 coordinate system..
        /// </summary>
        public static string PCD_SEL_FEATURES_DEFINE_G68 {
            get {
                return ResourceManager.GetString("PCD_SEL_FEATURES_DEFINE_G68", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Table.
        /// </summary>
        public static string PCD_SINGLE_TABLE {
            get {
                return ResourceManager.GetString("PCD_SINGLE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stacked Table.
        /// </summary>
        public static string PCD_STACKED_TABLE {
            get {
                return ResourceManager.GetString("PCD_STACKED_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Angle.
        /// </summary>
        public static string PCD_START_ANGLE {
            get {
                return ResourceManager.GetString("PCD_START_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACTIVE SPINDLE.
        /// </summary>
        public static string PCD_STRING_ACTIVE_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_STRING_ACTIVE_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement Time.
        /// </summary>
        public static string PCD_STRING_MEASUREMENT_TIME {
            get {
                return ResourceManager.GetString("PCD_STRING_MEASUREMENT_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program Name.
        /// </summary>
        public static string PCD_STRING_PROGRAM_NAME {
            get {
                return ResourceManager.GetString("PCD_STRING_PROGRAM_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spindle.
        /// </summary>
        public static string PCD_STRING_SPINDLE_TYPE {
            get {
                return ResourceManager.GetString("PCD_STRING_SPINDLE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sub Spindle.
        /// </summary>
        public static string PCD_SUB_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_SUB_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skew.
        /// </summary>
        public static string PCD_Skew {
            get {
                return ResourceManager.GetString("PCD_Skew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip Center.
        /// </summary>
        public static string PCD_TIPCENTER {
            get {
                return ResourceManager.GetString("PCD_TIPCENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string PCD_TIP_CONTINUE {
            get {
                return ResourceManager.GetString("PCD_TIP_CONTINUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MILL-TURN PROBE CALIBRATION.
        /// </summary>
        public static string PCD_TITLE_MILL_TURN_PRB_CAL {
            get {
                return ResourceManager.GetString("PCD_TITLE_MILL_TURN_PRB_CAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RING CALIBRATION.
        /// </summary>
        public static string PCD_TITLE_RING_CALIBRATION {
            get {
                return ResourceManager.GetString("PCD_TITLE_RING_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPHERE CALIBRATION.
        /// </summary>
        public static string PCD_TITLE_SPHERE_CALIBRATION {
            get {
                return ResourceManager.GetString("PCD_TITLE_SPHERE_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOOL_OFFSET_.
        /// </summary>
        public static string PCD_TITLE_UPDATE_TOOL_OFFSET {
            get {
                return ResourceManager.GetString("PCD_TITLE_UPDATE_TOOL_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool End.
        /// </summary>
        public static string PCD_TOOLEND {
            get {
                return ResourceManager.GetString("PCD_TOOLEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool Diameter.
        /// </summary>
        public static string PCD_TOOL_DIAMETER {
            get {
                return ResourceManager.GetString("PCD_TOOL_DIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool Length.
        /// </summary>
        public static string PCD_TOOL_LENGTH {
            get {
                return ResourceManager.GetString("PCD_TOOL_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool Length A.
        /// </summary>
        public static string PCD_TOOL_LENGTHA {
            get {
                return ResourceManager.GetString("PCD_TOOL_LENGTHA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool Set X.
        /// </summary>
        public static string PCD_TOOL_SET_X {
            get {
                return ResourceManager.GetString("PCD_TOOL_SET_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool Set Z.
        /// </summary>
        public static string PCD_TOOL_SET_Z {
            get {
                return ResourceManager.GetString("PCD_TOOL_SET_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main Spindle.
        /// </summary>
        public static string PCD_TYPE_MAIN_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_TYPE_MAIN_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_3D {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XY.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_XY {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_XY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XZ.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_XZ {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_XZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YZ.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_YZ {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_YZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersection.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_INTERSECTION {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_INTERSECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Midpoint.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_MIDPOINT {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_MIDPOINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset Point.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_OFFSETPOINT {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_OFFSETPOINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projection.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_PROJECTION {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_PROJECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sub Spindle.
        /// </summary>
        public static string PCD_TYPE_SUB_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_TYPE_SUB_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string PCD_TYPE_UNKNOWN {
            get {
                return ResourceManager.GetString("PCD_TYPE_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper.
        /// </summary>
        public static string PCD_UPPER {
            get {
                return ResourceManager.GetString("PCD_UPPER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Turret.
        /// </summary>
        public static string PCD_UPPER_TURRET {
            get {
                return ResourceManager.GetString("PCD_UPPER_TURRET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WEB.
        /// </summary>
        public static string PCD_WEB {
            get {
                return ResourceManager.GetString("PCD_WEB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string PCD_WIDTH {
            get {
                return ResourceManager.GetString("PCD_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WORK OFFSET.
        /// </summary>
        public static string PCD_WORK_OFFSET {
            get {
                return ResourceManager.GetString("PCD_WORK_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrist Head.
        /// </summary>
        public static string PCD_WRIST_HEAD {
            get {
                return ResourceManager.GetString("PCD_WRIST_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of checked items.
        /// </summary>
        public static string PCD_WV_ITEM_NUMBER_CHECKED {
            get {
                return ResourceManager.GetString("PCD_WV_ITEM_NUMBER_CHECKED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of out-of-spec items.
        /// </summary>
        public static string PCD_WV_ITEM_NUMBER_OUTOFSPEC {
            get {
                return ResourceManager.GetString("PCD_WV_ITEM_NUMBER_OUTOFSPEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear Length.
        /// </summary>
        public static string PCD_WearLength {
            get {
                return ResourceManager.GetString("PCD_WearLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear R.
        /// </summary>
        public static string PCD_WearR {
            get {
                return ResourceManager.GetString("PCD_WearR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear Radius.
        /// </summary>
        public static string PCD_WearRadius {
            get {
                return ResourceManager.GetString("PCD_WearRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear X.
        /// </summary>
        public static string PCD_WearX {
            get {
                return ResourceManager.GetString("PCD_WearX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear Y.
        /// </summary>
        public static string PCD_WearY {
            get {
                return ResourceManager.GetString("PCD_WearY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear Z.
        /// </summary>
        public static string PCD_WearZ {
            get {
                return ResourceManager.GetString("PCD_WearZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X-.
        /// </summary>
        public static string PCD_X_MINUS {
            get {
                return ResourceManager.GetString("PCD_X_MINUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X+.
        /// </summary>
        public static string PCD_X_PLUS {
            get {
                return ResourceManager.GetString("PCD_X_PLUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string PCD_YES {
            get {
                return ResourceManager.GetString("PCD_YES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y-.
        /// </summary>
        public static string PCD_Y_MINUS {
            get {
                return ResourceManager.GetString("PCD_Y_MINUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y+.
        /// </summary>
        public static string PCD_Y_PLUS {
            get {
                return ResourceManager.GetString("PCD_Y_PLUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-.
        /// </summary>
        public static string PCD_Z_MINUS {
            get {
                return ResourceManager.GetString("PCD_Z_MINUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z+.
        /// </summary>
        public static string PCD_Z_PLUS {
            get {
                return ResourceManager.GetString("PCD_Z_PLUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DEV.
        /// </summary>
        public static string TOL_DEVIATION {
            get {
                return ResourceManager.GetString("TOL_DEVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MEAS.
        /// </summary>
        public static string TOL_MEASURED {
            get {
                return ResourceManager.GetString("TOL_MEASURED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to -TOL.
        /// </summary>
        public static string TOL_MINUSTOL {
            get {
                return ResourceManager.GetString("TOL_MINUSTOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOMINAL.
        /// </summary>
        public static string TOL_NOMINAL {
            get {
                return ResourceManager.GetString("TOL_NOMINAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OUTTOL.
        /// </summary>
        public static string TOL_OUTOFTOL {
            get {
                return ResourceManager.GetString("TOL_OUTOFTOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to +TOL.
        /// </summary>
        public static string TOL_PLUSTOL {
            get {
                return ResourceManager.GetString("TOL_PLUSTOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The active spindle in {0} does not match the active spindle  ....
        /// </summary>
        public static string WARN_ACTIVE_SPINDLE_NOT_MATCH_MACHINE {
            get {
                return ResourceManager.GetString("WARN_ACTIVE_SPINDLE_NOT_MATCH_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The wrist angle calibration is not valid..
        /// </summary>
        public static string WARN_BAD_WRIST_ANGLE_CALIBRATION {
            get {
                return ResourceManager.GetString("WARN_BAD_WRIST_ANGLE_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The last recorded use is later than the system time..
        /// </summary>
        public static string WARN_LAST_LATER_THAN_SYSTEM {
            get {
                return ResourceManager.GetString("WARN_LAST_LATER_THAN_SYSTEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installation information is missing..
        /// </summary>
        public static string WARN_MISSED_INSTALL_INFO {
            get {
                return ResourceManager.GetString("WARN_MISSED_INSTALL_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The probe is at the centerline..
        /// </summary>
        public static string WARN_MSG_PROBE_AT_CENTERLINE {
            get {
                return ResourceManager.GetString("WARN_MSG_PROBE_AT_CENTERLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This probe direction is not supported for setting a work off ....
        /// </summary>
        public static string WARN_NOT_SUPPORT_PROBE_DIRECTION_IN_SET_WORK_OFFSET {
            get {
                return ResourceManager.GetString("WARN_NOT_SUPPORT_PROBE_DIRECTION_IN_SET_WORK_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please reinstall the software..
        /// </summary>
        public static string WARN_REINSTALL_NCG {
            get {
                return ResourceManager.GetString("WARN_REINSTALL_NCG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The rough alignment is not close enough to the target..
        /// </summary>
        public static string WARN_ROUGH_ALIGN_NOT_CLOSE_2TARGET {
            get {
                return ResourceManager.GetString("WARN_ROUGH_ALIGN_NOT_CLOSE_2TARGET", resourceCulture);
            }
        }
    }
}
