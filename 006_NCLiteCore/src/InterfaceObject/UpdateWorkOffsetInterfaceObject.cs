/*
 * Sends a named work offset with its axis values to the controller. The constructor copies the
 * offset axes and stores the given G-code name, and Execute marks the object Complete at once on
 * kOk. Any later reply is handled as in the base class.
 */
namespace NCLiteCore.InterfaceObject
{
  using System;
  using Utilities;
  using Utilities.CommandDef;
  using Utilities.LogFileOutput;
  using Utilities.Kinematics;
  using NCLiteCore.MathRoutines;

  /// <summary>
  /// Child class of InterfaceObject for handling update work offset command.
  /// </summary>
  public class UpdateWorkOffsetInterfaceObject : InterfaceObjectClass
  {
    /// <summary>
    /// Initializes a new instance of the UpdateWorkOffsetInterfaceObject class
    /// </summary>
    public UpdateWorkOffsetInterfaceObject(int tagNum, string gcode, TipObject tip, WorkOffsets workoffset, Transform xform)
        : base(tagNum, ObjectType.UpdateWorkOffset, tip, workoffset, xform)
    {
      // additional setup
      workoffset.gAxes.CopyTo(ref m_workOffsetAxes);
      // This name, not the work offset's own gName, is what Execute sends.
      m_gName = gcode;
    }

    public override ErrorCode Execute()
    {
      // The axes sent are the raw work offset values copied in the constructor.
      m_Ecd = m_machineapi.UpdateWorkOffset(m_tagNumber, m_gName, m_workOffsetAxes);

      if (m_Ecd == ErrorCode.adding_to_queue)
        m_objectStatus = InterfaceObjectStatus.Pending;
      else if (m_Ecd == ErrorCode.ok)
        m_objectStatus = InterfaceObjectStatus.Complete;
      else
      {
        m_objectStatus = InterfaceObjectStatus.Error;
      }

      return m_Ecd;
    }

    public override ErrorCode ProcessResponse(CmdMsg msg)
    {
      // On success only the status changes; on failure the code is kept in m_Ecd.
      ErrorCode ecode = msg.Result;
      if (ecode != ErrorCode.ok)
      {
        m_objectStatus = InterfaceObjectStatus.Error;
        m_Ecd = ecode;
      }
      else
      {
        m_objectStatus = InterfaceObjectStatus.Complete;
      }

      return ecode;
    }
  }
}
