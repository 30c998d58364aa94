// Stand-in for the engine's services and plain parts: Time, Screen, Input, PlayerPrefs, Application,
// QualitySettings, AudioListener, Resources, Debug, GUI and GUIStyle, textures, ParticleSystem,
// AudioSource, Renderer, Light, Camera, Animator, Social (a sign-in stand-in that answers false),
// and the UI Text, Image and Button. Nothing is rendered or heard: each part keeps the state that
// the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        internal static int w = 1280, h = 720;
        public static int width => w;
        public static int height => h;
        /// <summary>
        /// The fullscreen argument is ignored, while Unity also switches the fullscreen mode with
        /// it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static bool escape;
        public static int touchCount => current.Length;
        public static Touch[] touches => current;
        public static Touch GetTouch(int index) => current[index];
        /// <summary>
        /// Ignores the key argument and returns the host's flag as it was last set, while Unity
        /// answers for the key asked and only in the frame it was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => escape;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;

        /// <summary>Host side: reads the prefs kept in a file (one "key&lt;tab&gt;i|s&lt;tab&gt;value" a line).</summary>
        public static void LoadFile(string path)
        {
            prefs.Clear();
            if (!File.Exists(path)) return;
            foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)p[2];
        }
        public static void SaveFile(string path) =>
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        internal static int level;
        public static int targetFrameRate = -1;
        public static int loadedLevel => level;
        /// <summary>
        /// Always reports LinuxPlayer, while Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(string name) => Host.pendingScene = name;
        public static void LoadLevel(int index) => Host.pendingScene = Host.SceneName(index);
        public static void Quit() { Host.quit = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.LoadResource(path);
        /// <summary>
        /// Does nothing and returns nothing, while Unity unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log.Add(message?.ToString() ?? "Null");
        public static void LogError(object message) => Host.log.Add("Error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum TextAnchor { UpperCenter, MiddleCenter }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        internal static Vector2? tap;
        public static Color color = Color.white;
        public static int depth;

        static void Record(string kind, Rect rect, string text, GUIStyle style) =>
            Host.drawn.Add(new Drawn { kind = kind, rect = rect, text = text ?? "", style = style?.name ?? "" });

        public static void Box(Rect position, string text, GUIStyle style) => Record("box", position, text, style);

        /// <summary>True when the host's tap of this frame falls in the rect; the first button under it takes the tap.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("button", position, text, style);
            if (tap == null || !position.Contains(tap.Value)) return false;
            tap = null;
            return true;
        }

        public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image?.name, null);
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    [Serializable]
    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        bool playing;
        float playedAt;
        bool emitting = true;

        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() => playing = false;
        public bool isPlaying => playing && Time.time - playedAt < duration;
        /// <summary>
        /// IsAlive is the same as isPlaying, so it turns false as soon as Stop is called, and
        /// isPlaying ends after duration even for a looping system; in Unity, IsAlive stays true
        /// while emitted particles remain, and a looping system keeps playing.
        /// </summary>
        public bool IsAlive() => isPlaying;
        public bool enableEmission { get => emitting; set => emitting = value; }
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying is never reset, because there is no clip and no Stop, while in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Light : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    /// <summary>An event of an animation clip: when the trigger is set, the function is sent to the
    /// animator's object after time seconds. The host fills these in; the engine's clips are not here.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public string trigger, functionName;
        public float time;
    }

    public class Animator : MonoBehaviour
    {
        public List<string> triggers = new List<string>();
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (AnimationEvent e in events.Where(e => e.trigger == name))
                Host.invokes.Add(new Host.Invocation { owner = this, due = Time.time + e.time, order = Host.order++,
                    action = () => gameObject.SendMessage(e.functionName) });
        }
    }

    /// <summary>Sign-in stand-in: there is no game service here, so sign-in and score reports answer false.</summary>
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly Platform Active = new Platform();
        public static void ShowLeaderboardUI() { }

        public sealed class LocalUser
        {
            public string userName = "", id = "";
            public bool underage;
            public void Authenticate(Action<bool> callback) => callback(false);
        }
        public sealed class Platform
        {
            public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite;
    }

    public class Button : Behaviour
    {
        public SpriteState spriteState;
    }
}
