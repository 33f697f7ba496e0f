/*
 * Cylinder feature: a position and a normalized normal from the base class, plus a radius. The
 * diameter is derived from that radius in both directions. It reports itself as kCylinder.
 */
namespace NCLiteCore.Features
{
  using Utilities;
  using NCLiteCore.MathRoutines;


  /// <summary>
  /// Child class of GeometricFeature. Represents a cylindrical object 
  /// with defined additional property Radius. Positions and Normals are XYZ bound arrays whose passed value range is defined in the 
  /// constructor, but strictly in Workpiece coordibates, as feature is not aware of local coordinate system.<br>
  /// <b>Coordinates</b>... mm<br>
  /// <b>Radius/Width/Diameter</b>... mm<br>
  /// <b>Height/Array</b>... mm<br>
  /// 
  /// </summary>
  public class FeatureCylinder : FeatureBase
  {
    private double m_Radius;

    /// <summary>
    /// Constructor for the Cylinder feature, derived from Normal.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="vec"></param>
    /// <param name="radius"></param>
    public FeatureCylinder(double[] pos, double[] vec, double radius) : base(pos, vec)
    {
          // The vector is stored as the normal; m_Axis stays (0, 0, 0) in this form.
          m_Radius = radius;
    }

    /// <summary>
    /// Constructor for the Cylinder feature.
    /// </summary>
    public FeatureCylinder() {
        // Defaults to the origin, a +Z normal and axis, and a zero radius.
        m_Radius = 0;
    }

    /// <summary>
    /// Connection to the GeometricFeature Radius property.
    /// </summary>
    public override double Radius
    {
      get
      {
            return m_Radius;
      }
      set
      {
            m_Radius = value;
        }
    }

    /// <summary>
    /// Connection tot the GeometricFeature Diameter property.
    /// </summary>
    public override double Diameter
    {
        get
        {
            // Diameter is computed on each read; setting 25 stores a radius of 12.5.
            return m_Radius * 2;
        }
        set
        {
            m_Radius = value / 2;
        }
    }

    /// <summary>
    /// Connection to GeometricFeature GeomType property as a GeometricFeatureType.
    /// </summary>
    public override GeometricFeatureType GeomType
    {
      get
      {
        // Lets callers holding a FeatureBase tell that this feature is a cylinder.
        return GeometricFeatureType.F_CYLINDER;
      }
    }
  }
}
