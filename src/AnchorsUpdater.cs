/*
 * On Awake, forces an NGUI panel on this object to update, re-anchor, then update again.
 */
using UnityEngine;

public class AnchorsUpdater : MonoBehaviour 
{
    void Awake()
    {
        UIPanel panel = this.gameObject.GetComponent<UIPanel>();
        if (panel != null && !panel.Equals(null))
        {
            panel.Update();
            panel.UpdateAnchors();
            panel.Update();
        }
    }

}
