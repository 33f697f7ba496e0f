/*
 * Rotates one rotary axis to a target angle given relative to the work offset. The constructor
 * adds the work offset angle for that axis. On a successful reply, ProcessResponse writes the sent
 * angle into the global manager's last commanded angles, which later AdjustTarget calls use for
 * the pivot conversion.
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
  /// Child class of InterfaceObject for handling rotary table move command.
  /// </summary>
  public class MoveRotaryTableInterfaceObject : InterfaceObjectClass
  {
    protected double m_targetAngle;
    protected MachineAxesEnum m_axis;
    protected double m_angularSpeed;

    public MoveRotaryTableInterfaceObject(int tagNum, double speed, MachineAxesEnum axis, double targetAngle, TipObject tip, WorkOffsets workoffset, Transform xform)
      : base(tagNum, ObjectType.MoveRotaryTable, tip, workoffset, xform)
    {
      m_axis = axis;
      m_targetAngle = targetAngle;
      m_angularSpeed = speed;
      // The stored angle is the machine angle, and it is also the value later cached on success.
      AdjustTargetRotAngle(axis, ref m_targetAngle);
    }

    public override ErrorCode Execute()
    {
      Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Execute Table Rotation Object " + m_axis.ToString() + " / " + m_targetAngle.ToString() + " / " + m_angularSpeed.ToString() + " / " + m_tagNumber.ToString());
      CommandInformation cmdInfo = new CommandInformation(BelongedCommandId, SubFeatureId, UnitId);
      m_Ecd = m_machineapi.MoveRotaryTable(m_tagNumber, m_axis, m_targetAngle, m_angularSpeed, cmdInfo);

      if (m_Ecd == ErrorCode.adding_to_queue)
        m_objectStatus = InterfaceObjectStatus.Pending;
      else
        m_objectStatus = InterfaceObjectStatus.Error;

      return m_Ecd;
    }

    public override ErrorCode ProcessResponse(CmdMsg msg)
    {
      // Status and error code are handled by the base class; only a kOk result goes on to update
      // the cache.
      ErrorCode ecode = base.ProcessResponse(msg);

      // check for positive result
      if (ecode == ErrorCode.ok)
      {
        // cache angles maintained in GlobalManager since this object sets an axis
        int x = m_axis - MachineAxesEnum.A;
        // The index is the axis's distance from kRotA; only indices 0 to 2 update the cache, and
        // other axes leave it unchanged.
        if (x >= 0 && x < 3)
        {
          double[] angles = new double[3];
          GlobalManager mgr = Core.GlobalManager;
          // The array is read, changed at one index and assigned back, so the other two cached
          // angles keep their values.
          angles = mgr.LastCommandedAngles;
          angles[x] = m_targetAngle;
          mgr.LastCommandedAngles = angles;
        }
      }

      return ecode;
    }
  }
}
