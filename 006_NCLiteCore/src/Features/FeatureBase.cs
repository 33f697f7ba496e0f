/*
 * Base for measured geometric features: it stores a position, a normal and an axis as
 * three-element arrays, plus a defined flag. Constructors normalize the direction vectors they are
 * given, or default them to +Z. Size and angle properties return 0.0 and ignore sets here, so only
 * subclasses that override one of them store a value. GeomType tells callers which kind of feature
 * they hold.
 */
namespace NCLiteCore.Features
{
  using Utilities;
  using NCLiteCore.MathRoutines;

  /// <summary>
  /// Base class for geometric features.
  /// </summary>
  public abstract class FeatureBase
  {
    /// <summary>
    /// XYZ-Position
    /// </summary>
    protected double[] m_Position = new double[3];

    /// <summary>
    /// IJK of normal to feature
    /// </summary>
    protected double[] m_Normal = new double[3];

    /// <summary>
    /// IJK of axis to feature
    /// </summary>
    protected double[] m_Axis = new double[3];

    /// <summary>
    /// Flag to set feature defined, otherwise a fallback of default values
    /// </summary>
    protected bool m_featureDefined;

    /// <summary>
    /// Constructor for the feature base class.
    /// </summary>
    /// <param name="pos">XYZ position.</param>
    /// <param name="nrm">Normal</param>
    /// <param name="axs">Axis. calculated angle of a new centroidal axis of 2 coplanar vectors.</param>
    public FeatureBase(double[] pos, double[] nrm, double[] axs)
    {

      // Inputs are copied, so later changes to the caller's arrays do not reach the feature; an
      // input longer than three elements throws.
      pos.CopyTo(m_Position, 0);
      nrm.CopyTo(m_Normal, 0);
      axs.CopyTo(m_Axis, 0);
      // Normalizes only the stored copies; the caller's arrays stay as they were.
      NCMath.normalize(3, ref m_Normal);
      NCMath.normalize(3, ref m_Axis);

    }

    /// <summary>
    /// Constructor for the feature base class.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="nrm">Normal.</param>
    public FeatureBase(double[] pos, double[] nrm)
    {      
      // In this form m_Axis stays (0, 0, 0) from its initializer, unlike the one-argument form,
      // which sets it to +Z.
      pos.CopyTo(m_Position, 0);
      nrm.CopyTo(m_Normal, 0);
      NCMath.normalize(3, ref m_Normal);
      
    }

    /// <summary>
    /// Constructor for the feature base class. 
    /// The passed position, and a standard default IJKs are passed to the base class
    /// </summary>
    /// <param name="pos">Position.</param>
    public FeatureBase(double[] pos)
    {
      pos.CopyTo(m_Position, 0);

      // Normal and axis both default to the +Z unit vector.
      m_Normal[0] = 0.0;
      m_Normal[1] = 0.0;
      m_Normal[2] = 1.0;

      m_Axis[0] = 0.0;
      m_Axis[1] = 0.0;
      m_Axis[2] = 1.0;

    }

    /// <summary>
    /// Constructor for the feature base class.  Default x y z passed.
    /// </summary>
    public FeatureBase()
    {
      // Parameterless features sit at the origin with normal and axis along +Z.
      m_Position[0] = 0.0;
      m_Position[1] = 0.0;
      m_Position[2] = 0.0;
      m_Normal[0] = 0.0;
      m_Normal[1] = 0.0;
      m_Normal[2] = 1.0;
      m_Axis[0] = 0.0;
      m_Axis[1] = 0.0;
      m_Axis[2] = 1.0;
    }

    /// <summary>
    /// Gets the position of the feature.
    /// </summary>
    /// <value>The position.</value>
    public virtual double[] Position
    {
      get
      {         
        // Returns a copy so callers cannot change the stored position.
        double[] ret = new double[3];
        m_Position.CopyTo(ret, 0);
        return ret;
      }

      set
      {
        value.CopyTo(m_Position, 0);
      }
    }

    /// <summary>
    /// Gets the Normal of the feature.
    /// </summary>
    /// <value>The xnormal.</value>
    public virtual double[] Normal
    {
      get
      {
       
        double[] ret = new double[3];
        m_Normal.CopyTo(ret, 0);
        return ret;

      }
      set
      {
    
        // Unlike the constructors, the setter does not normalize, so a vector set here is stored
        // at the length given.
        value.CopyTo(m_Normal, 0);
      }
    }

    /// <summary>
    /// Gets the IJK of the feature.
    /// </summary>
    /// <value>The xaxis.</value>
    public virtual double[] Axis
    {
      get
      {
        
        double[] ret = new double[3];
        m_Axis.CopyTo(ret, 0);
        return ret;

      }
      set
      {
        value.CopyTo(m_Axis, 0);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [feature defined].
    /// </summary>
    /// <value><c>true</c> if [feature defined]; otherwise, <c>false</c>.</value>
    public bool FeatureDefined
    {
      get
      {
        // No constructor sets this flag, so it is false until a caller sets it.
        return m_featureDefined;
      }

      set
      {
        m_featureDefined = value;
      }
    }
    
    public virtual double Radius
    {         
      get
      {
        // Features without a radius report 0.0 and drop assigned values.
        return 0.0;                  
      }

      set
      {

      }
    }

    /// <summary>
    /// Virtual get/set property for the diameter feature property, called depending on the geometric type
    /// </summary>
    public virtual double Diameter
    {
      get
      {
            // Diameter is 0.0 here and set values are dropped; circle and cylinder override it as
            // twice their radius.
            return 0.0;
      }
      set
      {
      }
    }

    /// <summary>
    /// Virtual get/set property for the width feature property, called depending on the geometric type
    /// </summary>
    public virtual double Width
    {
      get
      {
            // No feature shown overrides Width, so it always reads 0.0.
            return 0.0;
      }
      set
      {
      }
    }

        /// <summary>
        /// Gets the geometric type.
        /// </summary>
        /// <value>The type of the geom.</value>
        public abstract Utilities.GeometricFeatureType GeomType { get; }

        /// <summary>
        /// Virtual get/set property for the angle feature property, called depending on the geometric type
        /// </summary>
        public virtual double Angle
        {
            get
            {
                // Overridden by cone, corner, flat, key, keyway and line to store a real angle.
                return 0.0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public virtual double Height
        {
            get
            {
                // No feature shown overrides Height, so it always reads 0.0.
                return 0.0;
            }
            set
            {
            }
        }
        
  }
}
