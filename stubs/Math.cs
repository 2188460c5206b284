// Stand-in for the Unity engine (UnityEngine): plain math types so the game's scripts run outside Unity.
using System;
using M = System.MathF;
#pragma warning disable CS0660, CS0661 // == without Equals, as needed

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new(0, 0);
    public static Vector2 one => new(1, 1);
    public static Vector2 up => new(0, 1);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    /// <summary>
    /// Any index other than 0 or 1 gives z here, while Unity throws IndexOutOfRangeException for an
    /// index outside 0 to 2.
    /// </summary>
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 zero => new(0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 right => new(1, 0);
    public float sqrMagnitude => Dot(this, this);
    public float magnitude => M.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new(0, 0, 0, 1);
    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        var n = axis.normalized;
        float h = angle * Mathf.Deg2Rad / 2, s = M.Sin(h);
        return new(n.x * s, n.y * s, n.z * s, M.Cos(h));
    }

    // Z first, then X, then Y.
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public Vector3 eulerAngles
    {
        get
        {
            float s = 2 * (w * x - y * z);
            return M.Abs(s) > 0.99999f // gimbal lock: all yaw in y
                ? new(Deg(M.CopySign(M.PI / 2, s)), Deg(M.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z))), 0)
                : new(Deg(M.Asin(s)), Deg(M.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Deg(M.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        }
        set => this = Euler(value);
    }

    static float Deg(float r) => (r * Mathf.Rad2Deg + 360) % 360;

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        var f = forward.normalized;
        if (f == Vector3.zero) return identity;
        var q = Euler(-M.Asin(f.y) * Mathf.Rad2Deg, M.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        // roll about forward so that the local up leans toward `up`
        float rx = Vector3.Dot(up, q * Vector3.right), ry = Vector3.Dot(up, q * Vector3.up);
        return rx == 0 && ry == 0 ? q : q * AngleAxis(M.Atan2(-rx, ry) * Mathf.Rad2Deg, Vector3.forward);
    }

    Quaternion Scaled(float s) => new(x * s, y * s, z * s, w * s);
    static Quaternion Sum(Quaternion a, Quaternion b) => new(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
    Quaternion Normalized() => Scaled(1 / M.Sqrt(Dot(this, this)));

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        return Sum(a.Scaled(1 - t), b.Scaled(Dot(a, b) < 0 ? -t : t)).Normalized();
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float d = Dot(a, b);
        if (d < 0) { d = -d; b = b.Scaled(-1); }
        if (d > 0.9995f) return Lerp(a, b, t);
        float th = M.Acos(d), sn = M.Sin(th);
        return Sum(a.Scaled(M.Sin((1 - t) * th) / sn), b.Scaled(M.Sin(t * th) / sn)).Normalized();
    }

    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = 2 * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
}

public static class Mathf
{
    public const float PI = M.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI, Infinity = float.PositiveInfinity;
    public static float Abs(float f) => M.Abs(f);
    public static float Sin(float f) => M.Sin(f);
    public static float Cos(float f) => M.Cos(f);
    public static float Tan(float f) => M.Tan(f);
    public static float Atan(float f) => M.Atan(f);
    public static float Sqrt(float f) => M.Sqrt(f);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0, 1);
    public static float MoveTowards(float a, float b, float maxDelta) => Abs(b - a) <= maxDelta ? b : a + Sign(b - a) * maxDelta;
    public static float DeltaAngle(float a, float b) { float d = Repeat(b - a, 360); return d > 180 ? d - 360 : d; }
    public static float MoveTowardsAngle(float a, float b, float maxDelta)
    {
        float d = DeltaAngle(a, b);
        return -maxDelta < d && d < maxDelta ? b : MoveTowards(a, a + d, maxDelta);
    }
    public static float Repeat(float t, float length) => Clamp(t - M.Floor(t / length) * length, 0, length);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
    public static int FloorToInt(float f) => (int)M.Floor(f);
    public static int CeilToInt(float f) => (int)M.Ceiling(f);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color white => new(1, 1, 1);
    public static Color grey => new(0.5f, 0.5f, 0.5f);
    public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float w, float h) => (this.x, this.y, width, height) = (x, y, w, h);
    public float xMax => x + width;
    public float yMax => y + height;
    public bool Contains(Vector2 p) => p.x >= x && p.x < xMax && p.y >= y && p.y < yMax;
}

public struct Bounds
{
    public Vector3 center, extents;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
    public bool Contains(Vector3 p) => Intersects(new Bounds(p, Vector3.zero));
    public bool Intersects(Bounds b)
    {
        for (int i = 0; i < 3; i++) if (min[i] > b.max[i] || max[i] < b.min[i]) return false;
        return true;
    }
    public void Encapsulate(Vector3 p)
    {
        Vector3 lo = new(M.Min(min.x, p.x), M.Min(min.y, p.y), M.Min(min.z, p.z)), hi = new(M.Max(max.x, p.x), M.Max(max.y, p.y), M.Max(max.z, p.z));
        center = (lo + hi) / 2;
        extents = (hi - lo) / 2;
    }
    public void Expand(float amount) => extents += Vector3.one * (amount / 2);

    // Slab method; distance 0 when the ray starts inside.
    public bool IntersectRay(Ray ray, out float distance)
    {
        float near = 0, far = float.PositiveInfinity;
        distance = 0;
        for (int i = 0; i < 3; i++)
        {
            float o = ray.origin[i], d = ray.direction[i], t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
            if (d == 0) { if (o < min[i] || o > max[i]) return false; continue; }
            near = M.Max(near, M.Min(t1, t2));
            far = M.Min(far, M.Max(t1, t2));
            if (near > far) return false;
        }
        distance = near;
        return true;
    }
}

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public static class Random
{
    /// <summary>
    /// This is seeded with a fixed 1, so every run gives the same sequence until InitState is
    /// called; Unity picks a different seed on each run.
    /// </summary>
    static System.Random rng = new System.Random(1);
    public static void InitState(int seed) => rng = new System.Random(seed);
    public static float value => rng.Next(0x1000001) / 16777216f; // [0, 1] inclusive
    public static float Range(float min, float max) => min + (max - min) * value;
}
