/*
 * Back, from the button or the Android Escape key, returns to the name stored under the MoreGames
 * transition key. Download opens the promo loader's link. Rate records "MoreGamesMenu" as the rate
 * return target, then opens RateMenu.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// more games menu controller.
/// </summary>
public class MoreGamesMenuController : MonoBehaviour
{

	/// <summary>
	/// If we have more games logo
	/// </summary>
	[SerializeField]
	private LoadCustomPromo moreGamesLoader;

	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				OnBackButtonClick();
			}
		}
	}

	public void OnBackButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");

		if(GameManager.Instance.GameMenuController != null)
		{
			// "[Exit scene]" is a marker meaning close the in-game menu. The return stops a
			// transition to that literal name. Only the in-game branch checks for it; the scene
			// branch loads the stored name as it is.
			if(GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid].Equals("[Exit scene]"))
			{
				GameManager.Instance.GameMenuController.CloseMenu();
				return;
			}	
			GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
		}
		else
		{
			Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
		}
	}
	
	public void OnDownloadButtonClick()
	{
		moreGamesLoader.OpenUrl();
	}
	
	public void OnRateButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		if(GameManager.Instance.GameMenuController != null)
		{
			// Stored before opening RateMenu, so its skip action can come back here.
			GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "MoreGamesMenu";
			GameManager.Instance.GameMenuController.MakeTransition("RateMenu");
		}
		else
		{
			GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "MoreGamesMenu";
			Application.LoadLevel("RateMenu");
		}
	}
	
	public void OnFacebookButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
	}
}

}
