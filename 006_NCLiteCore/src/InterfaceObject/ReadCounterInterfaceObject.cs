/*
 * Reads the machine axis counters and stores them as the result. On success it caches the raw ABC
 * angles in the global manager, so later AdjustTarget calls use them. It then converts X, Y and Z
 * to workpiece coordinates and marks the object Complete, all within Execute.
 */
namespace NCLiteCore.InterfaceObject
{
  using Utilities;
  using Utilities.CommandDef;
  using Utilities.LogFileOutput;
  using Utilities.Kinematics;
  using NCLiteCore.MathRoutines;

  /// <summary>
  /// Child class of InterfaceObject for handling reading counters command.
  /// </summary>
  public class ReadCounterInterfaceObject : InterfaceObjectClass
  {
    private MachineAxes axes = new MachineAxes();

    /// <summary>
    /// Initializes a new instance of the ReadCounterObject class
    /// </summary>
    public ReadCounterInterfaceObject(int tagNum, TipObject tip, WorkOffsets workoffset, Transform xform)
        : base(tagNum, ObjectType.ReadCounters, tip, workoffset, xform)
    {
    }

    public override ErrorCode Execute()
    {
      // The counters come back synchronously in the ref argument, so the result is handled here
      // and not in ProcessResponse.
      m_Ecd = m_machineapi.GetCounters(out axes);

      if (m_Ecd == ErrorCode.adding_to_queue)
        m_objectStatus = InterfaceObjectStatus.Pending;
          
      else if (m_Ecd == ErrorCode.ok)
      {
        m_returnPoint[0] = axes.X;
        m_returnPoint[1] = axes.Y;
        m_returnPoint[2] = axes.Z;
        m_returnABC[0] = axes.A;
        m_returnABC[1] = axes.B;
        m_returnABC[2] = axes.C;
             m_returnUVW[0] = axes.U;
        m_returnUVW[1] = axes.V;
        m_returnUVW[2] = axes.W;
        
                // Cached before AdjustReturnPoint subtracts the work offset, so the global manager
                // holds the raw machine angles.
                Core.GlobalManager.LastCommandedAngles = axes.ABC;

        // Converts the counter point in place; UVW stays raw.
        AdjustReturnPoint();

        m_objectStatus = InterfaceObjectStatus.Complete;
        
      }
      else
      {
        m_objectStatus = InterfaceObjectStatus.Error;
      }

      return m_Ecd;
    }
  }
}
