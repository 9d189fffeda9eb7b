using System.Collections.Generic;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// Pages the walkthrough cards; the secret room's card comes after the last level.
    /// </summary>
    public class WalkthroughsPrefabsController : MonoBehaviour
    {
        /// <summary>
        /// Does the list end with the secret room's card? Its walkthrough index is one past the last level.
        /// </summary>
        public bool isSecretRoom;

        /// <summary>
        /// The cards shown at once; card i shows walkthrough StartPrefabIndex + i.
        /// </summary>
        [SerializeField]
        private GameObject[] prefabLevelList;

        /// <summary>
        /// Number of cards visible at once; the start index is capped so all of them have a walkthrough.
        /// </summary>
        private int activePrefabsCount = 3;

        /// <summary>
        /// First card index
        /// </summary>
        private int startPrefabsIndex;

        /// <summary>
        /// Set once the cards are loaded, so Start runs only once.
        /// </summary>
        private bool wasInit;

        public int StartPrefabIndex
        {
            get { return startPrefabsIndex; }
        }

        /// <summary>
        /// Starts from the last completed level, as the level cards do. WalkthroughsMenuController calls it
        /// before checking its buttons; wasInit keeps Unity's own Start from running it twice.
        /// </summary>
        public void Start()
        {
            if (wasInit)
            {
                return;
            }

            startPrefabsIndex = Mathf.Clamp(PackConfigManager.Instance.GetLastCompletedFullLevelIndex(), 0, GetWalkthroughsCount() - activePrefabsCount);
            LoadPrefabs();

            wasInit = true;
        }

        /// <summary>
        /// Moves the cards one step: to the left shows later walkthroughs, to the right earlier ones.
        /// </summary>
        /// <param name="nextLevelIndex">The walkthrough the first card shows next.</param>
        /// <param name="bMoveToLeft">If set to <c>true</c> the cards move to the left.</param>
        public void MovePrefabsToSide(int nextLevelIndex, bool bMoveToLeft)
        {
            if (bMoveToLeft && startPrefabsIndex >= GetWalkthroughsCount() - activePrefabsCount)
            {
                return;
            }
            if (!bMoveToLeft && startPrefabsIndex == 0)
            {
                return;
            }

            startPrefabsIndex = nextLevelIndex;
            LoadPrefabs();
        }

        int GetWalkthroughsCount()
        {
            return PackConfigManager.Instance.GetFullLevelList().Count + (isSecretRoom ? 1 : 0);
        }

        void LoadPrefabs()
        {
            for (int i = 0; i < prefabLevelList.Length; ++i)
            {
                LoadWalkthroughInformation(prefabLevelList[i], startPrefabsIndex + i);
            }
        }

        void LoadWalkthroughInformation(GameObject walkthroughUIObject, int levelIndex)
        {
            walkthroughUIObject.GetComponent<WalkthroughsUIClickController>().CurrentLevelIndex = levelIndex;

            WalkthroughsUIController walkthroughUIController = walkthroughUIObject.GetComponent<WalkthroughsUIController>();
            List<GameLevel> levels = PackConfigManager.Instance.GetFullLevelList();

            if (levelIndex == levels.Count)
            {
                // The secret room's walkthrough stays hidden until every item is collected.
                walkthroughUIController.SetItemState(GameManager.Instance.IsItemCollected ? UIScrollItemState.item_Open : UIScrollItemState.item_Hidden);
                walkthroughUIController.SetBackgroundImage("SecretRoom", true);
                walkthroughUIController.SetItemCaption(Localization.Get("secretRoom"));
                return;
            }

            GameLevel level = levels[levelIndex];
            switch (level.CurrentLevelState)
            {
            // A level of a pack not bought yet shows locked, as the bonus menu sells it.
            case LevelState.Level_UnKnown:
            case LevelState.Level_Lock: walkthroughUIController.SetItemState(UIScrollItemState.item_Lock); break;
            case LevelState.Level_Close: walkthroughUIController.SetItemState(UIScrollItemState.item_Close); break;
            case LevelState.Level_Open: walkthroughUIController.SetItemState(UIScrollItemState.item_Open); break;
            case LevelState.Level_Complete: walkthroughUIController.SetItemState(UIScrollItemState.item_Complete); break;
            case LevelState.Level_Hidden: walkthroughUIController.SetItemState(UIScrollItemState.item_Hidden); break;
            }

            walkthroughUIController.SetBackgroundImage(level.LevelSceneName, true);
            walkthroughUIController.SetItemCaption(Localization.Get(level.LevelName));
        }
    }
}
