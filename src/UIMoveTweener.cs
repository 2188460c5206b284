/*
 * Slides the object's local position from where it stands to a target in MoveTime seconds, then
 * calls endMoveDelegate once.
 */
using UnityEngine;

/// <summary>
/// Slides a UI panel to a local position over MoveTime seconds, then calls endMoveDelegate.
/// </summary>
public class UIMoveTweener : MonoBehaviour
{
    public delegate void EndMove();
    public EndMove endMoveDelegate;
    public float MoveTime = 0.5f;

    Vector3 _from, _to;
    float _t;
    bool _moving;

    public void StartMoveToPos(Vector2 pos)
    {
        _from = transform.localPosition;
        // The Vector2 target becomes a Vector3 with z 0.
        _to = pos;
        _t = 0;
        _moving = true;
    }

    public void Stop()
    {
        _moving = false;
    }

    void Update()
    {
        if (!_moving)
            return;
        // With MoveTime 0.5 at 60 frames a second, _t grows by about 1/30 per frame and ends in
        // about 30 frames.
        _t += Time.deltaTime / MoveTime;
        transform.localPosition = Vector3.Lerp(_from, _to, _t);
        if (_t >= 1)
        {
            // Cleared before the delegate runs, so the delegate can start a new move.
            _moving = false;
            if (endMoveDelegate != null)
                endMoveDelegate();
        }
    }
}
