// The start: loads the Main scene and plays the engine's part, one line of standard input a step:
//   click NAME [ROW]   click the button NAME (ROW: the text of the list row that holds it)
//   type TEXT          type into the profile name field
//   key escape         press Escape
//   wait SECONDS       run frames for that much game time
//   banner             click the ad banner
//   quit               quit the game
// After each line it prints the log, each on-screen text that changed, the menu page and the notes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float Step = 1f / 30f;
    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
    static readonly HashSet<GameObject> notesSeen = new HashSet<GameObject>();
    static int page = -1, notesOnScreen, notesSpawned;

    public static void Main()
    {
        Scenes.Install();
        Engine.LoadScene("Main");
        Engine.Frame(Step);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : "";
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "click":
                    string[] parts = rest.Split(' ', 2);
                    Scenes.Click(parts[0], parts.Length > 1 ? parts[1] : null);
                    Engine.Frame(Step);
                    break;
                case "type":
                    GameObject.FindGameObjectWithTag("Canvas").GetComponent<StaticObjects>().InputPlayerName.text = rest;
                    Engine.Frame(Step);
                    break;
                case "key":
                    if (rest == "escape") Engine.PressKey(KeyCode.Escape);
                    Engine.Frame(Step);
                    break;
                case "wait":
                    for (float left = float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture); left > 1e-5f; left -= Step)
                    {
                        Engine.Frame(Math.Min(Step, left));
                        notesSeen.UnionWith(GameObject.FindGameObjectsWithTag("Note"));
                    }
                    break;
                case "banner":
                    Ads.AdNetwork.ClickBanner();
                    Engine.Frame(Step);
                    break;
                case "quit":
                    Engine.Quit();
                    return;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
            Show();
        }
        Engine.Quit();
    }

    /// <summary>Prints what changed on screen: texts, the menu page and the notes.</summary>
    static void Show()
    {
        Dictionary<string, string> now = new Dictionary<string, string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) now[Path(text.transform)] = text.text;
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>()) now[Path(text.transform)] = text.text;
        foreach (KeyValuePair<string, string> entry in now)
            if (!shown.TryGetValue(entry.Key, out string before) || before != entry.Value)
                Console.WriteLine("  [" + entry.Key + "] " + entry.Value);
        foreach (string gone in shown.Keys)
            if (!now.ContainsKey(gone)) Console.WriteLine("  [" + gone + "] (gone)");
        shown.Clear();
        foreach (KeyValuePair<string, string> entry in now) shown[entry.Key] = entry.Value;

        int pageNow = Application.loadedLevelName == "Main" ? GameObject.FindGameObjectWithTag("Canvas").GetComponent<Animator>().GetInteger("Page") : -1;
        if (pageNow != page && pageNow >= 0) Console.WriteLine("  page " + pageNow);
        page = pageNow;

        GameObject[] notes = GameObject.FindGameObjectsWithTag("Note");
        notesSeen.UnionWith(notes);
        if (notesSeen.Count != notesSpawned || notes.Length != notesOnScreen)
            Console.WriteLine("  notes: " + (notesSeen.Count - notesSpawned) + " spawned, " + notes.Length + " on screen");
        notesSpawned = notesSeen.Count;
        notesOnScreen = notes.Length;
    }

    /// <summary>Names from the root down; a list row is told from its like-named siblings by its place.</summary>
    static string Path(Transform t)
    {
        if (t.parent == null) return t.name;
        int index = 0, alike = 0;
        foreach (Transform sibling in t.parent)
        {
            if (sibling == t) index = alike;
            if (sibling.name == t.name) alike++;
        }
        return Path(t.parent) + "/" + t.name + (alike > 1 ? "[" + index + "]" : "");
    }
}
