using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JalleTra
{
    [Serializable]
    public class GameLevel
    {
        /// <summary>
        /// Localization key of the level's name.
        /// </summary>
        [XmlAttribute("name")]
        public string LevelName;

        [XmlAttribute("scene")]
        public string LevelSceneName;

        [XmlAttribute("state")]
        public LevelState CurrentLevelState;
    }

    [Serializable]
    public class GamePack
    {
        [XmlAttribute("open")]
        public bool IsPackOpen;

        [XmlElement("Level")]
        public List<GameLevel> Levels = new List<GameLevel>();

        /// <summary>
        /// Where DownloadPackComponent downloads the pack's content from.
        /// </summary>
        [XmlAttribute("downloadlink")]
        public string DownloadLink;

        public int GetLevelsCount()
        {
            return Levels.Count;
        }

        public GameLevel GetLevelByIndex(int index)
        {
            return Levels[index];
        }
    }

    /// <summary>
    /// The level packs and the state of each level, kept in the user settings.
    /// </summary>
    [Serializable]
    public class GamePacks
    {
        [XmlElement("Pack")]
        public List<GamePack> Packs = new List<GamePack>();
    }
}
