/*
 * Sends a linear move to one target point at a given speed. The constructor converts the target
 * from workpiece to machine coordinates with AdjustTarget, and Execute passes the converted X, Y
 * and Z with the command ids to the controller.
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
  /// Child class of InterfaceObject for handling move command.
  /// </summary>
  public class MoveInterfaceObject : InterfaceObjectClass
  {
    /// <summary>
    /// Public, and already in machine coordinates once the constructor has run.
    /// </summary>
    public double[] m_target = new double[3];
    private MachineAxes axes = new MachineAxes();

    /// <summary>
    /// Initializes a new instance of the MoveObject class
    /// </summary>
    /// <param name="target">Target X Y Z erray.</param>
    /// <param name="speed">Move retrack speed.</param>
    public MoveInterfaceObject(int tagNum, double speed, double[] target, TipObject tip, WorkOffsets workoffset, Transform xform)
        : base(tagNum, ObjectType.Move, tip, workoffset, xform)
    {
      m_target[0] = target[0];
      m_target[1] = target[1];
      m_target[2] = target[2];
      // Uses the cached rotary angles and transform as they are at construction time.
      AdjustTarget(ref m_target);
      m_moveSpeed = speed;
    }

    public override ErrorCode Execute()
    {
      Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Execute Move Object " + m_target[0].ToString() + " " + m_target[1].ToString() + " " + m_target[2].ToString() + " / " + m_tagNumber.ToString());
      axes.X = m_target[0];
      axes.Y = m_target[1];
      axes.Z = m_target[2];

      // The command, sub-feature and unit ids go with the move to the controller.
      CommandInformation cmdInfo = new CommandInformation(BelongedCommandId, SubFeatureId, UnitId);
      m_Ecd = m_machineapi.Move(m_tagNumber, axes, m_moveSpeed, cmdInfo);

      if (m_Ecd == ErrorCode.adding_to_queue)
        m_objectStatus = InterfaceObjectStatus.Pending;
      else
        m_objectStatus = InterfaceObjectStatus.Error;

      return m_Ecd;
    }
  }
}
