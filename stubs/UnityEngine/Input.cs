// Stand-in for the Unity engine's Input and Touch: a headless device with two fingers, which the host puts down, moves and lifts (EngineHost.Finger); no keys. The first finger is also mouse button 0. Its location service: LocationService.cs.
namespace UnityEngine
{
    public static class Input
    {
        // What the host gives (each finger now), and what the frame reads (taken at the frame's start).
        const int Fingers = 2;
        static Vector2[] s_finger = new Vector2[Fingers];
        static bool[] s_fingerDown = new bool[Fingers];
        static Touch[] s_touches = new Touch[0];
        static bool[] s_down = new bool[Fingers];
        static bool s_pressed;
        static bool s_released;
        static Vector2[] s_position = new Vector2[Fingers];

        internal static void SetFinger(int finger, Vector2 position, bool down)
        {
            s_finger[finger] = position;
            s_fingerDown[finger] = down;
        }

        // A frame sees each finger as it is at its start: pressed (Began), held (Moved, Stationary) or lifted (Ended, one frame); the first is the mouse.
        internal static void NextFrame(float deltaTime)
        {
            System.Collections.Generic.List<Touch> touches = new System.Collections.Generic.List<Touch>();
            for (int i = 0; i < Fingers; i++)
            {
                bool wasDown = s_down[i];
                Vector2 last = s_position[i];
                s_down[i] = s_fingerDown[i];
                bool pressed = s_down[i] && !wasDown;
                bool released = !s_down[i] && wasDown;
                if (i == 0)
                {
                    s_pressed = pressed;
                    s_released = released;
                }
                if (s_down[i])
                {
                    s_position[i] = s_finger[i];
                }
                if (!s_down[i] && !released)
                {
                    continue;
                }
                Vector2 delta = pressed ? Vector2.zero : s_position[i] - last;
                TouchPhase phase = pressed ? TouchPhase.Began : released ? TouchPhase.Ended : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
                // tapCount is always 1 and no touch is ever Canceled, while Unity counts quick
                // repeated taps.
                touches.Add(new Touch { fingerId = i, position = s_position[i], deltaPosition = delta, deltaTime = deltaTime, tapCount = 1, phase = phase });
            }
            s_touches = touches.ToArray();
        }

        static LocationService s_location = new LocationService();

        public static LocationService location
        {
            get { return s_location; }
        }

        internal static void Reset()
        {
            s_location = new LocationService();
            s_fingerDown = new bool[Fingers];
            s_down = new bool[Fingers];
            s_pressed = false;
            s_released = false;
            s_touches = new Touch[0];
        }

        public static Vector3 mousePosition
        {
            get { return new Vector3(s_position[0].x, s_position[0].y, 0f); }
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

        /// <summary>
        /// Setting this to false changes nothing here: both fingers are still reported, while Unity
        /// then reports only one touch.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touches.Length)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return s_touches[index];
        }

        public static bool GetMouseButton(int button) { return button == 0 && s_down[0]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_released; }
        /// <summary>
        /// No key is ever down here: every key query gives false, whatever is pressed.
        /// </summary>
        public static bool GetKey(string name) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        /// <summary>
        /// A button or axis name that is not set up gives false or 0 here, where Unity throws an
        /// ArgumentException.
        /// </summary>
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
