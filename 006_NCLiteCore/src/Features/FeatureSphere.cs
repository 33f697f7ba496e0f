/*
 * Holds a sphere as a base position and a radius, with no normal passed to the base. Diameter
 * reads and writes the same radius, halving the value on set and doubling it on get.
 */
namespace NCLiteCore.Features
{
	public class FeatureSphere : FeatureBase
	{

		private double m_Radius;

		public FeatureSphere(double[] pos, double radius)
			: base(pos)
		{
			m_Radius = radius;
		}

		public FeatureSphere()
		{
			m_Radius = 0.0;
		}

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

		public override double Diameter
		{
			get
			{
				return m_Radius * 2.0;
			}
			set
			{
				m_Radius = value / 2.0;
			}
		}

		public override Utilities.GeometricFeatureType GeomType
		{
			get
			{
				return Utilities.GeometricFeatureType.F_SPHERE;
			}
		}
	}
}
