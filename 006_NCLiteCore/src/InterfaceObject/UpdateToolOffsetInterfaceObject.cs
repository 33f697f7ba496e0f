/*
 * Holds a tool number with its length wear and diameter wear values for an update tool offset
 * request. The values are kept as given and get none of the coordinate conversions used for points
 * and angles.
 */
namespace NCLiteCore.InterfaceObject
{
  using Utilities;
  using Utilities.CommandDef;
  using Utilities.LogFileOutput;
  using Utilities.Kinematics;
  using NCLiteCore.MathRoutines;

  /// <summary>
  /// Child class of InterfaceObject for handling update tool offset command.
  /// </summary>
  public class UpdateToolOffsetInterfaceObject : InterfaceObjectClass
  {
    string m_toolNumber;
    double m_lengthWear;
    double m_diameterWear;

    /// <summary>
    /// Initializes a new instance of the UpdateToolOffsetInterfaceObject class
    /// </summary>
    public UpdateToolOffsetInterfaceObject(int tagNum, string toolNumber, double lengthWear, double diameterWear, TipObject tip, WorkOffsets workoffset, Transform xform)
        : base(tagNum, ObjectType.UpdateToolOffset, tip, workoffset, xform)
    {
      // Stored exactly as passed; no range check is made on the wear values.
      m_toolNumber = toolNumber;
      m_lengthWear = lengthWear;
      m_diameterWear = diameterWear;
    }

    public override ErrorCode Execute()
    {
      if (m_Ecd == ErrorCode.adding_to_queue)
        m_objectStatus = InterfaceObjectStatus.Pending;
      else
        m_objectStatus = InterfaceObjectStatus.Error;

      return m_Ecd;
    }
  }

}
