/*
 * Plays the selected track on two audio sources and spawns ball prefabs when the spectrum of the
 * second source rises sharply. SwitchTrack gives both sources the clip for
 * SaveLoadSystem.CurTrack, sets the per-track sensitivity DrumCoef and calls StartGame. StartGame
 * runs a 3-2-1-GO countdown and uses Invoke to start AS[1] at 1 s and AS[0] at 5.25 s, so balls
 * are generated from audio 4.25 s ahead of what is heard. When AS[0] nears its end, Update records
 * completion and shows the level complete menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallsGen : MonoBehaviour
{
	public GameObject[] BallPrefab = new GameObject[3];
	public GameObject[] EffectSources;
	public GameObject StartTextPrefab;
	public GameObject Parent;
	public GameObject IndicatorString;
	public GameObject StartText;

	public AudioSource[] AS = new AudioSource[2];
	//track clips
	public AudioClip[] GetPowBonus = new AudioClip[3];
	public AudioClip FreezeEffect;
	public AudioClip[] Tracks = new AudioClip[10];
	//-------------
	
	private int TimeToStart;
	private float lastCreated;
	private float[] spectrumData = new float[1024];
	private float[] BandLevels = new float[64];
	
	private float Aver;
	private float clipTimeDifference;
	
	private float DrumCoef;

	private float lastAv;
	private float lastAvUpdateTime;
	private bool levelCompleted;


	void Start ()
	{
		EffectSources = GameObject.FindGameObjectsWithTag ("AS2");
	}


	void Update ()
	{
		// The clip stays null until SwitchTrack assigns one, so nothing is analysed or spawned
		// before a track is chosen.
		if (AS [0].clip != null) {
			lastAvUpdateTime += Time.deltaTime; //calculated spectrum objects generation time
			lastCreated += Time.deltaTime;
		
			AS [1].GetSpectrumData (spectrumData, 0, FFTWindow.Rectangular);
			float level = 0f;
			float avg = 0f;
			// Samples every 16th bin from 16 to 1008, giving 63 bands (j 0 to 62).
			for (int i = 16, j = 0; i < spectrumData.Length; i += 16, j++) {
				// Converts bin power to decibels scaled to 0..1: 0.001 gives (−60 + 100) / 100 =
				// 0.4, and the 0.00001 cutoff maps to exactly 0.
				if (spectrumData [i] < 0.00001f)
					level = 0.0f;
				else
					level = (Mathf.Log10 (spectrumData [i]) * 20 + 100) / 100;
				// Peak hold: a band jumps up at once but falls by only 0.01 per frame, which
				// smooths the average.
				if (BandLevels [j] < level)
					BandLevels [j] = level;
				else
					BandLevels [j] -= 0.01f;
				avg += BandLevels [j];
			}
			avg /= 64;
			
			// Averages are compared only every 0.1 s; a ball spawns when the average rose by more
			// than DrumCoef since the last check and at least 0.2 s passed since the last spawn.
			if (lastAvUpdateTime > 0.1f) {
				if (lastCreated > 0.2f && avg - lastAv > DrumCoef) {
					// The int overload excludes the upper bound, so Num is 0, 1 or 2, matching the
					// three BallPrefab slots.
					CreateNote (Random.Range (0, 3));
					lastCreated = 0f;
				}
				lastAvUpdateTime = 0f;
				lastAv = avg;
			}
		
			// The track counts as complete, once per start, when fewer than 0.5 s of it remain.
			if (!levelCompleted && AS [0].clip.length - AS [0].time <= 0.5f) {
				// Stays true until StartGame resets it, so saving and the menu happen once per
				// run.
				levelCompleted = true;
				PlayerInfo.ProgressTrack [SaveLoadSystem.CurTrack] = 1;
				// Saved under a key built from the player name and track index, alongside the
				// in-memory PlayerInfo.ProgressTrack entry.
				PlayerPrefs.SetInt (PlayerInfo.Name + "ProgressTrack" + SaveLoadSystem.CurTrack, 1);
				PlayerPrefs.SetInt (PlayerInfo.Name + "TotalScore", PointsSystem.TotalScore);
				GameObject LevelCompleteMenu = GameObject
			.FindGameObjectWithTag ("Canvas")
			.GetComponent<GameObjectsGame> ().LevelCompleteMenu;
				LevelCompleteMenu.SetActive (true);
				AMEvents.Ad.Interstitial.ShowInterstitial ();
				LevelCompleteMenu.transform.FindChild ("Panel").FindChild ("Score").GetComponent<Text> ().text = "Score: " + PointsSystem.Score;
			}
		}

	}
	


	public void SwitchTrack ()
	{
		Debug.Log ("SwitchTrack");
		foreach (AudioSource SwAS in AS) {
		    SwAS.clip = Tracks [SaveLoadSystem.CurTrack];
		}
		// A lower DrumCoef needs a smaller rise, so more balls spawn; track indexes outside 0 to 8
		// keep the previous value.
		switch (SaveLoadSystem.CurTrack) {
	        case 0:
                    DrumCoef = 0.01f;    
                    break;
                case 1:
                    DrumCoef = 0.02f;  
                    break;
                case 2:
                    DrumCoef = 0.02f;  
                    break;
                case 3:
                    DrumCoef = 0.01f;      
                    break;
                case 4:
                    DrumCoef = 0.01f;     
                    break;
                case 5:
                    DrumCoef = 0.015f;     
                    break;
                case 6:
                    DrumCoef = 0.015f;    
                    break;
                case 7:
                    DrumCoef = 0.01f;    
                    break;
                case 8:
                    DrumCoef = 0.01f;    
                    break;
		}
		//---------------------------------------------------
		StartGame ();
	}

	/// <summary>
	/// Restores normal pitch on every AS2-tagged source and on both tracks, resets Time.timeScale
	/// to 1 and turns off the Vortex and NoiseAndScratches effects on the main camera.
	/// </summary>
	public void FreezeOff ()
	{
		foreach (GameObject ef in EffectSources) {
			ef.GetComponent<AudioSource> ().pitch = 1f;
		}
		Time.timeScale = 1f;
		foreach (AudioSource Ta in AS) {
			Ta.pitch = 1f;    
		}
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Vortex> ().enabled = false;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches> ().enabled = false;
		
	}

	public void StartGame ()
	{   
		// Cancelling pending calls keeps a countdown or music start from an earlier StartGame from
		// overlapping this one.
		CancelInvoke ("PlayMusic");
		CancelInvoke ("StartTextChanger");
		TimeToStart = 3;       
		levelCompleted = false;
		foreach (AudioSource BeginAS in AS) {
		    BeginAS.Stop ();
		}
		StartTextChanger ();
		// Both buttons stay hidden through the countdown and are shown again in PlayMusic.
		GetComponent<GameObjectsGame> ().pauseBtn.SetActive (false);// goint to active true in playmusic
		GetComponent<GameObjectsGame> ().InfoBtn.SetActive (false);// goint to active true in playmusic
		Invoke ("PlayGenSource", 1f);
		Invoke ("PlayMusic", 5.25f);
	}

	void DisableStartText ()
	{
		StartText.SetActive (false);
	}

	void PlayGenSource ()
	{
		AS [1].Play ();
	}

	void PlayMusic ()
	{   
		GetComponent<GameObjectsGame> ().InfoBtn.SetActive (true);
		GetComponent<GameObjectsGame> ().pauseBtn.SetActive (true);
		AS [0].Play ();
	}

	void StartTextChanger ()
	{
		// Shows the current count before decrementing, then reschedules itself: 3 at 0 s, 2 at 1
		// s, 1 at 2 s, GO at 3 s.
		if (TimeToStart > 0) {
			InstantiateStartText ((TimeToStart--).ToString ());
			Invoke ("StartTextChanger", 1f);
		} else {
			InstantiateStartText ("GO");
		}
	}

	void InstantiateStartText (string ObjText)
	{
		GameObject StartTextIT = Instantiate (StartTextPrefab);
		// Passing false keeps the prefab's local offset relative to the scene camera.
		StartTextIT.transform.SetParent (GameObject.FindGameObjectWithTag ("SceneCamera").transform, false);
		StartTextIT.GetComponent<TextMesh> ().text = ObjText;
	}

	void CreateNote (int Num)
	{ 
		GameObject BallSpawn = Instantiate (BallPrefab [Num]);
		BallSpawn.transform.SetParent (Parent.transform, false);
	}
	//Banner Callbacks
	public void OnBannerClick ()
	{
		Debug.Log ("SetPauseBanner");
		// Pauses only in the Game scene and only when none of the pause, game over, level complete
		// or track menus is open.
		if (Application.loadedLevelName == "Game") {
			GameObjectsGame Go = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<GameObjectsGame> ();
			if (!Go.PauseMenu.activeSelf && !Go.GameOverMenu.activeSelf 
                                && !Go.LevelCompleteMenu.activeSelf && !Go.ChooseTrackMenu.activeSelf) {
				Go.PauseMenu.SetActive (true);
				Go.pauseBtn.GetComponent<MenuButtons> ().PauseBtn ();
				Go.pauseBtn.GetComponent<MenuButtons> ().fromLevelComplete = false;
			}
		}
	}
    }
