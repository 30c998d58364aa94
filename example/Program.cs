// The start: plays the engine's part for the game. It builds the scenes, loads SceneBeforeBoot, runs
// frames at 60 a second from the commands on standard input and prints what the player would see:
// each scene load, each logged line, each GUI box, button or texture as it comes into view and each UI text as
// it changes. PlayerPrefs are kept in a file between runs, as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static int logged;
    static HashSet<string> shown = new HashSet<string>();
    static readonly Dictionary<Text, string> texts = new Dictionary<Text, string>();

    public static int Main(string[] args)
    {
        // The prefs file sits next to the program, so it stays between runs.
        string prefs = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        Scenes.Boot(1280, 720);
        // The prefs are loaded before Scenes.Start, so the first scene's scripts read the saved
        // values.
        PlayerPrefs.LoadFile(prefs);
        Player.afterFrame = Print;
        Scenes.Start();
        // Prints the first scene before any input is read.
        Print();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
            if (!Player.Run(line)) Console.WriteLine("? " + line + "   (wait S | tap X Y | hold S X Y [X2 Y2] | swipe S X1 Y1 X2 Y2 | escape)");
        PlayerPrefs.SaveFile(prefs);
        return 0;
    }

    /// <summary>
    /// A rect of zero size, or one lying wholly off the screen, is not printed.
    /// </summary>
    static bool OnScreen(Drawn d) => d.rect.width > 0 && d.rect.height > 0 && d.rect.x < Screen.width
        && d.rect.y < Screen.height && d.rect.x + d.rect.width > 0 && d.rect.y + d.rect.height > 0;

    static void Print()
    {
        string stamp = $"[{Time.time,7:F2}] ";
        // logged moves past each line, so every log line is printed exactly once.
        for (; logged < Host.log.Count; logged++) Console.WriteLine(stamp + Host.log[logged]);
        var now = new HashSet<string>();
        foreach (Drawn d in Host.drawn.Where(OnScreen))
        {
            // Textures are keyed by text alone, other kinds by style and text as well. shown is
            // replaced each frame, so a thing that vanishes and comes back is printed again.
            string key = d.kind == "texture" ? d.kind + "|" + d.text : d.kind + "|" + d.style + "|" + d.text;
            if (now.Add(key) && !shown.Contains(key)) Console.WriteLine(stamp + "  " + d);
        }
        shown = now;
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (!texts.TryGetValue(text, out string old) || old != text.text)
            {
                texts[text] = text.text;
                // A new Text whose string is empty is not printed.
                if (old != null || text.text != "") Console.WriteLine(stamp + "  text " + text.gameObject.name + ": " + text.text);
            }
    }
}
