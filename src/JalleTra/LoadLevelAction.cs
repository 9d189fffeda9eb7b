/*
 * Ends the current level and moves to the level named by LevelName, which may also be one of the
 * markers "[Win all Game]" or "[Next Level]". Invoke records the win first, then either opens the
 * rate window with BaseLevelLoading as its callback or loads straight away. BaseLevelLoading
 * creates a loading alert kept in loadScreen, which the three handlers later hide before opening a
 * menu or returning to StartMenu. Invoke returns true before loading finishes, since in the rate
 * path loading continues later through the callback.
 */
using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;
using JalleTra.UILogic;

namespace JalleTra {
	[System.Serializable]
	public class LoadLevelAction : GameplayAction {



		[SerializeField]
		public string LevelName;
				
		
						
		public LoadLevelAction  (
		) : base () {
      
	    }

		/// <summary>
		/// Set by BaseLevelLoading and shared with the handlers, so the handlers must run only
		/// after it.
		/// </summary>
		private GameObject loadScreen;
	  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
				GameManager.Instance.LevelHelper.WinLevel();
				if (GameManager.Instance.NeedRate && GameManager.Instance.GameMenuController != null)
				{
					if (!GameManager.Instance.IsSecretRoom && GameManager.Instance.NeedRate)
					{
						UIGamePlayPanelControllerWithRate.LastRatedLevel = PackConfigManager.Instance.ActualLevelIndex;
					}
					GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "RateMeInScene";
					// Loading waits until the rate window calls BaseLevelLoading.
					GameManager.Instance.GameMenuController.OpenRateMeWindow(BaseLevelLoading);
				}
				else
				{
					BaseLevelLoading();
				}
            
            return true;
        }

		private void BaseLevelLoading()
		{
			loadScreen = Object.Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
			loadScreen.AddComponent<LoadingScreenController>();
			loadScreen.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
			if (LevelName.Equals("[Win all Game]"))
			{
				WinGameHandler();
			}
			else if (LevelName.Equals("[Next Level]"))
			{
				// The interstitial shows between the levels (with ads on); the next one follows it.
				VideoAd.ShowAd(() => GameManager.Instance.LevelHelper.LoadNextLevel(WinGameHandler, LockPackHandler, FailHandler, loadScreen));
			}
			else
			{
				// A named scene is resolved to a full index and then to its pack, and the pack
				// must be open before the level's own state is checked.
				int levelIndex = PackConfigManager.Instance.GetFullIndexBySceneName(LevelName);
				int packIndex = PackConfigManager.Instance.GetPackIndexByFullIndex(levelIndex);
				if (!PackConfigManager.Instance.GetPackByIndex(packIndex).IsPackOpen)
				{
					LockPackHandler();
				}
				else
				{                
					GameLevel gameLevel = PackConfigManager.Instance.GetPackByIndex(packIndex).GetLevelByIndex(PackConfigManager.Instance.GetLevelIndexByFullIndex(levelIndex));
					// Only open or completed levels load; any other state falls back to the start
					// menu through FailHandler.
					if (gameLevel.CurrentLevelState == LevelState.Level_Complete || gameLevel.CurrentLevelState == LevelState.Level_Open)
					{
						// The named level becomes the actual one, as a level card makes it.
						PackConfigManager.Instance.SetActualPackByFullIndex(levelIndex);
						PackConfigManager.Instance.SetActualIndexByFull(levelIndex);
						loadScreen.SetActive(true);
						Application.LoadLevel(LevelName);
					}
					else
					{
						FailHandler();
					}
				}
			}
		}

		private void FailHandler()
		{
			loadScreen.SetActive(false);
			Application.LoadLevel("StartMenu");
		}

		private void WinGameHandler()
		{
			if (loadScreen != null)
			{
				loadScreen.SetActive(false);
			}
			if (GameManager.Instance.GameMenuController != null)
			{                
				GameManager.Instance.GameMenuController.OpenMenu("WinGameMenu", false);
			}
			else
			{
				Application.LoadLevel("StartMenu");
			}			
		}

		private void LockPackHandler()
		{
			loadScreen.SetActive(false);
			if (GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.GameMenuController.OpenMenu("LockNextLevelMenu", false);
			}
			else
			{
				Application.LoadLevel("StartMenu");
			}			
		}
	}
	
} // JalleTra namespace
