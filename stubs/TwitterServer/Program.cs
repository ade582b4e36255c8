// Stand-in for the game's Twitter API (a service that is not rebuilt): filled by the platform helpers issue.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
