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

        /// <summary>
        /// Shown while the pack is locked.
        /// </summary>
        [SerializeField]
        private UISprite lockSprite;

        private UIPackState packState = UIPackState.pack_Lock;

        public void SetPackState(UIPackState state)
        {
            packState = state;
            lockSprite.enabled = packState == UIPackState.pack_Lock;
        }

        public UIPackState GetPackState()
        {
            return packState;
        }
    }
}
