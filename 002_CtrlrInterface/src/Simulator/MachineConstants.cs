/*
 * Fixed axis indexes 0 to 8 for X, Y, Z, U, V, W, A, B and C, with NMAP giving their count of
 * nine, plus MaxSz set to 512.
 */
namespace CtrlrInterface.Simulator
{
    public class MachineConstants
    {
        public const int NMAP = 9;
        public const int XAXIS = 0;
        public const int YAXIS = 1;
        public const int ZAXIS = 2;
        public const int UAXIS = 3;
        public const int VAXIS = 4;
        public const int WAXIS = 5;
        public const int AAXIS = 6;
        public const int BAXIS = 7;
        public const int CAXIS = 8;
        public const int MaxSz = 512;
    }
}
