/*
 * Holds a web feature as a base position plus a width and an angle. Both are zero by default and
 * are stored exactly as set, with no check on range or sign.
 */
namespace NCLiteCore.Features
{
	using Utilities;
	using NCLiteCore.MathRoutines;
	using System.Windows.Forms;
	
	public class FeatureWeb : FeatureBase
	{

		private double m_Width;

		private double m_Angle;

		public FeatureWeb(double[] Position)
			: base(Position)
		{
		}

		public FeatureWeb()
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
				return GeometricFeatureType.Ring;
			}
		}
	}
}
