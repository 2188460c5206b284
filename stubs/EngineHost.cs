// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
// Host is the stand-in's own API: it builds scenes and prefabs, runs frames and sends the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static class Host
{
    const BindingFlags All_ = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly List<(string name, Action build)> scenes = new();
    static readonly List<GameObject> objects = new(), assets = new();
    static readonly List<Component> comps = new(); // scene components but transforms, in creation order
    static readonly List<Coroutine> routines = new();
    static readonly List<(Object o, double t)> doomed = new();
    static readonly List<Action> later = new();
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
    internal static bool building;
    static int prefab;
    static object pending;
    static double now, acc;
    static bool endOfFrame;

    public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

    public static void LoadScene(string name)
    {
        int i = scenes.FindIndex(s => s.name == name);
        if (i < 0)
            Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
        else
            LoadScene(i);
    }

    public static void LoadScene(int index)
    {
        foreach (var g in objects.ToArray())
            if (!g.keep && g.transform.p is null)
                Kill(g);
        Compact();
        Application.loadedLevelName = scenes[index].name;
        building = true; // reset by Reset() if the build throws
        scenes[index].build();
        building = false;
        foreach (var c in comps.ToArray())
            c.Sync();
    }

    public static GameObject Prefab(Func<GameObject> make)
    {
        prefab++;
        var g = make();
        prefab--;
        return g;
    }

    public static void Later(Action a) => later.Add(a);

    public static void Run(float seconds)
    {
        for (double end = now + seconds - 1e-6; now < end;)
            Step();
    }

    public static void Step(float dt = 0.02f)
    {
        Time.frameCount++;
        now += dt;
        Time.time = (float)now;
        Time.deltaTime = dt;
        Starts();
        for (acc += dt; acc >= Time.fixedDeltaTime - 1e-5; acc -= Time.fixedDeltaTime)
        {
            Time.deltaTime = Time.fixedDeltaTime;
            // Time.time keeps the frame's value through every fixed step, while Unity reports the
            // fixed step's own time inside FixedUpdate.
            Broadcast("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
        }
        Time.deltaTime = dt;
        Starts();
        Broadcast("Update");
        Routines(false);
        Broadcast("LateUpdate");
        Routines(true);
        for (int i = 0; i < later.Count; i++)
            Try(later[i]);
        later.Clear();
        Input.EndFrame();
        for (int i = 0; i < doomed.Count; i++)
            if (doomed[i].t <= now + 1e-6)
            {
                var o = doomed[i].o;
                doomed.RemoveAt(i--);
                Kill(o);
            }
        Compact();
        var p = pending;
        pending = null;
        // An index with no registered scene throws out of Step here, whereas Unity logs an error
        // and keeps the current scene.
        if (p is int n)
            LoadScene(n);
        else if (p is string s)
            LoadScene(s);
    }

    public static void Reset()
    {
        foreach (var g in objects.ToArray())
            if (g.transform.p is null)
                Kill(g);
        foreach (var g in assets)
            g.comps.ForEach(c => c.destroyed = g.destroyed = true);
        foreach (var l in new IList[] { objects, assets, comps, routines, doomed, later, scenes })
            l.Clear();
        pending = null;
        building = false;
        prefab = 0;
        now = acc = 0;
        Time.time = Time.deltaTime = 0;
        Time.frameCount = 0;
        Time.fixedDeltaTime = 0.02f;
        Application.loadedLevelName = "";
        Input.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
    }

    internal static void Request(object scene) => pending = scene;
    internal static void Destroy(Object o, float t) => doomed.Add((o, now + t));

    internal static void Register(GameObject g)
    {
        g.asset = prefab > 0;
        (g.asset ? assets : objects).Add(g);
    }

    internal static void Attach(GameObject g, Component c)
    {
        c.go = g;
        g.comps.Add(c);
        if (c is Transform t)
            g.transform = t;
        else if (!g.asset)
            comps.Add(c);
    }

    internal static void SyncTree(GameObject g)
    {
        foreach (var c in g.Tree().SelectMany(x => x.comps).ToList())
            c.Sync();
    }

    internal static IEnumerable<T> All<T>(bool inactive = false) where T : class =>
        typeof(T) == typeof(GameObject) ? objects.Where(g => !g.destroyed && (inactive || g.activeInHierarchy)).Cast<T>()
        : comps.Where(c => !c.destroyed && (inactive || c.go.activeInHierarchy)).OfType<T>();

    static void Compact()
    {
        objects.RemoveAll(g => g.destroyed);
        comps.RemoveAll(c => c.destroyed);
    }

    static void Starts()
    {
        foreach (var c in comps.ToArray())
            if (c.on && !c.started)
            {
                c.started = true;
                Send(c, "Start");
            }
    }

    static void Broadcast(string message)
    {
        foreach (var c in comps.ToArray())
            if (c.on && c.started)
                Send(c, message);
    }

    // Calls the most derived declaration of the named method (any access, 0 or 1 parameter).
    internal static void Send(Component c, string name, object arg = null)
    {
        int n = arg == null ? 0 : 1;
        var key = (c.GetType(), name, n);
        if (!methods.TryGetValue(key, out var m))
        {
            for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All_).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == n);
            methods[key] = m;
        }
        if (m != null)
            Try(() => { if (m.Invoke(c, n == 0 ? null : new[] { arg }) is IEnumerator e && c is MonoBehaviour b) b.StartCoroutine(e); });
    }

    // Exceptions are printed and the frame goes on, as in Unity (its event system's clicks too).
    public static void Try(Action a)
    {
        try
        {
            a();
        }
        catch (Exception x)
        {
            Debug.LogError((x is TargetInvocationException ? x.InnerException : x).ToString());
        }
    }

    internal static void Kill(Object o)
    {
        if (o is null || o.destroyed)
            return;
        var g = o as GameObject ?? (o as Transform)?.go;
        var gs = g is null ? new List<GameObject>() : g.Tree().ToList();
        var cs = g is null ? new List<Component> { (Component)o } : gs.SelectMany(x => x.comps).ToList();
        foreach (var c in cs)
            if (c.on)
            {
                c.on = false;
                Send(c, "OnDisable");
            }
        foreach (var c in cs)
        {
            if (c is MonoBehaviour mb)
                mb.StopAllCoroutines();
            if (c.awake)
                Send(c, "OnDestroy");
            c.destroyed = true;
        }
        gs.ForEach(x => x.destroyed = true);
        if (g is null)
            ((Component)o).go.comps.Remove((Component)o);
        else
            g.transform.p?.ch.Remove(g.transform);
    }

    // Coroutines resume after Update (null: next frame; WaitForSeconds: when due), at the frame's
    // end (WaitForEndOfFrame) or as soon as the coroutine they wait for ends.
    internal static Coroutine Begin(MonoBehaviour m, IEnumerator e)
    {
        if (!m.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started: '" + m.name + "' is inactive");
            return null;
        }
        var co = new Coroutine { owner = m, e = e };
        routines.Add(co);
        Advance(co);
        return co;
    }

    internal static void Stop(MonoBehaviour m)
    {
        foreach (var co in routines)
            if (ReferenceEquals(co.owner, m))
                co.done = true;
    }

    static void Routines(bool end)
    {
        endOfFrame = end;
        foreach (var co in routines.ToArray())
        {
            bool newFrame = co.frame < Time.frameCount;
            if (!co.done && (end ? co.wait is WaitForEndOfFrame && (newFrame || !co.atEnd)
                : co.wait is WaitForSeconds ? newFrame && now >= co.until - 1e-6
                : newFrame && !(co.wait is WaitForEndOfFrame || co.wait is Coroutine)))
                Advance(co);
        }
        endOfFrame = false;
        routines.RemoveAll(c => c.done);
    }

    static void Advance(Coroutine co)
    {
        bool more = false;
        Try(() => more = co.e.MoveNext());
        if (!more)
        {
            End(co);
            return;
        }
        if (co.done)
            return;
        object y = co.e.Current;
        if (y is IEnumerator nested)
            y = Begin(co.owner, nested);
        co.wait = y;
        co.frame = Time.frameCount;
        co.atEnd = endOfFrame;
        if (y is WaitForSeconds w)
            co.until = now + w.seconds;
        if (y is Coroutine c)
        {
            if (c.done)
                co.wait = null;
            else
                c.waiter = co;
        }
    }

    static void End(Coroutine co)
    {
        co.done = true;
        var w = co.waiter;
        if (w != null && !w.done && w.wait == co)
            Advance(w);
    }

    // Instantiate: copies the hierarchy; fields are copied with references into the original
    // remapped to the copy, lists/arrays/[Serializable] classes deep-copied, delegates skipped.
    internal static Object Clone(Object o, Vector3? pos, Quaternion rot)
    {
        var src = o as GameObject ?? ((Component)o).go;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component, Component)>();
        var root = Copy(src, null, map, pairs);
        root.name = src.name + "(Clone)";
        if (pos.HasValue)
        {
            root.transform.lp = pos.Value;
            root.transform.lr = rot;
        }
        foreach (var (a, b) in pairs)
            CopyFields(a, b, map, 0);
        foreach (var c in root.Tree().SelectMany(g => g.comps).ToList())
            c.Sync();
        return (Object)map[o];
    }

    static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = s.tag, layer = s.layer, self = s.self };
        Transform st = s.transform, t = g.transform;
        map[s] = g;
        map[st] = t;
        pairs.Add((st, t));
        t.lp = st.lp;
        t.lr = st.lr;
        t.ls = st.ls;
        t.p = parent;
        parent?.ch.Add(t);
        foreach (var c in s.comps)
            if (!(c is Transform))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, n);
                map[c] = n;
                pairs.Add((c, n));
            }
        foreach (var c in st.ch)
            Copy(c.go, t, map, pairs);
        return g;
    }

    static bool Engine(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform) || t == typeof(Object) || t == typeof(object);

    static bool Plain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;

    static void CopyFields(object a, object b, Dictionary<object, object> map, int depth)
    {
        // Copies every instance field, private and [NonSerialized] ones too, whereas Unity's
        // Instantiate copies only serialized fields and leaves the rest at their initial values.
        for (var t = a.GetType(); !Engine(t); t = t.BaseType)
            foreach (var f in t.GetFields(All_))
                if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    f.SetValue(b, Dup(f.GetValue(a), map, depth));
        if (a is Behaviour x)
            ((Behaviour)b).en = x.en;
    }

    static object Dup(object v, Dictionary<object, object> map, int depth)
    {
        if (v is Object o)
            return map.TryGetValue(o, out var m) ? m : o;
        var t = v?.GetType();
        if (v == null || t.IsPrimitive || t.IsEnum || v is string || depth > 10)
            return v;
        if (v is Array a)
        {
            var r = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++)
                r.SetValue(Dup(a.GetValue(i), map, depth + 1), i);
            return r;
        }
        if (v is IList l && t.IsGenericType)
        {
            var r = (IList)Activator.CreateInstance(t);
            foreach (var e in l)
                if (!(e is Delegate))
                    r.Add(Dup(e, map, depth + 1));
            return r;
        }
        if (!t.IsValueType && !Plain(t))
            return v;
        var n = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
        CopyFields(v, n, map, depth + 1);
        return n;
    }

    // As Unity's serialiser leaves them: null serialized lists/arrays start empty and null
    // [Serializable] plain class fields get an instance.
    internal static void InitFields(Component c)
    {
        for (var t = c.GetType(); !Engine(t); t = t.BaseType)
            foreach (var f in t.GetFields(All_))
            {
                var ft = f.FieldType;
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    continue;
                if (ft.IsArray)
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && Plain(ft))
                    f.SetValue(c, Activator.CreateInstance(ft, true));
            }
    }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount { get; internal set; }
}

public static partial class Application
{
    public static string loadedLevelName { get; internal set; } = "";
    public static void LoadLevel(string name) => Host.Request(name);
    public static void LoadLevel(int index) => Host.Request(index);
}

public class YieldInstruction { }

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator e;
    internal object wait;
    internal int frame;
    internal double until;
    internal bool done, atEnd;
    internal Coroutine waiter;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

public sealed class HideInInspector : Attribute { }

public sealed class HeaderAttribute : Attribute
{
    /// <summary>
    /// The header text is dropped; Unity keeps it in a header field.
    /// </summary>
    public HeaderAttribute(string header) { }
}

public sealed class RangeAttribute : Attribute
{
    /// <summary>
    /// Neither bound is kept, unlike Unity's min and max fields.
    /// </summary>
    public RangeAttribute(float min, float max) { }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    /// <summary>
    /// Takes only a single required type; Unity also has constructors taking two or three.
    /// </summary>
    public RequireComponent(Type type) => m_Type0 = type;
}
