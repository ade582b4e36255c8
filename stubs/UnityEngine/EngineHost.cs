// The host's handle on the engine stand-in (not part of Unity): the data folder, and the frame loop the host program steps.
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");

        // The folder that holds persistent data, Resources (DataPath/Resources) and asset bundles (DataPath/AssetBundles).
        public static string DataPath
        {
            get { return s_dataPath; }
            set { s_dataPath = Path.GetFullPath(value); }
        }

        public static int FrameCount
        {
            get { return Time.frameCount; }
        }

        // True once Application.Quit has been called; the frame it is called in ends with OnApplicationQuit on the scripts.
        public static bool QuitRequested { get; internal set; }

        // Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, OnApplicationQuit after a quit, pending destroys.
        public static void Step(float deltaTime)
        {
            Engine.Step(deltaTime);
        }

        // The player's finger, in screen pixels: put down (or moved) where down, else lifted; the next frame sees it.
        public static void Finger(Vector2 position, bool down)
        {
            Input.SetFinger(0, position, down);
        }

        // A finger by its number (0 the first, as above; 1 the second, as in a pinch), likewise.
        public static void Finger(int finger, Vector2 position, bool down)
        {
            Input.SetFinger(finger, position, down);
        }

        // Destroys every object and clears the loop and Time.
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            QuitRequested = false;
        }
    }
}
