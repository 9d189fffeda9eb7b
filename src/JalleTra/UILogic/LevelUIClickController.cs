using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// A click on a level card.
    /// </summary>
    public class LevelUIClickController : MonoBehaviour
    {
        /// <summary>
        /// The card's level as a full index, set by SelectLevelPrefabsController.
        /// </summary>
        public int CurrentLevelIndex { get; set; }

        /// <summary>
        /// Needs a LevelUIController on the same object. An open or completed level starts; a hidden
        /// one leads to the items status and a locked one to the bonus menu, both returning to
        /// SelectLevelMenu; a closed one does nothing.
        /// </summary>
        void OnClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            UIScrollItemState state = this.gameObject.GetComponent<LevelUIController>().GetItemState();
            if (state == UIScrollItemState.item_Open || state == UIScrollItemState.item_Complete)
            {
                PackConfigManager.Instance.SetActualPackByFullIndex(this.CurrentLevelIndex);
                PackConfigManager.Instance.SetActualIndexByFull(this.CurrentLevelIndex);
                Application.LoadLevel(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
            }
            else if (state == UIScrollItemState.item_Hidden)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "SelectLevelMenu";
                Application.LoadLevel("ItemCollectionStatus");
            }
            else if (state == UIScrollItemState.item_Lock)
            {
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
                Application.LoadLevel("BonusMenu");
            }
        }
    }
}
