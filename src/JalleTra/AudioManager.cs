using Storage;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Plays the game's sounds by name unless sound is muted; the music and sound switches are
    /// kept across runs in the user's UserPrefs.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public bool MuteMusic
        {
            get { return Prefs.MuteMusic; }
            set
            {
                UserPrefs prefs = Prefs;
                prefs.MuteMusic = value;
                SettingsSystem.UserSettings.Set(prefs);
            }
        }

        public bool MuteSFX
        {
            get { return Prefs.MuteSFX; }
            set
            {
                UserPrefs prefs = Prefs;
                prefs.MuteSFX = value;
                SettingsSystem.UserSettings.Set(prefs);
            }
        }

        /// <summary>
        /// The engine has no sound device here, so a played sound goes to its log.
        /// </summary>
        public void PlaySound(string soundName)
        {
            if (!MuteSFX)
            {
                Debug.Log("Sound: " + soundName);
            }
        }

        private static UserPrefs Prefs
        {
            get { return (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs)); }
        }
    }
}
