using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The level's inventory: the objects the player picked up and the one selected.
    /// </summary>
    public class Inventory : MonoSingleton
    {
        public event Action<InventoryObject> AddedObject;
        public event Action<InventoryObject> RemovedObject;

        private static Inventory m_Instance = null;

        public static Inventory Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (Inventory)InitSingleton(typeof(Inventory));
                    if (m_Instance == null)
                        Debug.LogError("Problem during the creation of " + typeof(Inventory).ToString());
                    else
                        m_Instance.Init();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// The picked up objects in the order they were added.
        /// </summary>
        private List<InventoryObject> addedInventoryObjects = new List<InventoryObject>();
        private InventoryObject selectedObject;
        /// <summary>
        /// The scene object the last added object flies from; null when it appears in its cell at once.
        /// </summary>
        private GameObject objectWithAddToInventoryAction;

        public bool NeedSorting { get; set; }

        /// <summary>
        /// Every inventory object of the level, those not picked up yet included.
        /// </summary>
        public InventoryObject[] InventoryObjects
        {
            get { return (InventoryObject[])Resources.FindObjectsOfTypeAll(typeof(InventoryObject)); }
        }

        /// <summary>
        /// An object destroyed while in the inventory (consumed) no longer counts.
        /// </summary>
        public InventoryObject[] AddedInventoryObjects
        {
            get { return addedInventoryObjects.FindAll(item => !item.IsNull()).ToArray(); }
        }

        public InventoryObject SelectedObject
        {
            get { return selectedObject; }
        }

        /// <summary>
        /// Shows the object and hands it on to AddedObject; from is the scene object it flies from.
        /// </summary>
        public void AddObject(InventoryObject inventoryObject, GameObject from)
        {
            objectWithAddToInventoryAction = from;
            addedInventoryObjects.Add(inventoryObject);
            inventoryObject.SelectionChanged += OnSelectionChanged;
            inventoryObject.IsVisible = true;
            if (AddedObject != null)
            {
                AddedObject(inventoryObject);
            }
        }

        /// <summary>
        /// The object is deselected before it leaves; the inventory bar hides it.
        /// </summary>
        public void RemoveObject(InventoryObject inventoryObject)
        {
            inventoryObject.IsSelected = false;
            inventoryObject.SelectionChanged -= OnSelectionChanged;
            addedInventoryObjects.Remove(inventoryObject);
            if (RemovedObject != null)
            {
                RemovedObject(inventoryObject);
            }
        }

        public bool IsInventoryFull()
        {
            int cellsCount = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetCellsInInventoryCount();
            return AddedInventoryObjects.Length >= cellsCount;
        }

        public void ShowFullMentor()
        {
            MentorController.ShowGameMentor(Localization.Get("mentor_inventory_full"));
        }

        public GameObject GetSelectedObjectWithAddToInventoryAction()
        {
            return objectWithAddToInventoryAction;
        }

        /// <summary>
        /// Only one object is selected at a time: selecting another one deselects the previous.
        /// </summary>
        private void OnSelectionChanged(InventoryObject inventoryObject, bool isSelected)
        {
            if (isSelected)
            {
                InventoryObject previous = selectedObject;
                selectedObject = inventoryObject;
                if (!previous.IsNull() && previous != inventoryObject)
                {
                    previous.IsSelected = false;
                }
            }
            else if (selectedObject == inventoryObject)
            {
                selectedObject = null;
            }
        }
    }
}
