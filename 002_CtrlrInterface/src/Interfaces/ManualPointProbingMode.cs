namespace CtrlrInterface.Interfaces
{
    using Hexagon.Software.NCGage.HelperLib;
    using Utilities;
    using Kinematics;
    using Utilities.SupportInterface;

    /// <summary>
    /// Manual point probing: probe seating is read from a bit string, and the status is cleared
    /// between points.
    /// </summary>
    internal interface ManualPointProbingMode
    {
        bool CheckProbeSeated(string ProbeBitString,ref bool seated);
        bool ResetManualPointStatus();
    }
}
