using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Plays the game's sounds by name; the music and sound switches are kept across runs.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public bool MuteMusic
        {
            get { throw new NotImplementedException("issue 6"); }
            set { throw new NotImplementedException("issue 6"); }
        }

        public bool MuteSFX
        {
            get { throw new NotImplementedException("issue 6"); }
            set { throw new NotImplementedException("issue 6"); }
        }

        public void PlaySound(string soundName)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
