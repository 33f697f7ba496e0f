/*
 * Flat feature: a base feature with a stored angle. It reports itself as kFlat.
 */
namespace NCLiteCore.Features
{
  using Utilities;
  using NCLiteCore.MathRoutines;


  /// <summary>
  /// Child class of GeometricFeature. Represents a plane object with additional property Angle. 
  /// Positions and Normals are XYZ bound arrays whose passed value range is defined in the 
  /// constructor, but strictly in Workpiece coordibates, as feature is not aware of local coordinate system.<br>
  /// <b>Coordinates</b>... mm<br>
  /// </summary>
  public class FeatureFlat : FeatureBase
  {
    private double m_Angle;
    /// <summary>
    /// Only the parameterless form exists, so position starts at the origin, normal and axis at +Z,
    /// and the angle at 0.
    /// </summary>
    public FeatureFlat() { }

    public override double Angle
    {
      get
      {
        return m_Angle;
      }
      set
      {
        m_Angle = value;
      }
    }

    /// <summary>
    /// Lets callers that hold a FeatureBase handle this feature as a flat.
    /// </summary>
    public override GeometricFeatureType GeomType
    {
      get
      {
        return GeometricFeatureType.kFlat;
      }
    }
  }
}
