/*
 * Handles taps on a pack tile. A tile whose state is purchased opens the level select scene at
 * that pack's first level. Any other tile shows a loading alert, checks for internet and then
 * either unlocks an item the store already reports as bought or starts a purchase. The purchase
 * result comes back through one of three callbacks, each of which sets the alert's state. The
 * purchase type is copied from pUIController in Start, so later changes to it are not seen.
 */
using JalleTra;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JalleTra.UILogic
{
public class PackUIClickController : MonoBehaviour {
	public BonusMenuController bonusMenu;
	public PackUIController pUIController;
	public AlertUIController alert;
	private PurchaseIDType purchaseType;
	private UIPackState packState;
	
	void Start()
	{
		purchaseType = pUIController.purchaseType;
	}

	void OnClick() {
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		// GetFullIndex(n, 0) gives the level index of the first level in pack n. Any other
		// purchase type leaves forcedUIStartLevelIndex unchanged, but the scene still loads.
		if (pUIController.GetPackState() == UIPackState.pack_Purchased) {
			switch (purchaseType) {
			case PurchaseIDType.Pack1:
				GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(1, 0);
				break;
			case PurchaseIDType.Pack2:
				GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(2, 0);
				break;
			case PurchaseIDType.Pack3:
				GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(3, 0);
				break;
			case PurchaseIDType.Pack4:
				GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(4, 0);
				break;
			default:
				break;
			}
			SceneManager.LoadScene("SelectLevelMenu");
		}
		else {
			alert.purchaseType = purchaseType;
			alert.SetAlertState(UIMiniMenuState.state_Loading);
			// StartPurchased runs only if the connection check succeeds, and the alert stays in
			// its loading state until a callback changes it.
			GameManager.Instance.IsInternetAvailable(StartPurchased, InternetErrorPurchaseCallback);
		}
	}

	void StartPurchased()
	{
		// An item the store already reports as bought is unlocked without a new purchase, and the
		// loading alert is closed.
		if(GameManager.Instance.IsItemPurchased(purchaseType))
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
			PackConfigManager.Instance.UnlockPack(purchaseType);
			if(bonusMenu != null)
			{
				bonusMenu.CheckSceneState();
			}
		}
		else 
		{
			GameManager.Instance.PurchaseHelper.MakePurchase(purchaseType, SuccessPurchaseCallback, ErrorPurchaseCallback, CancelCallback);
		}
	}
	
	void CancelCallback()
	{
		alert.SetAlertState(UIMiniMenuState.state_Close);
	}
	
	void InternetErrorPurchaseCallback()
	{
		alert.SetAlertState(UIMiniMenuState.state_InternetError);
	}
	
	void SuccessPurchaseCallback()
	{
		alert.SetAlertState(UIMiniMenuState.state_Purchased);
		// The tile is marked as purchased before the pack is unlocked, so a later tap takes the
		// level select path in OnClick.
		pUIController.SetPackState(UIPackState.pack_Purchased);
		OpenPackAndCheckScene();
		Debug.Log("Seccess purchase in Pack");

	}

	void OpenPackAndCheckScene()
	{
		PackConfigManager packManager = PackConfigManager.Instance;
		packManager.UnlockPack(purchaseType);
		if(bonusMenu != null)
		{
			bonusMenu.CheckSceneState();
		}

	}
	
	void ErrorPurchaseCallback()
	{
		Debug.Log("Error purchase in Pack");
		alert.SetAlertState(UIMiniMenuState.state_Error);
	}
}
}
