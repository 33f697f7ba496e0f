/*
 * Sends a probe rotation by the given angle to the controller. Unlike the linear targets, the
 * angle is passed as given, with no work offset or transform applied.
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
  /// Child class of InterfaceObject for handling probe rotation command.
  /// </summary>
  public class ProbeRotationInterfaceObject : InterfaceObjectClass
  {
    private double m_angle;
    private Utilities.Kinematics.MachineAxes axes = new Utilities.Kinematics.MachineAxes();

    /// <summary>
    /// Initializes a new instance of the ProbeRotationInterfaceObject class
    /// </summary>
    public ProbeRotationInterfaceObject(int tagNum, double angle, TipObject tip, WorkOffsets workoffset, Transform xform)
        : base(tagNum, ObjectType.ProbeRotation, tip, workoffset, xform)
    {
      // Stored as given; AdjustTargetRotAngle is not applied to this angle.
      m_angle = angle;
    }

    public override ErrorCode Execute()
    {
      Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Execute Probe Rotation Object " + m_angle.ToString() + " / " + m_tagNumber.ToString());
      // No command ids are passed with this call.
      m_Ecd = m_machineapi.ProbeRotation(m_tagNumber, m_angle);

      if (m_Ecd == ErrorCode.adding_to_queue)
        m_objectStatus = InterfaceObjectStatus.Pending;
      else
        m_objectStatus = InterfaceObjectStatus.Error;

      return m_Ecd;
    }
  }
}
