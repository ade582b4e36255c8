// Stand-in for the game's VRMP server (a game's server, not rebuilt): starts it on 127.0.0.1 at the port that --port or VRMP_PORT gives (0 or none: a free port, printed).
using System;
using System.Threading;

public static class Program
{
    /// <summary>
    /// Options: --port N (or VRMP_PORT), --shard host:port (or VRMP_SHARD: answer every request
    /// 406, sending the user on to that server). Runs until Ctrl+C.
    /// </summary>
    public static void Main(string[] args)
    {
        string port = Environment.GetEnvironmentVariable("VRMP_PORT");
        string shard = Environment.GetEnvironmentVariable("VRMP_SHARD");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port")
            {
                port = args[++i];
            }
            else if (args[i] == "--shard")
            {
                shard = args[++i];
            }
        }

        var server = new VrmpStandIn.VrmpServer();
        server.ShardTo = string.IsNullOrEmpty(shard) ? null : shard;
        int bound = server.Start(string.IsNullOrEmpty(port) ? 0 : int.Parse(port));
        Console.WriteLine("VRMP server stand-in listening on 127.0.0.1:" + bound);

        var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
        stop.WaitOne();
        server.Stop();
    }
}
