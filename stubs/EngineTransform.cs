// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Only Self exists here; Unity's Space also has World, which moves along the world axes.
/// </summary>
public enum Space { Self }

// World pose = parent pose * local pose (position scaled by the parent's scale, then rotated).
public class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal List<Transform> ch = new();

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
    public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
    public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;
    public Transform parent { get => p; set => SetParent(value); }
    public int childCount => ch.Count;
    public Transform GetChild(int index) => ch[index];
    public IEnumerator GetEnumerator() => ch.ToArray().GetEnumerator();

    public Vector3 TransformPoint(Vector3 v)
    {
        v = lp + lr * Vector3.Scale(ls, v);
        return p is null ? v : p.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 v) => Div(Quaternion.Inverse(lr) * ((p is null ? v : p.InverseTransformPoint(v)) - lp), ls);
    public Vector3 TransformDirection(Vector3 d) => rotation * d;
    public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(v) : v;

    public void SetAsLastSibling()
    {
        // A root object is left where it is; Unity would move it to the end of the scene's root
        // order.
        if (p is object && p.ch.Remove(this))
            p.ch.Add(this);
    }

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        if (ReferenceEquals(parent, p))
            return;
        Vector3 pos = position, sc = lossyScale;
        Quaternion rot = rotation;
        p?.ch.Remove(this);
        p = parent;
        parent?.ch.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            ls = parent is null ? sc : Div(sc, parent.lossyScale);
        }
        Host.SyncTree(go);
    }

    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

    // Gives an object a RectTransform in place of its Transform (as adding a UI component does).
    internal static RectTransform ToRect(GameObject g)
    {
        var o = g.transform;
        var n = new RectTransform { lp = o.lp, lr = o.lr, ls = o.ls, p = o.p, ch = o.ch, go = g };
        foreach (var c in o.ch)
            c.p = n;
        if (o.p is object)
            o.p.ch[o.p.ch.IndexOf(o)] = n;
        g.comps[g.comps.IndexOf(o)] = g.transform = n;
        o.destroyed = true;
        return n;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
}
