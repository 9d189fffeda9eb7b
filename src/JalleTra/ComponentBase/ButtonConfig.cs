/*
 * Holds one kind of button's sizes for one language as XML attributes. Language in FontConfig.cs
 * keeps four of these, one for each kind of button, and each getter returns its field unchanged.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra.ComponentBase
{
    /// <summary>
    /// Font size, background size and shift of one kind of button in one language.
    /// </summary>
    [Serializable]
    public class ButtonConfig
    {
        /// <summary>
        /// A config without a fontsize attribute keeps 0 here.
        /// </summary>
        [XmlAttribute("fontsize")]
        public int fontSize;

        [XmlAttribute("backgroundwidth")]
        public int backgroundWidth;

        [XmlAttribute("backgroundheight")]
        public int backgroundHeight;

        [XmlAttribute("shiftdistance")]
        public int shiftDistance;

        public int GetFontSize()
        {
            return this.fontSize;
        }

        public int GetBackgroundWidth()
        {
            return this.backgroundWidth;
        }

        public int GetBackgroundHeight()
        {
            return this.backgroundHeight;
        }

        public int GetShiftDistance()
        {
            return this.shiftDistance;
        }
    }
}
