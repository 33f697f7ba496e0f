namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// Error state of the simulated machine as the client keeps it.
    /// </summary>
    public enum MachineErrors
    {
        none = 0,
        alarm,
        emergencyStop,
        overTravel,
        probeError,
    }
}
