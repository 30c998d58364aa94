// The host's side of the engine stand-in: what Unity's player does for the scripts.
// The example and the tests share it: register scenes and resource prefabs, load a scene,
// run one frame of a given length with the given touches, keys and tap, read what was drawn
// and logged, reset everything. Messages go out in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One thing the GUI drew in the last frame: box, button or texture, with its rect, text and style name.</summary>
    public sealed class Drawn
    {
        public string kind, text, style;
        public Rect rect;
        public override string ToString() => $"{kind} \"{text}\" [{style}] at {rect}";
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly HashSet<Component> physical = new HashSet<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int building, frame, order;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Func<GameObject>> resourceBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        internal static string pendingScene;
        static float fixedAccumulator;

        /// <summary>Every line logged (Debug.Log, print, errors, scene loads, opened URLs), oldest first.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>What the GUI drew in the last frame.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();
        /// <summary>Set when the game called Application.Quit.</summary>
        public static bool quit;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; public int order; public Action action; }

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void RegisterResource(string path, Func<GameObject> build) => resourceBuilders[path] = build;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        /// <summary>Builds a prefab: the objects made inside are templates, not live until instantiated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            building++;
            GameObject go;
            try { go = build(); } finally { building--; }
            MarkPrefab(go);
            return go;
        }
        static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Component c in go.comps) { if (c is MonoBehaviour mb) behaviours.Remove(mb); physical.Remove(c); }
            foreach (Transform ch in go.tr.children) MarkPrefab(ch.go);
        }

        internal static GameObject LoadResource(string path)
        {
            if (resources.TryGetValue(path, out GameObject go)) return go;
            if (!resourceBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            return resources[path] = Prefab(build);
        }

        /// <summary>Sets the screen size in pixels.</summary>
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }

        /// <summary>Loads a registered scene now, as the player does with the first scene.</summary>
        public static void LoadScene(string name) { pendingScene = name; LoadPending(); }

        /// <summary>Runs one frame of dt seconds (unscaled) with these touches (engine origin, bottom-left),
        /// the Escape key, and a GUI tap (GUI pixels, origin top-left) that presses the button under it.</summary>
        public static void Frame(float dt, Touch[] touches = null, bool escape = false, Vector2? tap = null)
        {
            frame++;
            Input.current = touches ?? new Touch[0];
            Input.escape = escape;
            GUI.tap = tap;
            // deltaTime is dt scaled by timeScale, with no upper bound. Unity caps it at
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            float frameDelta = Time.deltaTime;

            foreach (MonoBehaviour mb in Live())
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }

            fixedAccumulator += frameDelta;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update");

            foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                if (inv.action != null) inv.action(); else Call(inv.owner, inv.method);
            }
            Resume(r => r.kind == 0 && r.frame < frame || r.kind == 1 && r.wake <= Time.time);

            drawn.Clear();
            GUI.color = Color.white;
            // OnGUI runs once a frame here, and the tap is its only input. Unity calls OnGUI at
            // least twice a frame, for layout and repaint, and again for each input event.
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "OnGUI");

            Resume(r => r.kind == 2);

            foreach (Object o in destroyQueue.ToList()) if (o is GameObject g) DestroyTree(g);
            destroyQueue.Clear();
            if (pendingScene != null) LoadPending();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            behaviours.Where(mb => mb.enabled && mb.awoken && !mb.destroyed && mb.go.activeInHierarchy).ToArray();

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            int index = SceneIndex(name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (GameObject go in objects.Where(o => o.tr.par == null && !o.persistent).ToList()) DestroyTree(go);
            Application.level = index;
            log.Add("loaded scene " + name);
            building++;
            try { scenes[index].build(); } finally { building--; }
            foreach (GameObject go in objects.Where(o => o.tr.par == null && !o.persistent).ToList())
                if (go.activeSelf) Enable(go);
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnLevelWasLoaded", index);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void Enable(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            foreach (Transform ch in go.tr.children.ToArray()) if (ch.go.activeSelf && ch.go.activeInHierarchy) Enable(ch.go);
        }

        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
            routines.RemoveAll(r => r.owner.go == go);
            foreach (Transform ch in go.tr.children.ToArray()) if (ch.go.activeSelf) Disable(ch.go);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Disable(go);
            go.tr.par?.children.Remove(go.tr);
            go.tr.par = null;
            Kill(go);
        }
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.comps) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); physical.Remove(c); }
            routines.RemoveAll(r => r.owner.go == go);
            foreach (Transform ch in go.tr.children) Kill(ch.go);
        }

        // ---- messages

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException ex)
            {
                Exception inner = ex.InnerException ?? ex;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (" + type.Name + "." + name + ")" + Frames(inner));
            }
        }

        static string Frames(Exception e)
        {
            string frames = string.Join(" < ", (e.StackTrace ?? "").Split('\n').Select(l => l.Trim())
                .Where(l => l.StartsWith("at ") && !l.Contains("System.Reflection")).Take(3).Select(l => l.Split(" in ")[0].Substring(3)));
            return frames.Length > 0 ? " at " + frames : "";
        }

        // ---- coroutines

        internal static void Advance(Coroutine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.routine.MoveNext()) return;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.GetType().Name + ": " + ex.Message + " (coroutine of " + r.owner.GetType().Name + ")" + Frames(ex));
                return;
            }
            object y = r.routine.Current;
            r.frame = frame;
            // Here, any yielded value other than WaitForSeconds or WaitForEndOfFrame resumes after
            // one frame, including a nested coroutine or WaitForFixedUpdate. Unity waits for a
            // yielded coroutine to finish, and for the next fixed step on WaitForFixedUpdate.
            if (y is WaitForSeconds w) { r.kind = 1; r.wake = Time.time + w.seconds; }
            else if (y is WaitForEndOfFrame) r.kind = 2;
            else r.kind = 0;
            routines.Add(r);
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine r in routines.Where(due).ToList())
                if (routines.Contains(r) && !r.owner.destroyed && r.owner.go.activeInHierarchy) Advance(r);
        }

        // ---- Instantiate: a deep copy whose inner references point into the copy

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try
            {
                copy = CopyTree(src, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            finally { building--; }
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.tr.localPosition = position.Value; copy.tr.localRotation = rotation.Value; }
            if (copy.activeSelf && building == 0) Enable(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.tr is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.localPosition = src.tr.localPosition; go.tr.localRotation = src.tr.localRotation; go.tr.localScale = src.tr.localScale;
            if (src.tr is RectTransform rs) CopyFields(rs, go.tr, map);
            if (parent != null) go.tr.SetParentLocal(parent);
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform ch in src.tr.children) CopyTree(ch.go, go.tr, map);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] f)) return f;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) if (!f.IsInitOnly) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a when a.Rank == 1:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case Array a: return a.Clone();
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Copy(e, map));
                    return nl;
            }
            Type type = v.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || v is Delegate) return v;
            object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(n, Copy(f.GetValue(v), map));
            return n;
        }

        /// <summary>As the engine's serializer does for a new component: a GUIStyle field left null gets a
        /// GUIStyle named after the field, an array field left null an empty array.</summary>
        internal static void Serialize(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
                else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        /// <summary>Clears everything: objects, scenes, resources, time, input, prefs, screen, the game's static fields.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.tr.par == null).ToList()) DestroyTree(go);
            objects.Clear(); behaviours.Clear(); physical.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear();
            scenes.Clear(); resourceBuilders.Clear(); resources.Clear(); log.Clear(); drawn.Clear();
            pendingScene = null; quit = false; frame = 0; fixedAccumulator = 0;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Input.current = new Touch[0]; Input.escape = false; GUI.tap = null;
            PlayerPrefs.prefs.Clear();
            SetScreen(1280, 720);
            Random.InitState(0);
            Application.level = 0; Application.targetFrameRate = -1;
            QualitySettings.level = 0; AudioListener.volume = 1;
            Physics.Reset();
            UnityEngine.Purchasing.UnityPurchasing.Reset();
            GalriTraUtils.THIS = new GalriTraUtils();
            // Unity keeps static fields for the whole run. This reset instead sets every static
            // field that is neither const nor readonly, in every MonoBehaviour type outside this
            // assembly, back to null.
            foreach (Type t in AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Host).Assembly).SelectMany(a => SafeTypes(a)))
                if (typeof(MonoBehaviour).IsAssignableFrom(t))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }
}
