/*
 * Win32 window style bits for the keyboard window, which the Flags attribute lets callers combine
 * with bitwise OR.
 */
using System;

namespace KeyBoard
{
    public static class Flags
    {
        [System.Flags]
        public enum WindowStyles : uint
        {
            /// <summary>The window is a child window. A window with this style cannot have a menu bar. This style cannot be used with the WS_POPUP style.</summary>
            WS_CHILD = 0x40000000,
            WS_THICKFRAME = 0x00040000,
            WS_BORDER = 0x00800000,
            WS_DLGFRAME=0x00400000,
            WS_SYSMENU = 0x00080000,
            /// <summary>
            /// Combines the two bits, giving 0x00C00000.
            /// </summary>
            WS_CAPTION = WS_BORDER | WS_DLGFRAME,
            /// <summary>
            /// These are extended styles, set through the extended style value rather than the
            /// ordinary one.
            /// </summary>
            WS_EX_TOOLWINDOW = 0x00000080,
            WS_EX_NOACTIVATE = 0x08000000

        }
    }
}
