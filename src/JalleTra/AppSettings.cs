/*
 * Holds application settings that XmlSerializer maps to XML attributes, each field under the
 * lowercase name its XmlAttribute gives. GameManager gets an instance through
 * SettingsSystem.ApplicationSettings to read the internet check address.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra
{
    /// <summary>
    /// A setting whose attribute is absent from the XML keeps its field's default of null, false or
    /// 0.
    /// </summary>
    [Serializable]
    public class AppSettings
    {
        [XmlAttribute("bundleversion")]
        public string bundleVersion;

        [XmlAttribute("isrestored")]
        public bool isRestored;

        [XmlAttribute("allinold")]
        public bool allInOld;

        [XmlAttribute("specialsignanimationtime")]
        public float specialSignAnimationTime;

        [XmlAttribute("animationininventorytime")]
        public float animationInInventoryTime;

        [XmlAttribute("animationtoinventorytime")]
        public float animationToInventoryTime;

        [XmlAttribute("cellsininventorycount")]
        public int cellsInInventoryCount;

        /// <summary>
        /// The address GameManager.IsInternetAvailable asks to tell whether the internet answers.
        /// </summary>
        [XmlAttribute("internetcheckurl")]
        public string internetCheckURL;

        /// <summary>
        /// The getters return their fields unchanged, with no check or conversion.
        /// </summary>
        public float GetSpecialSignAnimationTime()
        {
            return specialSignAnimationTime;
        }

        public float GetAnimationInInventoryTime()
        {
            return animationInInventoryTime;
        }

        public float GetAnimationToInventoryTime()
        {
            return animationToInventoryTime;
        }

        public int GetCellsInInventoryCount()
        {
            return cellsInInventoryCount;
        }
    }
}
