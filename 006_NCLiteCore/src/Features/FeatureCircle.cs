/*
 * Circle feature: a position and normal from the base class plus a radius, with the diameter
 * always derived from that radius. It reports itself as kCircle.
 */
namespace NCLiteCore.Features
{
  using Utilities;



  /// <summary>
  /// <para>
	/// Child class of GeometricFeature. Represents a 3d plane object with a defined
  /// additional property Radius. Positions and Normals are XYZ bound arrays whose passed value range is defined in the 
  /// constructor, but strictly in Workpiece coordibates, as <b>feature is not aware of local coordinate system</b>.<br>
  /// <b>Coordinates</b>... mm<br>
  /// </para>
  /// </summary>
  public class FeatureCircle : FeatureBase
  {
    private double m_Radius;
    /// <summary>
    /// The base constructor normalizes the normal; the radius is stored without any check.
    /// </summary>
    public FeatureCircle(double[] pos, double[] vec, double radius) : base(pos, vec)
    {
          m_Radius = radius;
    }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureCircle"/> class.
        /// </summary>
    public FeatureCircle() {
            // The implicit base constructor leaves the circle at the origin with a +Z normal.
            m_Radius = 0;
    }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>The radius.</value>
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
        /// Gets or sets the diameter.
        /// </summary>
        /// <value>The diameter.</value>
    public override double Diameter
    {
            get
            {
                // Derived from the radius rather than stored; for example, setting Diameter to 10
                // stores a radius of 5, and reading gives back 10.
                return m_Radius * 2;
            }
            set
            {
                m_Radius = value / 2;
      }
    }

    public override GeometricFeatureType GeomType
    {
      get
      {
        // Lets callers that hold a FeatureBase tell this feature is a circle.
        return GeometricFeatureType.F_CIRCLE;
      }
    }
  }
}
