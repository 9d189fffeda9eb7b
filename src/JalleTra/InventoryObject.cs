/*
 * Makes an inventory item clickable and persistable. OnClick branches on whether
 * Inventory.Instance has a selected object. If it has one, operations are processed with that
 * object, and the selection is cleared when the object is this item. Otherwise click operations
 * run and the item selects itself, which raises SelectionChanged through IsSelected. Save writes
 * click, active and visible state to a per-ID XML file that Restore reads back.
 * InvokeGameplayAction passes this GameObject to inventory-adding actions.
 */
using System;
using System.IO;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    ///     InventoryObject is an interactive object, shown in inventory
    /// </summary>
    [ExecuteInEditMode]
    public class InventoryObject : InteractiveObject, ISerializableObject
    {
        private bool _isSelected;
        public bool selectWhenFinish;
        private bool _isClicked;
        private bool needAnimation = true;
        [SerializeField] private bool AutoSizeScale = true;

        public event Action<InventoryObject, bool> SelectionChanged;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Equal assignments are ignored, so SelectionChanged fires only on a real change.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnSelectedChanged(value);
                }
            }
        }

        public bool NeedAnimation
        {
            get { return needAnimation; }
            set { needAnimation = value; }
        }

        private void Awake()
        {
            // When AutoSizeScale is set, this expects a UIWidget on the same GameObject and forces
            // it to 75 by 75.
            if (AutoSizeScale)
            {
                var widget = GetComponent<UIWidget>();
                widget.width = 75;
                widget.height = 75;
            }
        }

        /// <summary>
        ///     Process click event
        /// </summary>
        public override void OnClick()
        {
            var selectedObject = Inventory.Instance.SelectedObject;
            if (!selectedObject.IsNull())
            {
                ProcessOperations(selectedObject);
                // Deselection happens only when the selected object is this item.
                if (!selectedObject.IsNull() && selectedObject == this)
                {
                    selectedObject.IsSelected = false;
                }
            }
            else
            {
                var gameplayEvent = GameplayEvent.SimpleClick;
                // SimpleClick operations run on every click, before the first-or-later click
                // operations.
                ProcessOperations(gameplayEvent);

                // For example, the first click runs SimpleClick then FirstClick, and every later
                // click runs SimpleClick then NotFirstClick. This flag is saved and restored.
                if (_isClicked)
                {
                    gameplayEvent = GameplayEvent.NotFirstClick;
                }
                else
                {
                    _isClicked = true;
                    gameplayEvent = GameplayEvent.FirstClick;
                }
                ProcessOperations(gameplayEvent);
                //Select selected object
                if (!this.IsNull())
                {
                    IsSelected = true;
                }
            }
        }

        private void OnSelectedChanged(bool isSelected)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, isSelected);
            }
        }

        //ISerializableObject implementation
        public void Save()
        {
            var settings = new InventoryObjectSerialization();
            settings.ID = ID.ID;
            settings.isClicked = _isClicked;
            settings.isActive = IsActive;
            settings.isVisible = IsVisible;

            // For example, ID 5 is written to SavedData/InventoryObjects/IO5.xml under
            // persistentDataPath.
            var path = Path.Combine(Application.persistentDataPath, "SavedData/InventoryObjects/" + "IO" + ID.ID + ".xml");
            settings.WriteFile(path);
        }

        public void Restore(IXmlSerialization settings)
        {
            // A settings object of another IXmlSerialization type makes this cast throw
            // InvalidCastException.
            var ioSettings = (InventoryObjectSerialization) settings;
            _isClicked = ioSettings.isClicked;
            IsActive = ioSettings.isActive;
            IsVisible = ioSettings.isVisible;
        }

        protected override bool InvokeGameplayAction(GameplayAction gameAction)
        {
            var currentType = gameAction.GetType();
            if (currentType == typeof (AddObjectToInventory))
            {
                // Adding turns inventory sorting off, while removing-and-adding turns it on. Both
                // pass this GameObject as the action's argument.
                Inventory.Instance.NeedSorting = false;
                return base.InvokeGameplayAction(gameAction, new object[] {gameObject});
            }
            if (currentType == typeof (RemoveObjectAndAddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = true;
                return base.InvokeGameplayAction(gameAction, new object[] {gameObject});
            }
            return base.InvokeGameplayAction(gameAction);
        }
    }
}
