/*
 * Keeps a label showing the collected item count. It writes the current count on Start, then
 * subscribes to GameManager's change event and unsubscribes on destroy.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
    public class UIItemsCountCaptionController : MonoBehaviour
    {
        private GameManager manager;
        void Start()
        {
            this.updateText(GameManager.Instance.CollectedItemsCount);
            GameManager.Instance.onItemsCountChanged += this.updateText;
            // The manager is cached so OnDestroy can unsubscribe without going through the
            // singleton.
            manager = GameManager.Instance;
        }

        void updateText(int count)
        {
            this.gameObject.GetComponent<UILabel>().text = count.ToString();
        }

        void OnDestroy()
        {
            if (manager != null)
            {
                manager.onItemsCountChanged -= this.updateText;
            }
        }
    }
}
