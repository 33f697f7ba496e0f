/*
 * Corner feature: a position and normal plus an angle stored as given. It reports itself as
 * kCorner.
 */
namespace NCLiteCore.Features
{
  using Utilities;
  using NCLiteCore.MathRoutines;


  /// <summary>
  /// <para>Child class of GeometricFeature. Represents a 3d line object with two defined
  /// additional properties called Angle in degrees/radians.</para> 
  /// <para>Positions and Normals are XYZ bound arrays whose passed value range is defined in the 
  /// constructor, but strictly in Workpiece coordibates, as feature is not aware of local coordinate system.<br>
  /// <b>Coordinates</b>... mm<br></para>
  /// </summary>
  public class FeatureCorner : FeatureBase
  {
    private double m_Angle;


    /// <summary>
    /// Normalizes the given vector as the normal; the angle is kept unchanged.
    /// </summary>
    public FeatureCorner(double[] pos, double[] vec, double angle) : base(pos, vec)
    {
          m_Angle = angle;
    }

    /// <summary>
    /// Defaults to the origin, a +Z normal and axis, and a zero angle.
    /// </summary>
    public FeatureCorner() {
        m_Angle = 0;
    }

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

    
    public override GeometricFeatureType GeomType
    {
      get
      {
        return GeometricFeatureType.kCorner;
      }
    }

  }
}
