// Stand-in for the Unity engine's Screen and SleepTimeout: a portrait phone screen (640x1136 until SetResolution) that keeps its settings.
namespace UnityEngine
{
    public static class Screen
    {
        static int s_width = 640;
        static int s_height = 1136;

        public static int width
        {
            get { return s_width; }
        }

        public static int height
        {
            get { return s_height; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
