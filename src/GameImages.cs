/*
 * Finds the Image on the object tagged HealthImg during Awake and stores it in a static field any
 * script can read.
 */
using UnityEngine;

public class GameImages : MonoBehaviour
{
    public static UnityEngine.UI.Image _HealthImg;

	// Use this for initialization
    void Awake()
    {
        _HealthImg = GameObject.FindGameObjectWithTag("HealthImg").GetComponent<UnityEngine.UI.Image>();
    }
	
  
}
