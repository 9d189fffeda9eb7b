/*
 * Handles taps on a walkthrough video item, routing by the item state held in the
 * WalkthroughsUIController on the same object. A hidden item leads to the collection status screen
 * and a locked item leads to the bonus menu. A closed item does nothing. Any other state stores
 * the video index and, if the internet is reachable, opens the video screen. When a
 * GameMenuController exists, the code uses its transitions and records GameplayOptionsMenu as the
 * return target. Otherwise it loads scenes directly and records StartMenu.
 */
using JalleTra;
using UnityEngine;

namespace JalleTra.UILogic
{
public class WalkthroughsUIClickController : MonoBehaviour
{
	[SerializeField]
	private AlertUIController alert;
	/// <summary>
	/// Stays -1 until a caller assigns CurrentLevelIndex. That value is passed on as the video
	/// index.
	/// </summary>
	private int index = -1;
	public int CurrentLevelIndex
	{
		get { return index; }
		set { index = value; }
	}

	void OnClick() 
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		// The component must be on the same object, or the state checks below fail.
		WalkthroughsUIController walkthroughUIController = base.gameObject.GetComponent<WalkthroughsUIController>();
		if(GameManager.Instance.GameMenuController != null)
		{	
			if(walkthroughUIController.GetItemState() == UIScrollItemState.item_Hidden)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "GameplayOptionsMenu";

				GameManager.Instance.GameMenuController.MakeTransition("ItemCollectionStatus");
				return;
			}
			else if(walkthroughUIController.GetItemState() == UIScrollItemState.item_Lock)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
				GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
				return;
			}
			else if(walkthroughUIController.GetItemState() != UIScrollItemState.item_Close)
			{
				// The index is stored before the asynchronous internet check, so it is already set
				// when IsInternetAction runs.
				GameManager.Instance.CurrentVideoIndex = index;
				GameManager.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
			}
		}
		else {
			if(walkthroughUIController.GetItemState() == UIScrollItemState.item_Hidden)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "StartMenu";
				
				Application.LoadLevel("ItemCollectionStatus");
				return;
			}
			else if(walkthroughUIController.GetItemState() == UIScrollItemState.item_Lock)
			{
				GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "StartMenu";
				Application.LoadLevel("BonusMenu");
				return;
			}
			else if(walkthroughUIController.GetItemState() != UIScrollItemState.item_Close)
			{
				GameManager.Instance.CurrentVideoIndex = index;
				GameManager.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
			}
		}
		
	}

	void IsInternetAction()
	{
		if(GameManager.Instance.GameMenuController != null)
		{
			// WalkthroughsMenu is recorded as the return target from the video screen on both
			// paths.
			GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
			GameManager.Instance.GameMenuController.MakeTransition("WatchVideoMenu");

		}
		else
			
		{
			GameManager.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
			Application.LoadLevel("WatchVideoMenu");
		}
	}

	void NotInternetAction()
	{
		Debug.Log("Start");
		// The alert is optional here, so without one a missing connection gives no visible
		// message.
		if(alert != null)
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
	}
}
}
