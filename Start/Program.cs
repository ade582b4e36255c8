// The host's part: what the engine does at launch. Filled by the start issue.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
