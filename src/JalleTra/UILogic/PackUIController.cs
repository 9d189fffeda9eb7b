using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// A bonus pack's card in the store: locked or bought.
    /// </summary>
    public class PackUIController : MonoBehaviour
    {
        public PurchaseIDType purchaseType;

        public void SetPackState(UIPackState state)
        {
            throw new NotImplementedException("issue 7");
        }

        public UIPackState GetPackState()
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
