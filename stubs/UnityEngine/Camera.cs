// Stand-in for Unity's engine (UnityEngine): written from what src/ calls; not Unity's code.
namespace UnityEngine
{
    // A pinhole over the whole screen, looking along its transform's forward (+z).
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Nothing reads rect: the mappings below span the whole screen, unlike Unity's, which go
        /// through the viewport rect.
        /// </summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (var c in EngineHost.Scene<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        float Focal { get { return Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal;
            return new Vector3(Screen.width * 0.5f + f * l.x / l.z, Screen.height * 0.5f + f * l.y / l.z, l.z);
        }

        /// <summary>
        /// The ray starts at the camera's position, not on the near clip plane as in Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var d = new Vector3(pos.x - Screen.width * 0.5f, pos.y - Screen.height * 0.5f, Focal);
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 pos)
        {
            return ScreenPointToRay(new Vector3(pos.x * Screen.width, pos.y * Screen.height, 0));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed unless set by the host; Unity reports the real display.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, E = 101 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches { get { return EngineHost.Touches; } }
        public static int touchCount { get { return EngineHost.Touches.Length; } }
        public static Touch GetTouch(int index) { return EngineHost.Touches[index]; }
        public static bool GetKey(KeyCode key) { return EngineHost.HeldKeys.Contains(key); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
