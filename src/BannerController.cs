/*
 * Pauses the game when the ad SDK reports a banner click or an interstitial impression, and Start
 * keeps the screen from sleeping. Both handlers find the UI through the object tagged Canvas, so
 * that object and its components must be in the scene when an event fires.
 */
using UnityEngine;

public class BannerController : MonoBehaviour {

	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AMEvents.Ad.Banner.Click += OnBannerClick;
		AMEvents.Ad.Interstitial.Impression += OnFullBannerImpression;
	}
	
    private void OnBannerClick()
    {
        if (Application.loadedLevelName == "GameRock")
        {

            // Pauses only while the first source in BallsGen's AS array is playing and no object
            // named GameOverPanel exists, so a click after game over changes nothing.
            if (GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().AS[0].isPlaying == true &&
                GameObject.Find("GameOverPanel") == null)
            {
                GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().PauseBtn();
                GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().fromLevelComplete = false;
                GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameObjectsGame>().PauseMenu.SetActive(true);
            }
        }
    }


    private void OnFullBannerImpression()
    {
        Debug.Log("SetPauseBanner");

        if (Application.loadedLevelName == "Game")
        {

            GameObjectsGame Go = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameObjectsGame>();
            // Skipped when any of the four menus is already open, so an impression never stacks a
            // pause over another screen.
            if (Go.PauseMenu.activeSelf == false && Go.GameOverMenu.activeSelf == false &&
                Go.LevelCompleteMenu.activeSelf == false && Go.ChooseTrackMenu.activeSelf == false)
            {
                Go.PauseMenu.SetActive(true);
                Go.pauseBtn.GetComponent<MenuButtons>().PauseBtn();
                Go.pauseBtn.GetComponent<MenuButtons>().fromLevelComplete = false;
            }
        }
    }
}
