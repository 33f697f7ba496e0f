namespace CtrlrInterface.CommMechanism
{
    /// <summary>
    /// Negative command-status codes the monitor reports when a probing move fails.
    /// </summary>
    public enum eManualProbingError : long
    {
        PointNotFound = -1,
        Pathobstruction = -2,
        DeviationRangeProbingError = -3,
    }
}
