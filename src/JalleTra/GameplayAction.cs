using System;
using UnityEngine;
using Utilities.GOID;

namespace JalleTra
{
    /// <summary>
    /// Base of every gameplay action: a component that an operation runs when its event happens.
    /// </summary>
    public class GameplayAction : MonoBehaviour
    {
        // Game Object Identification module, built on first use
        [HideInInspector][SerializeField]
        private GOID _goid;

        /// <summary>
        /// A missing ID or one with an empty name is replaced by a new GOID built from this action.
        /// </summary>
        public GOID ID
        {
            get
            {
                if (_goid == null || string.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new GOID(this);
                }
                return _goid;
            }
        }

        /// <summary>
        /// The base action has nothing to do, so it reports that no action was completed. Actions
        /// that need no data override this one.
        /// </summary>
        public virtual bool Invoke()
        {
            return false;
        }

        /// <summary>
        /// Actions that read data override this one; the others ignore the data and run as
        /// Invoke().
        /// </summary>
        public virtual bool Invoke(object[] data)
        {
            return Invoke();
        }
    }
}
