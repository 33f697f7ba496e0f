/*
 * Holds numbers as public static ints, not constants, so any code can reassign them at run time.
 * The six G54 to G59 entries run consecutively from 1221 to 1226, one above PARAM_WORKPIECE_ZERO.
 */
namespace CtrlrInterface.Focas {
    public static class FanucParameters {
        public static int PARAM_EXT_AXIS_NAME = 1000;
        /// <summary>
        /// PARAM_AXIS_TYPE and PARAM_AXIS_DIAMETER both hold 1006, so reads through either name
        /// fetch the same parameter.
        /// </summary>
        public static int PARAM_AXIS_TYPE = 1006;
        public static int PARAM_AXIS_DIAMETER = 1006;
        public static int PARAM_AXIS_NAME = 1020;
        public static int PARAM_AXIS_NAME_2 = 1025;
        public static int PARAM_AXIS_NAME_3 = 1026;
        public static int PARAM_WORKPIECE_ZERO = 1220;
        public static int PARAM_WORKPIECE_G54 = 1221;
        public static int PARAM_WORKPIECE_G55 = 1222;
        public static int PARAM_WORKPIECE_G56 = 1223;
        public static int PARAM_WORKPIECE_G57 = 1224;
        public static int PARAM_WORKPIECE_G58 = 1225;
        public static int PARAM_WORKPIECE_G59 = 1226;
        public static int PARAM_STROKE_LIMIT_CHECK = 1301;
        public static int PARAM_G_CODE_SYSTEM = 3401;
        public static int PARAM_TOOL_LENGTH_COMP_TYPE = 5001;
    }
}
