/*
 * Offers a choice between watching a help video and going back to play. The watch button first
 * asks GameManager whether the internet is reachable. If it is, the code picks the video index,
 * records "HelpMenu" as the return target for the watch-video transition, and opens
 * WatchVideoMenu, either as an in-game menu or as a scene. If it is not, the code shows the
 * internet error alert. The later button and the Android Escape key close the in-game menu or
 * reload the current level's scene. The YouTube playback event is subscribed in Start and removed
 * in OnDestroy.
 */
using UnityEngine;
using Boomlagoon.JSON;
using ELVEVIO;

namespace JalleTra.UILogic
{
public class HelpMenuController : MonoBehaviour 
{
	/// <summary>
	/// Alert menu. Needed for the no internet alert
	/// </summary>
	[SerializeField] AlertUIController alert;

	void Start () 
	{
		ELVEVIO_YouTube.VideoPlaybackEvent += VideoStoppedPlaying;
	}
	
	void Update () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				OnLaterButtonClick();
			}
		}
	}

	public void OnWatchButtonClick()
	{
		GameManager.Instance.IsInternetAvailable(()=>{StartWatchVideo();}, ()=>{NotInternet();});
	}

	/// <summary>
	/// Starts the watch video action.
	/// </summary>
	void StartWatchVideo()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				
		// A normal level uses its full index from the pack and level pair. The secret room uses
		// the level count, one past the last index: with 12 levels it gets 12.
		if(GameManager.Instance.IsSecretRoom == false)
		{
			GameManager.Instance.CurrentVideoIndex = PackConfigManager.Instance.GetFullIndex(PackConfigManager.Instance.ActualPackIndex,
				PackConfigManager.Instance.ActualLevelIndex);
		}
		else
		{
			GameManager.Instance.CurrentVideoIndex = PackConfigManager.Instance.GetFullLevelList().Count;
		}
				
		if(GameManager.Instance.GameMenuController != null)
		{
			// The return target is stored before switching, so the video menu can come back here.
			GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "HelpMenu";
			GameManager.Instance.GameMenuController.MakeTransition("WatchVideoMenu");
		}
		else
		{
			GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "HelpMenu";
			Application.LoadLevel("WatchVideoMenu");
		}

	}

	/// <summary>
	/// when not internet, we call this method
	/// </summary>
	void NotInternet()
	{
		// The alert is optional; without one, a failed check gives no feedback.
		if(alert != null)
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
	}

	/// <summary>
	/// Notifies the controller, that press later button.
	/// </summary>
	public void OnLaterButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			
		//continue play game
		if(GameManager.Instance.GameMenuController != null)
		{
			GameManager.Instance.GameMenuController.CloseMenu();
		}
		else
		{
			Application.LoadLevel(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
		}
	}

	void WatchVideo()
	{
		GameManager.Instance.PlayVideoWithParameters (0, true, true);
	}

	void VideoStoppedPlaying(JSONObject result)
	{
		Debug.Log ("Video is stopped");
	}

	void OnDestroy()
	{
		// The event is reached through its type name, not through this object. Without this
		// removal it would keep calling a destroyed component.
		ELVEVIO_YouTube.VideoPlaybackEvent -= VideoStoppedPlaying;
	}
}


}
