/*
 * Drives the GameRock scene through its menus, timers and saved state by loading scenes, clicking
 * named buttons and advancing the engine clock. Open fills the static player name, style and track
 * label before Load, so they are in place when the scene starts, and can click Start straight
 * away. OpenTrackList continues through Pause and ChooseTrack to the track list. Timed checks
 * place each event between two Engine.Run calls. Many tests write static game state directly, such
 * as PointsSystem, PlayerInfo or MenuButtons fields, instead of reaching it through play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class GameRockTests : Host
{
    /// <summary>
    /// These are looked up again on each use, so they always refer to the scene that is loaded now.
    /// </summary>
    static BallsGen Balls { get { return Canvas<BallsGen>(); } }
    static GameObjectsGame Game { get { return Canvas<GameObjectsGame>(); } }
    static Transform Notes { get { return GameObject.Find("Notes").transform; } }
    /// <summary>
    /// Effect sources are found by name: Effect0, Effect1 and so on.
    /// </summary>
    static AudioSource Fx(int i) { return GameObject.Find("Effect" + i).GetComponent<AudioSource>(); }

    static void Open(string style = "Punk", bool start = false)
    {
        // The name prefixes the PlayerPrefs keys checked later, such as AlTotalScore.
        PlayerInfo.Name = "Al";
        StaticText.tempStyle = style;
        StaticText.tempTrack = "Track: 1";
        Load("GameRock");
        if (start) Click("Start");
    }

    static void OpenTrackList(string style = "Punk")
    {
        Open(style);
        Click("Pause");
        Click("ChooseTrack");
    }

    [Fact]
    public void StartCountsDownAndPlaysTheChosenTrack()
    {
        // Goes through the main menu instead of Open, so the style comes from the GrungeLevel
        // click. One frame passes before Start is clicked.
        Load("Main");
        NewProfile("Al");
        Click("GrungeLevel");
        Engine.Frame(Step);
        Click("Start");
        List<string> seen = new List<string>();
        // Over 180 frames, collects each distinct text under SceneCamera in the order it first
        // appears. This checks both the countdown order and that no other text shows.
        for (int i = 0; i < 180; i++, Engine.Frame(Step))
            foreach (Transform t in GameObject.Find("SceneCamera").transform)
                if (!seen.Contains(t.GetComponent<TextMesh>().text)) seen.Add(t.GetComponent<TextMesh>().text);
        Assert.Equal(new[] { "3", "2", "1", "GO" }, seen);
        // Both sources must be playing the same clip, Tracks()[3].
        foreach (AudioSource s in Balls.AS) Assert.True(s.isPlaying && s.clip == Scenes.Tracks()[3]);
    }

    [Fact]
    public void SpectrumStartsAt1sAndMusicAndButtonsAt525s()
    {
        Open(start: true);
        GameObject pause = Game.pauseBtn, info = Game.InfoBtn;
        // The spectrum source AS[1] must start between 0.85 and 1.05 s. The music AS[0] and both
        // buttons must appear between 5.15 and 5.3 s.
        Engine.Run(0.85f);
        Assert.False(Balls.AS[1].isPlaying || pause.activeSelf || info.activeSelf);
        Engine.Run(0.2f);
        Assert.True(Balls.AS[1].isPlaying);
        Engine.Run(4.1f);
        Assert.False(Balls.AS[0].isPlaying || pause.activeSelf || info.activeSelf);
        Engine.Run(0.15f);
        Assert.True(Balls.AS[0].isPlaying && pause.activeSelf && info.activeSelf);
    }

    [Fact]
    public void BeatsSpawnNotesUnderNotes()
    {
        Open(start: true);
        Engine.Run(3f);
        Assert.NotEqual(0, Notes.childCount);
        foreach (Transform n in Notes) Assert.Equal("Note", n.tag);
    }

    [Fact]
    public void NoNoteWhileSilentAndNotesAtLeast02sApart()
    {
        Open(start: true);
        // No note may appear before 0.9 s. Then six seconds pass in 0.01 s steps, and each newly
        // seen note must come more than 0.2 s after the previous one.
        Engine.Run(0.9f);
        Assert.Equal(0, Notes.childCount);
        HashSet<GameObject> seen = new HashSet<GameObject>();
        float last = -1f;
        for (int i = 0; i < 600; i++, Engine.Frame(0.01f))
            foreach (Transform n in Notes)
                if (seen.Add(n.gameObject))
                {
                    Assert.True(Time.time - last > 0.2f);
                    last = Time.time;
                }
        // More than five notes ensures the spacing check compared several spawns.
        Assert.True(seen.Count > 5);
    }

    [Fact]
    public void FinishedTrackIsSavedForTheProfileWithItsScore()
    {
        // CurTrack is set before loading so the finished run is recorded as track 1. The
        // level-complete menu must appear between 24.6 and 24.9 s.
        SaveLoadSystem.CurTrack = 1;
        Open(start: true);
        PointsSystem.Score = 120;
        PointsSystem.TotalScore = 1200;
        Engine.Run(24.6f);
        Assert.False(Game.LevelCompleteMenu.activeSelf);
        Engine.Run(0.3f);
        Assert.True(Game.LevelCompleteMenu.activeSelf);
        Assert.Equal("Score: 120", TextOf("Score"));
        // Progress is kept both in memory and in PlayerPrefs under the name plus ProgressTrack1
        // and TotalScore. Exactly one interstitial may be logged.
        Assert.Equal(1, PlayerInfo.ProgressTrack[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("AlProgressTrack1"));
        Assert.Equal(1200, PlayerPrefs.GetInt("AlTotalScore"));
        Assert.Single(Log, "Ad: interstitial shown");
    }

    [Fact]
    public void BackGameSavesScoreAndVolumesAndLoadsMain()
    {
        Open(start: true);
        // Values set in mid-game must reach PlayerPrefs on leaving: the total under the player's
        // key and the volumes under Music and Effect. timeScale must be back to 1 after the pause.
        PointsSystem.TotalScore = 300;
        VolumeSettings.MusicVol = 0.3f;
        VolumeSettings.SoundVol = 0.2f;
        Engine.Run(6f);
        Click("Pause");
        Click("BackGame");
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(300, PlayerPrefs.GetInt("AlTotalScore"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Effect"));
    }

    [Fact]
    public void PauseStopsTimeAndMusicResumeGoesOnUnlessFromLevelComplete()
    {
        Open(start: true);
        Engine.Run(6f);
        // AS[0].time is the music position. It must not move while paused and must move again
        // after Resume.
        float at = Balls.AS[0].time;
        Click("Pause");
        Engine.Run(1f);
        Assert.False(Time.timeScale > 0f || Balls.AS[1].isPlaying);
        Assert.Equal(at, Balls.AS[0].time);
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Balls.AS[1].isPlaying && Balls.AS[0].time > at);
        Click("Pause");
        // With FromLevelComplete set, Resume reopens the level-complete menu and keeps time and
        // music stopped.
        MenuButtons.FromLevelComplete = true;
        Click("Resume");
        Assert.True(Game.LevelCompleteMenu.activeSelf);
        Assert.False(Time.timeScale > 0f || Balls.AS[0].isPlaying);
    }

    [Fact]
    public void EscapeResumesFromPauseAndOtherwiseLeavesForMain()
    {
        Open(start: true);
        Engine.Run(6f);
        Click("Pause");
        // The first Escape closes the pause menu and resumes in the same scene. The second, with
        // no menu open, loads Main. A frame runs after each key so the press is handled.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame(Step);
        Assert.False(Game.PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("GameRock", Application.loadedLevelName);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame(Step);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void TrackListMarksDoneTracksAndARowStartsItsTrack()
    {
        // Track 2 is marked done. The Punk list has three rows, Track 1 to Track 3, and only row
        // two's first child is active.
        PlayerInfo.ProgressTrack[1] = 1;
        OpenTrackList();
        Transform list = Game.SelectTrackParent.transform;
        Assert.Equal(3, list.childCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("Track " + (i + 1), list.GetChild(i).FindChild("TrackName").GetComponent<Text>().text);
            Assert.Equal(i == 1, list.GetChild(i).GetChild(0).gameObject.activeSelf);
        }
        // Click with a row name presses Play in that row. Track 3 loads Tracks()[2], updates the
        // label, and resumes play with the pause menu closed.
        Click("Play", "Track 3");
        Assert.Same(Scenes.Tracks()[2], Balls.AS[1].clip);
        Assert.Equal("Track 3", TextOf("Track"));
        Assert.False(Game.PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData("Grunge", 4, 2, "Track 2")]
    [InlineData("Heavy Metal", 7, 3, "Track 3")]
    [InlineData("Alternative", 8, 1, "Track 1")]
    public void EachStylesListMarksAndStartsItsTracks(string style, int track, int rows, string row)
    {
        // The marked track is the one the style's last row stands for. Pressing the given row sets
        // CurTrack to that track's overall number, so Heavy Metal's third row is track 7.
        PlayerInfo.ProgressTrack[track] = 1;
        OpenTrackList(style);
        Transform list = Game.SelectTrackParent.transform;
        Assert.Equal(rows, list.childCount);
        for (int i = 0; i < rows; i++) Assert.Equal(i == rows - 1, list.GetChild(i).GetChild(0).gameObject.activeSelf);
        Click("Play", row);
        Assert.Equal(track, SaveLoadSystem.CurTrack);
    }

    [Fact]
    public void BackFromListReturnsToPauseMenuOrLevelComplete()
    {
        // From the pause path, Back shows the pause menu again. From level complete, Back restores
        // that menu and the pause menu's first child, keeps the pause menu hidden, and clears
        // FromLevelComplete.
        OpenTrackList();
        Click("BackFromList");
        Assert.True(Game.PauseMenu.activeSelf && GameObject.Find("Menu") != null && !Game.ChooseTrackMenu.activeSelf);
        Click("Resume");
        Game.LevelCompleteMenu.SetActive(true);
        Click("Tracks");
        Click("BackFromList");
        Assert.True(Game.LevelCompleteMenu.activeSelf && Game.PauseMenu.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Game.PauseMenu.activeSelf || Game.ChooseTrackMenu.activeSelf || MenuButtons.FromLevelComplete);
    }

    [Fact]
    public void TryAgainClearsNotesAndPointsAndRestarts()
    {
        Open(start: true);
        Engine.Run(6f);
        Assert.NotEqual(0, Notes.childCount);
        // Score and multiplier are set by hand so that the reset to "0" and "X1" can be seen. The
        // music must then wait again and start only between 5.3 s and the end of the run.
        PointsSystem.Score = 50;
        PointsSystem.PointsBonus = 3;
        Click("Pause");
        Click("ChooseTrack");
        Click("TryAgain");
        Assert.Equal(0, Notes.childCount);
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal("X1", TextOf("PointsBonus"));
        Assert.False(Balls.AS[0].isPlaying || Game.PauseMenu.activeSelf);
        Engine.Run(5.3f);
        Assert.True(Balls.AS[0].isPlaying);
    }

    [Fact]
    public void PointBonusPlaysItsSoundAndRaisesTheMultiplier()
    {
        Open();
        // A bonus plays Bonus1 on Effect0, raises the multiplier to X2 and shows the combo as 0.
        PointsSystem.Combo = 7;
        Canvas<MenuButtons>().GetPointBonus();
        Assert.True(Fx(0).isPlaying && Fx(0).clip.name == "Bonus1");
        Assert.Equal("X2", TextOf("PointsBonus"));
        Assert.Equal("0", TextOf("Combo"));
    }

    [Fact]
    public void PointBonusTakesOnlyAFreeSourceWithTheMultipliersClip()
    {
        Open();
        MenuButtons menu = Canvas<MenuButtons>();
        // The first two quick bonuses take Effect0 and Effect1 with Bonus1 and Bonus2. Once 0.3 s
        // have passed, Effect0 is free and gets Bonus3, and X5 after four calls shows that every
        // call raised the multiplier.
        for (int i = 0; i < 3; i++) menu.GetPointBonus();
        Assert.Equal("Bonus1", Fx(0).clip.name);
        Assert.Equal("Bonus2", Fx(1).clip.name);
        Engine.Run(0.3f);
        menu.GetPointBonus();
        Assert.Equal("Bonus3", Fx(0).clip.name);
        Assert.Equal("X5", TextOf("PointsBonus"));
    }

    [Fact]
    public void NotesAreDestroyedHiddenAndShown()
    {
        Open(start: true);
        Engine.Run(3f);
        MenuButtons menu = Canvas<MenuButtons>();
        // Destruction shows after one frame, and new notes spawn within a second. Hide and show
        // switch activeSelf on every child of Notes.
        menu.DestroyFireBalls();
        Engine.Frame(Step);
        Assert.Equal(0, Notes.childCount);
        Engine.Run(1f);
        Assert.NotEqual(0, Notes.childCount);
        menu.HideFireBalls();
        foreach (Transform n in Notes) Assert.False(n.gameObject.activeSelf);
        menu.ShowFireBalls();
        foreach (Transform n in Notes) Assert.True(n.gameObject.activeSelf);
    }

    [Fact]
    public void FreezeOffRestoresPitchTimeAndCamera()
    {
        Open();
        // Time and every source's pitch are slowed to 0.5. FreezeOff must set both back to 1 and
        // leave the camera's Vortex and NoiseAndScratches disabled.
        Time.timeScale = 0.5f;
        foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>()) s.pitch = 0.5f;
        Balls.FreezeOff();
        Assert.Equal(1f, Time.timeScale);
        foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>()) Assert.Equal(1f, s.pitch);
        GameObject cam = GameObject.Find("Main Camera");
        Assert.False(cam.GetComponent<Vortex>().enabled || cam.GetComponent<NoiseAndScratches>().enabled);
    }

    [Fact]
    public void StartingATrackFillsTheHealthBar()
    {
        OpenTrackList();
        Image health = GameObject.Find("HealthImg").GetComponent<Image>();
        // The image found in the scene is the same object GameImages holds, so the low fill set
        // here is what starting a track must restore to 1.
        Assert.Same(health, GameImages._HealthImg);
        health.fillAmount = PointsSystem.Health = 0.2f;
        Click("Play", "Track 1");
        Assert.Equal(1f, health.fillAmount);
    }

    [Fact]
    public void BannerClickWhileMusicPlaysPausesTheGameEvenAfterLevelComplete()
    {
        Open();
        // Reaches track 2 from the level-complete list without Start. After 6 s the music is
        // playing, and a banner click pauses the game; Resume then also closes level complete.
        Game.LevelCompleteMenu.SetActive(true);
        Click("Tracks");
        Click("Play", "Track 2");
        Engine.Run(6f);
        Ads.AdNetwork.ClickBanner();
        Assert.True(Game.PauseMenu.activeSelf);
        Assert.False(Time.timeScale > 0f || Balls.AS[0].isPlaying);
        Click("Resume");
        Assert.False(Game.LevelCompleteMenu.activeSelf);
        Assert.True(Time.timeScale == 1f && Balls.AS[0].isPlaying);
    }

    [Fact]
    public void BannerClickBeforeTheMusicIsIgnored()
    {
        Open(start: true);
        // At 2 s the music has not started yet, so a banner click changes nothing.
        Engine.Run(2f);
        Ads.AdNetwork.ClickBanner();
        Assert.False(Game.PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FullScreenAdAndBallsGenBannerOpenThePauseMenuInGame()
    {
        // Every scene name builds GameRock, so loading Game gives that scene. Both the
        // interstitial and BallsGen's own banner handler must open the pause menu and stop time.
        Engine.SceneBuilder = name => Scenes.GameRock();
        Load("Game");
        AMEvents.Ad.Interstitial.ShowInterstitial();
        Assert.True(Game.PauseMenu.activeSelf && Time.timeScale == 0f);
        Game.PauseMenu.SetActive(false);
        Time.timeScale = 1f;
        Balls.OnBannerClick();
        Assert.True(Game.PauseMenu.activeSelf && Time.timeScale == 0f);
    }

    [Fact]
    public void GuitarAddsTheChosenPartEvery095s()
    {
        // One part exists by 0.9 s and a second by 1.0 s, each a clone of the prefab for the
        // chosen type.
        GuitarInstantiate guitar = new GameObject("Guitar").AddComponent<GuitarInstantiate>();
        guitar.StringsNum = GuitarType.Guitar5x;
        guitar.Guitar5x = Engine.MakePrefab(new GameObject("Five"));
        Engine.Run(0.9f);
        Assert.Equal(1, guitar.transform.childCount);
        Engine.Run(0.1f);
        Assert.Equal(2, guitar.transform.childCount);
        foreach (Transform part in guitar.transform) Assert.Equal("Five(Clone)", part.name);
    }

    [Fact]
    public void SelfDestroyRemovesItsObjectAfterItsTime()
    {
        // The object must still exist at 0.9 s and be gone by 1.1 s after a TimeToDestroy of 1.
        new GameObject("Spark").AddComponent<ObjectSelfDestroy>().TimeToDestroy = 1f;
        Engine.Run(0.9f);
        Assert.NotNull(GameObject.Find("Spark"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Spark"));
    }

    [Fact]
    public void SpectrumBarsFollowTheSourcesSpectrum()
    {
        GameObject bars = new GameObject("Bars");
        // The bars parent is found by its Respawn tag. Each of its 64 images must show its
        // spectrum bin times 10, clamped to 0..1. At least one bin lies between 0 and 0.1, so the
        // scaling is checked below the clamp.
        bars.tag = "Respawn";
        for (int i = 0; i < 64; i++) new GameObject("Bar").AddComponent<Image>().transform.SetParent(bars.transform);
        AudioSource source = new GameObject("Source").AddComponent<AudioSource>();
        source.clip = Scenes.Tracks()[0];
        source.Play();
        source.gameObject.AddComponent<GetOutputAndSpectrumDataTest>();
        Engine.Run(0.5f);
        float[] spectrum = new float[64];
        source.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
        Assert.Contains(spectrum, v => v > 0f && v < 0.1f);
        for (int i = 0; i < 64; i++) Assert.Equal(Mathf.Clamp01(spectrum[i] * 10), bars.transform.GetChild(i).GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void TrackDataSeeksAndLogsTheTime()
    {
        TrackData data = new GameObject("Data").AddComponent<TrackData>();
        data.AS = data.gameObject.AddComponent<AudioSource>();
        data.AS.clip = Scenes.Tracks()[0];
        // SetTrack must seek to the given seconds, and ShowTime must write exactly this line to
        // the log.
        data.SetTrack(7.5f);
        data.ShowTime();
        Assert.Equal(7.5f, data.AS.time);
        Assert.Contains("*****> 7.5 <*****>>>20", Log);
    }
}
