/*
 * Wraps an NGUI widget as a touchable object whose widget, collider and game object are switched
 * on and off together. Components are fetched lazily and cached. If no collider exists, one is
 * generated through NGUITools to fit the widget. A serialized identifier is created on first
 * access and kept from then on.
 */
using UnityEngine;
using Utilities.GOID;

namespace JalleTra
{
    [RequireComponent(typeof(UIWidget))]
    public class TouchTonnelObject : MonoBehaviour 
    {
        
        
        #region Inspector variables

        // It is a reference of the collider component of that game object
        private Collider _colliderComponent;
        private UIWidget _widgetComponent;
		
		// Game Object Identification module
        // Once to be created will make it permanent
        [HideInInspector][SerializeField]
        private GOID _goid;
		
        #endregion

        #region Public properties
        
        public virtual Collider ColliderComponent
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

        public UIWidget WidgetComponent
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

		public GOID ID
		{
			get
			{
				// An ID whose name is empty counts as missing and is replaced by a new one built
				// from this game object.
				if (_goid == null || string.IsNullOrEmpty(_goid.Name))
				{
					// Create a new ID
					_goid = new GOID(gameObject);
				}
				return _goid;
			}
		}

        public bool IsActive
        {
            get
            {
                // Reports true only when all three are on, so a partly disabled object counts as
                // inactive.
                return WidgetComponent.enabled && ColliderComponent.enabled && gameObject.activeSelf;
            }
            set
            {
                // Only the widget's state is compared. If the collider or game object was toggled
                // separately and the widget already matches value, nothing changes.
                if (WidgetComponent.enabled != value)
                {
                    WidgetComponent.enabled = value;
                    ColliderComponent.enabled = value;
                    gameObject.SetActive(value);
                }
            }
        }

        #endregion

        #region Public methods

        public void ActivateObject()
        {
            IsActive = true;
        }

        public void DeactivateObject()
        {
            IsActive = false;
        }

        #endregion

    }
}
