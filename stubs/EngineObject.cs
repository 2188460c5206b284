// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int ids;
    readonly int id = ++ids;
    string _name;
    internal bool destroyed;

    public virtual string name { get => _name; set => _name = value; }
    public override string ToString() => name;
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => id;

    // A destroyed object counts as null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);

    public static void DontDestroyOnLoad(Object obj)
    {
        var g = obj as GameObject ?? (obj as Component)?.go;
        if (g is object)
            g.keep = true;
    }

    public static T FindObjectOfType<T>() where T : class => Host.All<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : class => Host.All<T>(includeInactive).ToArray();
    public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, position, rotation);
}

public sealed class GameObject : Object
{
    internal List<Component> comps = new();
    internal bool self = true, keep, asset;
    /// <summary>
    /// Any string is accepted, while Unity throws when a tag that is not defined is set.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public Transform transform { get; internal set; }
    public bool activeSelf => self;
    public bool activeInHierarchy => self && (transform.p is null || transform.p.go.activeInHierarchy);

    public GameObject() : this("New Game Object") { }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        Host.Register(this);
        Host.Attach(this, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        foreach (var t in components)
            if (!typeof(Transform).IsAssignableFrom(t))
                AddComponent(t);
    }

    public void SetActive(bool value)
    {
        if (self == value)
            return;
        self = value;
        Host.SyncTree(this);
    }

    public bool CompareTag(string t) => tag == t;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type t)
    {
        foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.m_Type0) is null)
                AddComponent(r.m_Type0);
        if (t == typeof(RectTransform))
            return transform is RectTransform ? transform : Transform.ToRect(this);
        var c = (Component)Activator.CreateInstance(t, true);
        Host.InitFields(c);
        Host.Attach(this, c);
        c.Sync();
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in comps)
            if (c is T t)
                return t;
        return default;
    }

    public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
    public T GetComponentInChildren<T>(bool includeInactive = false) => Below<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Below<T>(includeInactive).ToArray();

    public T GetComponentInParent<T>()
    {
        for (var x = transform; x is object; x = x.p)
            if (x.go.activeInHierarchy && x.go.GetComponent<T>() is T c)
                return c;
        return default;
    }

    // This object and all below it, depth first.
    internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.ch.ToArray().SelectMany(t => t.go.Tree()));
    IEnumerable<T> Below<T>(bool inactive) => Tree().Where(g => inactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>());

    /// <summary>
    /// Compares the whole name only; Unity also accepts a path through the hierarchy separated by
    /// '/'.
    /// </summary>
    public static GameObject Find(string name) => Host.All<GameObject>().FirstOrDefault(g => g.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.All<GameObject>().Where(g => g.tag == tag).ToArray();

    // Calls the method (public or private, with 0 or 1 parameter) on every component that has it.
    public void SendMessage(string methodName, object value = null)
    {
        // A method that no component has is silently skipped; Unity by default requires a receiver
        // and logs an error.
        if (!asset)
            foreach (var c in comps.ToArray())
                Host.Send(c, methodName, value);
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awake, on, started;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.tag == t;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

    // Brings the messages up to date with the object's state: Awake once active, then
    // OnEnable / OnDisable as it becomes live or not; a deactivated object's coroutines stop.
    internal void Sync()
    {
        if (destroyed || go.asset || Host.building)
            return;
        if (go.activeInHierarchy && !awake)
        {
            awake = true;
            Host.Send(this, "Awake");
        }
        bool act = go.activeInHierarchy, want = act && !destroyed && (!(this is Behaviour b) || b.en);
        if (want != on)
        {
            on = want;
            Host.Send(this, want ? "OnEnable" : "OnDisable");
        }
        if (!act && this is MonoBehaviour m)
            m.StopAllCoroutines();
    }
}

public class Behaviour : Component
{
    internal bool en = true;

    public bool enabled
    {
        get => en;
        set
        {
            if (en == value)
                return;
            en = value;
            Sync();
        }
    }

    public bool isActiveAndEnabled => en && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Host.Begin(this, routine);
    public void StopAllCoroutines() => Host.Stop(this);
}
