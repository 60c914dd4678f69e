// The host's part of the example, standing in for Unity's scene files: builds in code the objects
// that the game's scripts look up in the Main and GameRock scenes, with the names and tags they use,
// wires each button to the public method the code offers for it, as the scene would, and clicks
// them. Art is blank; each track is a generated clip with a clear beat. The tests use this same code.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A scene button: a click runs what the scene wired to it, handed the button itself.</summary>
public class Clickable : MonoBehaviour
{
    /// <summary>
    /// Set by Button, and it is run with the button's own GameObject, so one handler can reach the
    /// button's components.
    /// </summary>
    public Action<GameObject> onClick;

    /// <summary>
    /// Click reaches this through SendMessage("OnClick"), which finds methods by name, so it can
    /// stay private.
    /// </summary>
    void OnClick() { onClick(gameObject); }
}

public static class Scenes
{
    /// <summary>
    /// Every generated clip is mono at this rate: a 20 s track is 20 * 22050 = 441000 samples.
    /// </summary>
    public const int SampleRate = 22050;
    /// <summary>
    /// Filled on the first Tracks call and returned by every later one, so each GameRock build
    /// reuses the same ten clips.
    /// </summary>
    static AudioClip[] tracks;

    /// <summary>
    /// Program calls this before Engine.LoadScene("Main"), so Engine already has Build as its scene
    /// builder when the first scene loads.
    /// </summary>
    public static void Install() { Engine.SceneBuilder = Build; }

    /// <summary>
    /// A scene name other than Main or GameRock builds nothing.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "Main") Main();
        else if (name == "GameRock") GameRock();
    }

    /// <summary>Clicks the active button of that name; with a row, the one beside the row's text.</summary>
    public static void Click(string name, string row = null)
    {
        // FindObjectsOfType returns only active objects, so hidden pages cannot be clicked. With a
        // row, the button's parent must show that text: "click Open Alice" matches the Open button
        // whose PlayerRow's Name label reads Alice.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.name == name && (row == null || (t.parent != null && RowText(t.parent) == row)))
            {
                t.gameObject.SendMessage("OnClick");
                return;
            }
        // When nothing matches, only this warning is logged, and Program still runs its frame.
        Debug.LogWarning("No button " + name + (row == null ? "" : " in row " + row));
    }

    /// <summary>
    /// Children are read in creation order, so the row text is the first label: Name in PlayerRow
    /// and ScoreRow. In TrackRow it is TrackName, because Done has no Text. A row with no Text
    /// gives null, which never equals a row argument.
    /// </summary>
    static string RowText(Transform row)
    {
        foreach (Transform child in row)
            if (child.GetComponent<Text>() != null) return child.GetComponent<Text>().text;
        return null;
    }

    public static void Main()
    {
        // Program finds the canvas by this tag to reach StaticObjects and the Animator.
        GameObject canvas = Make("Canvas", null, "Canvas");
        // Program reads the Animator's "Page" integer as the menu page.
        canvas.AddComponent<Animator>();
        Text curPlayer = Label("CurPlayerName", canvas, "Choose profile");

        // Each button hands its page number to its own MenuButtons.SpawnPage. The numbers are 3
        // here, 2 for BtnOpen and BackToProfiles, 4 for scores, 1 for settings and 5 for
        // follow-us.
        MenuButton("BtnNew", canvas, menu => menu.SpawnPage(3));
        MenuButton("BtnOpen", canvas, menu => menu.SpawnPage(2));
        MenuButton("ScoresBtn", canvas, menu => menu.SpawnPage(4));
        MenuButton("BtnSettings", canvas, menu => menu.SpawnPage(1));
        MenuButton("BtnFollowUs", canvas, menu => menu.SpawnPage(5));
        MenuButton("BackToProfiles", canvas, menu => menu.SpawnPage(2)).tag = "Back_ChooseLvls";

        // One slot per style, indexed like styles, which is PlayerInfo's style order: Punk,
        // Grunge, Heavy Metal, Alternative.
        Text[] progress = new Text[4], trackNum = new Text[4];
        string[] styles = { "PunkLevel", "GrungeLevel", "HeavyMetalLevel", "Alternative" };
        for (int i = 0; i < styles.Length; i++)
        {
            // The lambda does not capture i, so every style button runs the same OpenStyle.
            GameObject style = MenuButton(styles[i], canvas, menu => menu.OpenStyle());
            trackNum[i] = Label("Track", style);
            progress[i] = Label("Progress", style);
        }

        GameObject newProfile = Make("NewProfile", canvas);
        // Program's "type" command writes this field's text through StaticObjects.InputPlayerName.
        InputField input = Make("InputField", newProfile).AddComponent<InputField>();
        input.textComponent = Label("Text", input.gameObject);
        // NewPlayer receives the field's displayed Text, not the InputField.
        MenuButton("BtnOk", newProfile, menu => menu.NewPlayer(input.textComponent));
        MenuButton("Cancel", newProfile, menu => menu.CancelBtn());

        GameObject playerNames = Make("PlayerNames", canvas);
        GameObject scores = Make("Scores", canvas);
        // Built hidden; it is handed to StaticObjects.LoadingPanel.
        GameObject loading = Make("LoadingPanel", canvas, "Untagged", false);

        VolumeSettings volume = canvas.AddComponent<VolumeSettings>();
        volume.Music = Make("MusicSlider", canvas).AddComponent<Slider>();
        volume.Effect = new[] { Make("EffectSlider", canvas).AddComponent<Slider>() };
        // SetValue runs first, so the volume copies the slider value as it stands after the
        // toggle.
        MenuButton("MusicToggle", canvas, menu => { menu.SetValue(volume.Music); volume.MusicVolume = volume.Music.value; });
        MenuButton("EffectToggle", canvas, menu => { menu.SetValue(volume.Effect[0]); volume.SoundVolume = volume.Effect[0].value; });

        // Each link button gets its own FollowUs after its Clickable; the handler looks it up only
        // at click time.
        foreach (string link in new[] { "MP_Button", "FB_Button", "Inst_Button", "SC_Button", "TW_Button", "YT_Button" })
            Button(link, canvas, go => go.GetComponent<FollowUs>().MyFollowUs()).AddComponent<FollowUs>();

        // The row prototype carries its own MenuButtons, which RowMenu finds from the row's
        // buttons. Name is made first, so it is the text Click matches a row by.
        GameObject playerRow = Engine.MakePrefab(new GameObject("PlayerRow", typeof(RectTransform), typeof(MenuButtons)));
        Label("Name", playerRow);
        Button("Open", playerRow, go => RowMenu(go).OpenProfile(RowName(go)));
        Button("Delete", playerRow, go => RowMenu(go).DeleteProfile(RowName(go)));
        // Score rows have no buttons; Name, made first, is the text Click matches by.
        GameObject scoreRow = Engine.MakePrefab(new GameObject("ScoreRow", typeof(RectTransform)));
        Label("Name", scoreRow);
        Label("Score", scoreRow);
        Label("Title", scoreRow);

        // These canvas components are added only after every object and prefab above exists.
        canvas.AddComponent<MenuButtons>();
        StaticObjects objects = canvas.AddComponent<StaticObjects>();
        objects.CurPlayerName = curPlayer;
        objects.InputPlayerName = input;
        objects.ProgressStyle = progress;
        objects.TrackNum = trackNum;
        objects.LoadingPanel = loading;
        objects.PlayerNameParent = playerNames;
        objects.ScoresParent = scores;
        ListPrefabs prefabs = canvas.AddComponent<ListPrefabs>();
        prefabs.PlayerNamePrefab = playerRow;
        prefabs.ScoresPrefab = scoreRow;
        canvas.AddComponent<SaveLoadSystem>();
        canvas.AddComponent<Parser>();
        canvas.AddComponent<BannerController>();
        // The page index 0 is set right after the component is added.
        canvas.AddComponent<BackInMenu>().SpawnPageNum = 0;
    }

    public static void GameRock()
    {
        GameObject canvas = Make("Canvas", null, "Canvas");
        canvas.AddComponent<Animator>();
        // Tagged HealthImg; its Image is the only one built in this scene.
        Make("HealthImg", canvas, "HealthImg").AddComponent<Image>();
        GameObject notes = Make("Notes", canvas);
        MenuButtons menu = canvas.AddComponent<MenuButtons>();
        GameObjectsGame objects = canvas.AddComponent<GameObjectsGame>();
        BallsGen balls = canvas.AddComponent<BallsGen>();

        // Start is the only caller of SwitchTrack among these buttons.
        Button("Start", canvas, go => balls.SwitchTrack());
        objects.InfoBtn = Make("Info", canvas);
        // Hidden until Pause or the Tracks button shows it.
        GameObject pauseMenu = Make("PauseMenu", canvas, "PausePanel", false);
        objects.PauseMenu = pauseMenu;
        // Back maps Escape onto the pause button: no menu open, BackGame's BackBtn; else this one's, which resumes.
        objects.pauseBtn = MenuButton("Pause", canvas, pause => { pauseMenu.SetActive(true); pause.PauseBtn(); pause.fromLevelComplete = false; });
        // Pause and Resume both carry the BackPause tag. Back is given the pause menu as
        // SetNoActive.
        objects.pauseBtn.tag = "BackPause";
        objects.pauseBtn.AddComponent<Back>().SetNoActive = pauseMenu;
        // Escape falls back to this button when no menu is open, per the note above.
        MenuButton("BackGame", canvas, back => back.BackBtn()).tag = "BackGame";

        // The pause buttons and the track list are sibling pages under PauseMenu; only one of them
        // is shown at a time.
        GameObject pauseButtons = Make("Menu", pauseMenu);
        GameObject chooseTrack = Make("ChooseTrackMenu", pauseMenu, "SelectTrackMenu", false);
        objects.ChooseTrackMenu = chooseTrack;
        // The pause menu is hidden before BackBtn runs on Resume's own MenuButtons.
        MenuButton("Resume", pauseButtons, back => { pauseMenu.SetActive(false); back.BackBtn(); }).tag = "BackPause";
        // The list page is active before SelectTrackBtn runs on the canvas's MenuButtons.
        Button("ChooseTrack", pauseButtons, go => { pauseButtons.SetActive(false); chooseTrack.SetActive(true); menu.SelectTrackBtn(); });
        // Track rows made from SelectTrackPrefab go under this object.
        objects.SelectTrackParent = Make("TrackList", chooseTrack);
        // TryAgain finds the track list by its tag, so it sits on the list's page, which closes after it.
        Button("TryAgain", chooseTrack, go => { menu.TryAgain(); pauseButtons.SetActive(true); pauseMenu.SetActive(false); });
        // Runs on the canvas's MenuButtons, the same instance as TryAgain and SelectTrackBtn.
        Button("BackFromList", chooseTrack, go => menu.BackFromChooseTrack());

        // Hidden at start; its Score label sits under Panel.
        GameObject levelComplete = Make("LevelCompleteMenu", canvas, "Untagged", false);
        objects.LevelCompleteMenu = levelComplete;
        Label("Score", Make("Panel", levelComplete));
        MenuButton("ToMain", levelComplete, back => back.BackBtn());
        // Opens the same list page as ChooseTrack, but from the level-complete screen. The flag is
        // set on the canvas's MenuButtons, while Pause clears the flag on its own instance.
        Button("Tracks", levelComplete, go =>
        {
            levelComplete.SetActive(false);
            pauseMenu.SetActive(true);
            pauseButtons.SetActive(false);
            chooseTrack.SetActive(true);
            menu.fromLevelComplete = true;
            menu.SelectTrackBtn();
        });
        // The last of the hidden result panels.
        objects.GameOverMenu = Make("GameOverMenu", canvas, "Untagged", false);

        // Done starts hidden, and Play calls OpenTrack on the row's own MenuButtons.
        GameObject trackRow = Engine.MakePrefab(new GameObject("TrackRow", typeof(RectTransform), typeof(MenuButtons)));
        Make("Done", trackRow, "Untagged", false);
        Label("TrackName", trackRow);
        Button("Play", trackRow, go => RowMenu(go).OpenTrack());
        objects.SelectTrackPrefab = trackRow;

        // The starting texts match UpdateText's format for PointsSystem's defaults: Score 0 shows
        // "0", PointsBonus 1 shows "X1", Combo 0 shows "0".
        StaticText texts = canvas.AddComponent<StaticText>();
        texts.Style = Label("Style", canvas);
        texts.Track = Label("Track", canvas);
        texts.Score = Label("Score", canvas, "0");
        texts.PointsBonus = Label("PointsBonus", canvas, "X1");
        texts.Combo = Label("Combo", canvas, "0");
        canvas.AddComponent<GameImages>();
        canvas.AddComponent<BannerController>();

        // Tagged MainCamera, and it carries both image effects. SceneCamera is a second, separate
        // camera.
        GameObject mainCamera = Make("Main Camera", null, "MainCamera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<UnityStandardAssets.ImageEffects.Vortex>();
        mainCamera.AddComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>();
        Make("SceneCamera", null, "SceneCamera").AddComponent<Camera>();

        // Both AS1 sources go to BallsGen: Music at index 0, Generator at index 1. The two AS2
        // sources are not handed to it; only their tag ties them in.
        balls.AS = new[] { Make("Music", null, "AS1").AddComponent<AudioSource>(), Make("Generator", null, "AS1").AddComponent<AudioSource>() };
        Make("Effect0", null, "AS2").AddComponent<AudioSource>();
        Make("Effect1", null, "AS2").AddComponent<AudioSource>();
        balls.Tracks = Tracks();
        balls.GetPowBonus = new[] { Tone("Bonus1", 440f), Tone("Bonus2", 554f), Tone("Bonus3", 659f) };
        balls.Parent = notes;
        // Each note prefab is tagged Note, which Program counts, and destroys itself after 2 s.
        for (int i = 0; i < 3; i++)
        {
            GameObject note = Engine.MakePrefab(Make("Note" + i, null, "Note"));
            note.AddComponent<ObjectSelfDestroy>().TimeToDestroy = 2f;
            balls.BallPrefab[i] = note;
        }
        // A TextMesh, so Program's Show lists its text; it destroys itself after 1 s.
        balls.StartTextPrefab = Engine.MakePrefab(new GameObject("StartText", typeof(TextMesh), typeof(ObjectSelfDestroy)));
        balls.StartTextPrefab.GetComponent<ObjectSelfDestroy>().TimeToDestroy = 1f;
    }

    /// <summary>Ten tracks of 20 s, made once: a noise burst and a kick on every beat, each track at its own tempo.</summary>
    public static AudioClip[] Tracks()
    {
        if (tracks != null) return tracks;
        tracks = new AudioClip[10];
        for (int n = 0; n < tracks.Length; n++)
        {
            // Seeded by the track index, so track n has the same noise on every run.
            System.Random noise = new System.Random(n);
            // n % 4 picks the beat length: tracks 0, 4 and 8 get 0.4 s (150 per minute), and track
            // 5 gets 0.45 s (about 133 per minute).
            float beat = 0.4f + 0.05f * (n % 4);
            float[] data = new float[20 * SampleRate];
            for (int i = 0; i < data.Length; i++)
            {
                // sinceBeat restarts at 0 on each beat, so the burst and the kick restart with it.
                float t = (float)i / SampleRate, sinceBeat = t % beat;
                // Decays by a factor of e every 40 ms: 1 at the beat, about 0.37 after 0.04 s,
                // about 0.08 after 0.1 s.
                float envelope = Mathf.Exp(-sinceBeat / 0.04f);
                // Noise peaks at 0.5 and the 60 Hz sine at 0.4, so a sample stays within ±0.9.
                data[i] = envelope * (0.5f * ((float)noise.NextDouble() * 2f - 1f) + 0.4f * Mathf.Sin(2f * Mathf.PI * 60f * sinceBeat));
            }
            tracks[n] = AudioClip.Create("Track" + n, data.Length, 1, SampleRate, false, false);
            tracks[n].SetData(data, 0);
        }
        return tracks;
    }

    static AudioClip Tone(string name, float frequency)
    {
        // 22050 / 4 = 5512 samples, about a quarter second, at amplitude 0.3.
        float[] data = new float[SampleRate / 4];
        for (int i = 0; i < data.Length; i++) data[i] = 0.3f * Mathf.Sin(2f * Mathf.PI * frequency * i / SampleRate);
        AudioClip clip = AudioClip.Create(name, data.Length, 1, SampleRate, false, false);
        clip.SetData(data, 0);
        return clip;
    }

    /// <summary>
    /// The tag is set before parenting, and activation comes last. SetParent with false keeps the
    /// local transform.
    /// </summary>
    static GameObject Make(string name, GameObject parent, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The Text sits on a new child object named name, under parent.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, Action<GameObject> onClick)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Clickable>().onClick = onClick;
        return button;
    }

    /// <summary>A button with its own MenuButtons, as the scene's buttons have: the click runs a method of it.</summary>
    static GameObject MenuButton(string name, GameObject parent, Action<MenuButtons> onClick)
    {
        // MenuButtons is added after Clickable, but it is fetched only when clicked.
        GameObject button = Button(name, parent, go => onClick(go.GetComponent<MenuButtons>()));
        button.AddComponent<MenuButtons>();
        return button;
    }

    /// <summary>
    /// Works only for buttons whose parent row carries MenuButtons, as PlayerRow and TrackRow do.
    /// </summary>
    static MenuButtons RowMenu(GameObject button) { return button.transform.parent.GetComponent<MenuButtons>(); }
    /// <summary>
    /// Hands over the row's Name label, not its string, so the callee reads the text itself.
    /// </summary>
    static Text RowName(GameObject button) { return button.transform.parent.FindChild("Name").GetComponent<Text>(); }
}
