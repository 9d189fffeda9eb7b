/*
 * Every handler follows the same order: tap sound, then level save, then menu routing through
 * GameManager's registered controller. The panel names passed here must match the keys that
 * InGameMenuController registers.
 */
using UnityEngine;
using Storage;

namespace JalleTra.UILogic
{
    /// <summary>
    /// Opens menus inside the scene when a menu controller is registered and otherwise loads the
    /// scene with the same name.
    /// The level's progress is saved first, as the player may leave the level from these menus.
    /// </summary>
    public class UIGamePlayPanelController : MonoBehaviour
    {

        public void OnHintButtonClick ()
        {
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			GameManager.Instance.LevelHelper.SaveLevel();
            // InGameMenuController clears this reference in its OnDestroy, so once it is gone the
            // null check selects scene loading.
            if(GameManager.Instance.GameMenuController != null )
            {
                GameManager.Instance.GameMenuController.OpenMenu("HelpMenu");
            }
            else
            {
                Application.LoadLevel("HelpMenu");
            }
		}
		
		public void OnSettingsButtonClick()
        {
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			GameManager.Instance.LevelHelper.SaveLevel();
            if(GameManager.Instance.GameMenuController != null )
            {
                GameManager.Instance.GameMenuController.OpenMenu("GameplayOptionsMenu");
            }
            else
            {  
                Application.LoadLevel("GameplayOptionsMenu");
            }
		}
        
       

        /// <summary>
        /// This handler has no scene fallback. Without a registered controller, the sound plays and
        /// the level is saved, but no menu opens.
        /// </summary>
        public void OnItemButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.LevelHelper.SaveLevel();
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.OpenMenu("ScarabsStatus");

            }
        }

        public void OnMoreGamesButtonClick()
        {
            Debug.Log("MORE GAMES");
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.LevelHelper.SaveLevel();
            if (GameManager.Instance.GameMenuController != null)
            {
                // The transition marker is written only on the in-scene path; the scene-load
                // branch leaves lastTransition unchanged.
                GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "[Exit scene]";
                GameManager.Instance.GameMenuController.OpenMenu("MoreGamesMenu");
            }
            else
            {
                Application.LoadLevel("MoreGamesMenu");
            }
        }

    }
}
