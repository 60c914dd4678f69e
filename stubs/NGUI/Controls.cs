// Stand-in for NGUI's controls (not NGUI): buttons run onClick on the OnClick message, progress bars
// and sliders run onChange when their value changes; the rest keep what the scripts set.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;
    public Color defaultColor, hover, pressed, disabledColor;
    public float duration;
    public string normalSprite;

    void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public UIWidget foregroundWidget;
    public Transform thumb;
    public FillDirection fillDirection;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current;

    /// <summary>From 0 to 1; a change runs onChange.</summary>
    public float value
    {
        get { return current; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == current) return;
            current = clamped;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIPopupList : MonoBehaviour
{
    public UIAtlas atlas;
    public Font trueTypeFont;
    public List<string> items = new List<string>();
}

public class UIAnchor : MonoBehaviour
{
    public bool runOnlyOnce;
    public GameObject container;
    public Vector2 pixelOffset, relativeOffset;
}

public class UIRoot : MonoBehaviour
{
    /// <summary>The roots that are awake and not destroyed.</summary>
    public static List<UIRoot> list = new List<UIRoot>();

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }
}
