using System;
using System.Collections.Generic;

namespace JalleTra.DataLogic
{
    /// <summary>
    /// Buys and restores the game's products through the billing service.
    /// </summary>
    public class PurchaseHelper
    {
        public event Action<bool> OnRestoreEvent;

        public void MakePurchase(PurchaseIDType purchaseType, Action success, Action error, Action cancel)
        {
            throw new NotImplementedException("issue 7");
        }

        public void RestorePurchases()
        {
            throw new NotImplementedException("issue 7");
        }

        public IEnumerable<PurchasableItem> GetAllPurchaseItems()
        {
            throw new NotImplementedException("issue 7");
        }

        public string GetIDFromPurchaseIDType(PurchaseIDType purchaseType)
        {
            throw new NotImplementedException("issue 7");
        }

        public string GetItemIDByIndexFromPurchaseID(int index)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
