/*
 * Builds a vertical column of cellCount cells from a prefab under this object and returns their
 * controllers. The background and caption are refreshed first so their sizes are current. Each
 * cell is then sized from the background width, capped, and stacked downward from just below the
 * caption.
 */
using JalleTra.UILogic;
using UnityEngine;
using System.Collections.Generic;

namespace JalleTra.UILogic
{
public class InventoryCellBuilder : MonoBehaviour
{
    [SerializeField]
    private UISprite backgroundPanel;
    [SerializeField]
    private UILabel topCaption;
    [SerializeField]
    private GameObject cellPrefab;
    [SerializeField]
    private int cellCount = 6;
    [SerializeField]
    private int cellWidthBgOffset = 4;
    [SerializeField]
    private int cellDYOffset;
    [SerializeField]
    private float cellActiveSpace = 540f;
    [SerializeField]
    private float startDYspace;

    private const int maxCellWidth = 110;
    private float scaleFactor;
    public List<UICellItemController> BuildCellsUIAndGetList()
    {
        var generatedCells = new List<UICellItemController>();
        backgroundPanel.GetComponent<UISprite>().UpdateAnchors();
        backgroundPanel.GetComponent<UISprite>().Update();
        topCaption.Update();
        // Spacing is scaled against a 640-unit reference height. A background 320 high gives 0.5,
        // which halves startDYspace.
        scaleFactor = (float)backgroundPanel.height/640;
        Vector3 startPos = (topCaption.transform.localPosition + Vector3.down*(topCaption.height/2 + startDYspace * scaleFactor));
        startPos.x = 0;
        for (int i = 0; i < cellCount; i ++)
        {
            GameObject cell = GameObject.Instantiate(cellPrefab);
            cell.transform.parent = this.gameObject.transform;
            cell.transform.localScale = cellPrefab.transform.localScale;
            cell.transform.localRotation = cellPrefab.transform.localRotation;
            // The width is the background width minus an offset on each side, then capped at
            // maxCellWidth. For example, a 300-wide background with offset 4 gives 292, which is
            // cut to 110.
            cell.GetComponent<UISprite>().width = backgroundPanel.width - cellWidthBgOffset*2;
           
            UISprite innerBackground = cell.GetComponent<UISprite>(); 
            if(innerBackground.width > maxCellWidth)
            {
                innerBackground.width = maxCellWidth;
            }

            // With the defaults this is 540 / 6 + 1 = 91, because the +1 is added after the
            // division. A cellCount of zero skips the loop, and an empty list is returned.
            innerBackground.height = (int)(cellActiveSpace / cellCount + 1);
            // Each cell's centre sits half a cell height below startPos, plus i full heights and
            // gaps. With height 91 and offset 0, the third cell (i = 2) is 45 + 182 = 227 below.
            cell.transform.localPosition = startPos + Vector3.down*(innerBackground.height/2 + i*(innerBackground.height + cellDYOffset));
            cell.GetComponent<UICellItemController>().InitCell(innerBackground.width, innerBackground.height);
            generatedCells.Add(cell.GetComponent<UICellItemController>());
        }
        return generatedCells;
    }
}
}
