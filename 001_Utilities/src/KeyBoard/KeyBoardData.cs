/*
 * Settings of the on-screen keyboard: whether it is used, key size, font size and its colours.
 * The machine manager copies them once from the machine definition when it initialises; the
 * keyboard windows read them when they are built. Until then they hold the same defaults the
 * machine definition reports when it has no keyboard section.
 */
using System.Drawing;

namespace KeyBoard
{
    /// <summary>
    /// Static settings of the on-screen keyboard.
    /// </summary>
    public static class KeyBoardData
    {
        private static bool m_enableKeyBoard = false;
        private static int m_keySize = 43;
        private static double m_fontSize = 20;
        private static Color m_keyBoardBackColor = Color.FromArgb(27, 27, 27);
        private static Color m_keyFrameColor = Color.FromArgb(255, 89, 1);
        private static Color m_normalBackColor = Color.FromArgb(27, 27, 27);
        private static Color m_hoverBackColor = Color.FromArgb(27, 27, 27);
        private static Color m_pressBackColor = Color.FromArgb(255, 89, 1);
        private static Color m_fontColor = Color.White;

        /// <summary>
        /// Whether the on-screen keyboard is shown for input.
        /// </summary>
        public static bool EnableKeyBoard
        {
            get { return m_enableKeyBoard; }
            set { m_enableKeyBoard = value; }
        }

        /// <summary>
        /// Size of one key, in pixels.
        /// </summary>
        public static int KeySize
        {
            get { return m_keySize; }
            set { m_keySize = value; }
        }

        /// <summary>
        /// Font size of the key captions.
        /// </summary>
        public static double FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        /// <summary>
        /// Background colour of the keyboard window.
        /// </summary>
        public static Color KeyBoardBackColor
        {
            get { return m_keyBoardBackColor; }
            set { m_keyBoardBackColor = value; }
        }

        /// <summary>
        /// Colour of the key frames.
        /// </summary>
        public static Color KeyFrameColor
        {
            get { return m_keyFrameColor; }
            set { m_keyFrameColor = value; }
        }

        /// <summary>
        /// Background colour of a key at rest.
        /// </summary>
        public static Color NormalBackColor
        {
            get { return m_normalBackColor; }
            set { m_normalBackColor = value; }
        }

        /// <summary>
        /// Background colour of a key under the pointer.
        /// </summary>
        public static Color HoverBackColor
        {
            get { return m_hoverBackColor; }
            set { m_hoverBackColor = value; }
        }

        /// <summary>
        /// Background colour of a pressed key.
        /// </summary>
        public static Color PressBackColor
        {
            get { return m_pressBackColor; }
            set { m_pressBackColor = value; }
        }

        /// <summary>
        /// Colour of the key captions.
        /// </summary>
        public static Color FontColor
        {
            get { return m_fontColor; }
            set { m_fontColor = value; }
        }
    }
}
