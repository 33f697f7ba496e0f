/*
 * Declares reads of a pivot length and a kinematic center through caller arrays.
 */
namespace CtrlrInterface.Interfaces.Controller
{
    public interface IKinematics
    {
        bool GetPivotLength(ref double pivotLength);
        bool GetKinematicCenter(double[] xyz, double[] offsets);
    }
}
