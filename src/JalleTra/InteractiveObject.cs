using System;
using System.Collections.Generic;
using JalleTra.Minigame;
using UnityEngine;
using Utilities.GOID;

namespace JalleTra
{
    /// <summary>
    /// A clickable object of a location: its click events run its operations' gameplay actions.
    /// Visible means its widget is shown; active means its collider takes clicks.
    /// </summary>
    public class InteractiveObject : MonoBehaviour
    {
        [SerializeField]
        protected List<GameplayOperation> operationsList = new List<GameplayOperation>();

        public event Action<InteractiveObject, bool> IsActiveChanged;
        public event Action<InteractiveObject, bool> IsVisibleChanged;

        /// <summary>
        /// Set by the first click; saved and restored, so FirstClick fires at most once.
        /// </summary>
        protected bool isClicked;

        private Collider _colliderComponent;
        private UIWidget _widgetComponent;

        // Game Object Identification module, built on first use
        [HideInInspector][SerializeField]
        private GOID _goid;

        /// <summary>
        /// A missing ID or one with an empty name is replaced by a new GOID built from this object.
        /// </summary>
        public GOID ID
        {
            get
            {
                if (_goid == null || string.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new GOID(gameObject);
                }
                return _goid;
            }
        }

        /// <summary>
        /// Adds an NGUI box collider sized to the widget when none exists.
        /// </summary>
        protected Collider ColliderComponent
        {
            get
            {
                if (_colliderComponent == null)
                {
                    _colliderComponent = gameObject.GetComponent<Collider>();
                    if (_colliderComponent == null)
                    {
                        NGUITools.AddWidgetCollider(gameObject);
                        _colliderComponent = gameObject.GetComponent<Collider>();
                    }
                }
                return _colliderComponent;
            }
        }

        protected UIWidget WidgetComponent
        {
            get
            {
                if (_widgetComponent == null)
                {
                    _widgetComponent = gameObject.GetComponent<UIWidget>();
                }
                return _widgetComponent;
            }
        }

        /// <summary>
        /// An active object takes clicks: its collider is on. IsActiveChanged fires on a real
        /// change only.
        /// </summary>
        public bool IsActive
        {
            get { return ColliderComponent.enabled; }
            set
            {
                if (ColliderComponent.enabled != value)
                {
                    ColliderComponent.enabled = value;
                    if (IsActiveChanged != null)
                    {
                        IsActiveChanged(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// A visible object is shown: its widget is on. IsVisibleChanged fires on a real change
        /// only.
        /// </summary>
        public bool IsVisible
        {
            get { return WidgetComponent.enabled; }
            set
            {
                if (WidgetComponent.enabled != value)
                {
                    WidgetComponent.enabled = value;
                    if (IsVisibleChanged != null)
                    {
                        IsVisibleChanged(this, value);
                    }
                }
            }
        }

        public void ActivateObject()
        {
            IsActive = true;
        }

        public void DeactivateObject()
        {
            IsActive = false;
        }

        /// <summary>
        /// Takes the object out of play: it is destroyed, so a saved level has no record of it.
        /// </summary>
        public void Remove()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// With an item selected in the inventory the click uses that item; otherwise SimpleClick
        /// runs, then FirstClick or NotFirstClick.
        /// </summary>
        public virtual void OnClick()
        {
            var selectedObject = Inventory.Instance.SelectedObject;
            if (!selectedObject.IsNull())
            {
                ProcessOperations(selectedObject);
                return;
            }

            ProcessOperations(GameplayEvent.SimpleClick);
            if (isClicked)
            {
                ProcessOperations(GameplayEvent.NotFirstClick);
            }
            else
            {
                // The first click counts only once its operations happened: an item that a full
                // inventory could not take is given by the next click.
                isClicked = ProcessOperations(GameplayEvent.FirstClick);
            }
        }

        /// <summary>
        /// All matching operations run first, in list order; one-time operations are removed only
        /// afterwards. Returns whether every action happened.
        /// </summary>
        protected bool ProcessOperations(GameplayEvent gameplayEvent)
        {
            return ProcessOperations(operation => operation.GameplayEvent == gameplayEvent);
        }

        /// <summary>
        /// Runs the operations for the selected inventory item: ClickWithGameplayObject ones that
        /// name this item and every ClickWithInventoryObject one.
        /// </summary>
        protected void ProcessOperations(InventoryObject selectedObject)
        {
            ProcessOperations(operation => operation.GameplayEvent == GameplayEvent.ClickWithInventoryObject ||
                (operation.GameplayEvent == GameplayEvent.ClickWithGameplayObject && operation.InventoryObject == selectedObject));
        }

        /// <summary>
        /// A one-time operation whose action did not happen (a full inventory) stays for the next
        /// click.
        /// </summary>
        private bool ProcessOperations(Predicate<GameplayOperation> match)
        {
            var matched = operationsList.FindAll(match);
            var failed = matched.FindAll(operation => !InvokeGameplayAction(operation.GameplayAction));

            foreach (var operation in matched)
            {
                if (operation.IsOnlyOnce && !failed.Contains(operation))
                {
                    operationsList.Remove(operation);
                }
            }
            return failed.Count == 0;
        }

        protected virtual bool InvokeGameplayAction(GameplayAction gameAction)
        {
            return gameAction.Invoke();
        }

        protected virtual bool InvokeGameplayAction(GameplayAction gameAction, object[] data)
        {
            return gameAction.Invoke(data);
        }

        public IResettable[] GetIResettableComponents()
        {
            return GetComponents<IResettable>();
        }
    }
}
