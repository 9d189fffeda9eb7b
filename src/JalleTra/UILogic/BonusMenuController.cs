/*
 * Drives the bonus menu by showing the open or locked state of four packs, an all-in package and
 * the ad-removal label from PackConfigManager and GameManager, and by routing taps to other scenes
 * or to the purchase flow. Start subscribes CheckSceneState to the manager's ad-change event and
 * StartRestore to the purchase helper's restore event, and OnDestroy removes both. A remove-ads
 * tap shows a loading alert and checks the network. It then either marks ads off or starts a
 * purchase whose success, error and cancel callbacks set the alert. A restore result unlocks
 * whatever the store reports as bought and refreshes the display after a short delay.
 */
using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    public class BonusMenuController : MonoBehaviour
    {
        [SerializeField]
        private AlertUIController alert;
        [SerializeField]
        private PackUIController pack1Item;
        [SerializeField]
        private PackUIController pack2Item;
        [SerializeField]
        private PackUIController pack3Item;
        [SerializeField]
        private PackUIController pack4Item;
        [SerializeField]
        private AllInPackageUIController allInPackage;
        [SerializeField]
        private UILabel adButtonLabel;

        private GameManager _gameManager;

        /// <summary>
        /// The manager is cached before subscribing so that OnDestroy unsubscribes from the same
        /// instance. The last call paints the current state at once instead of waiting for an
        /// event.
        /// </summary>
        void Start()
        {
            _gameManager = GameManager.Instance;
            _gameManager.PurchaseHelper.OnRestoreEvent += StartRestore;
            GameManager.Instance.OnAdChanged += CheckSceneState;
            CheckSceneState();
        }

        private void OnDestroy()
        {
            // The Equals(null) test also catches an instance whose Equals reports it as null, as a
            // destroyed Unity object does, so handlers are only removed from a live manager.
            if (_gameManager != null && !_gameManager.Equals(null))
            {
                _gameManager.PurchaseHelper.OnRestoreEvent -= StartRestore;
                _gameManager.OnAdChanged -= CheckSceneState;
            }
        }

        void Update()
        {
            // On Android the hardware back key arrives as Escape, and it acts like the on-screen
            // back button.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackButtonClick();
            }
        }

        /// <summary>
        /// Every visual is recomputed from the current state rather than from tracked changes, so
        /// this can be called any number of times. Packs are looked up by indices 1 to 4, which
        /// match the four pack fields.
        /// </summary>
        public void CheckSceneState()
        {
            if (PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen)
            {
                pack1Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack1Item.SetPackState(UIPackState.pack_Lock);
            }
            if (PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen)
            {
                pack2Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack2Item.SetPackState(UIPackState.pack_Lock);
            }
            if (PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen)
            {
                pack3Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack3Item.SetPackState(UIPackState.pack_Lock);
            }
            if (PackConfigManager.Instance.GetPackByIndex(4).IsPackOpen)
            {
                pack4Item.SetPackState(UIPackState.pack_Purchased);
            }
            else
            {
                pack4Item.SetPackState(UIPackState.pack_Lock);
            }

            // The all-in package shows as purchased only when all four packs are open and ads are
            // off. For example, four open packs with ads still enabled leave it locked.
            if (PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen &&
                PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen &&
                PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen &&
                PackConfigManager.Instance.GetPackByIndex(4).IsPackOpen && !GameManager.Instance.bIsAdsEnabled)
            {
                allInPackage.SetAllInPackageState(UIPackageInState.packageIn_Purchased);
            }
            else
            {
                allInPackage.SetAllInPackageState(UIPackageInState.packageIn_Lock);
            }

            // adButtonLabel may be left unassigned in the inspector, hence the null checks in both
            // branches.
            if (GameManager.Instance.bIsAdsEnabled)
            {
                if (adButtonLabel != null)
                {
                    adButtonLabel.text = Localization.Get("remove_ads");
                }
            }
            else
            {
                if (adButtonLabel != null)
                {
                    adButtonLabel.text = Localization.Get("remove_ads_purchased");
                }
            }
        }

        /// <summary>
        /// Returns to the scene name that the opening menu stored under transition_Bonus, such as
        /// GameplayOptionsMenu. With no GameMenuController, that name is loaded as a whole level
        /// instead of as an in-menu transition.
        /// </summary>
        public void OnBackButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition(
                        GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
            }
            else
            {
                Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
            }
        }

        /// <summary>
        /// BonusMenu is recorded as the return target before leaving, so the next menu's back
        /// action can come back here.
        /// </summary>
        public void OnMoreGamesButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "BonusMenu";
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
            }
            else
            {
                Application.LoadLevel("MoreGamesMenu");
            }
        }

        public void OnWalkthroughsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "BonusMenu";
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition("WalkthroughsMenu");
            }
            else
            {
                Application.LoadLevel("WalkthroughsMenu");
            }
        }

        /// <summary>
        /// With ads already off, only the display is refreshed and no alert or purchase starts.
        /// Otherwise the alert is given the purchase type, then shown as loading while the network
        /// check runs. That check calls back either StartRemoveAdPurchase or
        /// InternetErrorPurchaseCallback.
        /// </summary>
        public void OnRemoveAdsButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (!GameManager.Instance.bIsAdsEnabled)
            {
                CheckSceneState();
                return;
            }
            alert.purchaseType = PurchaseIDType.RemoveAds;
            alert.SetAlertState(UIMiniMenuState.state_Loading);
            GameManager.Instance.IsInternetAvailable(StartRemoveAdPurchase, InternetErrorPurchaseCallback);

        }

        /// <summary>
        /// The restore result comes back through the OnRestoreEvent subscription made in Start, not
        /// through a callback here, so StartRestore is what later changes this loading alert.
        /// </summary>
        public void OnRestoreButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            alert.SetAlertState(UIMiniMenuState.state_Loading);
            GameManager.Instance.IsInternetAvailable(GameManager.Instance.PurchaseHelper.RestorePurchases, InternetErrorPurchaseCallback);
        }

        private void InternetErrorPurchaseCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_InternetError);
        }

        public void OnRateNowButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "BonusMenu";
                GameManager.Instance.GameMenuController.MakeTransition("RateMenu");
            }
            else
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = "BonusMenu";
                Application.LoadLevel("RateMenu");
            }
        }

        /// <summary>
        /// If the store already reports remove-ads as owned, ads are turned off without a new
        /// purchase. Otherwise MakePurchase reports back through the success, error or cancel
        /// methods below.
        /// </summary>
        void StartRemoveAdPurchase()
        {
            if (GameManager.Instance.IsItemPurchased(PurchaseIDType.RemoveAds))
            {
                alert.SetAlertState(UIMiniMenuState.state_Close);
                GameManager.Instance.bIsAdsEnabled = false;
                CheckSceneState();
            }
            else
            {
                GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.RemoveAds,
                        SuccessRemoveAdPurchase,
                        ErrorRemoveAdPurchase,
                        CancelCallback);
            }
        }

        private void CancelCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_Close);
        }

        /// <summary>
        /// The flag is cleared before the refresh so that CheckSceneState sees ads off and shows
        /// the purchased label.
        /// </summary>
        void SuccessRemoveAdPurchase()
        {
            alert.SetAlertState(UIMiniMenuState.state_Purchased);
            GameManager.Instance.bIsAdsEnabled = false;
            CheckSceneState();
        }

        void ErrorRemoveAdPurchase()
        {
            alert.SetAlertState(UIMiniMenuState.state_Error);
        }

        /// <summary>
        /// A failed restore sets the error state, then CancelCallback sets the alert to closed
        /// before the display is refreshed. A successful restore applies each owned product.
        /// </summary>
        void StartRestore(bool restored)
        {
            Debug.Log("restored ? " + restored);
            if (!restored)
            {
                alert.SetAlertState(UIMiniMenuState.state_Error);
                CancelCallback();
                Debug.Log("restored failed ");
                CheckSceneState();
            }
            else
            {
                // Each item is checked against every product type, and only items whose Unibiller
                // purchase count is above zero take effect. An AllPacks purchase both turns ads
                // off and unlocks all four packs.
                foreach (PurchasableItem item in GameManager.Instance.PurchaseHelper.GetAllPurchaseItems())
                {
                    if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack1) == item.Id && Unibiller.GetPurchaseCount(item.Id) > 0)
                    {
                        PackConfigManager.Instance.UnlockPack(1);
                    }
                    if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack2) == item.Id && Unibiller.GetPurchaseCount(item.Id) > 0)
                    {
                        PackConfigManager.Instance.UnlockPack(2);
                    }
                    if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack3) == item.Id && Unibiller.GetPurchaseCount(item.Id) > 0)
                    {
                        PackConfigManager.Instance.UnlockPack(3);
                    }
                    if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack4) == item.Id && Unibiller.GetPurchaseCount(item.Id) > 0)
                    {
                        PackConfigManager.Instance.UnlockPack(4);
                    }
                    if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.RemoveAds) == item.Id && Unibiller.GetPurchaseCount(item.Id) > 0)
                    {
                        GameManager.Instance.bIsAdsEnabled = false;
                    }
                    if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.AllPacks) == item.Id && Unibiller.GetPurchaseCount(item.Id) > 0)
                    {
                        GameManager.Instance.bIsAdsEnabled = false;
                        PackConfigManager.Instance.UnlockPack(1);
                        PackConfigManager.Instance.UnlockPack(2);
                        PackConfigManager.Instance.UnlockPack(3);
                        PackConfigManager.Instance.UnlockPack(4);
                    }
                    // Item IDs are checked for indices 1 to MaxItemsCount. The first owned match
                    // sets CollectedItemsCount to the maximum and stops the loop, because one
                    // match is enough.
                    for (int i = 1; i <= GameManager.Instance.MaxItemsCount; i++)
                    {
                        if (GameManager.Instance.PurchaseHelper.GetItemIDByIndexFromPurchaseID(i).Equals(item.Id) && Unibiller.GetPurchaseCount(item.Id) > 0)
                        {
                            GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
                            break;
                        }
                    }
                }
                // StopRestore is called 0.4 seconds later by name through MonoBehaviour.Invoke, so
                // renaming that method stops this call from reaching it.
                Invoke("StopRestore", 0.4f);

            }

        }

        void StopRestore()
        {
            Debug.Log("After restore Change UI ");
            alert.SetAlertState(UIMiniMenuState.state_Close);
            CheckSceneState();
        }

    }
}
