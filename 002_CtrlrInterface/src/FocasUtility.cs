/*
 * Holds shared register addresses for the machine, work and extended work-offset coordinate
 * systems, plus an axis-count limit; these are writable statics, so any assignment changes them
 * for every reader.
 */
using FocasAPI.Fwlib32_30ie;

namespace CtrlrInterface {
    class FocasUtility {
        /// <summary>
        /// 设置外部工件坐标系统寄存器地址.工件2组坐标系分别为14000-14049(G129.1-G129.50),20000-20149(G129.51-G129.200)；工件1组坐标系为7000-7049(G55.1-G55.50)
        /// </summary>
        public static int MacCoordAddress = 5020; // 机械坐标系地址
        public static int WorkCoordAddress = 5040; // 工件坐标系地址
        public static int WOAddress = 5220; // 工件坐标系0地址
        public static int WOAddressExt1 = 7000; // G129.1~G129.50
        public static int WOAddressExt2 = 14000; // G129.51~G129.200
        public static int MaxNumberOfAxis = 20;
    }
}
