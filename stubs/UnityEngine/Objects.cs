// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): activation, tags, components, messages by name,
// Instantiate as a deep copy, Destroy at the end of the frame, Invoke and coroutines.
// Unity itself can't run here; this plain stand-in lets the game's scripts run as they do in it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Compares references only, so a destroyed object does not give Equals(null) here, while
        /// Unity's Equals, like its ==, treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Clone(original, position, rotation);
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Host.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.comps.OfType<T>()).ToArray();
        public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }
        /// <summary>
        /// Marks the root of the hierarchy as persistent even when it is called on a child, while
        /// Unity applies DontDestroyOnLoad only to root objects and warns for any other object.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        bool selfActive = true;
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool isPrefab, persistent;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            tr = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(tr);
            Host.objects.Add(this);
            foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
            if (c is BoxCollider || c is Rigidbody) Host.physical.Add(c);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.par == null || tr.par.go.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (isPrefab || Host.building > 0) return;
            if (!was && activeInHierarchy) Host.Enable(this);
            else if (was && !activeInHierarchy) Host.Disable(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.comps) if (c is T t) list.Add(t);
            foreach (Transform ch in go.tr.children) Collect(ch.go, list);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Host.Serialize(c);
            if (c is MonoBehaviour mb && Host.building == 0 && !isPrefab && activeInHierarchy) Host.Wake(mb);
            return c;
        }

        /// <summary>Calls every method of that name on this object's scripts, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour mb) Host.Call(mb, methodName, value);
        }

        /// <summary>
        /// A tag that no object carries gives null in this stub, while Unity throws when the tag is
        /// not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(o => !o.destroyed && o.tag == tag && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => go.tag == t;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls no OnEnable or OnDisable, while in Unity setting
        /// enabled on a script runs those.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) =>
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, order = Host.order++ });

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = this, routine = routine };
            Host.Advance(r);
            return r;
        }

        public void StopAllCoroutines() => Host.routines.RemoveAll(r => r.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int kind;        // 0: next frame, 1: after seconds, 2: end of frame
        internal float wake;
        internal int frame;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component
    {
        internal Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => par;
            set
            {
                // Keeps only the world position and rotation; Unity's parent setter also keeps the
                // world scale as far as it can by adjusting localScale, which this leaves
                // unchanged.
                Vector3 p = position; Quaternion r = rotation;
                par?.children.Remove(this);
                par = value;
                par?.children.Add(this);
                position = p; rotation = r;
            }
        }

        internal void SetParentLocal(Transform p) { par = p; p.children.Add(this); }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        internal Vector3 lossyScale => par == null ? localScale : Vector3.Scale(par.lossyScale, localScale);

        public Vector3 position
        {
            get => par == null ? localPosition : par.TransformPoint(localPosition);
            set => localPosition = par == null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par == null ? localRotation : par.rotation * localRotation;
            set => localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-8f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 anchorMin, anchorMax, pivot;
    }
}
