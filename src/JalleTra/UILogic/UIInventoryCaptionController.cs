/*
 * Sets the inventory caption once at Start: localized secret-room text in a secret room, the fixed
 * word Inventory when the pack or level index is negative, and otherwise the localized name of the
 * current level.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
    public class UIInventoryCaptionController : MonoBehaviour
    {
        void Start()
        {
            if (GameManager.Instance.IsSecretRoom)
            {
                this.gameObject.GetComponent<UILabel>().text = Localization.Get("secretRoom");
            }
            else
            {
                if (PackConfigManager.Instance.ActualPackIndex < 0 || PackConfigManager.Instance.ActualLevelIndex < 0)
                {
                    this.gameObject.GetComponent<UILabel>().text = "Inventory";
                    Debug.Log("Inventory");
                }
                else
                {
                    this.gameObject.GetComponent<UILabel>().text = Localization.Get(PackConfigManager.Instance.GetActualLevel().LevelName);
                }
            }
        }
    }
}
