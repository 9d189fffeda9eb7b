/*
 * Keeps a UILabel caption in step with the music mute flag, showing the localized on or off text
 * at Start and whenever the options menu raises its music-change event, and unsubscribes on
 * destroy.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
    public class GameplayMusicLabelController : MonoBehaviour
    {
        [SerializeField]
        private GameplayOptionsMenuController optMenuController;

        void Start()
        {
            optMenuController.eventOnMusicChange += CheckMusicCaption;
            CheckMusicCaption();
        }

        private void OnDestroy()
        {
            optMenuController.eventOnMusicChange -= CheckMusicCaption;
        }

        private void CheckMusicCaption()
        {
            if (GameManager.Instance.AudioManager.MuteMusic)
            {
                this.GetComponent<UILabel>().text = Localization.Get("music_off");
            }
            else
            {
                this.GetComponent<UILabel>().text = Localization.Get("music_on");
            }
        }
    }
}
