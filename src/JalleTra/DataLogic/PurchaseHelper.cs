using System;
using System.Collections.Generic;
using Purchases;
using UnityEngine;

namespace JalleTra.DataLogic
{
    /// <summary>
    /// Buys and restores the game's products through the billing service.
    /// </summary>
    public class PurchaseHelper
    {
        public event Action<bool> OnRestoreEvent;

        /// <summary>
        /// The purchase waiting for the store's answer, and the store id it was started with.
        /// </summary>
        private Purchase _purchase;
        private string _purchaseIdentifier;

        /// <summary>
        /// Makes the store know every product: the packs, remove-ads, the all-in packages and one
        /// item purchase for each number of items that can be bought.
        /// </summary>
        public PurchaseHelper()
        {
            Unibiller.onPurchaseComplete += OnPurchaseComplete;
            Unibiller.onPurchaseFailed += OnPurchaseFailed;
            Unibiller.onPurchaseCancelled += OnPurchaseCancelled;
            Unibiller.onTransactionsRestored += OnTransactionsRestored;

            List<string> ids = new List<string>();
            foreach (PurchaseIDType purchaseType in Enum.GetValues(typeof(PurchaseIDType)))
            {
                if (purchaseType != PurchaseIDType.BuyItem)
                {
                    ids.Add(GetIDFromPurchaseIDType(purchaseType));
                }
            }
            for (int i = 1; i <= GameManager.Instance.MaxItemsCount; i++)
            {
                ids.Add(GetItemIDByIndexFromPurchaseID(i));
            }
            Unibiller.Initialise(ids);
        }

        /// <summary>
        /// Starts buying the product; the store's answer runs success, error or cancel.
        /// </summary>
        public void MakePurchase(PurchaseIDType purchaseType, Action success, Action error, Action cancel)
        {
            _purchase = new Purchase(purchaseType, success, error, cancel);
            _purchaseIdentifier = GetIDFromPurchaseIDType(purchaseType);
            Unibiller.initiatePurchase(_purchaseIdentifier);
        }

        /// <summary>
        /// Asks the store for the products bought before; OnRestoreEvent tells the result.
        /// </summary>
        public void RestorePurchases()
        {
            Unibiller.restoreTransactions();
        }

        public IEnumerable<PurchasableItem> GetAllPurchaseItems()
        {
            return Unibiller.AllPurchasableItems;
        }

        /// <summary>
        /// BuyItem buys the items still missing: its id is the item purchase of that count.
        /// </summary>
        public string GetIDFromPurchaseIDType(PurchaseIDType purchaseType)
        {
            switch (purchaseType)
            {
                case PurchaseIDType.Pack1:
                    return PurchaseConstants.firstPackPurchaseID;
                case PurchaseIDType.Pack2:
                    return PurchaseConstants.secondPackPurchaseID;
                case PurchaseIDType.Pack3:
                    return PurchaseConstants.thirdPackPurchaseID;
                case PurchaseIDType.Pack4:
                    return PurchaseConstants.fourthPackPurchaseID;
                case PurchaseIDType.RemoveAds:
                    return PurchaseConstants.removeAdsPurchaseID;
                case PurchaseIDType.AllPacks:
                    return PurchaseConstants.allInPackPurchaseID;
                case PurchaseIDType.AllPacks2:
                    return PurchaseConstants.allInPack2PurchaseID;
                case PurchaseIDType.BuyItem:
                default:
                    return GetItemIDByIndexFromPurchaseID(GameManager.Instance.MaxItemsCount - GameManager.Instance.CollectedItemsCount);
            }
        }

        public string GetItemIDByIndexFromPurchaseID(int index)
        {
            return PurchaseConstants.itemPurchaseID + index;
        }

        private void OnPurchaseComplete(PurchasableItem item)
        {
            Purchase purchase = TakePurchase(new PurchaseInfoEventArgs { PurchaseIdentifier = item.Id });
            if (purchase != null)
            {
                purchase.SuccessPurchaseCallback();
            }
        }

        private void OnPurchaseFailed(PurchasableItem item)
        {
            Purchase purchase = TakePurchase(new PurchaseInfoEventArgs { PurchaseIdentifier = item.Id, Error = "purchase failed" });
            if (purchase != null)
            {
                purchase.FailedPurchaseCallback();
            }
        }

        private void OnPurchaseCancelled(PurchasableItem item)
        {
            Purchase purchase = TakePurchase(new PurchaseInfoEventArgs { PurchaseIdentifier = item.Id, Error = "purchase cancelled" });
            if (purchase != null && purchase.CanceledPurchaseCallback != null)
            {
                purchase.CanceledPurchaseCallback();
            }
        }

        /// <summary>
        /// Returns the waiting purchase the store's answer is about and forgets it, or null when the
        /// answer is about another product.
        /// </summary>
        private Purchase TakePurchase(PurchaseInfoEventArgs info)
        {
            Debug.Log(":: PurchaseHelper :: " + info);
            if (_purchase == null || _purchaseIdentifier != info.PurchaseIdentifier)
            {
                return null;
            }
            Purchase purchase = _purchase;
            _purchase = null;
            return purchase;
        }

        private void OnTransactionsRestored(bool success)
        {
            if (success)
            {
                PackConfigManager.Instance.OnRestoreCompleted();
            }
            else
            {
                PackConfigManager.Instance.OnRestoreFailed();
            }
            if (OnRestoreEvent != null)
            {
                OnRestoreEvent(success);
            }
        }
    }
}
