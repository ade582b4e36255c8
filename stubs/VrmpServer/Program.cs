// Stand-in for the game's VRMP server (a game's server, not rebuilt): filled by the SDK network issue.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
