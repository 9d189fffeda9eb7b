using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The locations that the left and right buttons lead to from this location. A button that is
    /// used without a transition goes back.
    /// </summary>
    public class LocationTransitionController : MonoBehaviour
    {
        [SerializeField]
        private bool isLeftButtonUsed;
        [SerializeField]
        private bool isRightButtonUsed;
        [SerializeField]
        private GameObject leftButtonTransition;
        [SerializeField]
        private GameObject rightButtonTransition;

        public bool IsLeftButtonUsed()
        {
            return isLeftButtonUsed;
        }

        public bool IsRightButtonUsed()
        {
            return isRightButtonUsed;
        }

        public GameObject GetLeftButtonTransition()
        {
            return leftButtonTransition;
        }

        public GameObject GetRightButtonTransition()
        {
            return rightButtonTransition;
        }
    }
}
