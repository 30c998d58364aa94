// What the tests share: a fresh engine with the example's scenes, booted as on a phone, and the
// objects that the game's own look-ups find. The engine stand-in keeps static state, so tests run
// one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Boots the game on a screen of this size: SceneBeforeBoot, then Scene1 is loaded.</summary>
    public static void Boot(int width = 1280, int height = 720)
    {
        // Scenes.Boot sets the screen and the prefs, and Scenes.Start runs the game. The one frame
        // that follows loads Scene1.
        Scenes.Boot(width, height);
        Scenes.Start();
        Player.Frame();
    }

    public static T Find<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
    public static GUIScript Gui => Find<GUIScript>("mainGui");
    public static vehicleBehaviour Car => Find<vehicleBehaviour>("mainCar");

    /// <summary>A tap in the middle of the screen: it starts a run.</summary>
    public static void StartRun() => Player.Tap(640, 300);

    /// <summary>True when the GUI drew a box or button with this text in the last frame.</summary>
    public static bool Shows(string text) => Host.drawn.Any(d => d.text == text);
    public static bool Logged(string line) => Host.log.Contains(line);

    /// <summary>No script threw: the stand-in logs a caught exception as an error line.</summary>
    public static void NoExceptions() => Assert.DoesNotContain(Host.log, l => l.StartsWith("Error: ") && l.Contains("Exception"));

    /// <summary>Plays frames until the condition holds, for at most the given game seconds; false if it never did.</summary>
    public static bool Until(System.Func<bool> done, float seconds)
    {
        // The end time is fixed at the call. Time.time must advance with each frame, or the loop
        // never ends. done is asked once more after the loop, so the result reflects the last
        // frame played.
        for (float end = Time.time + seconds; Time.time < end && !done(); ) Player.Frame();
        return done();
    }
}
