/*
 * A rotary knob. A value from 0 to 1 maps linearly onto an angle between min_angle and max_angle.
 * Setting the angle rotates the foreground by the change, dragging shifts the value, and a double
 * click restores the default. Every value assignment notifies OnValueChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIKnob : MonoBehaviour 
{
    public Transform foreground;
    [Range(0f, 1f)]
    public float default_value;
    
    public float min_angle = -135f; 
    public float max_angle = 135f;
    public float drag_amount = 0.005f;
    [Range(0f, 1f)]
    public float collider_scale = 1f;
    
    public List<EventDelegate> OnValueChange = new List<EventDelegate>();

    private Vector3 pos;
    private float _angle;

    void Start()
    {
        SphereCollider _Collider = gameObject.GetComponent<SphereCollider>();
        if(_Collider == null) _Collider = gameObject.AddComponent<SphereCollider>();
        // Radius is half the sprite width times the scale, for example width 200 and scale 0.8
        // give 80.
        _Collider.radius = foreground.GetComponent<UISprite>().width / 2f * collider_scale;
        value = default_value;
    }

    public float value 
    {
        get 
        {
            // Inverse of the setter. With the default limits, angle 0 gives (0 + 135) / 270 = 0.5.
            return (angle - min_angle) / (max_angle - min_angle);
        }

        set 
        {
            float normalized;
            if (value < 0f)
                normalized = 0f;
            else if (value > 1f)
                normalized = 1f;
            else
                normalized = value;

            // Example: 0.25 gives -135 + 270 × 0.25 = -67.5 degrees.
            angle = min_angle + (max_angle - min_angle) * normalized;
            Notify();
        }
    }

    float angle 
    { 
        get 
        {
            return _angle;
        }
        
        set
        {
            // Rotation is relative (old minus new, about z), so the foreground's rotation in the
            // scene counts as angle 0 and a larger angle turns it clockwise.
            foreground.RotateAround(foreground.position, new Vector3(0, 0, 1), _angle - value);
            _angle = value;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // A 100-pixel upward drag at 0.005 adds 0.5. The setter clamps the result.
        float delta_angle = delta.y * drag_amount;
        value += delta_angle;
    }

    void OnDoubleClick()
    {
        value = default_value;
    }

    void Notify()
    {
        if(EventDelegate.IsValid(OnValueChange))
        {
            EventDelegate.Execute(OnValueChange);
        }    
    }

}
