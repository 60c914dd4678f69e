// Stand-in for NGUI's helpers (not NGUI): adding child objects and components, and the chosen language.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject child = new GameObject();
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public static T AddChild<T>(GameObject parent) where T : Component { return AddChild(parent).AddComponent<T>(); }

    /// <summary>The object's T, or a new one when it has none.</summary>
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T found = go.GetComponent<T>();
        return found != null ? found : go.AddComponent<T>();
    }
}

public static class Localization
{
    public static string language;
}
