/*
 * Spawns a child copy of the prefab matching StringsNum at start and then every 0.95 seconds,
 * because CreateGuitarPart reschedules itself through Invoke on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuitarInstantiate : MonoBehaviour {
	public GuitarType StringsNum;
	public GameObject Guitar3x;
	public GameObject Guitar4x;
	public GameObject Guitar5x;
	public GameObject Guitar6x;
		
	void Start()
	{
		CreateGuitarPart ();
	}
	
	void CreateGuitarPart()
	{
		switch (StringsNum)
		{
		case GuitarType.Guitar3x:
			CreateCopy (Guitar3x, gameObject);
			break;
		case GuitarType.Guitar4x:
			CreateCopy (Guitar4x, gameObject);
			break;
		case GuitarType.Guitar5x:
			CreateCopy (Guitar5x, gameObject);
			break;
		case GuitarType.Guitar6x:
			CreateCopy (Guitar6x, gameObject);
			break;
		// An unmatched StringsNum spawns nothing but still falls through to the reschedule below.
		default:
			break;
		}
		Invoke("CreateGuitarPart",0.95f);
	}
	
	void CreateCopy(GameObject Prefab,GameObject Parent)
	{
		GameObject _GuitarPart = Instantiate(Prefab);
		_GuitarPart.transform.SetParent(Parent.transform);
	}
}
