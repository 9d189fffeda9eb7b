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
        public GOID ID
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public virtual bool Invoke()
        {
            throw new NotImplementedException("issue 3");
        }

        public virtual bool Invoke(object[] data)
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
