namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Addresses used by Okuma lathe reads; the number selects the data item.
    /// </summary>
    public enum Lathe_MajorIndex : int	// Lathe Major Index Address
    {
        OptionalParameter = 1,
        SpecificationCode = 2,
        PLCVariableI = 901,
        PLCVariableO = 902,
        PLCVariableG = 903,
        PLCVairableU = 904,
        ActiveSpindle = 1207,            // Active spindle
        RunningStatus = 1901,
        ExtendedSpecificationCode = 1906,
        BAxisPositioningOffset = 2904,	  // Reference position in B axis
        CurrentToolNumber = 2095,        // Current tool number
        TotalToolNumber = 2253,          // The total number of tool items registered
        CurrentPosition = 3002,          // Current position
        MachineCoords = 3004,            // Machine coords
        MachineActualPosition = 3005,    // Machine coords at actual location
        BCoords = 3056,                  // B axis coords
        TurretCenterOffsetXZ = 3302,					   // Turret center offset XZ
        TurretCenterOffsetSecondSpindleXZ = 3303,		   // Turret center offset second spindle XZ
        ZeroOffset = 3468,               // Current spindle cordinate Z zero offset
        ToolOffsetZ = 3616,              // Tool offset Z data    
        ToolWearZ = 3803,                // Tool wear offset Z data
        /// <summary>
        /// BaseZeroOffset and StrokeEndWReferenceZero share the value 3636, so they cannot be told
        /// apart by value.
        /// </summary>
        BaseZeroOffset = 3636,               // Current tool table offset data
        CommonVar = 4001,                // Common Variable
        CurrentProgramNumber = 5001,     // Current program number
        CurrentProgramName = 5004,       // Current program name
        MachineID = 5916,                // Machine ID(Machine name)
        StrokeEndWReferenceZero = 3636,  // Stroke end position using reference zero(W axis)
        StrokeELBasePositionPlus = 3984, // X axis clamp EL Base position +(limit state)
        StrokeELBasePositionMinus = 3985,// X axis clamp EL Base position -(limit state)
        StrokeELVerticalPositionPlus = 3986, // X axis clamp EL VERTICAL position +(limit state)
        StrokeELVerticalPositionMinus = 3987 // X axis clamp EL VERTICAL position -(limit state)
    }
}
