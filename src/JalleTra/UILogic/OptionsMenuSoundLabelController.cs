using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// Options menu sound label controller that show right caption
/// </summary>
public class OptionsMenuSoundLabelController : MonoBehaviour 
{
	/// <summary>
	/// The menu
	/// </summary>
	[SerializeField]
	private OptionsMenuController optMenuController;
	
	void Start()
	{
		// Subscribed before the first check so later toggles update the label.
		optMenuController.eventOnSoundChange += CheckSoundCaption;
		CheckSoundCaption();
	}
	
	void OnDestroy()
	{
		// Removes the handler so the options menu holds no reference to a destroyed label.
		optMenuController.eventOnSoundChange -= CheckSoundCaption;
	}
	
	/// <summary>
	/// show right caption. if on or if off
	/// </summary>
	void CheckSoundCaption()
	{
		if(GameManager.Instance.AudioManager.MuteSFX == true)
		{
			GetComponent<UILabel>().text = Localization.Get("sound_fx_off");
		}
		else
		{
			GetComponent<UILabel>().text = Localization.Get("sound_fx_on");
		}
	}
	}

}
