/*
 * Drives the Main scene through clicks and key presses, then checks three things: the saved
 * PlayerPrefs keys, the player statics in PlayerInfo and SaveLoadSystem, and the labels, list rows
 * and Page value on screen. Profile seeds saved players before the scene loads, while NewProfile
 * from Host creates them through the UI. Rows and Labels flatten what a list or label array shows
 * into one comma-joined string, so one assertion can cover it. Language writes config files and
 * reloads the scene to read which language the parser picked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : Host
{
    /// <summary>
    /// Writes a player the way the game stores one: a name under Name plus the slot index, a
    /// TotalScore key, and one ProgressTrack key for each character of done, each character a
    /// single track digit. PlayersCount becomes i + 1, so seeding slots in rising order leaves the
    /// count equal to the number of players.
    /// </summary>
    static void Profile(int i, string name, int score, string done = "")
    {
        PlayerPrefs.SetString("Name" + i, name);
        PlayerPrefs.SetInt(name + "TotalScore", score);
        foreach (char track in done) PlayerPrefs.SetInt(name + "ProgressTrack" + track, 1);
        PlayerPrefs.SetInt("PlayersCount", i + 1);
    }

    /// <summary>
    /// Reads the named child label of every row in child order, so two rows give for example
    /// "Alice,Bob".
    /// </summary>
    static string Rows(GameObject list, string label = "Name")
    {
        List<string> texts = new List<string>();
        foreach (Transform row in list.transform) texts.Add(row.FindChild(label).GetComponent<Text>().text);
        return string.Join(",", texts);
    }

    static string Labels(Text[] texts) { return string.Join(",", Array.ConvertAll(texts, t => t.text)); }

    [Fact]
    public void SpawnPageSetsThePageAndEscapeGoesBack()
    {
        Load("Main");
        Click("BtnSettings");
        // Settings is page 1, and opening it also shows an interstitial that only the log reveals.
        Assert.Equal(1, Page);
        Assert.Contains("Ad: interstitial shown", Log);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame(Step);
        Assert.Equal(0, Page);
    }

    [Fact]
    public void NewPlayerSavesAndShowsTheProfileAndCancelEmptiesTheField()
    {
        Load("Main");
        NewProfile("Alice");
        Assert.Equal("Alice", PlayerPrefs.GetString("Name0"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayersCount"));
        Assert.True(PlayerPrefs.HasKey("AliceTotalScore") && PlayerPrefs.HasKey("AliceProgressTrack8"));
        Assert.Equal("Alice", PlayerInfo.Name);
        Assert.Equal("Alice", TextOf("CurPlayerName"));
        // A new profile has no finished tracks, so each of the four styles shows 0% and its first
        // track.
        Assert.Equal("0%,0%,0%,0%", Labels(StaticObjects._ProgressStyle));
        Assert.Equal("Track 1 - ,Track 1 - ,Track 1 - ,Track 1 - ", Labels(StaticObjects._TrackNum));
        Assert.Equal(6, Page);
        Canvas<StaticObjects>().InputPlayerName.text = "Bob";
        Click("Cancel");
        Assert.Equal("", Canvas<StaticObjects>().InputPlayerName.text);
    }

    [Fact]
    public void OpenAndBackToProfilesListEveryProfile()
    {
        Load("Main");
        NewProfile("Alice");
        NewProfile("Bob");
        Click("BtnOpen");
        Assert.Equal(2, Page);
        Assert.Equal("Alice,Bob", Rows(StaticObjects._PlayerNameParent));
        NewProfile("Carol");
        Click("BackToProfiles");
        Assert.Equal("Alice,Bob,Carol", Rows(StaticObjects._PlayerNameParent));
    }

    [Fact]
    public void OpenProfileLoadsAndShowsItsProgress()
    {
        // Tracks 0 and 3 are finished. The first style holds tracks 0 to 2, so one of three gives
        // 33% with track 2 next. The second style holds tracks 3 and 4, so one of two gives 50%
        // with track 2 next.
        Profile(0, "Ann", 1200, "03");
        Load("Main");
        Click("BtnOpen");
        Click("Open", "Ann");
        Assert.Equal(1200, PlayerInfo.TotalScore);
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0, 0 }, PlayerInfo.ProgressTrack);
        Assert.Equal("Ann", TextOf("CurPlayerName"));
        Assert.Equal("33%,50%,0%,0%", Labels(StaticObjects._ProgressStyle));
        Assert.Equal("Track 2 - ,Track 2 - ,Track 1 - ,Track 1 - ", Labels(StaticObjects._TrackNum));
        Assert.Equal(0, Page);
    }

    [Fact]
    public void DeleteProfileRemovesItsKeysAndRowAndClosesTheGap()
    {
        Load("Main");
        NewProfile("Alice");
        NewProfile("Bob");
        NewProfile("Carol");
        Click("BtnOpen");
        // Deleting slot 0 shifts the later names down one slot and drops the last Name key and all
        // of Alice's keys. Here it leaves Carol shown as the current player, with no progress.
        Click("Delete", "Alice");
        Assert.Equal("Bob,Carol", Rows(StaticObjects._PlayerNameParent));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayersCount"));
        Assert.Equal("Bob", PlayerPrefs.GetString("Name0"));
        Assert.Equal("Carol", PlayerPrefs.GetString("Name1"));
        Assert.False(PlayerPrefs.HasKey("Name2") || PlayerPrefs.HasKey("AliceTotalScore") || PlayerPrefs.HasKey("AliceProgressTrack0"));
        Assert.Equal("Carol", TextOf("CurPlayerName"));
        Assert.Equal("0%,0%,0%,0%", Labels(StaticObjects._ProgressStyle));
    }

    [Fact]
    public void ScoresListNamesScoresAndTitles()
    {
        Load("Main");
        NewProfile("Alice");
        Click("ScoresBtn");
        Assert.Equal(4, Page);
        Assert.Equal("Alice", Rows(StaticObjects._ScoresParent));
        Assert.Equal("0", Rows(StaticObjects._ScoresParent, "Score"));
        Assert.Equal("Beginner", Rows(StaticObjects._ScoresParent, "Title"));
    }

    [Fact]
    public void OpenStyleShowsLoadingAndStartsTheFirstTrack()
    {
        Load("Main");
        NewProfile("Alice");
        // Scenes.Click runs no frame, so the loading panel can be seen before the next frame loads
        // GameRock.
        Scenes.Click("GrungeLevel");
        Assert.True(StaticObjects._LoadingPanel.activeSelf);
        Engine.Frame(Step);
        Assert.Equal("GameRock", Application.loadedLevelName);
        // Grunge's first track is track 3, and the game scene shows a one-based number.
        Assert.Equal(3, SaveLoadSystem.CurTrack);
        Assert.Equal("Grunge", TextOf("Style"));
        Assert.Equal("Track: 1", TextOf("Track"));
    }

    [Fact]
    public void VolumeReadsTogglesAndSavesOnQuit()
    {
        PlayerPrefs.SetFloat("Music", 0.2f);
        Load("Main");
        Slider music = GameObject.Find("MusicSlider").GetComponent<Slider>(), effect = GameObject.Find("EffectSlider").GetComponent<Slider>();
        Assert.Equal(0.2f, music.value);
        Assert.Equal(0.5f, effect.value);
        Click("MusicToggle");
        Click("EffectToggle");
        // The second toggle leaves music at 0.5 rather than the 0.2 it started at. Effect is read
        // with a default of 1, so a missing key could not pass as 0.
        Assert.Equal(0f, music.value);
        Click("MusicToggle");
        Engine.Quit();
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Effect", 1f));
    }

    [Fact]
    public void FollowUsButtonsOpenTheirLinks()
    {
        Load("Main");
        // Each button writes one OpenURL line, and the lines are compared in button order.
        foreach (string button in new[] { "MP_Button", "FB_Button", "Inst_Button", "SC_Button", "TW_Button", "YT_Button" }) Click(button);
        Assert.Equal(new[]
        {
            "OpenURL http://examplestudio.example",
            "OpenURL https://www.facebook.com/pages/Example-Studio/100000000000000",
            "OpenURL https://instagram.com/examplestudio_official/",
            "OpenURL https://soundcloud.com/examplestudioapps",
            "OpenURL https://twitter.com/ExampleStudio1",
            "OpenURL http://www.youtube.com/channel/UC0000000000000000000000",
        }, Log.FindAll(line => line.StartsWith("OpenURL")));
    }

    /// <summary>
    /// Clearing Localization.language first means the returned value is the one the Main scene
    /// chose from these configs and this system language, or null if it chose none.
    /// </summary>
    string Language(string available, string build, SystemLanguage system = SystemLanguage.English)
    {
        Configs(available, build);
        Application.systemLanguage = system;
        Localization.language = null;
        Load("Main");
        return Localization.language;
    }

    [Fact]
    public void ParserSetsTheOneBuildLanguage()
    {
        Assert.Equal("DE", Language("EN,DE", "DE"));
    }

    [Fact]
    public void ProfilesSavedInOneRunAreListedInTheNext()
    {
        Load("Main");
        NewProfile("Alice");
        NewProfile("Bob");
        // Only the engine and the statics are reset; the Data folder holding the saved prefs
        // stays. PlayersCount is zeroed, so the count must be read back from saved data.
        Engine.Reset();
        Scenes.Install();
        PlayerInfo.Name = string.Empty;
        PlayerInfo.ProgressTrack = new int[9];
        SaveLoadSystem.PlayersCount = 0;
        Load("Main");
        Click("BtnOpen");
        Assert.Equal("Alice,Bob", Rows(StaticObjects._PlayerNameParent));
    }

    [Fact]
    public void NewPlayerSuffixesATakenNameAndIgnoresAnEmptyOne()
    {
        Load("Main");
        NewProfile("Alice");
        // A repeated name is saved with a numeric suffix, Alice0 and then Alice1. The empty name
        // typed after BtnNew saves nothing and leaves page 3 open.
        NewProfile("Alice");
        NewProfile("Alice");
        Click("BtnNew");
        NewProfile("");
        Assert.Equal("Alice,Alice0,Alice1", string.Join(",", PlayerPrefs.GetString("Name0"), PlayerPrefs.GetString("Name1"), PlayerPrefs.GetString("Name2")));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayersCount"));
        Assert.Equal("Alice1", PlayerInfo.Name);
        Assert.Equal(3, Page);
    }

    [Fact]
    public void DeleteProfileOfAnUnknownNameChangesNothing()
    {
        Load("Main");
        NewProfile("Alice");
        Click("BtnOpen");
        string saved = File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json"));
        // Renaming the row label makes Delete target a name with no saved keys. The prefs file
        // must stay byte for byte the same, and the count, the row and the current player must not
        // change.
        StaticObjects._PlayerNameParent.transform.GetChild(0).FindChild("Name").GetComponent<Text>().text = "Zed";
        Click("Delete", "Zed");
        Assert.Equal(saved, File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")));
        Assert.Equal(1, SaveLoadSystem.PlayersCount);
        Assert.Equal("Zed", Rows(StaticObjects._PlayerNameParent));
        Assert.Equal("Alice", TextOf("CurPlayerName"));
    }

    [Fact]
    public void DeletingTheCurrentProfileClearsItsLabels()
    {
        Load("Main");
        NewProfile("Alice");
        Click("BtnOpen");
        Click("Delete", "Alice");
        // With the only profile deleted, the name label falls back to Choose profile and every
        // progress and track label is emptied.
        Assert.Equal("Choose profile", TextOf("CurPlayerName"));
        Assert.Equal(",,,", Labels(StaticObjects._ProgressStyle));
        Assert.Equal(",,,", Labels(StaticObjects._TrackNum));
    }

    [Fact]
    public void ScoreTitlesChangeAtTheirBounds()
    {
        // Each pair straddles a bound: 1000 starts Curious, 2500 Expert, 5000 Master and 8000 Rock
        // Star, and one point less keeps the title below.
        int[] scores = { 999, 1000, 2499, 2500, 4999, 5000, 7999, 8000 };
        for (int i = 0; i < scores.Length; i++) Profile(i, "P" + i, scores[i]);
        Load("Main");
        Click("ScoresBtn");
        Assert.Equal("Beginner,Curious,Curious,Expert,Expert,Master,Master,Rock Star", Rows(StaticObjects._ScoresParent, "Title"));
    }

    [Theory]
    [InlineData("PunkLevel", "", 0, "Track: 1")]
    [InlineData("PunkLevel", "0", 1, "Track: 2")]
    [InlineData("PunkLevel", "01", 2, "Track: 3")]
    [InlineData("GrungeLevel", "", 3, "Track: 1")]
    [InlineData("GrungeLevel", "3", 4, "Track: 2")]
    [InlineData("HeavyMetalLevel", "", 5, "Track: 1")]
    [InlineData("HeavyMetalLevel", "5", 6, "Track: 2")]
    [InlineData("HeavyMetalLevel", "56", 7, "Track: 3")]
    [InlineData("Alternative", "", 8, "Track: 1")]
    public void OpenStylePicksTheNextUnfinishedTrack(string style, string done, int track, string label)
    {
        // The chosen track is the first unfinished one in the style. For example, Punk with tracks
        // 0 and 1 done gives track 2, shown as Track: 3. The styles cover tracks 0–2, 3–4, 5–7 and
        // 8.
        Profile(0, "Ann", 0, done);
        Load("Main");
        Click("BtnOpen");
        Click("Open", "Ann");
        Click(style);
        Assert.Equal("GameRock", Application.loadedLevelName);
        Assert.Equal(track, SaveLoadSystem.CurTrack);
        Assert.Equal(label, StaticText.tempTrack);
    }

    [Fact]
    public void OpenStyleWithoutAProfileOpensTheNewProfilePage()
    {
        Load("Main");
        // Without a current profile, a style button opens the new-profile page instead of loading
        // a level.
        Click("PunkLevel");
        Assert.Equal(3, Page);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.False(StaticObjects._LoadingPanel.activeSelf);
    }

    [Theory]
    [InlineData("DE,FR", "DE,FR", SystemLanguage.French, "FR", null)]
    [InlineData("DE,FR", "DE,FR", SystemLanguage.Russian, "DE", null)]
    [InlineData("EN,DE", "DE,EN", SystemLanguage.Russian, "EN", null)]
    [InlineData("EN,NL", "NL", SystemLanguage.English, "NL", null)]
    [InlineData("EN,DE", "DE,XX", SystemLanguage.English, "DE", "Error")]
    [InlineData(null, "DE", SystemLanguage.English, null, "Warning")]
    public void ParserChoosesAmongBuildLanguages(string available, string build, SystemLanguage system, string language, string logged)
    {
        // The system language wins when the build lists it, so French gives FR; otherwise rows
        // expect DE, or EN in the third row even though DE is listed first. A build language
        // missing from the project list logs an Error, and a missing project list logs a Warning
        // and leaves the language null.
        Assert.Equal(language, Language(available, build, system));
        if (logged != null) Assert.Contains(Log, line => line.StartsWith(logged + ": MAD TEMPLATE WARNING"));
    }
}
