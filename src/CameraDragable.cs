using UnityEngine;

/// <summary>
/// Drags the map camera with the mouse; a touch drag is SelectLevelCamera's own.
/// </summary>
public class CameraDragable : MonoBehaviour
{
    public float speed = 0.1f;
    bool _drag;
    float _lastX;

    void Update()
    {
        if (Input.touches.Length > 0)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            _drag = true;
            _lastX = Input.mousePosition.x;
        }
        if (!Input.GetMouseButton(0))
            _drag = false;
        if (_drag)
        {
            transform.position += Vector3.right * (_lastX - Input.mousePosition.x) * speed;
            _lastX = Input.mousePosition.x;
        }
    }

    public void Reset()
    {
        _drag = false;
    }
}
