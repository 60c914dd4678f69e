/*
 * Builds NGUI widgets at runtime from the assigned atlas and font: buttons, labels, empty widgets,
 * sprites, sliders and popup lists. Creators add a child under a parent that must have a UIWidget,
 * since its size or depth is read; labels and sprites get depth one above it, widgets the same.
 * Most attach a UIAnchor to the parent that keeps updating, and SetAnchors later moves such
 * objects by pixel and relative offsets. CreateSlider combines CreateSprite, CreateWidget and
 * AddBoxCollider into one control.
 */
using UnityEngine;

public class UserInterfaceTemplate : MonoBehaviour
{
    public UIAtlas _Atlas;
    public Font _Font;

    /*** BUTTON CREATION *****/
    public void AddButton(GameObject _Obj)
    {
        // A collider is added only when missing, because NGUI needs one to detect clicks.
        // AddBoxCollider needs a UIWidget on the object.
        if(_Obj.GetComponent<BoxCollider>() == null)AddBoxCollider(_Obj);
        // A new UIButton is added on every call, and the click handler looks it up again with
        // GetComponent.
        EventDelegate.Add(_Obj.AddComponent<UIButton>().onClick, delegate(){
            //This part will work when this button is clicked
            Tools.ResetColorParametrs(_Obj.GetComponent<UIButton>());
            
            Debug.Log(_Obj.name + " pressed");
        });
        // Analytics report the object's name at the time of this call.
        Tools.AMAnaliticsListenOnClickEvent(_Obj.GetComponent<UIButton>(), _Obj.name);
    }
    /************************/

    /********* LABEL CREATION **********/
    public GameObject CreateLabel(GameObject parent, string name, string text)
    {
        GameObject _Obj = NGUITools.AddChild(parent);
        _Obj.name = name;
        UILabel _Label = _Obj.AddComponent<UILabel>();

        _Label.trueTypeFont = _Font;
        _Label.text = text;
        // Depth one above the parent draws the label on top. A parent without UIWidget makes this
        // line throw.
        _Label.depth = parent.GetComponent<UIWidget>().depth + 1;
        // Zero offsets on all four sides stretch the label over the parent, and ShrinkContent
        // scales the 100-point text down to fit.
        _Label.SetAnchor(parent,0,0,0,0);
        _Label.overflowMethod = UILabel.Overflow.ShrinkContent;
        _Label.fontSize = 100;
        return _Obj;
    }

    /// <summary>
    /// Unlike CreateLabel, this puts the label on the given object rather than on a new child.
    /// </summary>
    public void AddLabel(GameObject widget, string text)
    {
        UILabel _Label = widget.AddComponent<UILabel>();

        _Label.trueTypeFont = _Font;
        _Label.text = text;
        _Label.SetAnchor(widget,0,0,0,0);
        _Label.overflowMethod = UILabel.Overflow.ShrinkContent;
        _Label.fontSize = 100;
        _Label.depth = widget.GetComponent<UIWidget>().depth + 1;
    }

    public GameObject CreateWidget(GameObject parent, string name)
    {
        GameObject _Obj = NGUITools.AddChild(parent);
        _Obj.name = name;
        UIWidget Widget = _Obj.AddComponent<UIWidget>();
        // Copies the parent's size and depth, not depth plus one.
        Widget.width = parent.GetComponent<UIWidget>().width;
        Widget.height = parent.GetComponent<UIWidget>().height;
        Widget.depth = parent.GetComponent<UIWidget>().depth;

        UIAnchor _Anchor = _Obj.AddComponent<UIAnchor>();
        // With runOnlyOnce off, the anchor keeps repositioning the object relative to its
        // container.
        _Anchor.runOnlyOnce = false;
        _Anchor.container = parent;

        return _Obj;
    }

    /// <summary>
    /// Same as the overload above, but with an explicit size instead of the parent's.
    /// </summary>
    public GameObject CreateWidget(GameObject parent, string name, int width, int height)
    {
        GameObject _Obj = NGUITools.AddChild(parent);
        _Obj.name = name;
        UIWidget Widget = _Obj.AddComponent<UIWidget>();
        Widget.width = width;
        Widget.height = height;
        Widget.depth = parent.GetComponent<UIWidget>().depth;

        UIAnchor _Anchor = _Obj.AddComponent<UIAnchor>();
        _Anchor.runOnlyOnce = false;
        _Anchor.container = parent;

        return _Obj;
    }

    public void AddBoxCollider(GameObject _Obj)
    {
        _Obj.AddComponent<BoxCollider>();
        // Auto-resize keeps the collider matching later widget size changes. The initial size is
        // taken from the current width and height, with zero depth.
        _Obj.GetComponent<UIWidget>().autoResizeBoxCollider = true;
        _Obj.GetComponent<BoxCollider>().size = new Vector3(_Obj.GetComponent<UIWidget>().width,_Obj.GetComponent<UIWidget>().height,0);
    }
    /***********************************/

    /********* SPRITE CREATION *********/
    public GameObject CreateSprite(GameObject parent, string name, string sprite)
    {
        GameObject _Obj = NGUITools.AddChild(parent);
        _Obj.name = name;

        UISprite _Sprite = _Obj.AddComponent<UISprite>();
        _Sprite.atlas = _Atlas;
        // If the atlas lacks the sprite, the atlas is still assigned but no sprite name or size is
        // set.
        if(_Atlas.GetSprite(sprite) != null)
        {
            _Sprite.spriteName = sprite;
            // Uses the atlas sprite's own pixel size.
            _Sprite.width = _Obj.GetComponent<UISprite>().GetAtlasSprite().width;
            _Sprite.height = _Obj.GetComponent<UISprite>().GetAtlasSprite().height;
        }
        else Debug.LogWarning("MAD UI WARNING: Sprite with name " + name + " isn't found");
        _Sprite.depth = parent.GetComponent<UIWidget>().depth + 1;

        UIAnchor _Anchor = _Obj.AddComponent<UIAnchor>();
        _Anchor.runOnlyOnce = false;
        _Anchor.container = parent;
        return _Obj;
    }

    public GameObject CreateSprite(GameObject parent, string name, string sprite, int width, int height)
    {
        GameObject _Obj = NGUITools.AddChild(parent);
        _Obj.name = name;

        UISprite _Sprite = _Obj.AddComponent<UISprite>();
        _Sprite.atlas = _Atlas;
        if(_Atlas.GetSprite(sprite) != null)
        {
            _Sprite.spriteName = sprite;
            _Sprite.width = width;
            _Sprite.height = height;
        }
        else Debug.LogWarning("MAD UI WARNING: Sprite with name " + name + " isn't found");
        _Sprite.depth = parent.GetComponent<UIWidget>().depth + 1;

        UIAnchor _Anchor = _Obj.AddComponent<UIAnchor>();
        _Anchor.runOnlyOnce = false;
        _Anchor.container = parent;
        return _Obj;
    }

    public GameObject CreateSprite(GameObject parent, string name, string sprite, bool isBasedOnWidth, bool isBasedOnHeight, int size)
    {
        GameObject _Obj = NGUITools.AddChild(parent);
        _Obj.name = name;

        UISprite _Sprite = _Obj.AddComponent<UISprite>();
        _Sprite.atlas = _Atlas;
        if(_Atlas.GetSprite(sprite) != null)
        {
            _Sprite.spriteName = sprite;
            _Sprite.width = _Obj.GetComponent<UISprite>().GetAtlasSprite().width;
            _Sprite.height = _Obj.GetComponent<UISprite>().GetAtlasSprite().height;
        }
        else Debug.LogWarning("MAD UI WARNING: Sprite with name " + name + " isn't found");
        _Sprite.depth = parent.GetComponent<UIWidget>().depth + 1;

        // Warns when both or neither flag is set. With both, the height block runs last and wins.
        // With neither, size is ignored and the atlas size stays.
        if((isBasedOnHeight && isBasedOnWidth) || (!isBasedOnHeight && !isBasedOnWidth)) Debug.LogWarning("MAD UI WARNING: Check creation params of " + name);
        if(isBasedOnWidth)
        {
            _Sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            // With BasedOnWidth, NGUI derives the height from the width to keep the sprite's
            // proportions.
            _Sprite.width = size;
        }
        if(isBasedOnHeight)
        {
            _Sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            _Sprite.height = size;
        }

        UIAnchor _Anchor = _Obj.AddComponent<UIAnchor>();
        _Anchor.runOnlyOnce = false;
        _Anchor.container = parent;
        return _Obj;
    }
    /************************************/

    /****************** SLIDER CREATION ***********************/
    //backSprite - sprite that will be used as slider back
    //thumbSprite - sprite that will be used as slider thumb (also used as back sprite dimensions multiplication coefficient)
    //foregroundSprite - sprite that will be used as slider foreground
    //isBasedOnWidth/isBasedOnHeight - back sprite dimension (height or width) that will be considered as size parametr
    //size - back sprite dimension what will be sets to back sprite
    //direction - Slider fill direction (FromSide...)
    //startongValue - Slider value (0...1)
    public GameObject CreateSlider(GameObject parent, string name, string backSprite, string thumbSprite, string foregroundSprite, bool isBasedOnWidth, bool isBasedOnHeight, int size, UIProgressBar.FillDirection direction, float startingValue)
    {
        // The back is sized by the flags. The thumb is sized by height to match the back's height,
        // with its width following its own aspect ratio.
        GameObject _Obj = CreateSprite(parent, name, backSprite, isBasedOnWidth, isBasedOnHeight, size);
        GameObject _Thumb = CreateSprite(_Obj, "Thumb", thumbSprite, false, true, _Obj.GetComponent<UISprite>().height);
        GameObject _Foreground;

        // An empty name gives an invisible plain widget, the size of the back, as the fill.
        if(foregroundSprite != string.Empty) _Foreground = CreateSprite(_Obj, "Foreground", foregroundSprite, _Obj.GetComponent<UISprite>().width, _Obj.GetComponent<UISprite>().height);    
        else _Foreground = CreateWidget(_Obj, "Foreground", _Obj.GetComponent<UISprite>().width, _Obj.GetComponent<UISprite>().height);

        UISlider _Slider = _Obj.AddComponent<UISlider>();
        // The thumb's anchor is turned off so it does not pull the thumb back toward the parent
        // while the slider moves it.
        _Thumb.GetComponent<UIAnchor>().enabled = false;
        _Slider.foregroundWidget = _Foreground.GetComponent<UIWidget>();
        _Slider.thumb = _Thumb.transform;
        _Slider.fillDirection = direction;
        // Set after the foreground, thumb and direction are assigned, so the first update uses
        // them.
        _Slider.value = startingValue;

        EventDelegate.Add(_Slider.onChange, delegate(){
            //This part will work when this slider will change it's value
            Debug.Log(name + "'s value was changed to " + _Slider.value);
        });

        // Only the thumb gets a collider, so only it receives presses.
        AddBoxCollider(_Thumb);

        return _Obj;
    }
    /************************************/

    /******** POPUP LIST CREATION *********/
    public void AddPopupList(GameObject _Obj, string[] Options)
    {
        UIPopupList _PopupList = _Obj.AddComponent<UIPopupList>();
        _PopupList.atlas = _Atlas;
        _PopupList.trueTypeFont = _Font;
        // Options are appended after any items already in the list.
        for(int i = 0; i < Options.Length; i++)_PopupList.items.Add(Options[i]); 
    }
    /**************************************/

    //Works only with objects created with this template (with UIAnchors)
    public void SetAnchors(GameObject _Obj, float pixelX, float pixelY, float relativeX, float relativeY)
    {
        // Needs a UIAnchor, so it works only on objects that have one, such as those made here.
        // pixelOffset is in pixels and relativeOffset is a fraction of the container.
        UIAnchor _Anchor = _Obj.GetComponent<UIAnchor>();
        _Anchor.pixelOffset.x = pixelX;
        _Anchor.pixelOffset.y = pixelY;
        _Anchor.relativeOffset.x = relativeX;
        _Anchor.relativeOffset.y = relativeY;
    }

}
