/*
 * Collects a scene item once. On invoke it adds the item's ID to the saved ItemSettings and raises
 * the saved collected count by one, capped at the game's maximum. It then flies a sign from the
 * item to the collected-items button and removes the item. FinishAction runs when the flight ends;
 * it copies the saved count into GameManager and destroys the sign. When the component is enabled
 * during play, it removes the item at once if the item is already recorded, or if ItemsCount is no
 * more than the saved collected count.
 */
using JalleTra.Minigame;

namespace JalleTra
{
    [System.Serializable]
    public class AddItemAndRemoveObject : GameplayAction
    {
        [UnityEngine.SerializeField]
        public GameplayObject ActionObject;

        public override bool Invoke()
        {
            // An unset or destroyed object turns the action into a no-op that still succeeds.
            if (this.ActionObject == null || this.ActionObject.Equals(null))
            {
                return true;
            }

            this.settings = (ItemSettings)JalleTra.SettingsSystem.UserSettings.Get(typeof(ItemSettings));
            // A repeat invoke for an ID already recorded changes nothing, so the count rises only
            // once per item.
            if (!this.settings.Contains(this.ActionObject.ID.ID))
            {
                this.settings.AddID(this.ActionObject.ID.ID);
                JalleTra.SettingsSystem.UserSettings.Set(this.settings);
                UserData userData = (JalleTra.UserData)SettingsSystem.UserSettings.Get(typeof(UserData));
                // The new count starts from GameManager's live CollectedItemsCount, not the saved
                // one, and is then clamped. Example: a live count of 9 with a maximum of 10 stores
                // 10, and a live count of 10 also stores 10.
                userData.CollectedItems = UnityEngine.Mathf.Clamp(GameManager.Instance.CollectedItemsCount + 1, 0, GameManager.Instance.MaxItemsCount);
                JalleTra.SettingsSystem.UserSettings.Set(userData);
                // The animation reads the item's position, so it has to start before RemoveObject
                // runs.
                this.StartMoveAnimation();
                this.RemoveObject();
            }

            return true;
        }

        private GameManager manager;

        private void OnEnable()
        {
            if (UnityEngine.Application.isPlaying)
            {
                if (!this.ActionObject.Equals(null))
                {
                    var itemsSettings = (ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings));

                    // Example: with ItemsCount 5 and a saved count of 5, the item is removed on
                    // enable whether or not its ID is recorded.
                    if (itemsSettings.Contains(this.ActionObject.ID.ID) || itemsSettings.ItemsCount <= ((JalleTra.UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems)
                    {
                        if (UnityEngine.Application.isPlaying)
                        {
                            this.RemoveObject();
                        }
                        else
                        {
                            GameManager.Instance.onItemsCollected += this.RemoveObject;
                        }
                    }
                }

                // OnDestroy uses this cached manager to unsubscribe RemoveObject.
                this.manager = GameManager.Instance;
            }
        }

        private void OnDestroy()
        {
            if (this.manager != null)
            {
                this.manager.onItemsCollected -= this.RemoveObject;
            }
        }

        private void RemoveObject()
        {
            if (!this.ActionObject.Equals(null))
            {
                this.ActionObject.Remove();
            }
        }

        private UnityEngine.GameObject moveObject;

        private void StartMoveAnimation()
        {
            // Needs a prefab at ItemSignPrefabPath and scene objects tagged Inventory and
            // CollectedItemsButton. The sign is placed under the inventory's parent at unit scale.
            this.moveObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(GameConstants.ItemSignPrefabPath, typeof(UnityEngine.GameObject))) as UnityEngine.GameObject;
            var inventory = UnityEngine.GameObject.FindGameObjectWithTag("Inventory");
            this.moveObject.transform.parent = inventory.transform.parent;
            this.moveObject.transform.localScale = UnityEngine.Vector3.one;
            this.moveObject.transform.position = this.ActionObject.transform.position;

            var move = this.moveObject.gameObject.GetComponent<MoveHelper>();
            if (move == null || move.Equals(null))
            {
                move = this.moveObject.gameObject.AddComponent<MoveHelper>();
            }

            var target = UnityEngine.GameObject.FindGameObjectWithTag("CollectedItemsButton").transform.position;
            var time = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetSpecialSignAnimationTime();
            // The flight time comes from AppSettings, and FinishAction is called when the flight
            // completes.
            move.StartMoveAnimation(this.moveObject.gameObject.transform.position, target, time, this.FinishAction);
        }

        private void FinishAction()
        {
            // GameManager's count stays behind the saved value until the flight ends.
            GameManager.Instance.CollectedItemsCount = ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems;
            if (this.moveObject != null && !this.moveObject.Equals(null))
            {
                UnityEngine.Object.Destroy(this.moveObject);
            }
        }

        private ItemSettings settings;
    }
}
