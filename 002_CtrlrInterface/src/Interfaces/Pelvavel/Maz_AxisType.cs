namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// The integer values are passed to the Pelvavel library, so the numbers must not change.
    /// </summary>
    public enum Maz_AxisType : int
    {
        Linear = 0,
        Rotary = 1,
        Wrist = 2
    };
}
