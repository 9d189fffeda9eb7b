using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// The all-in package's card in the store: locked or bought.
    /// </summary>
    public class AllInPackageUIController : MonoBehaviour
    {
        /// <summary>
        /// Shown while the package is locked.
        /// </summary>
        [SerializeField]
        private UISprite lockSprite;

        public void SetAllInPackageState(UIPackageInState state)
        {
            lockSprite.enabled = state == UIPackageInState.packageIn_Lock;
        }
    }
}
