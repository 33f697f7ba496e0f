/*
 * Adds a distance type to the base evaluation fields and defaults it to EUCLIDEAN. The copy
 * constructor and Clone keep that type, so a cloned entry stays a DistanceEvaluationStruct with
 * the same kind of distance.
 */
using Utilities;

namespace NCLiteCore.Commands
{
    public class DistanceEvaluationStruct : EvaluationStruct
    {
        private TypeOfDistance m_distanceType;
        public TypeOfDistance DistanceType
        {
            get { return m_distanceType; }
            set { m_distanceType = value; }
        }
        public DistanceEvaluationStruct() : this(TypeOfDistance.EUCLIDEAN) { }
        public DistanceEvaluationStruct(TypeOfDistance distanceType)
            : base(ExpressionType.DISTBETWEEN)
        {
            m_distanceType = distanceType;
        }

        public DistanceEvaluationStruct(DistanceEvaluationStruct other) : base(other)
        {
            this.DistanceType = other.DistanceType;
        }

        public override EvaluationStruct Clone()
        {
            return new DistanceEvaluationStruct(this);
        }

    }
}
