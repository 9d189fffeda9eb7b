using System;
using JalleTra.ComponentBase;

namespace JalleTra
{
    /// <summary>
    /// The button configs of one language.
    /// </summary>
    [Serializable]
    public class Language
    {
        public ButtonConfig UIBaseButtonConfig;
        public ButtonConfig UISpecialButton1Config;
        public ButtonConfig UISpecialButton2Config;
        public ButtonConfig UIBigButtonConfig;
    }

    /// <summary>
    /// Button fonts and sizes per language.
    /// </summary>
    [Serializable]
    public class FontConfig
    {
        /// <summary>
        /// The button configs of the game's language.
        /// </summary>
        public Language Language;

        public Language GetLanguageConfig()
        {
            return this.Language;
        }
    }
}
