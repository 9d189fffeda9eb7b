using UnityEngine;
using System;

namespace JalleTra.UILogic
{
/// <summary>
/// Options screen; it also raises events so the music and sound labels refresh their text.
/// </summary>
public class OptionsMenuController : MonoBehaviour 
{
	/// <summary>
	/// I add this delegates to label caption.
	/// </summary>
	public event Action eventOnMusicChange;
	public event Action eventOnSoundChange;		
	
	void OnApplicationPause (bool isPause)
	{
		if(!isPause)
		{
			// Returning from pause switches the game state to MainMenu.
			GameManager.Instance.SwitchToGameTransitionState(GameTransitionState.MainMenu);
		}
	}
	
	void Update () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				OnButtonBackClick();
			}
		}
	}
	
	/// <summary>
	/// User press back button
	/// </summary>
	public void OnButtonBackClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		
		Application.LoadLevel("StartMenu");
	}
	
	/// <summary>
	/// User press bonus button
	/// </summary>
	public void OnBonusButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		
		GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "OptionsMenu";
		
		Application.LoadLevel("BonusMenu");
	}
	
	/// <summary>
	/// User press more games button
	/// </summary>
	public void OnMoreGamesButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");

		GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "OptionsMenu";

		Application.LoadLevel("MoreGamesMenu");
	}
	
	/// <summary>
	/// User press how to play button
	/// </summary>
	public void OnHowToPlayButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_HowToPlay] = "OptionsMenu";
		Application.LoadLevel("HowToPlayMenu");
	}
	
	/// <summary>
	/// User press rate button
	/// </summary>
	public void OnRateButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "OptionsMenu";
		Application.LoadLevel("RateMenu");
	}
	
	/// <summary>
	/// User press walkthroughs button
	/// </summary>
	public void OnWalkthroughsButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "OptionsMenu";
		Application.LoadLevel("WalkthroughsMenu");
	}
	
	/// <summary>
	/// user press mute music button
	/// </summary>
	public void OnMuteMusicButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		// Sound plays before the toggle, so it sounds even when the music is muted.
		GameManager.Instance.AudioManager.MuteMusic = !GameManager.Instance.AudioManager.MuteMusic;
		
		if(eventOnMusicChange != null)
		{
			// Raised after the toggle so listeners read the new value.
			eventOnMusicChange();
		}
	} 
	
	/// <summary>
	/// user press mute SFX button
	/// </summary>
	public void OnMuteSFXButtonClick()
	{
		// The tap plays after the toggle, so it is only heard when effects end up on.
		GameManager.Instance.AudioManager.MuteSFX = !GameManager.Instance.AudioManager.MuteSFX;
		
		if(eventOnSoundChange != null)
		{
			eventOnSoundChange();
		}
		
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
	}
}


}
