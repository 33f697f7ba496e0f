namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Dense indices 0 to 5, usable as array indices.
    /// </summary>
    public enum MachineCenter_AxisIndex : int	// MachineCenter axis constants
    {
        X_Axis = 0,         // X axis
        Y_Axis = 1,         // Y axis
        Z_Axis = 2,         // Z axis
        Fourth_Axis = 3,    // W axis
        Fifth_Axis = 4,     // W2 axis
        Sixth_Axis = 5      // W3 axis
    }
}
