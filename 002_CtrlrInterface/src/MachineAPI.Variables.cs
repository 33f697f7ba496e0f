namespace CtrlrInterface
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The macro-variable blocks the monitor program uses, for checking that a user's variable
    /// numbers stay clear of them (CheckVariableRanges, VariablesLength, SettingsLength).
    /// </summary>
    public partial class MachineAPI
    {
        /// <summary>
        /// Offsets of the monitor's interactive (environment) variables from the macro base
        /// (GlobalParameters MV_SYNCH to MV_MAXNUMBER).
        /// </summary>
        internal static readonly List<int> NumListEnvVariable =
            Enumerable.Range(GlobalParameters.MV_SYNCH, GlobalParameters.MV_MAXNUMBER - GlobalParameters.MV_SYNCH + 1).ToList();

        /// <summary>
        /// Offsets of the monitor's persisted engineering settings from the settings base
        /// (GlobalParameters SV_SMALLDIST to SV_PCD_COLLECT_STATUS, and the pocket number after them).
        /// </summary>
        internal static readonly List<int> NumListEngSetting =
            Enumerable.Range(GlobalParameters.SV_SMALLDIST, GlobalParameters.SV_PCD_COLLECT_STATUS - GlobalParameters.SV_SMALLDIST + 2).ToList();

        /// <summary>
        /// One list for OEMs that keep environment variables and engineering settings in a single
        /// block: every offset either of the two lists uses.
        /// </summary>
        internal static readonly List<int> NumListEngRelatedVariableAndMaybeUsed =
            NumListEnvVariable.Union(NumListEngSetting).ToList();
    }
}
