using UnityEngine;

/// <summary>
/// Holds scene references set in the Inspector. BannerController finds this component on the
/// Canvas-tagged object to open menus.
/// </summary>
public class GameObjectsGame : MonoBehaviour {

    public GameObject SelectTrackPrefab;
    public GameObject SelectTrackParent;
    public GameObject GameOverMenu;
    public GameObject LevelCompleteMenu;
    public GameObject InfoBtn;
    public GameObject PauseMenu;
    public GameObject ChooseTrackMenu;
    public GameObject pauseBtn;
    public GameObject GameOverPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
