using System;

namespace JalleTra
{
    /// <summary>
    /// What an interactive object does on an event: the action, whether it runs only once, and
    /// for ClickWithGameplayObject the inventory object that must be selected.
    /// </summary>
    [Serializable]
    public class GameplayOperation
    {
        public GameplayEvent GameplayEvent;
        public GameplayAction GameplayAction;
        public bool IsOnlyOnce;
        public InventoryObject InventoryObject;
    }
}
