namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Index values jump from 7 to 15, so the enum cannot be used as a dense array index.
    /// </summary>
    public enum Lathe_AxisIndexEnum : int // Lathe axis constants
    {
        X_Axis = 0,           // X axis
        Z_Axis = 1,           // Z axis
        C_Axis = 2,           // C axis
        W_Axis = 3,           // W axis
        XI_Axis = 4,          // XI axis
        YI_Axis = 5,          // YI axis
        ZI_Axis = 6,          // ZI axis
        YS_Axis = 7,          // YS axis
        XIR_Axis = 15,        // XIR axis
        YIR_Axis = 16,        // YIR axis
        ZIR_Axis = 17,        // ZIR axis
        BA_Axis = 18          // BA axis 
    };
}
