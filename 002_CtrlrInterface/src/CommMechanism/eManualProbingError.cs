namespace CtrlrInterface.CommMechanism
{
    /// <summary>
    /// Negative command-status codes the monitor reports when a probing move fails; they are the
    /// numbers of the matching Utilities.ErrorCode members.
    /// </summary>
    public enum eManualProbingError : long
    {
        PointNotFound = Utilities.ErrorCode.point_not_found,
        Pathobstruction = Utilities.ErrorCode.path_obstructed,
        DeviationRangeProbingError = Utilities.ErrorCode.out_multitouch_deviationRange,
    }
}
