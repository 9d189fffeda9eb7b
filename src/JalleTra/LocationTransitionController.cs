using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The locations that the left and right buttons lead to from this location.
    /// </summary>
    public class LocationTransitionController : MonoBehaviour
    {
        [SerializeField]
        private GameObject leftButtonTransition;
        [SerializeField]
        private GameObject rightButtonTransition;

        public bool IsLeftButtonUsed()
        {
            throw new NotImplementedException("issue 3");
        }

        public bool IsRightButtonUsed()
        {
            throw new NotImplementedException("issue 3");
        }

        public GameObject GetLeftButtonTransition()
        {
            throw new NotImplementedException("issue 3");
        }

        public GameObject GetRightButtonTransition()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
