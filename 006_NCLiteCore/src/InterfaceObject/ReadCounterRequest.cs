/*
 * Lists the states of an interface request and the kinds of request: counter reads, moves,
 * measurements, offset reads and updates, and suspend.
 */
using GlobalResource;

namespace NCLiteCore.InterfaceObject
{
    public enum InterfaceObjectStatus
    {
        Pending,
        Complete,
        Error
    }
    /// <summary>
    /// Unknown has value 0, so it is the default of an unset ObjectType.
    /// </summary>
    public enum ObjectType
    {
        Unknown,
        ReadCounters,
        LoadProbe,
        ProbeRotation,
        MoveRotaryTable,
        MoveWrist,
        Move,
        Measure,
        MeasureRotary,
        SearchMeasure,
        FindPoint,
        ActiveWorkOffset,
        UpdateToolOffset,
        UpdateWorkOffset,
        GetWorkOffset,
        GetToolOffset,
        ManualMeasure,
        SetG68,
        Suspend,
        SearchMoveRotaryTable
    }
}
