/*
 * Declares P/Invoke entry points into imm32.dll so managed code can read and change a window's
 * Windows input-method state. A caller first gets an input context handle from ImmGetContext for a
 * window handle, then passes that handle to the open-status, conversion-status and
 * composition-string calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace KeyBoard.IME
{
  public class ImmWrapper
  {
    [DllImport("imm32.dll", EntryPoint = "ImmGetContext")]
    public static extern IntPtr ImmGetContext(IntPtr hwnd);

    [DllImport("imm32.dll", EntryPoint = "ImmGetOpenStatus")]
    public static extern bool ImmGetOpenStatus(IntPtr himc);

    [DllImport("imm32.dll", EntryPoint = "ImmSetOpenStatus")]
    public static extern bool ImmSetOpenStatus(IntPtr himc, bool b);

    [DllImport("imm32.dll", EntryPoint = "ImmGetConversionStatus")]
    public static extern bool ImmGetConversionStatus(IntPtr himc, ref int lpdw, ref int lpdw2);

    [DllImport("imm32.dll", EntryPoint = "ImmSetConversionStatus")]
    public static extern bool ImmSetConversionStatus(IntPtr himc, int conversion, int sentence);

    /// <summary>
    /// Under the Win32 API, dwBufLen is counted in bytes, and passing 0 returns the size needed
    /// without copying anything.
    /// </summary>
    [DllImport("imm32.dll", EntryPoint = "ImmGetCompositionString")]
    public static extern int ImmGetCompositionString(IntPtr himc, int dwIndex, StringBuilder lpBuf, int dwBufLen);

    [DllImport("imm32.dll", EntryPoint = "ImmSetCompositionString")]
    public static extern bool ImmSetCompositionString(IntPtr himc, int dwIndex, StringBuilder lpComp, int dwCompLen, StringBuilder lpRead, int dwReadLen);
  }
}
