// Stand-in for the game's Twitter API (a service that is not rebuilt): runs TwitterServer until Enter or Ctrl+C.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : int.Parse(Setting("NP_TWITTER_PORT", "8081"));
        var server = new TwitterServer(port, Setting("NP_TWITTER_CONSUMER_KEY", string.Empty), Setting("NP_TWITTER_CONSUMER_SECRET", string.Empty),
            Setting("NP_TWITTER_TOKEN", string.Empty), Setting("NP_TWITTER_TOKEN_SECRET", string.Empty));
        server.Start();
        Console.WriteLine("Twitter stand-in on http://127.0.0.1:" + port + "/");
        var quit = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
        if (!Console.IsInputRedirected)
        {
            new Thread(() => { Console.ReadLine(); quit.Set(); }) { IsBackground = true }.Start();
        }
        quit.Wait();
        server.Stop();
    }

    private static string Setting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
