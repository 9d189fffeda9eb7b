/*
 * Keeps a UILabel caption in step with the sound-effects mute flag, showing the localized on or
 * off text at Start and whenever the options menu raises its sound-change event, and unsubscribes
 * on destroy.
 */
using JalleTra.UILogic;
using UnityEngine;

namespace JalleTra.UILogic
{
    public class GameplaySoundLabelController : MonoBehaviour
    {
        [SerializeField]
        private GameplayOptionsMenuController optMenuController;
        
	    void Start () {
            optMenuController.eventOnSoundChange += CheckSoundCaption;
	        CheckSoundCaption();
	    }

        private void OnDestroy()
        {
            optMenuController.eventOnSoundChange -= CheckSoundCaption;
        }

        private void CheckSoundCaption()
        {
            if (GameManager.Instance.AudioManager.MuteSFX)
            {
                this.GetComponent<UILabel>().text = Localization.Get("sound_fx_off");
            }
            else
            {
                this.GetComponent<UILabel>().text = Localization.Get("sound_fx_on");
            }
        }
    }
}
