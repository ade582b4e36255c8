// Stand-in for the Unity engine's Caching: the asset-bundle download cache, always ready.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        public static bool CleanCache()
        {
            return true;
        }
    }
}
