/*
 * Serializable identity for scene objects and gameplay actions. GOID holds either a GameObject or
 * a GameplayAction plus a category prefix, builds a display Name from them and asks
 * UniqueGOIDManager for the numeric ID each time ID is read. GOIDComponent, which also runs in
 * edit mode, lazily creates and caches a GOID for its own GameObject.
 */
using UnityEngine;
using System;
using JalleTra;

namespace Utilities.GOID
{
    [Serializable]
    public class GOID
    {
        [SerializeField]
        private string _id;

        [SerializeField]
        private string _prefix;

        [SerializeField]
        private GameObject _go;

        [SerializeField]
        private GameplayAction _ga;

        public GOID(GameplayAction ga)
        {
            _ga = ga;
            _prefix = "[GameplayAction] ";
            // The returned ID is discarded here; ID queries the manager again on every read.
            UniqueGOIDManager.Instance.GetObjectID(_ga);
        }

        public GOID(GameObject go)
        {
            _go = go;

            var gpo = go.GetComponent<GameplayObject>();
            var invO = go.GetComponent<InventoryObject>();
            var minigame = go.GetComponent<JalleTra.Minigame.Minigame>();
            var location = go.GetComponent<Location>();
            var touchTonnelObject = go.GetComponent<TouchTonnelObject>();

            // Only all three together are rejected. Any two are accepted and resolved by the
            // branch order below, so GameplayObject wins over the other two.
            if (gpo != null && invO != null && minigame != null)
            {
                throw new NotSupportedException("Components GameplayObject, InventoryObject and Minigame in one GameObject are not supported");
            }

            // The prefix comes from the first match in the order Gameplay, Inventory, Minigame,
            // Location, TouchTonnel. A GameObject with none of these components throws.
            if (gpo != null)
            {
                _prefix = "[Gameplay] ";
            }
            else if (invO != null)
            {
                _prefix = "[Inventory] ";
            }
            else if (minigame != null)
            {
                _prefix = "[Minigame] ";
            }
            else if(location != null)
            {
                _prefix = "[Location] ";
            }
            else if(touchTonnelObject != null) {
                _prefix = "[TouchTonnel] ";
            }
            else
            {
                throw new NotImplementedException("Component GameplayObject, InventoryObject or Minigame in GameObject are not implemented");
            }

            UniqueGOIDManager.Instance.GetObjectID(_go);
        }

        public string Name
        {
            get
            {
                // A GameObject takes precedence over an action; with neither set, Name is empty.
                if (_go != null)
                {
                    return _prefix + _go.name;
                }
                else if (_ga != null)
                {
                    return _prefix + _ga.ToString();
                }

                return string.Empty;
            }
        }

        public int ID
        {
            get 
            {
                if (_go != null)
                {
                    return UniqueGOIDManager.Instance.GetObjectID(_go);
                }
                else if (_ga != null)
                {
                    return UniqueGOIDManager.Instance.GetObjectID(_ga);
                }

                // -1 marks a GOID with neither a GameObject nor an action set.
                return -1;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, ID: {1}", Name, ID);
        }
    }

    [ExecuteInEditMode]
    public class GOIDComponent : MonoBehaviour
    {
        /// <summary>
        /// Serialized but hidden from the inspector, so the cached GOID is saved with the object.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private GOID _goid;

        public GOID ID
        {
            get
            {
                // An empty Name means neither reference is usable, so the GOID is rebuilt from
                // this GameObject. That rebuild throws if the GameObject carries none of the
                // supported components.
                if (_goid == null || string.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new GOID(this.gameObject);
                }

                return _goid;
            }
        }
    }
}
