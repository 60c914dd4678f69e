using UnityEngine;

public class Back : MonoBehaviour
{
	
	public GameObject SetNoActive;
	GameObjectsGame MyGameObj;
	// Use this for initialization
	void Start ()
	{
		MyGameObj = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<GameObjectsGame> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			//if Buttons in Menus so do back function
			if (!MyGameObj.ChooseTrackMenu.activeSelf && !MyGameObj.PauseMenu.activeSelf &&
			    !MyGameObj.LevelCompleteMenu.activeSelf) {

				GameObject.FindGameObjectWithTag ("BackGame").GetComponent<MenuButtons> ().BackBtn ();
			} else if (this.gameObject.tag != "BackGame") {
				SetNoActive.SetActive (false);
				this.GetComponent<MenuButtons> ().BackBtn ();
			}
		}
	}
}
