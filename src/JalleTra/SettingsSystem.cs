using JalleTra.Serialization;

namespace JalleTra
{
    /// <summary>
    /// The game's settings: the application's, which ship with the game, and the player's, which
    /// start from shipped defaults and are kept on the device.
    /// </summary>
    public static class SettingsSystem
    {
        private static readonly XmlSettingsStorage userSettings = new XmlSettingsStorage("UserSettings", "Settings");
        private static readonly XmlSettingsStorage applicationSettings = new XmlSettingsStorage("ApplicationSettings", "ApplicationSettings");

        public static XmlSettingsStorage UserSettings
        {
            get { return userSettings; }
        }

        public static XmlSettingsStorage ApplicationSettings
        {
            get { return applicationSettings; }
        }
    }
}
