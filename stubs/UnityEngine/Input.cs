// Stand-in for the Unity engine's Input and Touch: a headless device with one finger, which the host puts down, moves and lifts (EngineHost.Finger); no keys. The finger is touch 0 and mouse button 0. Its location service: LocationService.cs.
namespace UnityEngine
{
    public static class Input
    {
        // What the host gives (the finger now), and what the frame reads (taken at the frame's start).
        static Vector2 s_finger;
        static bool s_fingerDown;
        static Touch[] s_touches = new Touch[0];
        static bool s_down;
        static bool s_pressed;
        static bool s_released;
        static Vector2 s_position;

        internal static void SetFinger(Vector2 position, bool down)
        {
            s_finger = position;
            s_fingerDown = down;
        }

        // A frame sees the finger as it is at its start: pressed (Began), held (Moved, Stationary) or lifted (Ended, one frame).
        internal static void NextFrame(float deltaTime)
        {
            bool wasDown = s_down;
            Vector2 last = s_position;
            s_down = s_fingerDown;
            s_pressed = s_down && !wasDown;
            s_released = !s_down && wasDown;
            if (s_down)
            {
                s_position = s_finger;
            }
            if (!s_down && !s_released)
            {
                s_touches = new Touch[0];
                return;
            }
            Vector2 delta = s_pressed ? Vector2.zero : s_position - last;
            TouchPhase phase = s_pressed ? TouchPhase.Began : s_released ? TouchPhase.Ended : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            s_touches = new Touch[] { new Touch { fingerId = 0, position = s_position, deltaPosition = delta, deltaTime = deltaTime, tapCount = 1, phase = phase } };
        }

        static LocationService s_location = new LocationService();

        public static LocationService location
        {
            get { return s_location; }
        }

        internal static void Reset()
        {
            s_location = new LocationService();
            s_fingerDown = false;
            s_down = false;
            s_pressed = false;
            s_released = false;
            s_touches = new Touch[0];
        }

        public static Vector3 mousePosition
        {
            get { return new Vector3(s_position.x, s_position.y, 0f); }
        }

        public static int touchCount
        {
            get { return s_touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_touches.Clone(); }
        }

        public static bool anyKey
        {
            get { return false; }
        }

        public static bool anyKeyDown
        {
            get { return false; }
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touches.Length)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return s_touches[index];
        }

        public static bool GetMouseButton(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_released; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
