/*
 * Holds a ring as a base position and normal plus a radius. Diameter is derived from the stored
 * radius, so setting a diameter of 10 stores 5. GeomType reports Ring.
 */
namespace NCLiteCore.Features
{
	public class FeatureRing : FeatureBase
	{

		private double m_Radius;

		public FeatureRing(double[] pos, double[] vec, double radius)
			: base(pos, vec)
		{
			m_Radius = radius;
		}

		public FeatureRing()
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
				return Utilities.GeometricFeatureType.Ring;
			}
		}
	}
}
