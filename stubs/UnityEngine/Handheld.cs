// Stand-in for the Unity engine's Handheld: full-screen movies, which a headless device does not play.
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: no screen to play " + path);
            return false;
        }
    }
}
