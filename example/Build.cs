// Small helpers that the scene builders share: an object with a name, tag, parent and place, a component
// with its inspector values, blank art, sounds found by tag, box colliders, UI texts and particles.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> inspector = null) where T : Component
    {
        T c = go.AddComponent<T>();
        inspector?.Invoke(c);
        return c;
    }

    public static Texture2D Tex(string name) => new Texture2D { name = name };
    public static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>An object with an AudioSource, found by its tag.</summary>
    public static AudioSource Sound(string tag, Transform parent = null) => Obj(tag, parent, tag).Add<AudioSource>();

    public static BoxCollider Box(this GameObject go, Vector3 size, Vector3 center = default, bool trigger = false) =>
        go.Add<BoxCollider>(b => { b.size = size; b.center = center; b.isTrigger = trigger; });

    public static Rigidbody Body(this GameObject go, float mass) => go.Add<Rigidbody>(r => r.mass = mass);

    public static Text UiText(string name, Transform parent, string text = "")
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        return go.Add<Text>(t => t.text = text);
    }

    public static ParticleSystem Particles(string name, Transform parent, string tag = null, float duration = 1f) =>
        Obj(name, parent, tag).Add<ParticleSystem>(p => p.duration = duration);

    public static Renderer Mesh(this GameObject go, string texture) => go.Add<MeshRenderer>(r => r.material.mainTexture = Tex(texture));

    public static T[] Fill<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }
}
