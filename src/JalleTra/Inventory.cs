using System;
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

        public static Inventory Instance
        {
            get { throw new NotImplementedException("issue 4"); }
        }

        public bool NeedSorting { get; set; }

        public InventoryObject[] InventoryObjects
        {
            get { throw new NotImplementedException("issue 4"); }
        }

        public InventoryObject[] AddedInventoryObjects
        {
            get { throw new NotImplementedException("issue 4"); }
        }

        public InventoryObject SelectedObject
        {
            get { throw new NotImplementedException("issue 4"); }
        }

        public void AddObject(InventoryObject inventoryObject, GameObject from)
        {
            throw new NotImplementedException("issue 4");
        }

        public void RemoveObject(InventoryObject inventoryObject)
        {
            throw new NotImplementedException("issue 4");
        }

        public bool IsInventoryFull()
        {
            throw new NotImplementedException("issue 4");
        }

        public void ShowFullMentor()
        {
            throw new NotImplementedException("issue 4");
        }

        public GameObject GetSelectedObjectWithAddToInventoryAction()
        {
            throw new NotImplementedException("issue 4");
        }
    }
}
