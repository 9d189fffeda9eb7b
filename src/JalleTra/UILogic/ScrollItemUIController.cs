using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// A card of a paged list (a level or a walkthrough): its state, picture and caption.
    /// </summary>
    public class ScrollItemUIController : MonoBehaviour
    {
        /// <summary>
        /// The card's background; a picture that is not a level's is shown on it.
        /// </summary>
        [SerializeField]
        private UISprite backgroundSprite;

        /// <summary>
        /// A level's picture, shown over the background.
        /// </summary>
        [SerializeField]
        private UISprite levelImageSprite;

        /// <summary>
        /// The sign of the card's state (complete, open, closed, locked or hidden).
        /// </summary>
        [SerializeField]
        private UISprite stateSprite;

        [SerializeField]
        private UILabel captionLabel;

        private UIScrollItemState itemState;

        /// <summary>
        /// These sprite names must exist in the atlas used by the state sprite, one for each
        /// UIScrollItemState in its order.
        /// </summary>
        private string[] stateSpriteNames = { "item_complete", "item_open", "item_close", "item_lock", "item_hidden" };

        public void SetItemState(UIScrollItemState state)
        {
            this.itemState = state;
            this.stateSprite.spriteName = this.stateSpriteNames[(int)state];
        }

        public UIScrollItemState GetItemState()
        {
            return this.itemState;
        }

        /// <summary>
        /// A level's picture goes on the level image; any other picture goes on the background,
        /// and the level image is hidden.
        /// </summary>
        public void SetBackgroundImage(string imageName, bool isLevelImage)
        {
            this.levelImageSprite.enabled = isLevelImage;
            if (isLevelImage)
            {
                this.levelImageSprite.spriteName = imageName;
            }
            else
            {
                this.backgroundSprite.spriteName = imageName;
            }
        }

        public void SetItemCaption(string caption)
        {
            this.captionLabel.text = caption;
        }
    }
}
