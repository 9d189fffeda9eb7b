using System;
using System.Collections.Generic;
using JalleTra.Minigame;
using UnityEngine;
using Utilities.GOID;

namespace JalleTra
{
    /// <summary>
    /// A clickable object of a location: its click events run its operations' gameplay actions.
    /// </summary>
    public class InteractiveObject : MonoBehaviour
    {
        [SerializeField]
        protected List<GameplayOperation> operationsList = new List<GameplayOperation>();

        public event Action<InteractiveObject, bool> IsActiveChanged;
        public event Action<InteractiveObject, bool> IsVisibleChanged;

        public GOID ID
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public bool IsActive
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public bool IsVisible
        {
            get { throw new NotImplementedException("issue 3"); }
            set { throw new NotImplementedException("issue 3"); }
        }

        public void ActivateObject()
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeactivateObject()
        {
            throw new NotImplementedException("issue 3");
        }

        public void Remove()
        {
            throw new NotImplementedException("issue 3");
        }

        public virtual void OnClick()
        {
            throw new NotImplementedException("issue 3");
        }

        protected void ProcessOperations(GameplayEvent gameplayEvent)
        {
            throw new NotImplementedException("issue 3");
        }

        protected void ProcessOperations(InventoryObject selectedObject)
        {
            throw new NotImplementedException("issue 4");
        }

        protected virtual bool InvokeGameplayAction(GameplayAction gameAction)
        {
            throw new NotImplementedException("issue 3");
        }

        protected virtual bool InvokeGameplayAction(GameplayAction gameAction, object[] data)
        {
            throw new NotImplementedException("issue 3");
        }

        public IResettable[] GetIResettableComponents()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
