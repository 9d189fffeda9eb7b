// Small replacement for the NGUI interface kit, written from the game's calls: widgets with
// anchors, sprites, labels, panels, the UI root, atlases, the UI camera that delivers a click to a
// touched object, NGUITools and the localization table.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint { relative = 1f };
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint { relative = 1f };
    public float alpha = 1f;
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    /// <summary>Anchors all four sides to the target with the given pixel offsets.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        foreach (var anchor in new[] { leftAnchor, bottomAnchor, rightAnchor, topAnchor })
        {
            anchor.target = go.transform;
        }
        leftAnchor.absolute = left;
        bottomAnchor.absolute = bottom;
        rightAnchor.absolute = right;
        topAnchor.absolute = top;
        UpdateAnchors();
    }

    /// <summary>Sizes the widget from the sides anchored to a target.</summary>
    public void UpdateAnchors()
    {
        if (leftAnchor.target != null && rightAnchor.target != null)
        {
            width = Side(rightAnchor, true) - Side(leftAnchor, true);
        }
        if (bottomAnchor.target != null && topAnchor.target != null)
        {
            height = Side(topAnchor, false) - Side(bottomAnchor, false);
        }
    }

    private static int Side(AnchorPoint anchor, bool horizontal)
    {
        float size = 0f;
        var widget = anchor.target.GetComponent<UIWidget>();
        var root = anchor.target.GetComponent<UIRoot>();
        if (widget != null)
        {
            size = horizontal ? widget.width : widget.height;
        }
        else if (root != null)
        {
            size = horizontal ? root.manualHeight * (float)Screen.width / Screen.height : root.manualHeight;
        }
        return (int)(anchor.relative * size) + anchor.absolute;
    }

    public void Update()
    {
        UpdateAnchors();
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UIPanel : UIRect
{
    public int sortingOrder;

    /// <summary>Lays out the panel's widgets again.</summary>
    public void UpdateAnchors()
    {
        foreach (var widget in GetComponentsInChildren<UIWidget>(true))
        {
            widget.UpdateAnchors();
        }
    }

    public void Update()
    {
        UpdateAnchors();
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles
    }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}

public class UIAtlas : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
    public static bool IsInverseTouchActive;

    /// <summary>
    /// A touch on the object: like NGUI it reaches only an active object whose collider is on,
    /// and sends OnClick to its scripts. Returns whether the click was delivered.
    /// </summary>
    public static bool Click(GameObject touched)
    {
        var collider = touched == null ? null : touched.GetComponent<Collider>();
        if (collider == null || !collider.enabled || !touched.activeInHierarchy)
        {
            return false;
        }
        Host.SendMessageTo(touched, "OnClick");
        return true;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    /// <summary>Adds a box collider the size of the object's widget, unless it has a collider.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        var box = go.GetComponent<BoxCollider>();
        if (box == null && go.GetComponent<Collider>() == null)
        {
            box = go.AddComponent<BoxCollider>();
            var widget = go.GetComponent<UIWidget>();
            if (widget != null)
            {
                box.size = new Vector3(widget.width, widget.height, 1f);
            }
        }
        return box;
    }
}

/// <summary>
/// Looks keys up in the "Localization" table of the game's Resources: one "key,text" line each,
/// after a "KEY,..." header. A key that is not there comes back as it is.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> table;

    public static string Get(string key)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            var asset = Resources.Load<TextAsset>("Localization");
            if (asset != null)
            {
                foreach (var line in asset.text.Split('\n'))
                {
                    int comma = line.IndexOf(',');
                    if (comma > 0 && !line.StartsWith("KEY,"))
                    {
                        table[line.Substring(0, comma).Trim()] = line.Substring(comma + 1).Trim().Trim('"');
                    }
                }
            }
        }
        string value;
        return table.TryGetValue(key, out value) ? value : key;
    }
}
