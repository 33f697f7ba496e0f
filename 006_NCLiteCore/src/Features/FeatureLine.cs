/*
 * Line feature: a position and a direction, stored in the base normal and normalized there, plus
 * an angle. It reports itself as kLine. With the parameterless constructor, the line sits at the
 * origin along +Z.
 */
namespace NCLiteCore.Features
{
  using Utilities;
  using NCLiteCore.MathRoutines;

  /// <summary>
  /// Child class of GeometricFeature. <para>Represents a 3D Line object whose movement occurs along a vector multiplied by a magnitude.</para> 
  /// Positions and Normals are XYZ bound arrays whose passed value range is defined in the 
  /// constructor, but strictly in Workpiece coordibates, as feature is not aware of local coordinate system.<br>
  /// <b>Coordinates</b>... mm<br>
  /// </summary>
  public class FeatureLine : FeatureBase
  {
    /// <summary>
    /// Constructor for the Line Feature.
    /// </summary>
    /// <param name="pos">XYZ position.</param>
    /// <param name="vec">Position normal.</param>
    public FeatureLine(double[] pos, double[] vec) : base(pos, vec)
    {
    }

    /// <summary>
    /// Constructor for the Line Feature.
    /// </summary>
    public FeatureLine()
    {
    }

    /// <summary>
    /// Gets the virtual type of this geometric.  Line in this case.
    /// </summary>
    /// <value>The type of the geom.</value>
    public override GeometricFeatureType GeomType
    {
      get
      {
        // Lets callers that hold a FeatureBase tell that this feature is a line.
        return GeometricFeatureType.F_LINE;
      }
    }

    /// <summary>
    /// No constructor sets this field, so the angle reads 0 until a caller assigns one.
    /// </summary>
    private double m_Angle;

    /// <summary>
    /// Gets or sets the angle.
    /// </summary>
    /// <value>The angle.</value>
    public override double Angle
    {
      // Overrides the base Angle, which would otherwise read 0.0 and drop assigned values.
      get
      {
        return m_Angle;
      }
      set
      {
        m_Angle = value;
      }
    }
  }
}
