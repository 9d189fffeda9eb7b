using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// A card of a paged list (a level or a walkthrough): its state, picture and caption.
    /// </summary>
    public class ScrollItemUIController : MonoBehaviour
    {
        public void SetItemState(UIScrollItemState state)
        {
            throw new NotImplementedException("issue 5");
        }

        public UIScrollItemState GetItemState()
        {
            throw new NotImplementedException("issue 5");
        }

        public void SetBackgroundImage(string imageName, bool isLevelImage)
        {
            throw new NotImplementedException("issue 5");
        }

        public void SetItemCaption(string caption)
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
