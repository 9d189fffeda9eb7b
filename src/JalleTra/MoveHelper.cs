using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Flies its object from one world position to another over a time, then calls back.
    /// </summary>
    public class MoveHelper : MonoBehaviour
    {
        public void StartMoveAnimation(Vector3 from, Vector3 to, float time, Action done)
        {
            throw new NotImplementedException("issue 4");
        }
    }
}
