using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// The all-in package's card in the store: locked or bought.
    /// </summary>
    public class AllInPackageUIController : MonoBehaviour
    {
        public void SetAllInPackageState(UIPackageInState state)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
