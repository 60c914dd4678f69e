// Stand-in for NGUI's tweeners (not NGUI): while enabled, a tweener moves its factor towards the end
// of its direction over duration seconds, applies the value, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    /// <summary>Maps the factor to the applied value; null is linear.</summary>
    public AnimationCurve animationCurve;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>How far the tween is, from 0 (from) to 1 (to).</summary>
    public float factor;
    /// <summary>1 plays forward, -1 backward.</summary>
    public int direction = 1;

    public void Play() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }

    void Update()
    {
        factor = Mathf.Clamp01(factor + direction * (duration > 0f ? Time.deltaTime / duration : 1f));
        Apply(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
        if (factor != (direction > 0 ? 1f : 0f)) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Sets the object's tweened property for value (0 is from, 1 is to).</summary>
    protected abstract void Apply(float value);
}

public class TweenAlpha : UITweener
{
    public float from, to = 1f;

    /// <summary>Sets the alpha of the object's widget, if it has one.</summary>
    protected override void Apply(float value)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * value;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Apply(float value) { transform.localScale = from * (1f - value) + to * value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Apply(float value) { transform.eulerAngles = from * (1f - value) + to * value; }
}
