using System;
using JalleTra.Serialization;

namespace JalleTra
{
    /// <summary>
    /// The game's settings: the application's, which ship with the game, and the player's, which
    /// start from shipped defaults and are kept on the device.
    /// </summary>
    public static class SettingsSystem
    {
        public static XmlSettingsStorage UserSettings
        {
            get { throw new NotImplementedException("issue 5"); }
        }

        public static XmlSettingsStorage ApplicationSettings
        {
            get { throw new NotImplementedException("issue 5"); }
        }
    }
}
