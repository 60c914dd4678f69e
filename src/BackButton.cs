using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The back key (Escape) runs the newest action. Lives on a scene object, so with none in the scene
/// the static calls throw NullReferenceException.
/// </summary>
public class BackButton : MonoBehaviour
{
	static BackButton instance;
	List<System.Action> actions = new List<System.Action>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && actions.Count > 0)
		{
			actions[actions.Count-1]();
		}
	}

	public static void AddAction(System.Action action)
	{
		instance.actions.Add(action);
	}

	public static void RemoveLastAction()
	{
		instance.actions.RemoveAt(instance.actions.Count-1);
	}
}
