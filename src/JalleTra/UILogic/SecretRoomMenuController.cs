using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// Secret room and item status screen: enters the room when items are collected, otherwise offers
/// to buy them.
/// </summary>
public class SecretRoomMenuController : MonoBehaviour 
{
	public AlertUIController alert;


	/// <summary>
	/// Scene button.
	/// </summary>
	[SerializeField]
	private GameObject sceneButton;

	void Start()
	{
		// The buy panel stays hidden until the screen is tapped without all items collected.
		NGUITools.SetActive(buyObject, false);
	}
	
	/// <summary>
	/// Notify press back button
	/// </summary>
	public void OnBackButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		
		if(GameManager.Instance.GameMenuController != null)
		{
			// As the status menu it is closed as an overlay instead of making a transition.
			if(isStatusMenu == true)
			{
				GameManager.Instance.GameMenuController.CloseItemsMenu();
			}
			else
			{
				GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
			}
		}
		else
		{
			Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
		}
	}

	/// <summary>
	/// Buy object, to pack the item
	/// </summary>
	[SerializeField]
	private GameObject buyObject;

	/// <summary>
	/// Is this menu shown as the items status menu
	/// </summary>
	public bool isStatusMenu;

	[SerializeField]
	private UILabel mentorLabel;

	[SerializeField]
	private GameObject backButton;

	/// <summary>
	/// When press on screen
	/// </summary>
	public void OnScreenClick()
	{
		//if this item not collected
		if(GameManager.Instance.IsItemCollected == false)
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			// Back is hidden while the buy panel is open; OnLaterButtonClick restores it.
			backButton.SetActive(false);
			NGUITools.SetActive(buyObject, true);
		}
		else
		{
			//start play video
			if(alert != null)
			{
				alert.SetAlertState(UIMiniMenuState.state_Loading);
			}
			// Set before loading so the help video picks the secret room index.
			GameManager.Instance.IsSecretRoom = true;
			Application.LoadLevel("SecretRoom");

		}
	}

	/// <summary>
	/// If press later button
	/// </summary>
	public void OnLaterButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");

		NGUITools.SetActive(buyObject, false);
		backButton.SetActive(true);
	}

	/// <summary>
	/// Offer to buy the item
	/// </summary>
	public void OnBuyButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		
		// Set before the alert state so the alert knows which purchase it shows.
		alert.purchaseType = PurchaseIDType.BuyItem;
	
		alert.SetAlertState(UIMiniMenuState.state_Loading);
		GameManager.Instance.IsInternetAvailable(()=>{StartPurchase();}, ()=>{InternetErrorPurchaseCallback();});
	}


	void InternetErrorPurchaseCallback()
	{
		alert.SetAlertState(UIMiniMenuState.state_InternetError);
	}
	
	void StartPurchase()
	{
		// An already owned purchase unlocks the pack and skips the store.
		if(GameManager.Instance.IsItemPurchased(PurchaseIDType.BuyItem))
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
			PackConfigManager.Instance.UnlockPack(PurchaseIDType.BuyItem);
			SuccessPurchase();
		}
		else
		{
			GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.BuyItem, SuccessPurchase, ErrorPurchase, CancelCallback);
		}
	}

	/// <summary>
	/// when purchased this item, close window with yes or no and add this item to collected items
	/// </summary>
	void SuccessPurchase()
	{
		alert.purchaseType = PurchaseIDType.BuyItem;
		
		alert.SetAlertState(UIMiniMenuState.state_Purchased);

		// A purchase counts as collecting every item.
		GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
		
		// Hides the buy panel and shows Back again.
		OnLaterButtonClick();

		// Refreshes the item slots with the new count.
		itemsOpening.ShowAndHideItems();		
		}

	[SerializeField]
	private ItemsOpeningUIController itemsOpening;

	void ErrorPurchase()
	{
		alert.SetAlertState(UIMiniMenuState.state_Error);
						}

	void CancelCallback ()
	{
		alert.SetAlertState(UIMiniMenuState.state_Close);
	}


	public GameObject GetBuyPanel()
	{
		return buyObject;
	}

	public GameObject GetSceneButton()
	{
		return sceneButton;
	}

}

}
