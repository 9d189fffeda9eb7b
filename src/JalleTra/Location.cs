using System;
using JalleTra.Minigame;
using UnityEngine;
using Utilities.GOID;

namespace JalleTra
{
    /// <summary>
    /// A place of a level the player can be in: a game location or a minigame.
    /// </summary>
    public class Location : MonoBehaviour
    {
        public bool IsPopup;
        public bool IsRoot;

        public GOID ID
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public bool IsActive
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public GameplayObject SelectedObject
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public virtual void Init()
        {
            throw new NotImplementedException("issue 3");
        }

        public virtual void ActivateLocation()
        {
            throw new NotImplementedException("issue 3");
        }

        public virtual void DeactivateLocation()
        {
            throw new NotImplementedException("issue 3");
        }

        public void InvokeMinigameActionAction(GameplayAction action, object[] data = null)
        {
            throw new NotImplementedException("issue 3");
        }

        public IResettable[] GetIResettableComponentsInChildren()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
