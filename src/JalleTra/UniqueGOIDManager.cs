using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Gives each game object and gameplay action a number that stays the same when its scene is
    /// loaded again, so saved records find their objects.
    /// </summary>
    public class UniqueGOIDManager
    {
        public static UniqueGOIDManager Instance
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public int GetObjectID(GameObject go)
        {
            throw new NotImplementedException("issue 3");
        }

        public int GetObjectID(GameplayAction ga)
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
