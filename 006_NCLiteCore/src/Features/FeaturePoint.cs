/*
 * A feature with only the base position, reporting GeomType Point.
 */
namespace NCLiteCore.Features
{
	public class FeaturePoint : FeatureBase
	{

		public FeaturePoint(double[] Position)
			: base(Position)
		{
		}

		public FeaturePoint()
		{
		}

		public override Utilities.GeometricFeatureType GeomType
		{
			get
			{
				return Utilities.GeometricFeatureType.F_POINT;
			}
		}
	}
}
