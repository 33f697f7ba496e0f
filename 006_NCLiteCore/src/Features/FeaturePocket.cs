/*
 * Holds a pocket feature as the base position plus a width and an angle, which callers set and
 * read back unchanged; GeomType reports Pocket so that code can branch on the shape.
 */
namespace NCLiteCore.Features
{
	using Utilities;
	using NCLiteCore.MathRoutines;
	using System.Windows.Forms;

	public class FeaturePocket : FeatureBase
	{

		private double m_Width;

		private double m_Angle;

		public FeaturePocket(double[] Position)
			: base(Position)
		{
		}

		public FeaturePocket()
		{
			m_Width = 0.0;
			m_Angle = 0.0;
		}

		public override double Width
		{
			get
			{
				return m_Width;
			}
			set
			{
				m_Width = value;
			}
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
				return GeometricFeatureType.Pocket;
			}
		}
	}
}
