/*
 * Each frame, pressing Escape makes the sibling MenuButtons spawn page SpawnPageNum.
 */
using UnityEngine;

public class BackInMenu : MonoBehaviour
{
	
	public int SpawnPageNum;

	void Update ()
	{   
		//if escape pressed
		if (Input.GetKeyDown (KeyCode.Escape))         
			this.GetComponent<MenuButtons> ().SpawnPage (SpawnPageNum);
	}
}
