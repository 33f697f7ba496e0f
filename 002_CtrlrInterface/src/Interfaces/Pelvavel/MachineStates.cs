namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// Requests written to the monitor's op-code variable (interactive base + 7) of a Pelvavel
    /// control; the numbers are the monitor macro's operation numbers (GlobalParameters MACRO*).
    /// </summary>
    public enum MachineStates : int
    {
        MoveXYZ = GlobalParameters.MACROMOVE,
        MeasureX = GlobalParameters.MACROPROBE,
        PreMeasurePart = GlobalParameters.MACROPREHITPROBE,
        RotatePart = GlobalParameters.MACROROTPROBE,
        AxisXYZ = GlobalParameters.MACROMOVEONEAXIS,
        SetWorkOffset = GlobalParameters.MACROACTIVEWORKOFFSET,
        LaserSearch = GlobalParameters.MACROSEARCHMEASURE,
    }
}
