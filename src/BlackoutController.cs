/*
 * Counts requests for a full-screen blackout sprite in a shared static counter: each enable adds
 * one, each disable takes one away, and the sprite is shown only while the count is above zero.
 * The sprite is created lazily from a Resources prefab under the first child of the "UI Root"
 * object and anchored to fill that root.
 */
using UnityEngine;

public static class BlackoutController
{
    /// <summary>
    /// The counter is reset to zero whenever it falls to zero or below, so extra disables cannot
    /// leave a negative balance that would absorb later enables.
    /// </summary>
    private static int _blackoutCounter;
    private static UISprite _blackoutSprite = null;
    private static UISprite BlackoutSprite
    {
        get
        {
            // The Equals(null) check also catches a Unity object that has been destroyed, so a
            // fresh panel is instantiated in that case.
            if (_blackoutSprite == null || _blackoutSprite.Equals(null))
            {
               GameObject blackoutObject = (GameObject)GameObject.Instantiate(Resources.Load("UI/BlackoutPanel", typeof(GameObject)));
               _blackoutSprite = blackoutObject.GetComponentInChildren<UISprite>();
               GameObject uiRoot = GameObject.Find("UI Root");
               blackoutObject.transform.parent = uiRoot.transform.GetChild(0);
               _blackoutSprite.transform.localPosition = Vector3.zero;
               blackoutObject.transform.localPosition = Vector3.zero;
               _blackoutSprite.SetAnchor(uiRoot, 0, 0, 0, 0);
            }
            return _blackoutSprite;
        }
    }

    public static void SetEnableBlackout(bool enabled)
    {
        if (enabled)
        {
            _blackoutCounter++;
        }
        else
        {
           _blackoutCounter--;
        }
        SetActiveBlackoutIfNeed();
    }

    public static void SetEnableBlackout(bool enabled, GameObject parentObject)
    {
        // Moves the sprite under the given parent before the count changes, so the blackout is
        // drawn within that parent's hierarchy.
        if (!BlackoutSprite.gameObject.transform.parent.Equals(parentObject.transform))
        {
            BlackoutSprite.gameObject.transform.parent = parentObject.transform;
        }
        SetEnableBlackout(enabled);
    }

    private static void SetActiveBlackoutIfNeed()
    {
        if (_blackoutCounter > 0)
        {
            BlackoutSprite.enabled = true;
        }
        else
        {
            _blackoutCounter = 0;
            BlackoutSprite.enabled = false;
        }
    }
}
