/*
 * Describes one stored result with settable XYZ, IJK and ABC arrays, a compensation value, its own
 * ID and the ID of its feature; the interface does not fix the length of any array.
 */
namespace Utilities.ExternalFile
{
    public interface IDataResult
    {
        double[] XYZ
        {
            get;
            set;
        }

        double[] IJK
        {
            get;
            set;
        }

        double[] ABC
        {
            get;
            set;
        }

        double CompensationValue
        {
            get;
            set;
        }

        string ID
        {
            get;
            set;
        }

        string FeatureID
        {
            get;
            set;
        }
    }
}
