// Stand-in for the Unity engine's Screen and SleepTimeout: a fixed-size portrait phone screen that keeps its settings.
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
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
