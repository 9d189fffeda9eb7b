/*
 * Plays the sound named by audioName through the game's AudioManager singleton and always reports
 * success. The name is passed on unchanged.
 */
using UnityEngine;

namespace JalleTra {
	
	[System.Serializable]
	public class PlaySoundAction : GameplayAction
	{

		[SerializeField]
		public string audioName;

		public PlaySoundAction  ()
		{
		}

	    public override bool Invoke()
        {
            Debug.Log("ACTION! PlaySoundAction: " + audioName);
            GameManager.Instance.AudioManager.PlaySound(audioName);
            return true;
        }
        
	}
	
} // JalleTra namespace
