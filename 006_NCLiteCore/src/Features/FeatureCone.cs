/*
 * Cone feature: a position and normal from the base class plus an angle that is stored as given.
 * It reports itself as kCone.
 */
namespace NCLiteCore.Features
{
  using Utilities;
  using NCLiteCore.MathRoutines;

  /// <summary>
  /// Child class of GeometricFeature. Represents a 3d point object 
  /// with defined additional property Angle. Positions and Normals are XYZ bound arrays whose passed value range is defined in the 
  /// constructor, but strictly in Workpiece coordibates, as feature is not aware of local coordinate system.<br>
  /// <b>Coordinates</b>... mm<br>
  /// <b>Angle</b>... Radians<br>
  /// </summary>
  public class FeatureCone : FeatureBase
  {
    /// <summary>
    /// The normal is normalized by the base class; the angle is not converted or checked.
    /// </summary>
    public FeatureCone(double[] pos, double[] vec, double angle)
      : base(pos, vec)
    {
      m_angle = angle;
    }

    /// <summary>
    /// Defaults to the origin, a +Z normal and a zero angle.
    /// </summary>
    public FeatureCone()
    {
      m_angle = 0;
    }

    private double m_angle;

    /// <summary>
    /// Gets or sets the angle.
    /// </summary>
    /// <value>The angle.</value>
    public override double Angle
    {
      get
      {
        return m_angle;
      }
      set
      {
        m_angle = value;
      }
    }
    /// <summary>
    /// Lets callers holding a FeatureBase tell that this feature is a cone.
    /// </summary>
    public override GeometricFeatureType GeomType
    {
      get
      {
        return GeometricFeatureType.F_CONE;
      }
    }
  }
}
