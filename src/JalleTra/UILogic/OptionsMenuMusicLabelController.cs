using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// Options menu music label controllers
/// </summary>
public class OptionsMenuMusicLabelController : MonoBehaviour 
{
	/// <summary>
	/// The menu
	/// </summary>
	[SerializeField]
	private OptionsMenuController optMenuController;
	
	void Start()
	{
		// Subscribed before the first check so later toggles update the label.
		optMenuController.eventOnMusicChange += CheckMusicCaption;
		CheckMusicCaption();
	}
	
	void OnDestroy()
	{
		// Removes the handler so the options menu holds no reference to a destroyed label.
		optMenuController.eventOnMusicChange -= CheckMusicCaption;
	}
	
	/// <summary>
	/// show right caption. if on or if off
	/// </summary>
	void CheckMusicCaption()
	{
		if(GameManager.Instance.AudioManager.MuteMusic == true)
		{
			GetComponent<UILabel>().text = Localization.Get("music_off");
		}
		else
		{
			GetComponent<UILabel>().text = Localization.Get("music_on");
		}
	}
	
	}

}
