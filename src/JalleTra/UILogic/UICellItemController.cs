/*
 * Holds one inventory cell's visual state, its sprite and the object in it. PutObjectInCell either
 * animates the object from an activating object's position through its MoveHelper, keeping the
 * cell locked until UnlockCell runs, or snaps it into place. On both paths a pending selection is
 * applied and an optional callback runs once the object is in place. A cell counts as full only in
 * the full, selected or lock state while it holds an object reference, and clicks pass to that
 * object unless the cell is locked.
 */
using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    public class UICellItemController : MonoBehaviour
    {
        public enum CellVisualState
        {
            cell_start,
            cell_empty,
            cell_full,
            cell_selected,
            cell_lock
        }

        [SerializeField]
        private UISprite cellSprite;

        /// <summary>
        /// This starts at cell_start, the enum's default, so the first SetCellState call with any
        /// other state sets the sprite.
        /// </summary>
        private CellVisualState currentCellState;
        private InventoryObject inventoryObjectInCell;
        private int objectInCellID;

        private Action callbackPutObjectInInventory;

        public void InitCell(int width, int height)
        {
            SetCellState(CellVisualState.cell_empty);
            SetCellSize(width, height);
            // The collider gets the sprite's width and height so clicks register across the whole
            // cell.
            this.GetComponent<BoxCollider>().size = new Vector3(width, height);
        }

        public void PutObjectInCell(InventoryObject item, GameObject activatingObject, float moveTime, Action callbackHandler = null)
        {
            // A locked cell that holds an object counts as full, so a cell whose object is still
            // flying in rejects new objects.
            if (IsCellFull())
            {
                Debug.Log("Cell is full, can't add new object");
                return;
            }
            
            // The callback is stored so UnlockCell can run it when the animation finishes. On the
            // snap path it is called directly below.
            callbackPutObjectInInventory = callbackHandler;
            inventoryObjectInCell = item;

            MoveHelper moveObject = item.GetComponent<MoveHelper>();
            // Animating needs the object's NeedAnimation flag, a MoveHelper and an activating
            // object. If any one is missing, the object snaps to the cell instead.
            if (item.NeedAnimation && moveObject != null && activatingObject!=null)
            {
                moveObject.StartMoveAnimation(activatingObject.transform.position, this.gameObject.transform.position, moveTime, UnlockCell);
                SetCellState(CellVisualState.cell_lock);
            }
            else
            {
                item.transform.position = this.gameObject.transform.position;
                SetCellState(CellVisualState.cell_full);
                if (item.selectWhenFinish)
                {
                    item.selectWhenFinish = false;
                    item.IsSelected = true;
                    SetCellState(CellVisualState.cell_selected);
                }

                if(callbackHandler != null)
                {
                    callbackHandler();
                }
            }
        }

        private void UnlockCell()
        {
            SetCellState(CellVisualState.cell_full);
            // The item is selected once, when it lands after being picked up, not after a later move.
            if (inventoryObjectInCell.selectWhenFinish)
            {
                inventoryObjectInCell.selectWhenFinish = false;
                inventoryObjectInCell.IsSelected = true;
                SetCellState(CellVisualState.cell_selected);
            }

            if (callbackPutObjectInInventory != null)
            {
                callbackPutObjectInInventory();
            }
        }

        public void UnlockCellIfNotObjects()
        {
            if (inventoryObjectInCell == null || inventoryObjectInCell.Equals(null))
            {
                SetCellState(CellVisualState.cell_empty);
            }
        }

        public InventoryObject GetObjectFromCell()
        {
            return inventoryObjectInCell;
        }

        public void RemoveInventoryObjectInformation()
        {
            inventoryObjectInCell = null;
            SetCellState(CellVisualState.cell_empty);
        }

        public void SetCellState(CellVisualState cellState)
        {
            // Repeated states are ignored, so the sprite changes only when the state does.
            if (currentCellState == cellState)
            {
                return;
            }
            
            currentCellState = cellState;
            switch (currentCellState)
            {
                case CellVisualState.cell_empty:
                    {
                        cellSprite.spriteName = "cell_empty";
                        break;
                    }
                case CellVisualState.cell_full:
                    {
                        cellSprite.spriteName = "cell_full";
                        break;
                    }
                case CellVisualState.cell_selected:
                    {
                        cellSprite.spriteName = "cell_selected";
                        break;
                    }
                // A locked cell shows the empty sprite while its object is on the way.
                case CellVisualState.cell_lock:
                    {
                        cellSprite.spriteName = "cell_empty";
                        break;
                    }
                default:
                    {
                        Debug.Log("Incorrect cell visual state");
                        break;
                    }
            }
        }

        public void SetCellSize(int width, int height)
        {
            cellSprite.width = width;
            cellSprite.height = height;
        }

        public CellVisualState GetCellState()
        {
            return currentCellState;
        }

        public bool IsCellFull()
        {
            // The state alone is not enough; for example, a cell in the selected state whose
            // object reference is null reports false.
            if (currentCellState == CellVisualState.cell_full || currentCellState == CellVisualState.cell_selected || currentCellState == CellVisualState.cell_lock)
            {
                if (inventoryObjectInCell != null)
                {
                    return true;
                }
            }
            return false;
        }

        void OnClick()
        {
            if (inventoryObjectInCell == null || currentCellState == CellVisualState.cell_lock)
            {
                return;
            }

            inventoryObjectInCell.OnClick();
        }
    }
}
