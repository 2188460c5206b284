// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = .3f;

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        float TanHalf => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        // Perspective camera; screen origin bottom-left, aspect from Screen, ray starts on the near plane.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = TanHalf;
            var local = new Vector3((pos.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * t, 1);
            var dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = TanHalf;
            return new Vector3((l.x / (l.z * t * Screen.width / Screen.height) + 1) / 2 * Screen.width, (l.y / (l.z * t) + 1) / 2 * Screen.height, l.z);
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] none = new Touch[0];
        static bool down, held, up;
        static Vector2 last;

        public static Touch[] touches { get; private set; } = none;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        // Host API: sets the one touch (finger 0) for the coming frame and mirrors it as mouse button 0,
        // as a phone does. A held touch must be set again every frame.
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            var delta = phase == TouchPhase.Began ? Vector2.zero : position - last;
            touches = new[] { new Touch { position = position, deltaPosition = delta, phase = phase } };
            mousePosition = position;
            last = position;
            if (phase == TouchPhase.Began)
                down = held = true;
            else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
            {
                up = true;
                held = false;
            }
            else
                held = true;
        }

        // Called by the host at the end of each frame.
        internal static void EndFrame()
        {
            touches = none;
            down = up = false;
        }

        public static void Reset()
        {
            EndFrame();
            held = false;
            mousePosition = last = Vector2.zero;
        }
    }
}
