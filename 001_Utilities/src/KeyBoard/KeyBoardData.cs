/*
 * Look of the on-screen keyboard, set once from the machine definition when the machine is
 * initialised: whether the keyboard is used, key size, font and the colours of the keyboard, key
 * frames and keys in their normal, hover and pressed states.
 */
using System.Drawing;

namespace KeyBoard
{
    public static class KeyBoardData
    {
        public static bool EnableKeyBoard { get; set; }

        /// <summary>
        /// Edge length of a key in pixels.
        /// </summary>
        public static int KeySize { get; set; }

        /// <summary>
        /// Font size of the key captions in points.
        /// </summary>
        public static double FontSize { get; set; }

        public static Color KeyBoardBackColor { get; set; }

        public static Color KeyFrameColor { get; set; }

        public static Color NormalBackColor { get; set; }

        public static Color HoverBackColor { get; set; }

        public static Color PressBackColor { get; set; }

        public static Color FontColor { get; set; }
    }
}
