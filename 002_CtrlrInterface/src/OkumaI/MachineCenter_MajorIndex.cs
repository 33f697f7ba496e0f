namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Addresses used by Okuma machining center reads; they are not the same as the lathe addresses
    /// for the same data.
    /// </summary>
    public enum MachineCenter_MajorIndex : int	// MachineCenter Major Index Address
    {
        SpecificationCode = 2,									// Specification code
        GetUnit = 3,        									// Get current machine unit system
        ExtendedSpecificationCode = 901,
        ProgrammedOperationStatus = 1004,   					// Programmed operation status
        ActiveToolNumber = 2034,    							// Active tool number
        SelectedWorkOffset = 2061,  							// Selected work offset(G54, G55, ... G59)
        NumberOfToolItems = 2268,   							// The number of tool items registered
        MachineCoordinateActualPosition = 3005,					// Sets/Reads the actual position of axis on the machine coordinate system
        WorkOffsetCoordinate = 3027,								// Work offset coordinate
        ReferenceZeorOffset = 3043, 							// Reference zero offset
        RotaryPivotPositionH = 3050,							// Rotary Pivot Position (Head)
        RotaryPivotPosition = 3477, 							// Rotary Pivot Position
        CommonVariable = 4001,      							// Common variable
        NCProgramName = 5010,										// Program name
        Tool_ID = 5072,     									// Tool ID
        MachineID = 5916     									// Machine ID(Machine name) 
    }
}
