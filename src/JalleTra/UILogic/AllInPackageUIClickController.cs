/*
 * Handles a click on the button that buys all packs at once. A click plays a tap sound. If packs
 * 1–4 are already open and ads are off, it only refreshes the bonus menu. Otherwise it shows a
 * loading alert and checks the internet connection. When the connection is available, earlier
 * purchases unlock everything directly; if there are none, an AllPacks purchase starts, and its
 * success, error and cancel callbacks set the alert state and unlock content.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
public class AllInPackageUIClickController : MonoBehaviour {

	public BonusMenuController bonusMenu;

	public AllInPackageUIController allIntUIController;
	public AlertUIController alert;

	private UIPackageInState packageState;

	private void OnClick()
	{
		GameManager.Instance.AudioManager.PlaySound ("Tap the screen");

		if(IsAllPurchase()){
			if(bonusMenu != null){
				bonusMenu.CheckSceneState();
			}
			return;
		}

		// The loading alert is shown before the asynchronous internet check, and one of the
		// callbacks later replaces it.
		alert.SetAlertState (UIMiniMenuState.state_Loading);
		alert.purchaseType = PurchaseIDType.AllPacks;
		GameManager.Instance.IsInternetAvailable (StartPurchase, InternetErrorPurchaseCallback);
	}

	private bool IsAllPurchase(){
		if(PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen 
		   && PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen 
		   && PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen 
		   && PackConfigManager.Instance.GetPackByIndex(4).IsPackOpen
		   && !GameManager.Instance.bIsAdsEnabled){
			return true;
		}
		return false;
	}

	private void StartPurchase(){
		// && binds tighter than ||, so this passes when Pack1–Pack4 and RemoveAds are all owned,
		// or when AllPacks alone is owned.
		if(GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack1) 
		   && GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack2)
		   && GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack3)
		   && GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack4)
		   && GameManager.Instance.IsItemPurchased(PurchaseIDType.RemoveAds)
		   || GameManager.Instance.IsItemPurchased(PurchaseIDType.AllPacks))
		{
			alert.SetAlertState (UIMiniMenuState.state_Close);

			PackConfigManager.Instance.UnlockPack(1);
			PackConfigManager.Instance.UnlockPack(2);
			PackConfigManager.Instance.UnlockPack(3);
			PackConfigManager.Instance.UnlockPack(4);
			GameManager.Instance.bIsAdsEnabled = false;

			if(bonusMenu != null){
				bonusMenu.CheckSceneState();
			}
		}
		else
		{
			GameManager.Instance.PurchaseHelper.MakePurchase (PurchaseIDType.AllPacks, SuccessPurchase, ErrorPurchase, CancelCallback);
		}
	}

	/// <summary>
	/// Cancelling only closes the alert and leaves all pack state unchanged.
	/// </summary>
	private void CancelCallback(){
		alert.SetAlertState (UIMiniMenuState.state_Close);
	}

	private void InternetErrorPurchaseCallback() 
	{
		alert.SetAlertState (UIMiniMenuState.state_InternetError);
	}
	
	private void SuccessPurchase()
    {
		//check pack for restore old user
		if (((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).isRestored
            && ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).allInOld)
        {
			alert.purchaseType = PurchaseIDType.Pack4;
			alert.SetAlertState (UIMiniMenuState.state_Purchased);
			allIntUIController.SetAllInPackageState(UIPackageInState.packageIn_Purchased);
			PackConfigManager.Instance.UnlockPack(4);
			if(bonusMenu != null){
				bonusMenu.CheckSceneState();
			}
		}else{
			// All other successful purchases report AllPacks2 to the alert and then unlock every
			// pack.
			alert.purchaseType = PurchaseIDType.AllPacks2;
			alert.SetAlertState (UIMiniMenuState.state_Purchased);
			allIntUIController.SetAllInPackageState(UIPackageInState.packageIn_Purchased);

			OpenPackAndCheckScene();
		}
	}

	/// <summary>
	/// Unlocks packs 1–4 and turns ads off, the same steps StartPurchase runs for items already
	/// owned.
	/// </summary>
	private void OpenPackAndCheckScene(){
		PackConfigManager.Instance.UnlockPack(1);
		PackConfigManager.Instance.UnlockPack(2);
		PackConfigManager.Instance.UnlockPack(3);
		PackConfigManager.Instance.UnlockPack(4);
		GameManager.Instance.bIsAdsEnabled = false;
		
		if(bonusMenu != null){
			bonusMenu.CheckSceneState();
		}
	}
	
	/// <summary>
	/// Unlike cancel, an error leaves the alert open in its error state.
	/// </summary>
	private void ErrorPurchase() 
	{
		alert.SetAlertState (UIMiniMenuState.state_Error);
	}
}
}
