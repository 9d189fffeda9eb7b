using Storage;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Plays the game's music and its sounds by name unless they are muted; the music and sound
    /// switches are kept across runs in the user's UserPrefs.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private AudioSource music;
        private AudioSource sounds;

        /// <summary>
        /// The music loops from the start, muted while MuteMusic is set.
        /// </summary>
        private void Awake()
        {
            music = gameObject.AddComponent<AudioSource>();
            music.mute = MuteMusic;
            music.loop = true;
            music.clip = Resources.Load<AudioClip>("Sounds/Music");
            music.Play();
            sounds = gameObject.AddComponent<AudioSource>();
        }

        public bool MuteMusic
        {
            get { return Prefs.MuteMusic; }
            set
            {
                UserPrefs prefs = Prefs;
                prefs.MuteMusic = value;
                SettingsSystem.UserSettings.Set(prefs);
                music.mute = value;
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
        /// Plays the clip of that name in the Sounds resources; a name without one plays nothing.
        /// </summary>
        public void PlaySound(string soundName)
        {
            if (!MuteSFX)
            {
                AudioClip clip = Resources.Load<AudioClip>("Sounds/" + soundName);
                if (clip != null)
                {
                    sounds.PlayOneShot(clip);
                }
            }
        }

        private static UserPrefs Prefs
        {
            get { return (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs)); }
        }
    }
}
