// Replacement for the Pathfinding library: a small working stand-in written from the game's calls.
// Plans on an open field: a path is the straight way from start to end. Classes are global, as
// Vehicle.cs and ChaseTank.cs use them without `using Pathfinding`.
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public struct Int3 // millimetres: 1000 per world unit
    {
        public int x, y, z;
        public Int3(Vector3 v) { x = (int)MathF.Round(v.x * 1000); y = (int)MathF.Round(v.y * 1000); z = (int)MathF.Round(v.z * 1000); }
        public static explicit operator Vector3(Int3 i) => new Vector3(i.x, i.y, i.z) * 0.001f;
    }

    public class GraphNode
    {
        public Int3 position;
    }

    public class GridGraph // open field: nothing in it
    {
    }
}

public abstract class Path
{
    public List<GraphNode> path = new List<GraphNode>();
    public List<Vector3> vectorPath = new List<Vector3>();
    public OnPathDelegate callback;
    internal abstract void Compute();
}

public class ABPath : Path
{
    internal Vector3 start, end;

    public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null) =>
        new ABPath { start = start, end = end, callback = callback };

    internal override void Compute()
    {
        path = new List<GraphNode> { new GraphNode { position = new Int3(start) }, new GraphNode { position = new Int3(end) } };
        vectorPath = new List<Vector3> { start, end };
    }
}

public class RandomPath : ABPath
{
    // Ends `length` cost units (1000 per world unit) from start, in a random direction.
    public static RandomPath Construct(Vector3 start, int length, OnPathDelegate callback = null)
    {
        float a = UnityEngine.Random.Range(0f, 2 * MathF.PI);
        return new RandomPath { start = start, end = start + new Vector3(MathF.Cos(a), 0, MathF.Sin(a)) * (length / 1000f), callback = callback };
    }
}

public class Seeker : MonoBehaviour
{
    public OnPathDelegate pathCallback;
    Path current;

    public Path StartPath(Path p, OnPathDelegate callback = null, int graphMask = -1)
    {
        current = p;
        p.Compute();
        p.callback?.Invoke(p);
        (callback ?? pathCallback)?.Invoke(p);
        return p;
    }

    public Path GetCurrentPath() => current;
}

[RequireComponent(typeof(Seeker))]
public class AIPath : MonoBehaviour
{
    public Transform tr;
    public Rigidbody rigid;
    public Seeker seeker;
    public Path path;
    public bool canMove = true;
    public float speed = 3;
    public float repathRate = 0.5f;
    public float slowdownDistance = 0.6f;
    public float pickNextWaypointDist = 2;
    public float forwardLook = 1;
    public float endReachedDistance = 0.2f;
    public float turningSpeed = 5;
    public Vector3 targetDirection;
    protected int currentWaypointIndex;

    protected virtual void Awake()
    {
        tr = transform;
        seeker = GetComponent<Seeker>();
        rigid = GetComponent<Rigidbody>();
    }

    protected virtual void Start() { }

    protected virtual void OnEnable()
    {
        seeker.pathCallback -= OnPathComplete;
        seeker.pathCallback += OnPathComplete;
    }

    public virtual void OnDisable() => seeker.pathCallback -= OnPathComplete;

    public virtual void OnPathComplete(Path p)
    {
        path = p;
        currentWaypointIndex = 0;
    }

    // Moves the agent along its path (the map's trucks); Vehicle overrides it and moves by force.
    public virtual void Update()
    {
        if (!canMove || path == null)
            return;
        Vector3 v = CalculateVelocity(GetFeetPosition());
        RotateTowards(targetDirection);
        tr.position += v * Time.deltaTime;
    }

    protected Vector3 CalculateVelocity(Vector3 currentPosition)
    {
        List<Vector3> vp = path?.vectorPath;
        if (vp == null || vp.Count == 0)
            return Vector3.zero;
        Vector3 dir;
        while (true)
        {
            dir = vp[currentWaypointIndex] - currentPosition;
            dir.y = 0;
            if (currentWaypointIndex == vp.Count - 1 || dir.magnitude >= pickNextWaypointDist)
                break;
            currentWaypointIndex++;
        }
        targetDirection = dir;
        float d = dir.magnitude;
        if (currentWaypointIndex < vp.Count - 1)
            return dir.normalized * speed;
        // Last point: slows down on approach, stops on arrival.
        return d <= endReachedDistance ? Vector3.zero : dir.normalized * speed * Mathf.Clamp01(d / slowdownDistance);
    }

    public virtual Vector3 GetFeetPosition() => tr.position;

    protected virtual void RotateTowards(Vector3 dir) // yaw only
    {
        dir.y = 0;
        if (dir.sqrMagnitude < 1e-8f)
            return;
        float yaw = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(dir), turningSpeed * Time.deltaTime).eulerAngles.y;
        tr.rotation = Quaternion.Euler(0, yaw, 0);
    }
}

public class AstarPath : MonoBehaviour
{
    public GridGraph[] graphs = new GridGraph[0];

    public void Scan() { } // open field: nothing to scan
}
