using System;
using System.Collections.Generic;

namespace JalleTra
{
    [Serializable]
    public class GameLevel
    {
        public string LevelName;
        public string LevelSceneName;
        public LevelState CurrentLevelState;
    }

    [Serializable]
    public class GamePack
    {
        public bool IsPackOpen;

        /// <summary>
        /// Where DownloadPackComponent downloads the pack's content from.
        /// </summary>
        public string DownloadLink;

        public int GetLevelsCount()
        {
            throw new NotImplementedException("issue 5");
        }

        public GameLevel GetLevelByIndex(int index)
        {
            throw new NotImplementedException("issue 5");
        }
    }

    /// <summary>
    /// The level packs and the state of each level, kept in the user settings.
    /// </summary>
    [Serializable]
    public class GamePacks
    {
        public List<GamePack> Packs = new List<GamePack>();
    }
}
