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
        ///   Looks up a localized string similar to Controller connect failed.
        /// </summary>
        public static string CONFIG_CONTROLLER_CONNECT_FAILED {
            get {
                return ResourceManager.GetString("CONFIG_CONTROLLER_CONNECT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller readfailed.
        /// </summary>
        public static string CONFIG_CONTROLLER_READFAILED {
            get {
                return ResourceManager.GetString("CONFIG_CONTROLLER_READFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller readok.
        /// </summary>
        public static string CONFIG_CONTROLLER_READOK {
            get {
                return ResourceManager.GetString("CONFIG_CONTROLLER_READOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Macro address ok.
        /// </summary>
        public static string CONFIG_MACRO_ADDRESS_OK {
            get {
                return ResourceManager.GetString("CONFIG_MACRO_ADDRESS_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Macro conflicted.
        /// </summary>
        public static string CONFIG_MACRO_CONFLICTED {
            get {
                return ResourceManager.GetString("CONFIG_MACRO_CONFLICTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploadfailed.
        /// </summary>
        public static string CONFIG_UPLOADFAILED {
            get {
                return ResourceManager.GetString("CONFIG_UPLOADFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploadok.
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
        ///   Looks up a localized string similar to 5axes prg not support.
        /// </summary>
        public static string ERROR_5AXES_PRG_NOT_SUPPORT {
            get {
                return ResourceManager.GetString("ERROR_5AXES_PRG_NOT_SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile connected.
        /// </summary>
        public static string ERROR_FAILE_CONNECTED {
            get {
                return ResourceManager.GetString("ERROR_FAILE_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile corrupt file {0}.
        /// </summary>
        public static string ERROR_FAILE_CORRUPT_FILE {
            get {
                return ResourceManager.GetString("ERROR_FAILE_CORRUPT_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile execute command.
        /// </summary>
        public static string ERROR_FAILE_EXECUTE_COMMAND {
            get {
                return ResourceManager.GetString("ERROR_FAILE_EXECUTE_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile get last hit position.
        /// </summary>
        public static string ERROR_FAILE_GET_LAST_HIT_POSITION {
            get {
                return ResourceManager.GetString("ERROR_FAILE_GET_LAST_HIT_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile get last manual point.
        /// </summary>
        public static string ERROR_FAILE_GET_LAST_MANUAL_POINT {
            get {
                return ResourceManager.GetString("ERROR_FAILE_GET_LAST_MANUAL_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile missing file {0}.
        /// </summary>
        public static string ERROR_FAILE_MISSING_FILE {
            get {
                return ResourceManager.GetString("ERROR_FAILE_MISSING_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faile  acquire machine config information.
        /// </summary>
        public static string ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION {
            get {
                return ResourceManager.GetString("ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor stopped.
        /// </summary>
        public static string ERROR_MONITOR_STOPPED {
            get {
                return ResourceManager.GetString("ERROR_MONITOR_STOPPED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out multi touch deviation range.
        /// </summary>
        public static string ERROR_OUT_MULTI_TOUCH_DEVIATION_RANGE {
            get {
                return ResourceManager.GetString("ERROR_OUT_MULTI_TOUCH_DEVIATION_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path obstruction.
        /// </summary>
        public static string ERROR_PATH_OBSTRUCTION {
            get {
                return ResourceManager.GetString("ERROR_PATH_OBSTRUCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point not found.
        /// </summary>
        public static string ERROR_POINT_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_POINT_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program use different unit.
        /// </summary>
        public static string ERROR_PROGRAM_USE_DIFFERENT_UNIT {
            get {
                return ResourceManager.GetString("ERROR_PROGRAM_USE_DIFFERENT_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt not found probe file {0}.
        /// </summary>
        public static string ERR_FMT_NOT_FOUND_PROBE_FILE {
            get {
                return ResourceManager.GetString("ERR_FMT_NOT_FOUND_PROBE_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone form.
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
        ///   Looks up a localized string similar to Default.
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
        ///   Looks up a localized string similar to Language ja.
        /// </summary>
        public static string LANGUAGE_JA {
            get {
                return ResourceManager.GetString("LANGUAGE_JA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad format request new.
        /// </summary>
        public static string LIC_BAD_FORMAT_REQUEST_NEW {
            get {
                return ResourceManager.GetString("LIC_BAD_FORMAT_REQUEST_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demo less than a day.
        /// </summary>
        public static string LIC_DEMO_LESS_THAN_A_DAY {
            get {
                return ResourceManager.GetString("LIC_DEMO_LESS_THAN_A_DAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt allowed times {0}.
        /// </summary>
        public static string LIC_FMT_ALLOWED_TIMES {
            get {
                return ResourceManager.GetString("LIC_FMT_ALLOWED_TIMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt current version {0}.
        /// </summary>
        public static string LIC_FMT_CURRENT_VERSION {
            get {
                return ResourceManager.GetString("LIC_FMT_CURRENT_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt demo left days {0}.
        /// </summary>
        public static string LIC_FMT_DEMO_LEFT_DAYS {
            get {
                return ResourceManager.GetString("LIC_FMT_DEMO_LEFT_DAYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt effective date {0}.
        /// </summary>
        public static string LIC_FMT_EFFECTIVE_DATE {
            get {
                return ResourceManager.GetString("LIC_FMT_EFFECTIVE_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt expired date {0}.
        /// </summary>
        public static string LIC_FMT_EXPIRED_DATE {
            get {
                return ResourceManager.GetString("LIC_FMT_EXPIRED_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt expired for version {0}.
        /// </summary>
        public static string LIC_FMT_EXPIRED_FOR_VERSION {
            get {
                return ResourceManager.GetString("LIC_FMT_EXPIRED_FOR_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt free upgrade {0}.
        /// </summary>
        public static string LIC_FMT_FREE_UPGRADE {
            get {
                return ResourceManager.GetString("LIC_FMT_FREE_UPGRADE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt free upgrade left {0}.
        /// </summary>
        public static string LIC_FMT_FREE_UPGRADE_LEFT {
            get {
                return ResourceManager.GetString("LIC_FMT_FREE_UPGRADE_LEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt left times {0}.
        /// </summary>
        public static string LIC_FMT_LEFT_TIMES {
            get {
                return ResourceManager.GetString("LIC_FMT_LEFT_TIMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt limited version {0}.
        /// </summary>
        public static string LIC_FMT_LIMITED_VERSION {
            get {
                return ResourceManager.GetString("LIC_FMT_LIMITED_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func item extra axis.
        /// </summary>
        public static string LIC_FUNC_ITEM_EXTRA_AXIS {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_EXTRA_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func item kinematics analysis.
        /// </summary>
        public static string LIC_FUNC_ITEM_KINEMATICS_ANALYSIS {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_KINEMATICS_ANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func item kine only.
        /// </summary>
        public static string LIC_FUNC_ITEM_KINE_ONLY {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_KINE_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func item measure 3d curve.
        /// </summary>
        public static string LIC_FUNC_ITEM_MEASURE_3D_CURVE {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_MEASURE_3D_CURVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func item three axis only.
        /// </summary>
        public static string LIC_FUNC_ITEM_THREE_AXIS_ONLY {
            get {
                return ResourceManager.GetString("LIC_FUNC_ITEM_THREE_AXIS_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg authorized option {0}.
        /// </summary>
        public static string LIC_MSG_AUTHORIZED_OPTION {
            get {
                return ResourceManager.GetString("LIC_MSG_AUTHORIZED_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg demo expired.
        /// </summary>
        public static string LIC_MSG_DEMO_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_DEMO_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg disabled option {0}.
        /// </summary>
        public static string LIC_MSG_DISABLED_OPTION {
            get {
                return ResourceManager.GetString("LIC_MSG_DISABLED_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg free upgrade expired.
        /// </summary>
        public static string LIC_MSG_FREE_UPGRADE_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_FREE_UPGRADE_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg free year.
        /// </summary>
        public static string LIC_MSG_FREE_YEAR {
            get {
                return ResourceManager.GetString("LIC_MSG_FREE_YEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg free year expired.
        /// </summary>
        public static string LIC_MSG_FREE_YEAR_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_FREE_YEAR_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg lic required.
        /// </summary>
        public static string LIC_MSG_LIC_REQUIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_LIC_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg need update.
        /// </summary>
        public static string LIC_MSG_NEED_UPDATE {
            get {
                return ResourceManager.GetString("LIC_MSG_NEED_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg pc not match.
        /// </summary>
        public static string LIC_MSG_PC_NOT_MATCH {
            get {
                return ResourceManager.GetString("LIC_MSG_PC_NOT_MATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg trial expired.
        /// </summary>
        public static string LIC_MSG_TRIAL_EXPIRED {
            get {
                return ResourceManager.GetString("LIC_MSG_TRIAL_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option disabled.
        /// </summary>
        public static string LIC_OPTION_DISABLED {
            get {
                return ResourceManager.GetString("LIC_OPTION_DISABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option enabled.
        /// </summary>
        public static string LIC_OPTION_ENABLED {
            get {
                return ResourceManager.GetString("LIC_OPTION_ENABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type full.
        /// </summary>
        public static string LIC_TYPE_FULL {
            get {
                return ResourceManager.GetString("LIC_TYPE_FULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type limited.
        /// </summary>
        public static string LIC_TYPE_LIMITED {
            get {
                return ResourceManager.GetString("LIC_TYPE_LIMITED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type trial.
        /// </summary>
        public static string LIC_TYPE_TRIAL {
            get {
                return ResourceManager.GetString("LIC_TYPE_TRIAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line feature.
        /// </summary>
        public static string LINE_FEATURE {
            get {
                return ResourceManager.GetString("LINE_FEATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arg description.
        /// </summary>
        public static string MAZERR_ARG_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_ARG_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arg solution.
        /// </summary>
        public static string MAZERR_ARG_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_ARG_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis description.
        /// </summary>
        public static string MAZERR_AXIS_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_AXIS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis solution.
        /// </summary>
        public static string MAZERR_AXIS_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_AXIS_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Busy description.
        /// </summary>
        public static string MAZERR_BUSY_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_BUSY_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Busy solution.
        /// </summary>
        public static string MAZERR_BUSY_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_BUSY_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certify description.
        /// </summary>
        public static string MAZERR_CERTIFY_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_CERTIFY_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certify solution.
        /// </summary>
        public static string MAZERR_CERTIFY_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_CERTIFY_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Climax description.
        /// </summary>
        public static string MAZERR_CLIMAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_CLIMAX_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Climax solution.
        /// </summary>
        public static string MAZERR_CLIMAX_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_CLIMAX_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display description.
        /// </summary>
        public static string MAZERR_DISPLAY_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_DISPLAY_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display solution.
        /// </summary>
        public static string MAZERR_DISPLAY_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_DISPLAY_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit description.
        /// </summary>
        public static string MAZERR_EDIT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_EDIT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit solution.
        /// </summary>
        public static string MAZERR_EDIT_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_EDIT_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File size description.
        /// </summary>
        public static string MAZERR_FILE_SIZE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_FILE_SIZE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File size solution.
        /// </summary>
        public static string MAZERR_FILE_SIZE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_FILE_SIZE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func description.
        /// </summary>
        public static string MAZERR_FUNC_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_FUNC_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Func solution.
        /// </summary>
        public static string MAZERR_FUNC_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_FUNC_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hndl description.
        /// </summary>
        public static string MAZERR_HNDL_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_HNDL_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hndl solution.
        /// </summary>
        public static string MAZERR_HNDL_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_HNDL_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interfering description.
        /// </summary>
        public static string MAZERR_INTERFERING_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_INTERFERING_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interfering solution.
        /// </summary>
        public static string MAZERR_INTERFERING_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_INTERFERING_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mem cap exc description.
        /// </summary>
        public static string MAZERR_MEM_CAP_EXC_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_MEM_CAP_EXC_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mem cap exc solution.
        /// </summary>
        public static string MAZERR_MEM_CAP_EXC_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_MEM_CAP_EXC_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None description.
        /// </summary>
        public static string MAZERR_NONE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_NONE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None solution.
        /// </summary>
        public static string MAZERR_NONE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_NONE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok description.
        /// </summary>
        public static string MAZERR_OK_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_OK_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option description.
        /// </summary>
        public static string MAZERR_OPTION_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_OPTION_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option solution.
        /// </summary>
        public static string MAZERR_OPTION_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_OPTION_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over description.
        /// </summary>
        public static string MAZERR_OVER_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_OVER_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over solution.
        /// </summary>
        public static string MAZERR_OVER_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_OVER_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pronum description.
        /// </summary>
        public static string MAZERR_PRONUM_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_PRONUM_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pronum solution.
        /// </summary>
        public static string MAZERR_PRONUM_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_PRONUM_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prosize description.
        /// </summary>
        public static string MAZERR_PROSIZE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_PROSIZE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prosize solution.
        /// </summary>
        public static string MAZERR_PROSIZE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_PROSIZE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restartseach description.
        /// </summary>
        public static string MAZERR_RESTARTSEACH_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_RESTARTSEACH_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restartseach solution.
        /// </summary>
        public static string MAZERR_RESTARTSEACH_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_RESTARTSEACH_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runmode description.
        /// </summary>
        public static string MAZERR_RUNMODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNMODE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runmode solution.
        /// </summary>
        public static string MAZERR_RUNMODE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNMODE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running description.
        /// </summary>
        public static string MAZERR_RUNNING_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNNING_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running solution.
        /// </summary>
        public static string MAZERR_RUNNING_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_RUNNING_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servermax description.
        /// </summary>
        public static string MAZERR_SERVERMAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SERVERMAX_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servermax solution.
        /// </summary>
        public static string MAZERR_SERVERMAX_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SERVERMAX_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set tdata description.
        /// </summary>
        public static string MAZERR_SET_TDATA_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SET_TDATA_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set tdata solution.
        /// </summary>
        public static string MAZERR_SET_TDATA_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SET_TDATA_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sock description.
        /// </summary>
        public static string MAZERR_SOCK_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SOCK_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sock solution.
        /// </summary>
        public static string MAZERR_SOCK_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SOCK_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sys description.
        /// </summary>
        public static string MAZERR_SYS_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_SYS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sys solution.
        /// </summary>
        public static string MAZERR_SYS_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_SYS_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeout description.
        /// </summary>
        public static string MAZERR_TIMEOUT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_TIMEOUT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeout solution.
        /// </summary>
        public static string MAZERR_TIMEOUT_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_TIMEOUT_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type description.
        /// </summary>
        public static string MAZERR_TYPE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_TYPE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type solution.
        /// </summary>
        public static string MAZERR_TYPE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_TYPE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string MAZERR_UNKNOWN {
            get {
                return ResourceManager.GetString("MAZERR_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value description.
        /// </summary>
        public static string MAZERR_VALUE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAZERR_VALUE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value solution.
        /// </summary>
        public static string MAZERR_VALUE_SOLUTION {
            get {
                return ResourceManager.GetString("MAZERR_VALUE_SOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maz api comm error.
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
        ///   Looks up a localized string similar to Attempt connect machine ctltype addr {0} {1}.
        /// </summary>
        public static string MSG_ATTEMPT_CONNECT_MACHINE_CTLTYPE_ADDR {
            get {
                return ResourceManager.GetString("MSG_ATTEMPT_CONNECT_MACHINE_CTLTYPE_ADDR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad calibration height.
        /// </summary>
        public static string MSG_BAD_CALIBRATION_HEIGHT {
            get {
                return ResourceManager.GetString("MSG_BAD_CALIBRATION_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad calibration height too high.
        /// </summary>
        public static string MSG_BAD_CALIBRATION_HEIGHT_TOO_HIGH {
            get {
                return ResourceManager.GetString("MSG_BAD_CALIBRATION_HEIGHT_TOO_HIGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad calibration position {0}.
        /// </summary>
        public static string MSG_BAD_CALIBRATION_POSITION {
            get {
                return ResourceManager.GetString("MSG_BAD_CALIBRATION_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad command.
        /// </summary>
        public static string MSG_BAD_COMMAND {
            get {
                return ResourceManager.GetString("MSG_BAD_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel prg exec.
        /// </summary>
        public static string MSG_CANCEL_PRG_EXEC {
            get {
                return ResourceManager.GetString("MSG_CANCEL_PRG_EXEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle bore position center.
        /// </summary>
        public static string MSG_CIRCLE_BORE_POSITION_CENTER {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BORE_POSITION_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle bore position edge or execute.
        /// </summary>
        public static string MSG_CIRCLE_BORE_POSITION_EDGE_OR_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BORE_POSITION_EDGE_OR_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle bore work offset edge or execute.
        /// </summary>
        public static string MSG_CIRCLE_BORE_WORK_OFFSET_EDGE_OR_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BORE_WORK_OFFSET_EDGE_OR_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle boss measure edge.
        /// </summary>
        public static string MSG_CIRCLE_BOSS_MEASURE_EDGE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BOSS_MEASURE_EDGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle boss measure top.
        /// </summary>
        public static string MSG_CIRCLE_BOSS_MEASURE_TOP {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BOSS_MEASURE_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle boss position edge.
        /// </summary>
        public static string MSG_CIRCLE_BOSS_POSITION_EDGE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_BOSS_POSITION_EDGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle shaft position.
        /// </summary>
        public static string MSG_CIRCLE_SHAFT_POSITION {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_SHAFT_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle shaft position side.
        /// </summary>
        public static string MSG_CIRCLE_SHAFT_POSITION_SIDE {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_SHAFT_POSITION_SIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle shaft position top.
        /// </summary>
        public static string MSG_CIRCLE_SHAFT_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_CIRCLE_SHAFT_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone inside position bottom.
        /// </summary>
        public static string MSG_CONE_INSIDE_POSITION_BOTTOM {
            get {
                return ResourceManager.GetString("MSG_CONE_INSIDE_POSITION_BOTTOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone inside position top.
        /// </summary>
        public static string MSG_CONE_INSIDE_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_CONE_INSIDE_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone outside measure bottom level.
        /// </summary>
        public static string MSG_CONE_OUTSIDE_MEASURE_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_MEASURE_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone outside measure top center.
        /// </summary>
        public static string MSG_CONE_OUTSIDE_MEASURE_TOP_CENTER {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_MEASURE_TOP_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone outside measure top level.
        /// </summary>
        public static string MSG_CONE_OUTSIDE_MEASURE_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_MEASURE_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone outside position bottom level.
        /// </summary>
        public static string MSG_CONE_OUTSIDE_POSITION_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_POSITION_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cone outside position top level.
        /// </summary>
        public static string MSG_CONE_OUTSIDE_POSITION_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CONE_OUTSIDE_POSITION_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Config usb port.
        /// </summary>
        public static string MSG_CONFIG_USB_PORT {
            get {
                return ResourceManager.GetString("MSG_CONFIG_USB_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string MSG_CONNECTED {
            get {
                return ResourceManager.GetString("MSG_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to machine type {0}.
        /// </summary>
        public static string MSG_CONNECTED_TO_MACHINE_TYPE {
            get {
                return ResourceManager.GetString("MSG_CONNECTED_TO_MACHINE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consisted feature not learned.
        /// </summary>
        public static string MSG_CONSISTED_FEATURE_NOT_LEARNED {
            get {
                return ResourceManager.GetString("MSG_CONSISTED_FEATURE_NOT_LEARNED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Construction failed.
        /// </summary>
        public static string MSG_CONSTRUCTION_FAILED {
            get {
                return ResourceManager.GetString("MSG_CONSTRUCTION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner measure first side first point.
        /// </summary>
        public static string MSG_CORNER_MEASURE_FIRST_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_FIRST_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner measure first side second point.
        /// </summary>
        public static string MSG_CORNER_MEASURE_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner measure second side first point.
        /// </summary>
        public static string MSG_CORNER_MEASURE_SECOND_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_SECOND_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner measure second side second point.
        /// </summary>
        public static string MSG_CORNER_MEASURE_SECOND_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_MEASURE_SECOND_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner position first side first point.
        /// </summary>
        public static string MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner position first side first point1 for wrist.
        /// </summary>
        public static string MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT1_FOR_WRIST {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_FIRST_SIDE_FIRST_POINT1_FOR_WRIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner position first side second point.
        /// </summary>
        public static string MSG_CORNER_POSITION_FIRST_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_FIRST_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner position second side first point.
        /// </summary>
        public static string MSG_CORNER_POSITION_SECOND_SIDE_FIRST_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_SECOND_SIDE_FIRST_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner position second side second point.
        /// </summary>
        public static string MSG_CORNER_POSITION_SECOND_SIDE_SECOND_POINT {
            get {
                return ResourceManager.GetString("MSG_CORNER_POSITION_SECOND_SIDE_SECOND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder bore position bottom edge or execute.
        /// </summary>
        public static string MSG_CYLINDER_BORE_POSITION_BOTTOM_EDGE_OR_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BORE_POSITION_BOTTOM_EDGE_OR_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder boss measure bottom level.
        /// </summary>
        public static string MSG_CYLINDER_BOSS_MEASURE_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_MEASURE_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder boss measure top level.
        /// </summary>
        public static string MSG_CYLINDER_BOSS_MEASURE_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_MEASURE_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder boss position bottom level.
        /// </summary>
        public static string MSG_CYLINDER_BOSS_POSITION_BOTTOM_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_POSITION_BOTTOM_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder boss position top level.
        /// </summary>
        public static string MSG_CYLINDER_BOSS_POSITION_TOP_LEVEL {
            get {
                return ResourceManager.GetString("MSG_CYLINDER_BOSS_POSITION_TOP_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default probe file not exist.
        /// </summary>
        public static string MSG_DEFAULT_PROBE_FILE_NOT_EXIST {
            get {
                return ResourceManager.GetString("MSG_DEFAULT_PROBE_FILE_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive not found {0}.
        /// </summary>
        public static string MSG_DRIVE_NOT_FOUND {
            get {
                return ResourceManager.GetString("MSG_DRIVE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error rotary search failed.
        /// </summary>
        public static string MSG_ERROR_ROTARY_SEARCH_FAILED {
            get {
                return ResourceManager.GetString("MSG_ERROR_ROTARY_SEARCH_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error wrist have changed.
        /// </summary>
        public static string MSG_ERROR_WRIST_HAVE_CHANGED {
            get {
                return ResourceManager.GetString("MSG_ERROR_WRIST_HAVE_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Err serialization {0} {1} {2}.
        /// </summary>
        public static string MSG_ERR_SERIALIZATION {
            get {
                return ResourceManager.GetString("MSG_ERR_SERIALIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executing.
        /// </summary>
        public static string MSG_EXECUTING {
            get {
                return ResourceManager.GetString("MSG_EXECUTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to connect {0} {1}.
        /// </summary>
        public static string MSG_FAILED_TO_CONNECT {
            get {
                return ResourceManager.GetString("MSG_FAILED_TO_CONNECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature frame learn1.
        /// </summary>
        public static string MSG_FEATURE_FRAME_LEARN1 {
            get {
                return ResourceManager.GetString("MSG_FEATURE_FRAME_LEARN1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature frame learn2.
        /// </summary>
        public static string MSG_FEATURE_FRAME_LEARN2 {
            get {
                return ResourceManager.GetString("MSG_FEATURE_FRAME_LEARN2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat learn.
        /// </summary>
        public static string MSG_FLAT_LEARN {
            get {
                return ResourceManager.GetString("MSG_FLAT_LEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fmt upgrade period expired from {0}.
        /// </summary>
        public static string MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM {
            get {
                return ResourceManager.GetString("MSG_FMT_UPGRADE_PERIOD_EXPIRED_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go execute key.
        /// </summary>
        public static string MSG_GO_EXECUTE_KEY {
            get {
                return ResourceManager.GetString("MSG_GO_EXECUTE_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go measure.
        /// </summary>
        public static string MSG_GO_MEASURE {
            get {
                return ResourceManager.GetString("MSG_GO_MEASURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go measure execute.
        /// </summary>
        public static string MSG_GO_MEASURE_EXECUTE {
            get {
                return ResourceManager.GetString("MSG_GO_MEASURE_EXECUTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Init machine obj failed.
        /// </summary>
        public static string MSG_INIT_MACHINE_OBJ_FAILED {
            get {
                return ResourceManager.GetString("MSG_INIT_MACHINE_OBJ_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inset correct usb.
        /// </summary>
        public static string MSG_INSET_CORRECT_USB {
            get {
                return ResourceManager.GetString("MSG_INSET_CORRECT_USB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalidclearanceheight.
        /// </summary>
        public static string MSG_INVALIDCLEARANCEHEIGHT {
            get {
                return ResourceManager.GetString("MSG_INVALIDCLEARANCEHEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalidclearanceplane.
        /// </summary>
        public static string MSG_INVALIDCLEARANCEPLANE {
            get {
                return ResourceManager.GetString("MSG_INVALIDCLEARANCEPLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keyway learn.
        /// </summary>
        public static string MSG_KEYWAY_LEARN {
            get {
                return ResourceManager.GetString("MSG_KEYWAY_LEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key position align.
        /// </summary>
        public static string MSG_KEY_POSITION_ALIGN {
            get {
                return ResourceManager.GetString("MSG_KEY_POSITION_ALIGN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key position side.
        /// </summary>
        public static string MSG_KEY_POSITION_SIDE {
            get {
                return ResourceManager.GetString("MSG_KEY_POSITION_SIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key position side2.
        /// </summary>
        public static string MSG_KEY_POSITION_SIDE2 {
            get {
                return ResourceManager.GetString("MSG_KEY_POSITION_SIDE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning.
        /// </summary>
        public static string MSG_LEARNING {
            get {
                return ResourceManager.GetString("MSG_LEARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn clearance plane.
        /// </summary>
        public static string MSG_LEARN_CLEARANCE_PLANE {
            get {
                return ResourceManager.GetString("MSG_LEARN_CLEARANCE_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn cylinder clearance plane diameter.
        /// </summary>
        public static string MSG_LEARN_CYLINDER_CLEARANCE_PLANE_DIAMETER {
            get {
                return ResourceManager.GetString("MSG_LEARN_CYLINDER_CLEARANCE_PLANE_DIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn cylinder clearance plane height.
        /// </summary>
        public static string MSG_LEARN_CYLINDER_CLEARANCE_PLANE_HEIGHT {
            get {
                return ResourceManager.GetString("MSG_LEARN_CYLINDER_CLEARANCE_PLANE_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn move point.
        /// </summary>
        public static string MSG_LEARN_MOVE_POINT {
            get {
                return ResourceManager.GetString("MSG_LEARN_MOVE_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn safe point.
        /// </summary>
        public static string MSG_LEARN_SAFE_POINT {
            get {
                return ResourceManager.GetString("MSG_LEARN_SAFE_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License expired.
        /// </summary>
        public static string MSG_LICENSE_EXPIRED {
            get {
                return ResourceManager.GetString("MSG_LICENSE_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lic code invalid.
        /// </summary>
        public static string MSG_LIC_CODE_INVALID {
            get {
                return ResourceManager.GetString("MSG_LIC_CODE_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lic failed get serial number.
        /// </summary>
        public static string MSG_LIC_FAILED_GET_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("MSG_LIC_FAILED_GET_SERIAL_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lic file corrupted.
        /// </summary>
        public static string MSG_LIC_FILE_CORRUPTED {
            get {
                return ResourceManager.GetString("MSG_LIC_FILE_CORRUPTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lic not match sys.
        /// </summary>
        public static string MSG_LIC_NOT_MATCH_SYS {
            get {
                return ResourceManager.GetString("MSG_LIC_NOT_MATCH_SYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lic type unsupported.
        /// </summary>
        public static string MSG_LIC_TYPE_UNSUPPORTED {
            get {
                return ResourceManager.GetString("MSG_LIC_TYPE_UNSUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line alignment zero.
        /// </summary>
        public static string MSG_LINE_ALIGNMENT_ZERO {
            get {
                return ResourceManager.GetString("MSG_LINE_ALIGNMENT_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line measure first.
        /// </summary>
        public static string MSG_LINE_MEASURE_FIRST {
            get {
                return ResourceManager.GetString("MSG_LINE_MEASURE_FIRST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line measure second.
        /// </summary>
        public static string MSG_LINE_MEASURE_SECOND {
            get {
                return ResourceManager.GetString("MSG_LINE_MEASURE_SECOND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line position direction.
        /// </summary>
        public static string MSG_LINE_POSITION_DIRECTION {
            get {
                return ResourceManager.GetString("MSG_LINE_POSITION_DIRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line position first.
        /// </summary>
        public static string MSG_LINE_POSITION_FIRST {
            get {
                return ResourceManager.GetString("MSG_LINE_POSITION_FIRST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line position second.
        /// </summary>
        public static string MSG_LINE_POSITION_SECOND {
            get {
                return ResourceManager.GetString("MSG_LINE_POSITION_SECOND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load probe file error.
        /// </summary>
        public static string MSG_LOAD_PROBE_FILE_ERROR {
            get {
                return ResourceManager.GetString("MSG_LOAD_PROBE_FILE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local clearance plane not support for arclearn.
        /// </summary>
        public static string MSG_LOCAL_CLEARANCE_PLANE_NOT_SUPPORT_FOR_ARCLEARN {
            get {
                return ResourceManager.GetString("MSG_LOCAL_CLEARANCE_PLANE_NOT_SUPPORT_FOR_ARCLEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logo missing.
        /// </summary>
        public static string MSG_LOGO_MISSING {
            get {
                return ResourceManager.GetString("MSG_LOGO_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Matherror.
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
        ///   Looks up a localized string similar to Notenoughpoints.
        /// </summary>
        public static string MSG_NOTENOUGHPOINTS {
            get {
                return ResourceManager.GetString("MSG_NOTENOUGHPOINTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not same work plane.
        /// </summary>
        public static string MSG_NOT_SAME_WORK_PLANE {
            get {
                return ResourceManager.GetString("MSG_NOT_SAME_WORK_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok to save.
        /// </summary>
        public static string MSG_OK_TO_SAVE {
            get {
                return ResourceManager.GetString("MSG_OK_TO_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over feature count.
        /// </summary>
        public static string MSG_OVER_FEATURE_COUNT {
            get {
                return ResourceManager.GetString("MSG_OVER_FEATURE_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Param bad wrist for shaft.
        /// </summary>
        public static string MSG_PARAM_BAD_WRIST_FOR_SHAFT {
            get {
                return ResourceManager.GetString("MSG_PARAM_BAD_WRIST_FOR_SHAFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane measure first grid.
        /// </summary>
        public static string MSG_PLANE_MEASURE_FIRST_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_FIRST_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane measure first pnt on circle.
        /// </summary>
        public static string MSG_PLANE_MEASURE_FIRST_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_FIRST_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane measure opposite pnt on circle.
        /// </summary>
        public static string MSG_PLANE_MEASURE_OPPOSITE_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_OPPOSITE_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane measure second grid.
        /// </summary>
        public static string MSG_PLANE_MEASURE_SECOND_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_SECOND_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane measure second pnt on circle.
        /// </summary>
        public static string MSG_PLANE_MEASURE_SECOND_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_SECOND_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane measure third grid.
        /// </summary>
        public static string MSG_PLANE_MEASURE_THIRD_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_MEASURE_THIRD_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane position first grid.
        /// </summary>
        public static string MSG_PLANE_POSITION_FIRST_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_FIRST_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane position first pnt on circle.
        /// </summary>
        public static string MSG_PLANE_POSITION_FIRST_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_FIRST_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane position opposite pnt on circle.
        /// </summary>
        public static string MSG_PLANE_POSITION_OPPOSITE_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_OPPOSITE_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane position second grid.
        /// </summary>
        public static string MSG_PLANE_POSITION_SECOND_GRID {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_SECOND_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane position second pnt on circle.
        /// </summary>
        public static string MSG_PLANE_POSITION_SECOND_PNT_ON_CIRCLE {
            get {
                return ResourceManager.GetString("MSG_PLANE_POSITION_SECOND_PNT_ON_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane position third grid.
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
        ///   Looks up a localized string similar to Point measure.
        /// </summary>
        public static string MSG_POINT_MEASURE {
            get {
                return ResourceManager.GetString("MSG_POINT_MEASURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point position.
        /// </summary>
        public static string MSG_POINT_POSITION {
            get {
                return ResourceManager.GetString("MSG_POINT_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probe cali datetime type {0} {1}.
        /// </summary>
        public static string MSG_PROBE_CALI_DATETIME_TYPE {
            get {
                return ResourceManager.GetString("MSG_PROBE_CALI_DATETIME_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probe not calibrated.
        /// </summary>
        public static string MSG_PROBE_NOT_CALIBRATED {
            get {
                return ResourceManager.GetString("MSG_PROBE_NOT_CALIBRATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program not exist.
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
        ///   Looks up a localized string similar to Ring calibration jog.
        /// </summary>
        public static string MSG_RING_CALIBRATION_JOG {
            get {
                return ResourceManager.GetString("MSG_RING_CALIBRATION_JOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ring cal find center.
        /// </summary>
        public static string MSG_RING_CAL_FIND_CENTER {
            get {
                return ResourceManager.GetString("MSG_RING_CAL_FIND_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate head learn.
        /// </summary>
        public static string MSG_ROTATE_HEAD_LEARN {
            get {
                return ResourceManager.GetString("MSG_ROTATE_HEAD_LEARN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save command start new.
        /// </summary>
        public static string MSG_SAVE_COMMAND_START_NEW {
            get {
                return ResourceManager.GetString("MSG_SAVE_COMMAND_START_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serialization problem {0}.
        /// </summary>
        public static string MSG_SERIALIZATION_PROBLEM {
            get {
                return ResourceManager.GetString("MSG_SERIALIZATION_PROBLEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set tool length guide1.
        /// </summary>
        public static string MSG_SET_TOOL_LENGTH_GUIDE1 {
            get {
                return ResourceManager.GetString("MSG_SET_TOOL_LENGTH_GUIDE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skewed point measure2.
        /// </summary>
        public static string MSG_SKEWED_POINT_MEASURE2 {
            get {
                return ResourceManager.GetString("MSG_SKEWED_POINT_MEASURE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skewed point pos1.
        /// </summary>
        public static string MSG_SKEWED_POINT_POS1 {
            get {
                return ResourceManager.GetString("MSG_SKEWED_POINT_POS1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skewed point pos2.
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
        ///   Looks up a localized string similar to Sphere calibration jog.
        /// </summary>
        public static string MSG_SPHERE_CALIBRATION_JOG {
            get {
                return ResourceManager.GetString("MSG_SPHERE_CALIBRATION_JOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sphere cal find center.
        /// </summary>
        public static string MSG_SPHERE_CAL_FIND_CENTER {
            get {
                return ResourceManager.GetString("MSG_SPHERE_CAL_FIND_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sphere position top.
        /// </summary>
        public static string MSG_SPHERE_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_SPHERE_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sphere position top wrist find center.
        /// </summary>
        public static string MSG_SPHERE_POSITION_TOP_WRIST_FIND_CENTER {
            get {
                return ResourceManager.GetString("MSG_SPHERE_POSITION_TOP_WRIST_FIND_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sphere upper angle not 90degree.
        /// </summary>
        public static string MSG_SPHERE_UPPER_ANGLE_NOT_90DEGREE {
            get {
                return ResourceManager.GetString("MSG_SPHERE_UPPER_ANGLE_NOT_90DEGREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sph tool read stem dir.
        /// </summary>
        public static string MSG_SPH_TOOL_READ_STEM_DIR {
            get {
                return ResourceManager.GetString("MSG_SPH_TOOL_READ_STEM_DIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop check restart {0}.
        /// </summary>
        public static string MSG_STOP_CHECK_RESTART {
            get {
                return ResourceManager.GetString("MSG_STOP_CHECK_RESTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sys file changed.
        /// </summary>
        public static string MSG_SYS_FILE_CHANGED {
            get {
                return ResourceManager.GetString("MSG_SYS_FILE_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sys file missing.
        /// </summary>
        public static string MSG_SYS_FILE_MISSING {
            get {
                return ResourceManager.GetString("MSG_SYS_FILE_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sys time need change {0}.
        /// </summary>
        public static string MSG_SYS_TIME_NEED_CHANGE {
            get {
                return ResourceManager.GetString("MSG_SYS_TIME_NEED_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table wrong pos under ffm.
        /// </summary>
        public static string MSG_TABLE_WRONG_POS_UNDER_FFM {
            get {
                return ResourceManager.GetString("MSG_TABLE_WRONG_POS_UNDER_FFM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trial expired drop basic.
        /// </summary>
        public static string MSG_TRIAL_EXPIRED_DROP_BASIC {
            get {
                return ResourceManager.GetString("MSG_TRIAL_EXPIRED_DROP_BASIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trial expired drop to basic.
        /// </summary>
        public static string MSG_TRIAL_EXPIRED_DROP_TO_BASIC {
            get {
                return ResourceManager.GetString("MSG_TRIAL_EXPIRED_DROP_TO_BASIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string MSG_UNKNOWN {
            get {
                return ResourceManager.GetString("MSG_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use trial version report.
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
        ///   Looks up a localized string similar to Web position first side second point.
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
        ///   Looks up a localized string similar to Wrist find center position top.
        /// </summary>
        public static string MSG_WRIST_FIND_CENTER_POSITION_TOP {
            get {
                return ResourceManager.GetString("MSG_WRIST_FIND_CENTER_POSITION_TOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrist find center wrist to angle.
        /// </summary>
        public static string MSG_WRIST_FIND_CENTER_WRIST_TO_ANGLE {
            get {
                return ResourceManager.GetString("MSG_WRIST_FIND_CENTER_WRIST_TO_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W position wrong under move axes.
        /// </summary>
        public static string MSG_W_POSITION_WRONG_UNDER_MOVE_AXES {
            get {
                return ResourceManager.GetString("MSG_W_POSITION_WRONG_UNDER_MOVE_AXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category module.
        /// </summary>
        public static string OPT_LIC_CATEGORY_MODULE {
            get {
                return ResourceManager.GetString("OPT_LIC_CATEGORY_MODULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power advanced.
        /// </summary>
        public static string OPT_LIC_POWER_ADVANCED {
            get {
                return ResourceManager.GetString("OPT_LIC_POWER_ADVANCED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power basic.
        /// </summary>
        public static string OPT_LIC_POWER_BASIC {
            get {
                return ResourceManager.GetString("OPT_LIC_POWER_BASIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add command.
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
        ///   Looks up a localized string similar to Angle to x.
        /// </summary>
        public static string PCD_ANGLE_TO_X {
            get {
                return ResourceManager.GetString("PCD_ANGLE_TO_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle to y.
        /// </summary>
        public static string PCD_ANGLE_TO_Y {
            get {
                return ResourceManager.GetString("PCD_ANGLE_TO_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle to z.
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
        ///   Looks up a localized string similar to Axis type liner.
        /// </summary>
        public static string PCD_AXIS_TYPE_LINER {
            get {
                return ResourceManager.GetString("PCD_AXIS_TYPE_LINER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis type wrist.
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
        ///   Looks up a localized string similar to Circles with different angle.
        /// </summary>
        public static string PCD_CIRCLES_WITH_DIFFERENT_ANGLE {
            get {
                return ResourceManager.GetString("PCD_CIRCLES_WITH_DIFFERENT_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circles with different diameter.
        /// </summary>
        public static string PCD_CIRCLES_WITH_DIFFERENT_DIAMETER {
            get {
                return ResourceManager.GetString("PCD_CIRCLES_WITH_DIFFERENT_DIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clearance plane.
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
        ///   Looks up a localized string similar to Cone.
        /// </summary>
        public static string PCD_CONE {
            get {
                return ResourceManager.GetString("PCD_CONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner.
        /// </summary>
        public static string PCD_CORNER {
            get {
                return ResourceManager.GetString("PCD_CORNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curve.
        /// </summary>
        public static string PCD_CURVE {
            get {
                return ResourceManager.GetString("PCD_CURVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder.
        /// </summary>
        public static string PCD_CYLINDER {
            get {
                return ResourceManager.GetString("PCD_CYLINDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cylinder clearance plane.
        /// </summary>
        public static string PCD_CYLINDER_CLEARANCE_PLANE {
            get {
                return ResourceManager.GetString("PCD_CYLINDER_CLEARANCE_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual table.
        /// </summary>
        public static string PCD_DUAL_TABLE {
            get {
                return ResourceManager.GetString("PCD_DUAL_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eiatool offset.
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
        ///   Looks up a localized string similar to Flat.
        /// </summary>
        public static string PCD_FLAT {
            get {
                return ResourceManager.GetString("PCD_FLAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo length.
        /// </summary>
        public static string PCD_GeoLength {
            get {
                return ResourceManager.GetString("PCD_GeoLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo r.
        /// </summary>
        public static string PCD_GeoR {
            get {
                return ResourceManager.GetString("PCD_GeoR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo radius.
        /// </summary>
        public static string PCD_GeoRadius {
            get {
                return ResourceManager.GetString("PCD_GeoRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo x.
        /// </summary>
        public static string PCD_GeoX {
            get {
                return ResourceManager.GetString("PCD_GeoX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo y.
        /// </summary>
        public static string PCD_GeoY {
            get {
                return ResourceManager.GetString("PCD_GeoY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo z.
        /// </summary>
        public static string PCD_GeoZ {
            get {
                return ResourceManager.GetString("PCD_GeoZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inter changeable head.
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
        ///   Looks up a localized string similar to Keyway.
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
        ///   Looks up a localized string similar to Lower turret.
        /// </summary>
        public static string PCD_LOWER_TURRET {
            get {
                return ResourceManager.GetString("PCD_LOWER_TURRET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length b.
        /// </summary>
        public static string PCD_LengthB {
            get {
                return ResourceManager.GetString("PCD_LengthB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine coords.
        /// </summary>
        public static string PCD_MACHINE_COORDS {
            get {
                return ResourceManager.GetString("PCD_MACHINE_COORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine state alarm.
        /// </summary>
        public static string PCD_MACHINE_STATE_ALARM {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_ALARM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine state idle.
        /// </summary>
        public static string PCD_MACHINE_STATE_IDLE {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_IDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine state offline.
        /// </summary>
        public static string PCD_MACHINE_STATE_OFFLINE {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_OFFLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine state running.
        /// </summary>
        public static string PCD_MACHINE_STATE_RUNNING {
            get {
                return ResourceManager.GetString("PCD_MACHINE_STATE_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main spindle.
        /// </summary>
        public static string PCD_MAIN_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_MAIN_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        public static string PCD_MOVE {
            get {
                return ResourceManager.GetString("PCD_MOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move rotary axes.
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
        ///   Looks up a localized string similar to Learning.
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
        ///   Looks up a localized string similar to Rotate probe along machine axis.
        /// </summary>
        public static string PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS {
            get {
                return ResourceManager.GetString("PCD_MSG_ROTATE_PROBE_ALONG_MACHINE_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runoutcenterline.
        /// </summary>
        public static string PCD_MSG_RUNOUTCENTERLINE {
            get {
                return ResourceManager.GetString("PCD_MSG_RUNOUTCENTERLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mazatrol tool data.
        /// </summary>
        public static string PCD_MazatrolToolData {
            get {
                return ResourceManager.GetString("PCD_MazatrolToolData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name bore.
        /// </summary>
        public static string PCD_NAME_BORE {
            get {
                return ResourceManager.GetString("PCD_NAME_BORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name boss.
        /// </summary>
        public static string PCD_NAME_BOSS {
            get {
                return ResourceManager.GetString("PCD_NAME_BOSS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name circle.
        /// </summary>
        public static string PCD_NAME_CIRCLE {
            get {
                return ResourceManager.GetString("PCD_NAME_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name circle constructed.
        /// </summary>
        public static string PCD_NAME_CIRCLE_CONSTRUCTED {
            get {
                return ResourceManager.GetString("PCD_NAME_CIRCLE_CONSTRUCTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name distance.
        /// </summary>
        public static string PCD_NAME_DISTANCE {
            get {
                return ResourceManager.GetString("PCD_NAME_DISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name g68.
        /// </summary>
        public static string PCD_NAME_G68 {
            get {
                return ResourceManager.GetString("PCD_NAME_G68", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name inside.
        /// </summary>
        public static string PCD_NAME_INSIDE {
            get {
                return ResourceManager.GetString("PCD_NAME_INSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name not available.
        /// </summary>
        public static string PCD_NAME_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("PCD_NAME_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name outside.
        /// </summary>
        public static string PCD_NAME_OUTSIDE {
            get {
                return ResourceManager.GetString("PCD_NAME_OUTSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name shaft.
        /// </summary>
        public static string PCD_NAME_SHAFT {
            get {
                return ResourceManager.GetString("PCD_NAME_SHAFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name update work offset.
        /// </summary>
        public static string PCD_NAME_UPDATE_WORK_OFFSET {
            get {
                return ResourceManager.GetString("PCD_NAME_UPDATE_WORK_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name write var.
        /// </summary>
        public static string PCD_NAME_WRITE_VAR {
            get {
                return ResourceManager.GetString("PCD_NAME_WRITE_VAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nc gage license manager.
        /// </summary>
        public static string PCD_NC_GAGE_LICENSE_MANAGER {
            get {
                return ResourceManager.GetString("PCD_NC_GAGE_LICENSE_MANAGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nc gage license request.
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
        ///   Looks up a localized string similar to None value.
        /// </summary>
        public static string PCD_NONE_VALUE {
            get {
                return ResourceManager.GetString("PCD_NONE_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notool.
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
        ///   Looks up a localized string similar to Pivot wrist center.
        /// </summary>
        public static string PCD_PIVOT_WRIST_CENTER {
            get {
                return ResourceManager.GetString("PCD_PIVOT_WRIST_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pivot wrist zero.
        /// </summary>
        public static string PCD_PIVOT_WRIST_ZERO {
            get {
                return ResourceManager.GetString("PCD_PIVOT_WRIST_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plane.
        /// </summary>
        public static string PCD_PLANE {
            get {
                return ResourceManager.GetString("PCD_PLANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point number.
        /// </summary>
        public static string PCD_POINT_NUMBER {
            get {
                return ResourceManager.GetString("PCD_POINT_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positional tolerance.
        /// </summary>
        public static string PCD_POSITIONAL_TOLERANCE {
            get {
                return ResourceManager.GetString("PCD_POSITIONAL_TOLERANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary axis.
        /// </summary>
        public static string PCD_PRIMARY_AXIS {
            get {
                return ResourceManager.GetString("PCD_PRIMARY_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probe.
        /// </summary>
        public static string PCD_PROBE {
            get {
                return ResourceManager.GetString("PCD_PROBE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report align.
        /// </summary>
        public static string PCD_REPORT_ALIGN {
            get {
                return ResourceManager.GetString("PCD_REPORT_ALIGN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report comment info {0}.
        /// </summary>
        public static string PCD_REPORT_COMMENT_INFO {
            get {
                return ResourceManager.GetString("PCD_REPORT_COMMENT_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report d.
        /// </summary>
        public static string PCD_REPORT_D {
            get {
                return ResourceManager.GetString("PCD_REPORT_D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report i.
        /// </summary>
        public static string PCD_REPORT_I {
            get {
                return ResourceManager.GetString("PCD_REPORT_I", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report j.
        /// </summary>
        public static string PCD_REPORT_J {
            get {
                return ResourceManager.GetString("PCD_REPORT_J", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report k.
        /// </summary>
        public static string PCD_REPORT_K {
            get {
                return ResourceManager.GetString("PCD_REPORT_K", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report name format {0} {1} {2}.
        /// </summary>
        public static string PCD_REPORT_NAME_FORMAT {
            get {
                return ResourceManager.GetString("PCD_REPORT_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report prg name {0}.
        /// </summary>
        public static string PCD_REPORT_PRG_NAME {
            get {
                return ResourceManager.GetString("PCD_REPORT_PRG_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report unit info {0}.
        /// </summary>
        public static string PCD_REPORT_UNIT_INFO {
            get {
                return ResourceManager.GetString("PCD_REPORT_UNIT_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotary table.
        /// </summary>
        public static string PCD_ROTARY_TABLE {
            get {
                return ResourceManager.GetString("PCD_ROTARY_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate head.
        /// </summary>
        public static string PCD_ROTATE_HEAD {
            get {
                return ResourceManager.GetString("PCD_ROTATE_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate table.
        /// </summary>
        public static string PCD_ROTATE_TABLE {
            get {
                return ResourceManager.GetString("PCD_ROTATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rottable calibration.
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
        ///   Looks up a localized string similar to Select features to construct.
        /// </summary>
        public static string PCD_SELECT_FEATURES_TO_CONSTRUCT {
            get {
                return ResourceManager.GetString("PCD_SELECT_FEATURES_TO_CONSTRUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sel features define g68.
        /// </summary>
        public static string PCD_SEL_FEATURES_DEFINE_G68 {
            get {
                return ResourceManager.GetString("PCD_SEL_FEATURES_DEFINE_G68", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single table.
        /// </summary>
        public static string PCD_SINGLE_TABLE {
            get {
                return ResourceManager.GetString("PCD_SINGLE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stacked table.
        /// </summary>
        public static string PCD_STACKED_TABLE {
            get {
                return ResourceManager.GetString("PCD_STACKED_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start angle.
        /// </summary>
        public static string PCD_START_ANGLE {
            get {
                return ResourceManager.GetString("PCD_START_ANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String active spindle.
        /// </summary>
        public static string PCD_STRING_ACTIVE_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_STRING_ACTIVE_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String measurement time.
        /// </summary>
        public static string PCD_STRING_MEASUREMENT_TIME {
            get {
                return ResourceManager.GetString("PCD_STRING_MEASUREMENT_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String program name.
        /// </summary>
        public static string PCD_STRING_PROGRAM_NAME {
            get {
                return ResourceManager.GetString("PCD_STRING_PROGRAM_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String spindle type.
        /// </summary>
        public static string PCD_STRING_SPINDLE_TYPE {
            get {
                return ResourceManager.GetString("PCD_STRING_SPINDLE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sub spindle.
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
        ///   Looks up a localized string similar to Tipcenter.
        /// </summary>
        public static string PCD_TIPCENTER {
            get {
                return ResourceManager.GetString("PCD_TIPCENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip continue.
        /// </summary>
        public static string PCD_TIP_CONTINUE {
            get {
                return ResourceManager.GetString("PCD_TIP_CONTINUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title mill turn prb cal.
        /// </summary>
        public static string PCD_TITLE_MILL_TURN_PRB_CAL {
            get {
                return ResourceManager.GetString("PCD_TITLE_MILL_TURN_PRB_CAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title ring calibration.
        /// </summary>
        public static string PCD_TITLE_RING_CALIBRATION {
            get {
                return ResourceManager.GetString("PCD_TITLE_RING_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title sphere calibration.
        /// </summary>
        public static string PCD_TITLE_SPHERE_CALIBRATION {
            get {
                return ResourceManager.GetString("PCD_TITLE_SPHERE_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title update tool offset.
        /// </summary>
        public static string PCD_TITLE_UPDATE_TOOL_OFFSET {
            get {
                return ResourceManager.GetString("PCD_TITLE_UPDATE_TOOL_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toolend.
        /// </summary>
        public static string PCD_TOOLEND {
            get {
                return ResourceManager.GetString("PCD_TOOLEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool diameter.
        /// </summary>
        public static string PCD_TOOL_DIAMETER {
            get {
                return ResourceManager.GetString("PCD_TOOL_DIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool length.
        /// </summary>
        public static string PCD_TOOL_LENGTH {
            get {
                return ResourceManager.GetString("PCD_TOOL_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool lengtha.
        /// </summary>
        public static string PCD_TOOL_LENGTHA {
            get {
                return ResourceManager.GetString("PCD_TOOL_LENGTHA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool set x.
        /// </summary>
        public static string PCD_TOOL_SET_X {
            get {
                return ResourceManager.GetString("PCD_TOOL_SET_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool set z.
        /// </summary>
        public static string PCD_TOOL_SET_Z {
            get {
                return ResourceManager.GetString("PCD_TOOL_SET_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type main spindle.
        /// </summary>
        public static string PCD_TYPE_MAIN_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_TYPE_MAIN_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of distance 3d.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_3D {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of distance xy.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_XY {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_XY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of distance xz.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_XZ {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_XZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of distance yz.
        /// </summary>
        public static string PCD_TYPE_OF_DISTANCE_YZ {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_DISTANCE_YZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of point intersection.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_INTERSECTION {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_INTERSECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of point midpoint.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_MIDPOINT {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_MIDPOINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of point offsetpoint.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_OFFSETPOINT {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_OFFSETPOINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of point projection.
        /// </summary>
        public static string PCD_TYPE_OF_POINT_PROJECTION {
            get {
                return ResourceManager.GetString("PCD_TYPE_OF_POINT_PROJECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type sub spindle.
        /// </summary>
        public static string PCD_TYPE_SUB_SPINDLE {
            get {
                return ResourceManager.GetString("PCD_TYPE_SUB_SPINDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type unknown.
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
        ///   Looks up a localized string similar to Upper turret.
        /// </summary>
        public static string PCD_UPPER_TURRET {
            get {
                return ResourceManager.GetString("PCD_UPPER_TURRET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web.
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
        ///   Looks up a localized string similar to Work offset.
        /// </summary>
        public static string PCD_WORK_OFFSET {
            get {
                return ResourceManager.GetString("PCD_WORK_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrist head.
        /// </summary>
        public static string PCD_WRIST_HEAD {
            get {
                return ResourceManager.GetString("PCD_WRIST_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wv item number checked.
        /// </summary>
        public static string PCD_WV_ITEM_NUMBER_CHECKED {
            get {
                return ResourceManager.GetString("PCD_WV_ITEM_NUMBER_CHECKED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wv item number outofspec.
        /// </summary>
        public static string PCD_WV_ITEM_NUMBER_OUTOFSPEC {
            get {
                return ResourceManager.GetString("PCD_WV_ITEM_NUMBER_OUTOFSPEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear length.
        /// </summary>
        public static string PCD_WearLength {
            get {
                return ResourceManager.GetString("PCD_WearLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear r.
        /// </summary>
        public static string PCD_WearR {
            get {
                return ResourceManager.GetString("PCD_WearR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear radius.
        /// </summary>
        public static string PCD_WearRadius {
            get {
                return ResourceManager.GetString("PCD_WearRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear x.
        /// </summary>
        public static string PCD_WearX {
            get {
                return ResourceManager.GetString("PCD_WearX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear y.
        /// </summary>
        public static string PCD_WearY {
            get {
                return ResourceManager.GetString("PCD_WearY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wear z.
        /// </summary>
        public static string PCD_WearZ {
            get {
                return ResourceManager.GetString("PCD_WearZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X minus.
        /// </summary>
        public static string PCD_X_MINUS {
            get {
                return ResourceManager.GetString("PCD_X_MINUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X plus.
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
        ///   Looks up a localized string similar to Y minus.
        /// </summary>
        public static string PCD_Y_MINUS {
            get {
                return ResourceManager.GetString("PCD_Y_MINUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y plus.
        /// </summary>
        public static string PCD_Y_PLUS {
            get {
                return ResourceManager.GetString("PCD_Y_PLUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z minus.
        /// </summary>
        public static string PCD_Z_MINUS {
            get {
                return ResourceManager.GetString("PCD_Z_MINUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z plus.
        /// </summary>
        public static string PCD_Z_PLUS {
            get {
                return ResourceManager.GetString("PCD_Z_PLUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deviation.
        /// </summary>
        public static string TOL_DEVIATION {
            get {
                return ResourceManager.GetString("TOL_DEVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measured.
        /// </summary>
        public static string TOL_MEASURED {
            get {
                return ResourceManager.GetString("TOL_MEASURED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minustol.
        /// </summary>
        public static string TOL_MINUSTOL {
            get {
                return ResourceManager.GetString("TOL_MINUSTOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nominal.
        /// </summary>
        public static string TOL_NOMINAL {
            get {
                return ResourceManager.GetString("TOL_NOMINAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outoftol.
        /// </summary>
        public static string TOL_OUTOFTOL {
            get {
                return ResourceManager.GetString("TOL_OUTOFTOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plustol.
        /// </summary>
        public static string TOL_PLUSTOL {
            get {
                return ResourceManager.GetString("TOL_PLUSTOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active spindle not match machine {0}.
        /// </summary>
        public static string WARN_ACTIVE_SPINDLE_NOT_MATCH_MACHINE {
            get {
                return ResourceManager.GetString("WARN_ACTIVE_SPINDLE_NOT_MATCH_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad wrist angle calibration.
        /// </summary>
        public static string WARN_BAD_WRIST_ANGLE_CALIBRATION {
            get {
                return ResourceManager.GetString("WARN_BAD_WRIST_ANGLE_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last later than system.
        /// </summary>
        public static string WARN_LAST_LATER_THAN_SYSTEM {
            get {
                return ResourceManager.GetString("WARN_LAST_LATER_THAN_SYSTEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missed install info.
        /// </summary>
        public static string WARN_MISSED_INSTALL_INFO {
            get {
                return ResourceManager.GetString("WARN_MISSED_INSTALL_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Msg probe at centerline.
        /// </summary>
        public static string WARN_MSG_PROBE_AT_CENTERLINE {
            get {
                return ResourceManager.GetString("WARN_MSG_PROBE_AT_CENTERLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not support probe direction in set work offset.
        /// </summary>
        public static string WARN_NOT_SUPPORT_PROBE_DIRECTION_IN_SET_WORK_OFFSET {
            get {
                return ResourceManager.GetString("WARN_NOT_SUPPORT_PROBE_DIRECTION_IN_SET_WORK_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reinstall ncg.
        /// </summary>
        public static string WARN_REINSTALL_NCG {
            get {
                return ResourceManager.GetString("WARN_REINSTALL_NCG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rough align not close 2target.
        /// </summary>
        public static string WARN_ROUGH_ALIGN_NOT_CLOSE_2TARGET {
            get {
                return ResourceManager.GetString("WARN_ROUGH_ALIGN_NOT_CLOSE_2TARGET", resourceCulture);
            }
        }
    }
}
