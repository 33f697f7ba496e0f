/*
 * Base of the per-language input-method presets in IMELayout.cs. A preset says whether the input
 * method is switched on and which state to apply for full-width and for half-width input; the
 * state is an ImeDataType holding the Windows Forms ImeMode and the IMM conversion and sentence
 * modes that ImmWrapper.ImmSetConversionStatus takes.
 */
using System.Windows.Forms;

namespace KeyBoard.IME
{
    /// <summary>
    /// One input-method state.
    /// </summary>
    public class ImeDataType
    {
        public ImeDataType()
        {
        }

        /// <summary>
        /// Windows Forms input-method mode of the control.
        /// </summary>
        public ImeMode Mode { get; set; }

        /// <summary>
        /// IMM conversion mode (IME_CMODE_* flags).
        /// </summary>
        public int Conversion { get; set; }

        /// <summary>
        /// IMM sentence mode (IME_SMODE_* flags).
        /// </summary>
        public int Sentence { get; set; }
    }

    /// <summary>
    /// Input-method preset of one language.
    /// </summary>
    public abstract class LanguageImeMode
    {
        /// <summary>
        /// Whether the input method is switched on for this language.
        /// </summary>
        public bool IsImeModeOn { get; protected set; }

        /// <summary>
        /// State for full-width character input.
        /// </summary>
        public ImeDataType FullCharacterMode { get; protected set; }

        /// <summary>
        /// State for half-width character input.
        /// </summary>
        public ImeDataType HalfCharacterMode { get; protected set; }
    }
}
