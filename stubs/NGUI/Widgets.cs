// Stand-in for NGUI's widgets (not NGUI): widgets, sprites, atlases and labels keep what the scripts
// set; nothing is drawn and anchors are not laid out.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)System.Math.Floor(absolute + 0.5f);
        }
    }

    public int depth, width, height;
    public float alpha = 1f;
    public Pivot pivot;
    public AspectRatioSource keepAspectRatio;
    public float aspectRatio;
    public bool autoResizeBoxCollider;
    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), topAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint();

    public void SetAnchor(GameObject go) { SetAnchor(go, 0, 0, 0, 0); }
    public void SetAnchor(Transform t) { SetAnchor(t.gameObject, 0, 0, 0, 0); }

    /// <summary>All four anchors to go: left and bottom to its start, right and top to its end, at these offsets.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = go.transform;
        leftAnchor.Set(0f, left);
        bottomAnchor.Set(0f, bottom);
        rightAnchor.Set(1f, right);
        topAnchor.Set(1f, top);
    }

    /// <summary>There is no layout, so nothing to recompute.</summary>
    public void ResetAnchors() { }
}

public class UISpriteData
{
    public string name;
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData sprite in spriteList)
            if (sprite.name == name) return sprite;
        return null;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    public UISpriteData GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public Font trueTypeFont;
    public string text;
    public int fontSize;
    public Overflow overflowMethod;
}
