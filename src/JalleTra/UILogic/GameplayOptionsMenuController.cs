/*
 * Handles the in-game options menu: going back, moving to the bonus, more-games, how-to-play and
 * walkthrough menus, toggling sound and music, and leaving to the start or level-select scene.
 * Before each of those four moves it writes GameplayOptionsMenu into GameManager.lastTransition
 * under the target's key, so that menu's back action returns here. Moves go through
 * GameMenuController when one exists, and otherwise load the scene with Application.LoadLevel. The
 * two toggles flip the AudioManager mute flags and raise events that the caption label controllers
 * listen to.
 */
using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    public class GameplayOptionsMenuController : MonoBehaviour
    {
        /// <summary>
        /// Both events are raised after the mute flag has flipped, so listeners read the new value.
        /// </summary>
        public event Action eventOnMusicChange;
        public event Action eventOnSoundChange;

        /// <summary>
        /// The bonus return target is set at Start only when menus run inside GameMenuController.
        /// OnBonusButtonClick sets it again in both cases.
        /// </summary>
        void Start()
        {
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
            }
        }

        void Update()
        {
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                OnButtonBackClick();
            }
        }

        /// <summary>
        /// Without a GameMenuController this menu is its own scene, so going back reloads the
        /// current level's scene from PackConfigManager.
        /// </summary>
        public void OnButtonBackClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.CloseMenu();
            }
            else
            {
                Application.LoadLevel(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
            }
        }

        public void OnBonusButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
                GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
                Application.LoadLevel("BonusMenu");
            }
        }

        public void OnMoreGamesButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "GameplayOptionsMenu";
                GameManager.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "GameplayOptionsMenu";
                Application.LoadLevel("MoreGamesMenu");
            }
        }

        public void OnHowToPlayButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay] = "GameplayOptionsMenu";
                GameManager.Instance.GameMenuController.MakeTransition("HowToPlayMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay] = "GameplayOptionsMenu";
                Application.LoadLevel("HowToPlayMenu");
            }
        }

        public void OnWalkthroughsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "GameplayOptionsMenu";
                GameManager.Instance.GameMenuController.MakeTransition("WalkthroughsMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "GameplayOptionsMenu";
                Application.LoadLevel("WalkthroughsMenu");
            }
        }

        /// <summary>
        /// The flag is flipped, listeners are notified, and then the tap sound plays. The null
        /// check skips the event when no label has subscribed.
        /// </summary>
        public void OnSoundButtonClick()
        {
            GameManager.Instance.AudioManager.MuteSFX = !GameManager.Instance.AudioManager.MuteSFX;
            if (eventOnSoundChange != null)
            {
                eventOnSoundChange();
            }
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

        }

        public void OnMusicButtonClick()
        {
            GameManager.Instance.AudioManager.MuteMusic = !GameManager.Instance.AudioManager.MuteMusic;
            if (eventOnMusicChange != null)
            {
                eventOnMusicChange();
            }
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

        }

        /// <summary>
        /// This and the level-select handler load scenes directly even when a GameMenuController
        /// exists, and they record no return target.
        /// </summary>
        public void OnMenuButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            Application.LoadLevel("StartMenu");
        }

        public void OnSelectLevelButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            Application.LoadLevel("SelectLevelMenu");
        }
    }
}
