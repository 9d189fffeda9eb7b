using UnityEngine;
using System;
namespace JalleTra.UILogic
{
/// <summary>
/// Rate menu controller.
/// </summary>
public class RateMenuController : MonoBehaviour
{
	/// <summary>
	/// Alert menu.
	/// </summary>

	[SerializeField]
	private AlertUIController alert;
	
	private bool isMusic;

	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				// Back behaves like Skip.
				OnSkipButtonClick();
			}
		}
	}

	void OnApplicationPause(bool isPause)
	{
	}
		
	void OnApplicationFocus(bool isFocus)
	{
	}

	/// <summary>
	/// Notifies the controller that user wants to rate this game.
	/// </summary>
	public void OnRateButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		
		//need check Internet. If it is not - show popup message. else - change scene
		GameManager.Instance.IsInternetAvailable(()=>{StartRate();}, ()=>{NotInternet();});
	}

	void StartRate()
	{
		// The rate URL comes from the RateMeSettings entry in application settings.
		Application.OpenURL(((RateMeSettings)SettingsSystem.ApplicationSettings.Get(typeof(RateMeSettings))).URL);
		
		//so long the user does not need to rate this game
		UIGamePlayPanelControllerWithRate.WasRate = true;
	}

	void NotInternet()
	{
		if(alert != null)
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
	}
	
	/// <summary>
	/// Notifies the controller that user skip rate this game.
	/// </summary>
	public void OnSkipButtonClick()
	{
		DestroyRateMeObject();

		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		
		if(GameManager.Instance.GameMenuController != null)
		{
			// Close action and "RateMeInScene" close overlays; any other value is a menu name to
			// go to.
			if(GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate].Equals(GameConstants.RateMeCloseAction))
			{
				GameManager.Instance.GameMenuController.CloseMenu();
			}	
			else if(GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate].Equals("RateMeInScene"))
			{
				GameManager.Instance.GameMenuController.CloseRateMeMenu();
			}
			else
			{
				GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate]);
			}
		}
		else
		{
			// Without a menu controller the stored value is loaded as a scene.
			Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate]);
		}
	}

	void OnDestroy()
	{
	}

	void DestroyRateMeObject()
	{
	}
	
	
	
}

}
