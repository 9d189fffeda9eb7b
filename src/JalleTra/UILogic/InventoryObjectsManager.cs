/*
 * Mirrors an Inventory's objects in a row of UI cells built by InventoryCellBuilder. Awake
 * subscribes to the inventory's add and remove events, and Start builds the cells and replays the
 * objects already present, which covers additions made before the cells existed. Adding places an
 * object in the first free cell using an animation time from AppSettings and hooks its selection
 * event so the cell can be recolored. Removing empties the object's cell and, a moment later, may
 * compact the row by moving items up one cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalleTra.UILogic
{
    public class InventoryObjectsManager : MonoBehaviour
    {
        [SerializeField]
        private Inventory _inventory;
        [SerializeField]
        private InventoryCellBuilder _cellBuilder;

        private List<UICellItemController> cellList;

        private void Awake()
        {
            _inventory.AddedObject += AddedObjectToInventory;
            _inventory.RemovedObject += RemovedObjectFromInventory;
        }

        private void Start()
        {
            if (_cellBuilder != null)
            {
                cellList = _cellBuilder.BuildCellsUIAndGetList();
            }

            // Replaying is harmless for objects that already have a cell, because
            // AddedObjectToInventory skips any object already held in one.
            for (int i = 0; i < _inventory.AddedInventoryObjects.Length; i++)
            {
                AddedObjectToInventory(_inventory.AddedInventoryObjects[i]);
            }
        }

        private void AddedObjectToInventory(InventoryObject item)
        {
            Debug.Log("add object to visual inventory");

            // Nothing happens when every cell is full, when the cells are not built yet, or when
            // the object already sits in a cell.
            if (IsEmptyCellInList() && !IsObjectInList(item))
            {
                int firstEmptyCell = GetFirstEmptyCellIndex();
                float moveTime = 0.0f;
                // When the inventory needs sorting, the in-inventory animation time is used and
                // the row is compacted once the object lands. Otherwise the to-inventory time is
                // used and no callback is passed.
                if (_inventory.NeedSorting)
                {
                    moveTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetAnimationInInventoryTime();
                    cellList[firstEmptyCell].PutObjectInCell(item, _inventory.GetSelectedObjectWithAddToInventoryAction(), moveTime, SortInventoryObjects);
                }
                else
                {
                    moveTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetAnimationToInventoryTime();
                    cellList[firstEmptyCell].PutObjectInCell(item, _inventory.GetSelectedObjectWithAddToInventoryAction(), moveTime);
                }
                // The subscription is made only after the object has a cell, so each selection
                // change maps back to a cell index.
                item.SelectionChanged += SelectObjectInInventory;
            }
        }

        private void RemovedObjectFromInventory(InventoryObject item)
        {
            int cellIndex = GetCellIndexWithCurrentObject(item);
            if (cellIndex >= 0)
            {
                item.SelectionChanged -= SelectObjectInInventory;
                // The object is hidden before the cell reference is cleared, because
                // GetObjectFromCell returns null afterwards.
                cellList[cellIndex].GetObjectFromCell().IsVisible = false;
                cellList[cellIndex].RemoveInventoryObjectInformation();
                cellList[cellIndex].SetCellState(UICellItemController.CellVisualState.cell_empty);
            }
            // CheckSorting runs 0.1 seconds later by name, even when the removed object had no
            // cell.
            Invoke("CheckSorting", 0.1f);
        }

        private void CheckSorting()
        {
            if (!_inventory.NeedSorting)
            {
                SortInventoryObjects();
            }
        }

        private void SelectObjectInInventory(InventoryObject item, bool isSelected)
        {
            int cellIndex = GetCellIndexWithCurrentObject(item);
            if (cellIndex < 0)
            {
                Debug.Log("Incorrent cell index");
                return;
            }

            if (isSelected)
            {
                cellList[cellIndex].SetCellState(UICellItemController.CellVisualState.cell_selected);
            }
            else
            {
                // On deselect, a cell that no longer counts as full, such as one whose object
                // reference is null, is cleared to empty.
                if (cellList[cellIndex].IsCellFull())
                {
                    cellList[cellIndex].SetCellState(UICellItemController.CellVisualState.cell_full);
                }
                else
                {
                    cellList[cellIndex].RemoveInventoryObjectInformation();
                    cellList[cellIndex].SetCellState(UICellItemController.CellVisualState.cell_empty);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the inventory and the items in its cells, which may outlive this
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            _inventory.AddedObject -= AddedObjectToInventory;
            _inventory.RemovedObject -= RemovedObjectFromInventory;
            if (cellList != null)
            {
                for (int i = 0; i < cellList.Count; i++)
                {
                    if (cellList[i].GetObjectFromCell() != null)
                    {
                        cellList[i].GetObjectFromCell().SelectionChanged -= SelectObjectInInventory;
                    }
                }
                cellList.Clear();
            }
        }

        private bool IsEmptyCellInList()
        {
            if (cellList == null || cellList.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < cellList.Count; i++)
            {
                if (!cellList[i].IsCellFull())
                {
                    return true;
                }
            }

            return false;
        }

        public int GetFirstEmptyCellIndex()
        {
            for (int i = 0; i < cellList.Count; i++)
            {
                if (!cellList[i].IsCellFull())
                {
                    return i;
                }
            }

            Debug.Log("Empty cell was not founded");
            return -1;
        }

        /// <summary>
        /// The Space key forces a sort on any platform.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                SortInventoryObjects();
            }
        }

        /// <summary>
        /// Returns early when there are no objects, when the objects fill or exceed the configured
        /// cell count, or when no cell is free. For example, with cells A, empty, B, C: i=2 moves B
        /// into cell 1 and empties cell 2, then i=3 finds cell 2 empty and moves C there, leaving
        /// A, B, C, empty.
        /// </summary>
        public void SortInventoryObjects()
        {
            Debug.Log("SORT");
            int inventoryCellCount = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetCellsInInventoryCount();

            if (_inventory.AddedInventoryObjects.Length == 0
                || _inventory.AddedInventoryObjects.Length >= inventoryCellCount
                || !IsEmptyCellInList()
                )
            {
                return;
            }

            int firstEmptyCellIndex = GetFirstEmptyCellIndex();
            // An empty last cell has no cell after it to move up.
            if (firstEmptyCellIndex >= cellList.Count - 1)
            {
                return;
            }

            for (int i = firstEmptyCellIndex + 1; i < cellList.Count; i++)
            {
                if (i != cellList.Count - 1)
                {
                    MoveCellItemUp(i);
                }
                else
                {
                    // Only the last cell's move passes CleanEmpty, which runs once that move has
                    // landed.
                    MoveCellItemUp(i, true);
                }
            }
        }

        public void MoveCellItemUp(int cellIndex, bool lastIndex = false)
        {
            if (cellIndex == 0)
            {
                return;
            }

            // An item moves only from a full cell into an empty cell above it. A locked cell
            // counts as full, so an item that is still animating is neither moved nor overwritten.
            if (cellList[cellIndex-1].IsCellFull() || !cellList[cellIndex].IsCellFull())
            {
                return;
            }

            InventoryObject currentCellItem = cellList[cellIndex].GetObjectFromCell();
            if (currentCellItem == null)
            {
                return;
            }

            cellList[cellIndex].RemoveInventoryObjectInformation();
            cellList[cellIndex].SetCellState(UICellItemController.CellVisualState.cell_empty);
            float moveTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetAnimationInInventoryTime();
            if (!lastIndex)
            {
                // The source cell's GameObject is the start point of the move animation.
                cellList[cellIndex - 1].PutObjectInCell(currentCellItem, cellList[cellIndex].gameObject, moveTime);
            }
            else
            {
                cellList[cellIndex - 1].PutObjectInCell(currentCellItem, cellList[cellIndex].gameObject, moveTime, CleanEmpty);
            }
        }

        /// <summary>
        /// Only cells whose object reference is null or destroyed are reset to empty. Cells that
        /// hold objects keep their state.
        /// </summary>
        private void CleanEmpty()
        {
            for (int i = 0; i < cellList.Count; i++)
            {
                cellList[i].UnlockCellIfNotObjects();
            }
        }

        private bool IsObjectInList(InventoryObject item)
        {
            if (cellList == null || cellList.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < cellList.Count; i++)
            {
                if (cellList[i].GetObjectFromCell() == item)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Before Start has built the cells no object has one, as with additions raised that early.
        /// </summary>
        public int GetCellIndexWithCurrentObject(InventoryObject item)
        {
            for (int i = 0; cellList != null && i < cellList.Count; i++)
            {
                if (cellList[i].GetObjectFromCell() == item)
                {
                    return i;
                }
            }

            Debug.Log("Object not found in cell list");
            return -1;
        }
    }
}
