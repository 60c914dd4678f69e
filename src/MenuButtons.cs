/*
 * Handles the button callbacks for the main menu and for the in-game pause and track screens.
 * Player profiles live in PlayerPrefs under the keys "Name"+index, name+"TotalScore" and
 * name+"ProgressTrack"+j, and the active profile is mirrored in the static PlayerInfo fields. Menu
 * actions set the "Page" integer on the Canvas Animator, rebuild list UIs from prefabs, and fill
 * in progress percentages and next-track labels from ProgressTrack. In-game actions reset
 * PointsSystem values, swap audio clips, pause through Time.timeScale and finally call
 * BallsGen.SwitchTrack. Start must have run on some instance before SpawnPage is called, because
 * SpawnPage uses the static AnimController.
 */
using UnityEngine.UI;
using UnityEngine;

public class MenuButtons : MonoBehaviour 
{
	/// <summary>
	/// Shared by every instance; each instance's Start assigns it again to the same Canvas
	/// Animator.
	/// </summary>
	public static Animator AnimController = null;
	/// <summary>
	/// Static so that a value set through one button's component is seen by BackBtn and
	/// BackFromChooseTrack on other objects.
	/// </summary>
	public static bool FromLevelComplete = false;

	/// <summary>
	/// Any instance reads and writes the same static flag through this property.
	/// </summary>
	public bool fromLevelComplete
	{
		get{return FromLevelComplete;}
		set{FromLevelComplete = value;}
	}

	void Start()
	{
		// Requires an active object tagged Canvas that has an Animator; FindGameObjectWithTag
		// returns null when no active object carries the tag, and then GetComponent throws.
		AnimController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Animator>();
	}

	/// <summary>
	/// Shows an interstitial, switches the Animator page, then decides whether a list needs
	/// rebuilding from the name or tag of the object this component sits on.
	/// </summary>
	public void SpawnPage(int PageNum)
	{
		//Ad
		AMEvents.Ad.Interstitial.ShowInterstitial();
		AnimController.SetInteger("Page",PageNum);
		// Only these three buttons trigger a list rebuild; any other caller just changes the page.
		if(gameObject.name == "BtnOpen"||gameObject.tag== "Back_ChooseLvls"){UpdatePlayersList();}	
		else if(gameObject.name == "ScoresBtn"){UpdateScoresList();}		
	}

	public void NewPlayer(Text NameInputField)
	{
		// Empty input does nothing: no profile is created and the page stays the same.
		if(NameInputField.text.Length>0)
		{
			Debug.Log (NameInputField.text);
			Debug.Log ("NewPlayer, Current players count = "+SaveLoadSystem.PlayersCount);
			string temp = string.Empty;
			int i = 0;

			// Appends a numeric suffix until the name is unused. The first suffix tried is "0",
			// because i is converted before it is incremented: if "Ann" is taken, "Ann0" is tried
			// next, then "Ann1".
			while(CheckProfileNames(NameInputField.text+temp)){Debug.Log(NameInputField.text+temp);temp = i.ToString();i++;}
			string NewProfile = NameInputField.text+temp;
			Debug.Log (NewProfile);
			// The new profile takes index PlayersCount, the first free slot, before the count is
			// incremented below.
			PlayerPrefs.SetString("Name"+SaveLoadSystem.PlayersCount,NewProfile);
			PlayerPrefs.SetInt(NewProfile+"TotalScore",0);
			for(int j = 0; j < PlayerInfo.ProgressTrack.Length; ++j)
			{
				PlayerPrefs.SetInt(NewProfile+"ProgressTrack"+j,0);
				PlayerInfo.ProgressTrack[j]=0;
			}
			// The compound assignment updates the static count and persists the new value in the
			// same expression.
			PlayerPrefs.SetInt("PlayersCount",SaveLoadSystem.PlayersCount+=1);
			PlayerInfo.Name = NewProfile;
			PlayerInfo.TotalScore = 0;

			// Writes every stored profile, its score and its progress flags to the log.
			for(int j = 0; j < SaveLoadSystem.PlayersCount; ++j)
			{
				Debug.Log("Name:"+PlayerPrefs.GetString("Name"+j));
				Debug.Log("Score: "+PlayerPrefs.GetInt(PlayerPrefs.GetString("Name"+j)+"TotalScore"));
				for(int k = 0; k < PlayerInfo.ProgressTrack.Length;++k)
				{
					Debug.Log(PlayerPrefs.GetInt(PlayerPrefs.GetString("Name"+j)+"ProgressTrack"+k));
				}
				Debug.Log ("***********************************************************************************");
			}

			StaticObjects SO = GameObject.FindGameObjectWithTag("Canvas").GetComponent<StaticObjects>();
			SO.CurPlayerName.text = NewProfile;
			SO.InputPlayerName.text = string.Empty;
			SetTracksOnLevels();

			// Each style shows the average of its completion flags, scaled to 100 and truncated:
			// flags 1,1,0 give 2/3*100 = 66.67, shown as "66%". A fresh profile has all flags at
			// 0, so every style shows "0%".
			StaticObjects._ProgressStyle[0].text = (int)(((PlayerInfo.ProgressTrack[0]+PlayerInfo.ProgressTrack[1]+PlayerInfo.ProgressTrack[2])/3f)*100f)+"%";
			StaticObjects._ProgressStyle[1].text = (int)(((PlayerInfo.ProgressTrack[3]+PlayerInfo.ProgressTrack[4])/2f)*100f)+"%";
			StaticObjects._ProgressStyle[2].text = (int)(((PlayerInfo.ProgressTrack[5]+PlayerInfo.ProgressTrack[6]+PlayerInfo.ProgressTrack[7])/3f)*100f)+"%";
			// The last style has a single track, so it can only show "0%" or "100%".
			StaticObjects._ProgressStyle[3].text = (int)(PlayerInfo.ProgressTrack[8]*100f)+"%";

			// SpawnPage tests this same object's name and tag, so whether a list is rebuilt
			// depends on which button called NewPlayer.
			SpawnPage(6);
		}
	}

	public void OpenProfile(Text Name)
	{
		Debug.Log ("Loading player data...");
		// Loads the chosen profile into the static PlayerInfo fields that the other handlers read.
		PlayerInfo.Name = Name.text;
		Debug.Log (PlayerInfo.Name);
		// A missing key reads as 0, so a profile with no saved score starts from zero.
		PlayerInfo.TotalScore = PlayerPrefs.GetInt(Name.text+"TotalScore");
		Debug.Log(PlayerInfo.TotalScore+" - TotalScore");
		Debug.Log(Name+"TotalScore");
		for(int i = 0; i < PlayerInfo.ProgressTrack.Length; ++i)
		{
			// A missing progress key also reads as 0, which counts as an unfinished track.
			PlayerInfo.ProgressTrack[i]=PlayerPrefs.GetInt(PlayerInfo.Name+"ProgressTrack"+i);
			Debug.Log("ProgressTrack["+i+"] = "+PlayerInfo.ProgressTrack[i]);
		}

		StaticObjects._ProgressStyle[0].text = (int)(((PlayerInfo.ProgressTrack[0]+PlayerInfo.ProgressTrack[1]+PlayerInfo.ProgressTrack[2])/3f)*100f)+"%";
		StaticObjects._ProgressStyle[1].text = (int)(((PlayerInfo.ProgressTrack[3]+PlayerInfo.ProgressTrack[4])/2f)*100f)+"%";
		StaticObjects._ProgressStyle[2].text = (int)(((PlayerInfo.ProgressTrack[5]+PlayerInfo.ProgressTrack[6]+PlayerInfo.ProgressTrack[7])/3f)*100f)+"%";
		StaticObjects._ProgressStyle[3].text = (int)(PlayerInfo.ProgressTrack[8]*100f)+"%";
		// Writing the name here also lifts the "Choose profile" gate that OpenStyle checks.
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<StaticObjects>().CurPlayerName.text = PlayerInfo.Name;
		SetTracksOnLevels();
		SpawnPage(0);
	}

	/// <summary>
	/// Finds the profile's index by a linear scan, deletes its score and progress keys, then
	/// compacts the Name list so that the indices stay contiguous from 0.
	/// </summary>
	public void DeleteProfile(Text Name)
	{
		Debug.Log(PlayerPrefs.GetInt("PlayersCount"));
		int FoundedName = -1;

		for(int i = 0; i < SaveLoadSystem.PlayersCount; ++i)
		{
			// Stops at the first match; NewPlayer's suffixing keeps stored names distinct.
			if(PlayerPrefs.GetString("Name"+i)==Name.text)
			{
				Debug.Log ("Founded, i = "+i);
				FoundedName=i;
				break;
			}
			Debug.Log(PlayerPrefs.GetString("Name"+i)+" != "+Name.text);
		}

		if(FoundedName!=-1)
		{
			string temp = PlayerPrefs.GetString("Name"+FoundedName);

			PlayerPrefs.DeleteKey(temp+"TotalScore");
			for(int i = 0; i < PlayerInfo.ProgressTrack.Length; ++i)
			{
				PlayerPrefs.DeleteKey(temp+"ProgressTrack"+i);
			}
			// The decrement is done before the shift loop below, so that loop runs up to the new
			// count.
			PlayerPrefs.SetInt("PlayersCount",SaveLoadSystem.PlayersCount-=1);
			Debug.Log(PlayerPrefs.GetInt("PlayersCount"));

			// Moves every later name down one slot. With A,B,C and B deleted at index 1, the count
			// becomes 2, Name1 becomes C, and the stale Name2 is then removed.
			for(int i = FoundedName; i < SaveLoadSystem.PlayersCount; ++i)
			{PlayerPrefs.SetString("Name"+i,PlayerPrefs.GetString("Name"+(i+1)));}
			PlayerPrefs.DeleteKey("Name"+SaveLoadSystem.PlayersCount);

			// Clears the profile label and the per-style texts only when the deleted profile is
			// the one currently open.
			if(Name.text==PlayerInfo.Name)
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<StaticObjects>().CurPlayerName.text = "Choose profile";
				foreach(Text T in StaticObjects._ProgressStyle){T.text = string.Empty;}
				foreach(Text T in StaticObjects._TrackNum){T.text = string.Empty;}
			}
			// Removes the list entry this component sits on.
			Destroy(gameObject);
		}
		else {Debug.Log("Something wrong");}
	}

	/// <summary>
	/// Starts the game for the style named by this object, but only after a profile has been
	/// chosen; otherwise it switches to page 3.
	/// </summary>
	public void OpenStyle(){
		AMEvents.Ad.Interstitial.ShowInterstitial();
		Debug.Log ("test");

		// The gate compares against the exact label text that DeleteProfile sets.
		if(GameObject.FindGameObjectWithTag("Canvas").GetComponent<StaticObjects>().CurPlayerName.text != "Choose profile")
		{
			Debug.Log (GameObject.FindGameObjectWithTag("Canvas").GetComponent<StaticObjects>().CurPlayerName.text+" != Choose profile");

			if(gameObject.name == "PunkLevel")
			{
				StaticText.tempStyle = "Punk";
				Debug.Log (StaticText.tempStyle);
				
				// Plays the first unfinished track of the style, and the last track once all are
				// done. With flags 1,0 the result is CurTrack 1 and "Track: 2".
				if(PlayerInfo.ProgressTrack[0]==0){SaveLoadSystem.CurTrack = 0;StaticText.tempTrack = "Track: "+1;
				}else if(PlayerInfo.ProgressTrack[1]==0){SaveLoadSystem.CurTrack = 1;StaticText.tempTrack = "Track: "+2;
				}else{SaveLoadSystem.CurTrack = 2;StaticText.tempTrack = "Track: "+3;}
			}
			else if(gameObject.name == "GrungeLevel")
			{
				StaticText.tempStyle = "Grunge";
				Debug.Log (StaticText.tempStyle);

				if(PlayerInfo.ProgressTrack[3]==0){SaveLoadSystem.CurTrack = 3;StaticText.tempTrack = "Track: "+1;
				}else{SaveLoadSystem.CurTrack = 4;StaticText.tempTrack = "Track: "+2;}
			}
			else if(gameObject.name=="HeavyMetalLevel")
			{
				StaticText.tempStyle = "Heavy Metal";
				Debug.Log (StaticText.tempStyle);
				
				if(PlayerInfo.ProgressTrack[5]==0){SaveLoadSystem.CurTrack = 5;StaticText.tempTrack = "Track: "+1;
				}else if(PlayerInfo.ProgressTrack[6]==0){SaveLoadSystem.CurTrack = 6;StaticText.tempTrack = "Track: "+2;
				}else{SaveLoadSystem.CurTrack = 7;StaticText.tempTrack = "Track: "+3;}
			}
			else if(gameObject.name=="Alternative")
			{
				StaticText.tempStyle = "Alternative";
				Debug.Log (StaticText.tempStyle);

				// If the object's name matches none of the four styles, CurTrack and the style
				// text keep their earlier values.
				SaveLoadSystem.CurTrack = 8;StaticText.tempTrack = "Track: "+1;
			}
			
			// Health restarts full, and the running total carries over from the profile.
			PointsSystem.Health = 1f;
			PointsSystem.TotalScore = PlayerInfo.TotalScore;
			StaticObjects._LoadingPanel.SetActive(true);
			// The loading panel is shown first so that it stays visible while the scene loads
			// asynchronously.
			Application.LoadLevelAsync("GameRock");
		}
		else
		{SpawnPage(3);}
	}

	/// <summary>
	/// Plays a bonus sound on the first idle AS2 source. If every source is busy, no sound plays,
	/// but the bonus still increases.
	/// </summary>
	public void GetPointBonus()
	{
		GameObject[] GO = GameObject.FindGameObjectsWithTag("AS2");
		foreach(GameObject G in GO)
		{
			AudioSource AS = G.GetComponent<AudioSource>();
			if(!AS.isPlaying)
			{
				// The clip is chosen from PointsBonus before the increment below, so the first
				// bonus, taken at value 1, uses clip 0.
				SetBonusClipInSource(AS);
				AS.Play ();
				break;
			}
		}
		PointsSystem.PointsBonus++;
		// The combo is reset each time a bonus is taken.
		PointsSystem.Combo = 0;
		StaticText._PointsBonus.text = "X"+PointsSystem.PointsBonus.ToString(); 
		StaticText._Combo.text = PointsSystem.Combo.ToString(); 
	}

	void SetBonusClipInSource(AudioSource AS)
	{
		// If PointsBonus is below 1, none of the branches match and the source keeps its current
		// clip.
		if(PointsSystem.PointsBonus==1){AS.clip = GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().GetPowBonus[0];}
		else if(PointsSystem.PointsBonus==2){ AS.clip = GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().GetPowBonus[1];}
		else if(PointsSystem.PointsBonus>2){ AS.clip = GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().GetPowBonus[2];}
	}

	public void PauseBtn()
	{
		// A timeScale of 0 stops scaled time; the music is paused separately, and only on sources
		// tagged AS1.
		Time.timeScale = 0;
		PauseMusicAudioSources();
		//Ad
		AMEvents.Ad.Interstitial.ShowInterstitial();
	}

	public void BackBtn()
	{
		//Ad
		AMEvents.Ad.Interstitial.ShowInterstitial();

		if(gameObject.tag=="BackPause")
		{
			// From the pause menu, play resumes. After a completed level, timeScale is left alone
			// and the level-complete menu is shown again.
			if(!fromLevelComplete)
			{
				Debug.Log ("BackPause !fromLevelComplete");
				Time.timeScale = 1;			
				PlayMusicAudioSources();
			}
			else
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameObjectsGame>().LevelCompleteMenu.SetActive(true);
			}
		}
		else//Back to main menu
		{
			// timeScale is static and carries across scene loads, so it is restored before "Main"
			// loads.
			Time.timeScale = 1;
			// Saves the total score under the current profile's name, together with both volume
			// settings.
			PlayerPrefs.SetInt(PlayerInfo.Name+"TotalScore",PointsSystem.TotalScore);
			PlayerPrefs.SetFloat("Music",VolumeSettings.MusicVol);
			PlayerPrefs.SetFloat("Effect",VolumeSettings.SoundVol);
			Application.LoadLevel("Main");
		}
	}

	/// <summary>
	/// Rebuilds the track entries for the style shown in StaticText._Style, one entry per track,
	/// with child 0 marking a finished track.
	/// </summary>
	public void SelectTrackBtn()
	{
		GameObject TT = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameObjectsGame>().SelectTrackPrefab;
		GameObject Parent = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameObjectsGame>().SelectTrackParent;

		for(int i = 0; i < Parent.transform.childCount; ++i)
		{
			// Destroy is deferred to the end of the frame, so childCount stays stable during this
			// loop and the old entries sit beside the new ones until then.
			Destroy(Parent.transform.GetChild(i).gameObject);
		}
		Debug.Log (StaticText._Style.text);

		#region Punk choose level
		if(StaticText._Style.text == "Punk")
		{
			for(int i = 1; i < 4; ++i)
			{
				GameObject Track = Instantiate(TT.gameObject);
				// Passing false keeps the prefab's local layout; the other styles parent with
				// world position kept and then reset scale and z instead.
				Track.transform.SetParent(Parent.transform,false);
				Track.transform.FindChild("TrackName").GetComponent<Text>().text="Track "+i;
				// A flag of 1 shows the marker and 0 hides it; any other value leaves the prefab's
				// default state.
				if(i==1&&PlayerInfo.ProgressTrack[0]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
					Debug.Log ("i = "+i+", PlayerInfo.ProgressTrack[0]*** = "+PlayerInfo.ProgressTrack[0]);
				}
				else if(i==1&&PlayerInfo.ProgressTrack[0]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
				if(i==2&&PlayerInfo.ProgressTrack[1]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==2&&PlayerInfo.ProgressTrack[1]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
				if(i==3&&PlayerInfo.ProgressTrack[2]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==3&&PlayerInfo.ProgressTrack[2]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}
		#endregion

		#region Grunge choose level
		else if(StaticText._Style.text == "Grunge")
		{
			for(int i = 1; i < 3; ++i)
			{
				GameObject Track = Instantiate(TT);
				// SetParent without a second argument keeps world position, which is why scale and
				// z are corrected just after.
				Track.transform.SetParent(Parent.transform);
				Track.transform.localScale = new Vector3(1,1,1);
				RectTransform RT = Track.GetComponent<RectTransform>();
				RT.anchoredPosition3D = new Vector3(RT.anchoredPosition3D.x,RT.anchoredPosition3D.y,0);
				Track.transform.FindChild("TrackName").GetComponent<Text>().text="Track "+i;
				if(i==1&&PlayerInfo.ProgressTrack[3]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==1&&PlayerInfo.ProgressTrack[3]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
				if(i==2&&PlayerInfo.ProgressTrack[4]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==2&&PlayerInfo.ProgressTrack[4]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}
		#endregion

		#region Heavy Metal choose level
		else if(StaticText._Style.text == "Heavy Metal")
		{
			for(int i = 1; i < 4; ++i)
			{
				GameObject Track = Instantiate(TT);
				Track.transform.SetParent(Parent.transform);
				Track.transform.localScale = new Vector3(1,1,1);
				RectTransform RT = Track.GetComponent<RectTransform>();
				RT.anchoredPosition3D = new Vector3(RT.anchoredPosition3D.x,RT.anchoredPosition3D.y,0);
				Track.transform.FindChild("TrackName").GetComponent<Text>().text="Track "+i;
				if(i==1&&PlayerInfo.ProgressTrack[5]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==1&&PlayerInfo.ProgressTrack[5]==0)
				{
				 	Track.transform.GetChild(0).gameObject.SetActive(false);
				}
				if(i==2&&PlayerInfo.ProgressTrack[6]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==2&&PlayerInfo.ProgressTrack[6]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
				if(i==3&&PlayerInfo.ProgressTrack[7]==1)
				{
					Track.transform.GetChild(0).gameObject.SetActive(true);
				}
				else if(i==3&&PlayerInfo.ProgressTrack[7]==0)
				{
					Track.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}
		#endregion

		#region Alternative choose level
		else if(StaticText._Style.text == "Alternative")
		{
			GameObject Track = Instantiate(TT);
			Track.transform.SetParent(Parent.transform);
			Track.transform.localScale = new Vector3(1,1,1);
			RectTransform RT = Track.GetComponent<RectTransform>();
			RT.anchoredPosition3D = new Vector3(RT.anchoredPosition3D.x,RT.anchoredPosition3D.y,0);
			Track.transform.FindChild("TrackName").GetComponent<Text>().text="Track 1";
			if(PlayerInfo.ProgressTrack[8]==1)
			{
				Track.transform.GetChild(0).gameObject.SetActive(true);
			}
			else if(PlayerInfo.ProgressTrack[8]==0)
			{
				Track.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Maps the style text and this entry's "TrackName" label to a Tracks index: 0–2, 3–4, 5–7 or
	/// 8.
	/// </summary>
	public void OpenTrack()
	{
		StaticText._Score.text = "0";
		PointsSystem.Score = 0;
		if(StaticText._Style.text == "Punk")
		{
			if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 1")
			{
				// The call goes through the Canvas object's MenuButtons; it can reach the private
				// method because the caller is the same class.
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 1",0);
			}
			else if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 2")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 2",1);
			}
			else if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 3")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 3",2);
			}
		}
		else if(StaticText._Style.text == "Grunge")
		{
			if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 1")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 1",3);
			}
			else if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 2")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 2",4);
			}
		}
		else if(StaticText._Style.text == "Heavy Metal")
		{
			if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 1")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 1",5);
			}
			else if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 2")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 2",6);
			}
			else if(gameObject.transform.FindChild("TrackName").GetComponent<Text>().text == "Track 3")
			{
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 3",7);
			}
		}
		else if(StaticText._Style.text == "Alternative")
		{
			GameObject.FindGameObjectWithTag("Canvas").GetComponent<MenuButtons>().InitNewTrack("Track 1",8);
		}
	}

	/// <summary>
	/// Restarts the current clip with the score cleared, leaving CurTrack unchanged.
	/// </summary>
	public void TryAgain()
	{
		PointsSystem.Score = 0;
		DestroyFireBalls();
		InitNewTrack();
	}

	public void HideFireBalls()
	{
		// Only active objects are found by tag, so notes that are already hidden are skipped.
		GameObject[] GO = GameObject.FindGameObjectsWithTag("Note");
		foreach(GameObject G in GO)
		{
			G.SetActive(false);
		}
	}
	
	public void ShowFireBalls()
	{
		//Hidden notes are not found by tag, so they are taken from their parent
		foreach(Transform G in GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().Parent.transform)
		{
			// Reactivates every child of the BallsGen parent, whether or not HideFireBalls hid it.
			G.gameObject.SetActive(true);
		}
	}

	public void DestroyFireBalls()
	{
		GameObject[] GO = GameObject.FindGameObjectsWithTag("Note");
		foreach(GameObject G in GO)
		{
			Destroy(G.gameObject);
		}
	}

	/// <summary>
	/// Toggles between 0 and 0.5: a value of 0 becomes 0.5, and any other value, such as 0.3,
	/// becomes 0.
	/// </summary>
	public void SetValue(Slider slider)
	{
		if(slider.value==0){slider.value = 0.5f;}
		else{slider.value=0;}
	}

	public void BackFromChooseTrack()
	{
		Debug.Log ("++");
		// Reads the menu references from a GameObjectsGame on this same object, not on the Canvas.
		GameObjectsGame GO = GetComponent<GameObjectsGame>();
		if(fromLevelComplete)
		{
			GO.LevelCompleteMenu.SetActive(true);
			GO.PauseMenu.transform.GetChild(0).gameObject.SetActive(true);
			GO.ChooseTrackMenu.SetActive(false);
			GO.PauseMenu.SetActive(false);
			// Clearing the flag makes the next back action take the plain pause path.
			fromLevelComplete = false;
		}
		else
		{
			GO.PauseMenu.transform.GetChild(0).gameObject.SetActive(true);
			GO.ChooseTrackMenu.SetActive(false);
		}
	}

	public void CancelBtn()
	{
		// Clears a sibling named "InputField" under the same parent.
		transform.parent.FindChild("InputField").GetComponent<InputField>().text = string.Empty;
	}

	void UpdatePlayersList()
	{
		Debug.Log("UpdatePlayerList, players count = "+SaveLoadSystem.PlayersCount);
		// Old entries are destroyed at the end of the frame, so they briefly coexist with the new
		// ones.
		for(int i = 0; i < StaticObjects._PlayerNameParent.transform.childCount; ++i)
		{
			Destroy(StaticObjects._PlayerNameParent.transform.GetChild(i).gameObject);
		}
		
		for(int i = 0; i < SaveLoadSystem.PlayersCount; ++i)
		{
			GameObject Player = Instantiate(GameObject.FindGameObjectWithTag("Canvas").GetComponent<ListPrefabs>().PlayerNamePrefab);
			Player.transform.SetParent(StaticObjects._PlayerNameParent.transform);
			Player.transform.localScale = new Vector3(1,1,1);
			RectTransform RT = Player.GetComponent<RectTransform>();
			RT.anchoredPosition3D = new Vector3(RT.anchoredPosition3D.x,RT.anchoredPosition3D.y,0);
			// Each entry shows the stored name in slot order, which DeleteProfile keeps free of
			// gaps.
			Player.transform.FindChild("Name").GetComponent<Text>().text = PlayerPrefs.GetString("Name"+i);
		}
	}

	void UpdateScoresList()
	{
		for(int i = 0; i < StaticObjects._ScoresParent.transform.childCount; ++i)
		{
			Destroy(StaticObjects._ScoresParent.transform.GetChild(i).gameObject);
		}
		
		for(int i = 0; i < SaveLoadSystem.PlayersCount; ++i)
		{
			GameObject Player = Instantiate(GameObject.FindGameObjectWithTag("Canvas").GetComponent<ListPrefabs>().ScoresPrefab);
			Player.transform.SetParent(StaticObjects._ScoresParent.transform);
			Player.transform.localScale = new Vector3(1,1,1);
			RectTransform RT = Player.GetComponent<RectTransform>();
			RT.anchoredPosition3D = new Vector3(RT.anchoredPosition3D.x,RT.anchoredPosition3D.y,0);
			string name = PlayerPrefs.GetString("Name"+i);
			int tempScore = PlayerPrefs.GetInt(name+"TotalScore");
			
			Player.transform.FindChild("Name").GetComponent<Text>().text = name;
			Player.transform.FindChild("Score").GetComponent<Text>().text = tempScore.ToString();	
			
			Debug.Log(name+"TotalScore");
			// Title thresholds: 999 gives "Beginner", 2400 gives "Curious", and 8000 and above
			// gives "Rock Star".
			if(tempScore < 1000){Player.transform.FindChild("Title").GetComponent<Text>().text = "Beginner";}
			else if(tempScore < 2500){Player.transform.FindChild("Title").GetComponent<Text>().text = "Curious";}
			else if(tempScore < 5000){Player.transform.FindChild("Title").GetComponent<Text>().text = "Expert";}
			else if(tempScore < 8000){Player.transform.FindChild("Title").GetComponent<Text>().text = "Master";}
			else{Player.transform.FindChild("Title").GetComponent<Text>().text = "Rock Star";}
		}
	}
	
	/// <summary>
	/// Labels each style with its next track, using the same first-unfinished rule as OpenStyle.
	/// </summary>
	public void SetTracksOnLevels()
	{
		//Punk
		if(PlayerInfo.ProgressTrack[0]==0)
		{StaticObjects._TrackNum[0].text="Track 1 - ";}
		else if(PlayerInfo.ProgressTrack[1]==0)
		{StaticObjects._TrackNum[0].text="Track 2 - ";}
		else{StaticObjects._TrackNum[0].text="Track 3 - ";}
		//Grunge
		if(PlayerInfo.ProgressTrack[3]==0)
		{StaticObjects._TrackNum[1].text="Track 1 - ";}
		else{StaticObjects._TrackNum[1].text="Track 2 - ";}
		//HeavyMetal
		if(PlayerInfo.ProgressTrack[5]==0)
		{StaticObjects._TrackNum[2].text="Track 1 - ";}
		else if(PlayerInfo.ProgressTrack[6]==0)
		{StaticObjects._TrackNum[2].text="Track 2 - ";}
		else{StaticObjects._TrackNum[2].text="Track 3 - ";}
		//Alternative: its one track
		StaticObjects._TrackNum[3].text="Track 1 - ";
	}

	/// <summary>
	/// Switches to track num: clears the notes, resets the score multipliers and health, loads
	/// Tracks[num] into every BallsGen source, closes the menus, then calls SwitchTrack.
	/// </summary>
	void InitNewTrack(string name, int num)
	{
		//Destroy notes
		GameObject[] GO = GameObject.FindGameObjectsWithTag("Note");
		foreach(GameObject G in GO){Destroy(G.gameObject);}
		//Init
		StaticText._Track.text = name;
		//Pooints
		PointsSystem.PointsBonus = 1;
		// Resets the shared values before StaticText.UpdateText so that the labels show them.
		PointsSystem.Combo = 0;
		PointsSystem.Health = 1f;
		StaticText.UpdateText();
		GameImages._HealthImg.fillAmount = PointsSystem.Health;
		//Source
		SaveLoadSystem.CurTrack = num;
		AudioSource[] AS = GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().AS;
		foreach(AudioSource A in AS)
		{
			A.Stop();
			// Each source is stopped before its clip is swapped; num comes from OpenTrack and
			// stays in 0–8.
			A.clip = GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().Tracks[num];
		}
		Time.timeScale = 1;
		// PausePanel is changed here before being deactivated below, because FindGameObjectWithTag
		// returns only active objects.
		GameObject.FindGameObjectWithTag("PausePanel").transform.FindChild("Menu").gameObject.SetActive(true);
		GameObject.FindGameObjectWithTag("SelectTrackMenu").SetActive(false);
		GameObject.FindGameObjectWithTag("PausePanel").SetActive(false);
		
		// Called last, once the clips and menus are set up.
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().SwitchTrack();	
	}

	/// <summary>
	/// Restarts the current track: it keeps CurTrack and the clips, clears the BallPrefab-tagged
	/// objects, and resets the same points and health values.
	/// </summary>
	void InitNewTrack()
	{
		//Destroy balls
		GameObject[] GO = GameObject.FindGameObjectsWithTag("BallPrefab");
		foreach(GameObject G in GO){Destroy(G.gameObject);}
		//Pooints
		PointsSystem.PointsBonus = 1;
		PointsSystem.Combo = 0;
		PointsSystem.Health = 1f;
		StaticText.UpdateText();
		GameImages._HealthImg.fillAmount = PointsSystem.Health;
		Time.timeScale = 1;
		GameObject.FindGameObjectWithTag("SelectTrackMenu").SetActive(false);
		//Init balls
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<BallsGen>().SwitchTrack();	
	}

	void PlayMusicAudioSources()
	{
		// Only sources on active objects tagged AS1 are resumed.
		GameObject[] GO = GameObject.FindGameObjectsWithTag("AS1");
		foreach(GameObject G in GO){G.GetComponent<AudioSource>().Play();}
	}

	void PauseMusicAudioSources()
	{
		GameObject[] GO = GameObject.FindGameObjectsWithTag("AS1");
		foreach(GameObject G in GO){G.GetComponent<AudioSource>().Pause();}
	}

	/// <summary>
	/// Returns true if any stored profile in slots 0 to PlayersCount-1 already has this exact name,
	/// compared case-sensitively.
	/// </summary>
	bool CheckProfileNames(string NewName)
	{
		for(int i = 0; i < SaveLoadSystem.PlayersCount; ++i)
		{
			if(PlayerPrefs.GetString("Name"+i)==NewName)
			{
				Debug.Log ("We alredy have name "+NewName+" i = "+i);
				return true;
			}
		}
		Debug.Log ("No names such as: "+NewName);
		return false;
	}
}
