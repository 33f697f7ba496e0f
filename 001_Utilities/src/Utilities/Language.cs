/*
 * The user-interface languages the program ships resources for, identified by their culture code
 * (for example "de-DE"). The registry stores only the code; GetLanguageByCode turns it back into a
 * Language and falls back to English for an unknown code. The two list builders fill the language
 * combo box of the settings dialog: the default list offers every shipped language, the ZaldaNo
 * list only the language of the operating system (that builder follows the system language).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using GlobalResource;

namespace Utilities
{
    public class Language
    {
        #region Variables
        private string m_code;
        private string m_name;

        /// <summary>
        /// Code of the language used when a code is unknown.
        /// </summary>
        private const string DefaultCode = "en-US";

        private static List<Language> m_languages = null;
        #endregion

        #region Constructors
        private Language(string code)
        {
            m_code = code;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Culture code, e.g. "ja-JP".
        /// </summary>
        public string Code
        {
            get { return m_code; }
        }

        /// <summary>
        /// Display name: the resource text for Japanese, otherwise the culture's own name.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_name == null)
                {
                    if (m_code == "ja-JP")
                        m_name = StringRes.LANGUAGE_JA;
                    else
                    {
                        try
                        {
                            m_name = CultureInfo.GetCultureInfo(m_code).NativeName;
                        }
                        catch (ArgumentException)
                        {
                            m_name = m_code;
                        }
                    }
                }
                return m_name;
            }
        }

        /// <summary>
        /// Every shipped language, in the order of the installer's language list.
        /// </summary>
        public static List<Language> Languages
        {
            get
            {
                if (m_languages == null)
                {
                    m_languages = new List<Language>
                    {
                        new Language("en-US"),
                        new Language("de-DE"),
                        new Language("ja-JP"),
                        new Language("zh-CN"),
                        new Language("zh-TW"),
                        new Language("it-IT"),
                        new Language("fr-FR"),
                        new Language("es-ES"),
                    };
                }
                return m_languages;
            }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return Name;
        }

        private static Language Find(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;
            foreach (Language lang in Languages)
            {
                if (string.Compare(lang.Code, code, StringComparison.OrdinalIgnoreCase) == 0)
                    return lang;
            }
            return null;
        }

        /// <summary>
        /// True when resources ship for the code (case is ignored).
        /// </summary>
        public static bool IsLanguageSupported(string code)
        {
            return Find(code) != null;
        }

        /// <summary>
        /// The language of the code, or English when the code is empty or not shipped.
        /// </summary>
        public static Language GetLanguageByCode(string code)
        {
            Language lang = Find(code);
            if (lang == null)
                lang = Find(DefaultCode);
            return lang;
        }

        /// <summary>
        /// Fills the combo with every shipped language and selects the active one.
        /// </summary>
        public static void InitDefaultLanguageList(ComboBox cb)
        {
            Language active;
            NCGUtility.GetActiveLanguage(out active);
            FillList(cb, Languages, active);
        }

        /// <summary>
        /// Fills the combo with the operating system's language only (English when the system
        /// language is not shipped) and selects it.
        /// </summary>
        public static void InitZaldaNoLanguageList(ComboBox cb)
        {
            Language system = GetLanguageByCode(CultureInfo.CurrentUICulture.Name);
            FillList(cb, new List<Language> { system }, system);
        }

        private static void FillList(ComboBox cb, List<Language> list, Language selected)
        {
            cb.Items.Clear();
            foreach (Language lang in list)
                cb.Items.Add(lang);
            if (selected != null && cb.Items.Contains(selected))
                cb.SelectedItem = selected;
            else if (cb.Items.Count > 0)
                cb.SelectedIndex = 0;
        }
        #endregion
    }
}
