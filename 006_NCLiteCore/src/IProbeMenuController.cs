/*
 * Interface for showing the probing menu and tips, with or without an angle.
 */
namespace NCLiteCore
{
    public interface IProbeMenuController
    {
        void ShowProbingMenu();
        void ShowTips(double aAngle);
        void ShowTips();
    }
}
