/*
 * Checks from a probe bit string whether the probe is seated, reporting through the ref flag, and
 * resets manual point status.
 */
namespace CtrlrInterface.Interfaces
{
    using Utilities.LogFileOutput;
    using Utilities;
    using Utilities.Kinematics;
    using Utilities.SupportInterface;

    internal interface ManualPointProbingMode
    {
        bool CheckProbeSeated(string ProbeBitString,ref bool seated);
        bool ResetManualPointStatus();
    }
}
