using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// Pages the walkthrough cards; the secret room's card comes after the last level.
    /// </summary>
    public class WalkthroughsPrefabsController : MonoBehaviour
    {
        public bool isSecretRoom;

        public int StartPrefabIndex
        {
            get { throw new NotImplementedException("issue 8"); }
        }

        public void Start()
        {
            throw new NotImplementedException("issue 8");
        }

        public void MovePrefabsToSide(int nextLevelIndex, bool bMoveToLeft)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
