/*
 * Four LanguageImeMode subclasses each fill the same three inherited settings in their
 * constructor, so a preset is complete once created and holds no other state. The Chinese,
 * Japanese and Korean presets mark the input method on and differ mainly in the Windows Forms
 * ImeMode chosen for each width. The default preset marks it off and uses NoControl for both
 * widths.
 */
using System;
using System.Windows.Forms;

namespace KeyBoard.IME
{
    /// <summary>
    /// Default Chinese Version Setting.
    /// </summary>
    public class ChineseImeMode : LanguageImeMode
    {
        public ChineseImeMode()            
        {
            // Chinese full-width sets the plain On mode and half-width sets Off, rather than
            // naming a specific mode as the Japanese and Korean presets do.
            IsImeModeOn = true;            
            FullCharacterMode = new ImeDataType ()
                    {
                        Mode = ImeMode.On,
                        Conversion = 25,
                        Sentence = 0
                    };
           
            HalfCharacterMode = new ImeDataType()
                    {
                        Mode=ImeMode.Off,
                        Conversion = 16,
                        Sentence = 0
                    };      
            
           
        }
    }

    /// <summary>
    /// Default setting that leaves the input method uncontrolled.
    /// </summary>
    public class DefaultLanguageImeMode : LanguageImeMode
    {
        public DefaultLanguageImeMode()
        {
            IsImeModeOn = false;            
            // NoControl for both widths leaves the input state unmanaged, and Conversion 16
            // matches the half-width value of every preset.
            FullCharacterMode = new ImeDataType ()
                    {
                        Mode = ImeMode.NoControl,
                        Conversion = 16,
                        Sentence = 0
                    };
            HalfCharacterMode = new ImeDataType()
                    {
                        Mode = ImeMode.NoControl,
                        Conversion = 16,
                        Sentence = 0
                    };            
        }
        
    }

    /// <summary>
    /// Default Japanese Version Setting.
    /// </summary>
    public class JapaneseImeMode : LanguageImeMode
    {
        public JapaneseImeMode ()
        {
            IsImeModeOn = true;
            // Only the Japanese preset sets Sentence to 8, in both widths, while the others use 0.
            FullCharacterMode = new ImeDataType()
            {
                Mode = ImeMode.Hiragana,
                Conversion = 25,
                Sentence = 8
            };
            HalfCharacterMode = new ImeDataType()
            {
                Mode = ImeMode.AlphaFull,
                Conversion = 16,
                Sentence = 8
            };         
        }
    }


    /// <summary>
    /// Default Korean Version Setting.
    /// </summary>
    public class KoreanImeMode : LanguageImeMode
    {
        public KoreanImeMode ()
        {
            IsImeModeOn = true;
            FullCharacterMode = new ImeDataType()
            {
                Mode = ImeMode.HangulFull,
                Conversion = 25,
                Sentence = 0
            };
            // Korean half-width uses AlphaFull, as Japanese does, so half-width entry selects
            // full-width alphanumerics instead of turning the input method off.
            HalfCharacterMode = new ImeDataType()
            {
                Mode = ImeMode.AlphaFull,
                Conversion = 16,
                Sentence = 0
            };          
        }
    }
}
