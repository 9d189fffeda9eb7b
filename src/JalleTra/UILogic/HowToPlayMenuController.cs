/*
 * Goes back from the how-to-play screen to the name stored under the HowToPlay transition key, by
 * a menu switch or a scene load. The Android Escape key does the same.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// How to play menu controller.
/// </summary>
public class HowToPlayMenuController : MonoBehaviour
{

	public void OnBackButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");

		if(GameManager.Instance.GameMenuController != null)
		{
			// The stored name must work both as a menu name and as a scene name, since either
			// branch may use it.
			GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay]);
		}
		else
		{
			Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay]);
		}
	}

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
}

}
