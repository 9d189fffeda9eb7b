/*
 * Switches between in-scene menu panels while the gameplay location is hidden. Panels are
 * registered by name in Awake. The controller also registers itself with GameManager, whose
 * reference the gameplay buttons check to choose between in-scene menus and scene loading.
 * OpenMenu hides the current location and moves from the tracked current panel to the requested
 * one. CloseMenu hides that panel and the shared background and shows the location again. The
 * rate-me panel and the items-menu close bypass the tracked current panel.
 */
using UnityEngine;
using System.Collections.Generic;
using JalleTra;
using System;

namespace JalleTra.UILogic
{
	public class InGameMenuController : MonoBehaviour 
	{
		#region Panels Variables
		[SerializeField]private UIPanel	backgroundPanel;
		
		public UIPanel	helpMenuPanel;
		public UIPanel 	gameplayOptionsMenu;
		public UIPanel	bonusMenu;
		public UIPanel	howToPlayMenu;
		public UIPanel	walkthroughsMenu;
		public UIPanel 	moreGamesMenu;
		public UIPanel 	rateMenu;
		
		[SerializeField]
		private UIPanel blackRateMenu;
		[SerializeField]
		private UIPanel watchMenu;
		[SerializeField]
		private UIPanel lockNextLevelMenu;
		[SerializeField]
		private UIPanel winGameMenu;
		public UIPanel secretRoomMenu;
		public UIPanel scarabsStatus;
		
		#endregion
		
		#region Infrastructure variables
		
		/// <summary>
		/// menuDic is the dictionary where every panel is stored depending on its name.
		/// </summary>
		private Dictionary<string, UIPanel> menuDic;
		
		private string currentMenu;
		private Action callbackAction;

		private GameManager _gameManager;
		private LocationManager locationManager;
		#endregion

		#region Mono logic
		private void Awake()
		{
            // Dictionary.Add throws on a duplicate key, so each name must be registered once.
            menuDic = new Dictionary<string, UIPanel>();
			menuDic.Add("HelpMenu",helpMenuPanel);
			menuDic.Add("GameplayOptionsMenu",gameplayOptionsMenu);
			menuDic.Add("BonusMenu",bonusMenu);
			menuDic.Add("HowToPlayMenu",howToPlayMenu);
			menuDic.Add("WalkthroughsMenu",walkthroughsMenu);
			menuDic.Add("MoreGamesMenu",moreGamesMenu);
			menuDic.Add("RateMenu",rateMenu);
			menuDic.Add("WatchVideoMenu",watchMenu);
			menuDic.Add("LockNextLevelMenu",lockNextLevelMenu);
			menuDic.Add("WinGameMenu",winGameMenu);
			menuDic.Add("ItemCollectionStatus", secretRoomMenu);
            menuDic.Add("ScarabsStatus", scarabsStatus);
                
			// GameplayOptionsMenu is the resting current menu, so the first transition hides it
			// before showing the requested panel.
			currentMenu = "GameplayOptionsMenu";
			
			_gameManager = GameManager.Instance;
			_gameManager.GameMenuController = this;
			locationManager = LocationManager.Instance;
		}
		private void OnDestroy()
		{
			if(_gameManager != null && !_gameManager.Equals(null))
			{
				// Clears the registration so GameManager no longer points at this controller once
				// it is destroyed.
				_gameManager.GameMenuController = null;
			}
			if(locationManager != null && !locationManager.Equals(null))
			{
				locationManager = null;
			}
			menuDic.Clear();
		}
		#endregion
		
		
		#region Menu transition
		/// <summary>
		/// Substes the menu with a new one.
		/// </summary>
		/// <param name='newPanelMenu'>
		/// New panel menu.
		/// </param>
		public void MakeTransition(string newPanelMenu)
		{
			// A name that was never registered throws KeyNotFoundException. The current panel is
			// hidden before the new one is shown, so passing the current name leaves that panel
			// visible.
			NGUITools.SetActive(menuDic[currentMenu].gameObject,false);
			NGUITools.SetActive(menuDic[newPanelMenu].gameObject,true);
			// MakeTransition always turns the background on; OpenMenu with showStandardBackground
			// sets it after the transition.
			if (!backgroundPanel.gameObject.activeSelf)
			{
				NGUITools.SetActive(backgroundPanel.gameObject, true);
			}
            currentMenu = newPanelMenu;
		}
		
		public void OpenMenu(string startPanelMenu)
		{
			locationManager.currentLocation.gameObject.SetActive(false);
			NGUITools.SetActive(backgroundPanel.gameObject,true);
			MakeTransition(startPanelMenu);
		}
		
		public void OpenMenu(string startPanelMenu, bool showStandardBackground)
		{
			locationManager.currentLocation.gameObject.SetActive(false);
			MakeTransition(startPanelMenu);
			NGUITools.SetActive(backgroundPanel.gameObject,showStandardBackground);
		}
		
		public void CloseMenu()
		{
			NGUITools.SetActive(menuDic[currentMenu].gameObject,false);
			NGUITools.SetActive(backgroundPanel.gameObject,false);
			// Resets the tracked menu to the same state as after Awake, so the next OpenMenu hides
			// GameplayOptionsMenu.
			currentMenu = "GameplayOptionsMenu";
			locationManager.currentLocation.gameObject.SetActive(true);
		}
		#endregion

        #region RateMe Menu specific functions
		/// <summary>
		/// Opens the rate me window from script
		/// </summary>
		public void OpenRateMeWindow(Action rateMeCallbackAction)
		{
			locationManager.currentLocation.gameObject.SetActive(false);
			NGUITools.SetActive(backgroundPanel.gameObject,true);
			NGUITools.SetActive(blackRateMenu.gameObject, true);
			// CloseRateMeMenu invokes this action after the location is shown again; a null action
			// is skipped.
			this.callbackAction = rateMeCallbackAction;
		}
		
		public void CloseRateMeMenu()
		{
			NGUITools.SetActive(backgroundPanel.gameObject,false);
			NGUITools.SetActive(blackRateMenu.gameObject, false);
			locationManager.currentLocation.gameObject.SetActive(true);
			if(callbackAction != null)
			{
				callbackAction();
			}
		}
		#endregion

        #region Items Menu specific functions
		public void CloseItemsMenu()
		{
			// Hides the ScarabsStatus panel directly and does not reset currentMenu. If that panel
			// was opened through OpenMenu, the tracked name stays ScarabsStatus until the next
			// transition hides it.
			NGUITools.SetActive(scarabsStatus.gameObject, false);
			NGUITools.SetActive(backgroundPanel.gameObject,false);
			locationManager.currentLocation.gameObject.SetActive(true);
		}
		#endregion
		
	}
}
