/*
 * Extension helpers for Unity and NGUI objects. They parse hex colors, switch a whole hierarchy on
 * or off, read or replace one position axis, reset button tints and attach analytics reporting to
 * button clicks.
 */
using UnityEngine;
using System.Globalization;
using FenriVo;

public static class Tools
{
    /// <summary>
    /// After removing '#', reads three two-digit hex pairs as red, green and blue, each divided by
    /// 255. Alpha is left at 1. "#FF8000" gives (1, 0.502, 0). Fewer than six digits make Substring
    /// throw.
    /// </summary>
    public static Color HexToColor(this Color c, string hex)
     {
       hex = hex.Replace ("#", string.Empty);
       int r = int.Parse(hex.Substring(0, 2), NumberStyles.AllowHexSpecifier);
       int g = int.Parse(hex.Substring(2, 2), NumberStyles.AllowHexSpecifier);
       int b = int.Parse(hex.Substring(4, 2), NumberStyles.AllowHexSpecifier);
       return new Color((float)r/255, (float)g/255, (float)b/255);
     }

    /// <summary>
    /// Sets the object, then each descendant depth-first, to the same state. The two branches
    /// differ only in the value they pass down.
    /// </summary>
    public static void SetActiveWithChildren(this GameObject obj, bool state)
    {
        if (state)
        {
            obj.SetActive(true);
            if (obj.transform.childCount != 0)
                foreach (Transform child in obj.transform)
                    SetActiveWithChildren(child.gameObject, true);
        }
        else
        {
            obj.SetActive(false);
            if (obj.transform.childCount != 0)
                foreach (Transform child in obj.transform)
                    SetActiveWithChildren(child.gameObject, false);
        }
    }

    /// <summary>
    /// position returns a Vector3 copy, so a whole new vector is assigned, keeping the other two
    /// world axes.
    /// </summary>
    public static void SetPositionX(this Transform t, float newX){t.position = new Vector3(newX, t.position.y, t.position.z);}
    public static void SetPositionY(this Transform t, float newY){t.position = new Vector3(t.position.x, newY, t.position.z);}
    public static void SetPositionZ(this Transform t, float newZ){t.position = new Vector3(t.position.x, t.position.y, newZ);}

    public static float GetPositionX(this Transform t){return t.position.x;}
    public static float GetPositionY(this Transform t){return t.position.y;}
    public static float GetPositionZ(this Transform t){return t.position.z;}

    /// <summary>
    /// All four state tints become white, so the button shows no color change on hover, press or
    /// disable.
    /// </summary>
    public static void ResetColorParametrs(this UIButton b)
    {
        b.defaultColor = Color.white;
        b.hover = Color.white;
        b.pressed = Color.white;
        b.disabledColor = Color.white;
    }

    /// <summary>
    /// Each click then reports the given name to EventManager, alongside any existing click
    /// handlers.
    /// </summary>
    public static void AMAnaliticsListenOnClickEvent(this UIButton b, string name)
    {
        EventDelegate.Add(b.onClick, delegate(){
            EventManager.ButtonClick(name);
        });
    }

    public static void AMAnaliticsListenInAppEnterEvent(this UIButton b)
    {
        EventDelegate.Add(b.onClick, delegate(){
            EventManager.InappShopButtonClick();
        });
    }
}
