/*
 * Runs the delegates in onClick when the object receives OnClick, but only if the list holds a
 * valid one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick(){if(EventDelegate.IsValid(onClick)){EventDelegate.Execute(onClick);}}
}
