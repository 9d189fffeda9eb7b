using System;
using JalleTra.Minigame;
using UnityEngine;
using Utilities.GOID;

namespace JalleTra
{
    /// <summary>
    /// A place of a level the player can be in: a game location or a minigame. It is shown while
    /// its game object is active.
    /// </summary>
    public class Location : MonoBehaviour
    {
        public bool IsPopup;
        public bool IsRoot;

        // Game Object Identification module, built on first use
        [HideInInspector][SerializeField]
        private GOID _goid;

        private GameplayObject _selectedObject;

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

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// The object that ExchangePosition operations of this location swap with.
        /// </summary>
        public GameplayObject SelectedObject
        {
            get { return _selectedObject; }
            set { _selectedObject = value; }
        }

        /// <summary>
        /// Every location starts hidden; LocationManager then activates the root.
        /// </summary>
        public virtual void Init()
        {
            IsActive = false;
        }

        public virtual void ActivateLocation()
        {
            IsActive = true;
        }

        public virtual void DeactivateLocation()
        {
            IsActive = false;
        }

        /// <summary>
        /// Runs the action with the data, or without any when none is given.
        /// </summary>
        public void InvokeAction(GameplayAction action, object[] data = null)
        {
            if (data == null)
            {
                action.Invoke();
            }
            else
            {
                action.Invoke(data);
            }
        }

        /// <summary>
        /// Inactive children are included, so hidden objects are reset too.
        /// </summary>
        public IResettable[] GetIResettableComponentsInChildren()
        {
            return GetComponentsInChildren<IResettable>(true);
        }
    }
}
