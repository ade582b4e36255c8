// Stand-in for the game's API server (a game's server, not rebuilt): starts it on 127.0.0.1 at the port that --port or GAME_SERVER_PORT gives (default 8080, the game's default NP_API_ROOT_URL; 0: a free port), printed.
using System;
using System.Threading;

public static class Program
{
    /// <summary>
    /// Options: --port N (or GAME_SERVER_PORT); --vrmp HOST:PORT (or VRMP_ADDRESS), the VRMP
    /// server it hands out (default 127.0.0.1:7000); --replies DIR, the folder the replies are read
    /// from (default replies/ beside the program); --new-player (or GAME_SERVER_NEW_PLAYER=1): it
    /// answers as to a new player until the tutorial's end (GameServer.NewPlayer). It checks the signatures with the consumer that
    /// NP_CONSUMER_KEY and NP_CONSUMER_SECRET name, as the game signs with them. Prints each activity
    /// request it received (GameServer.Received). Runs until Ctrl+C.
    /// </summary>
    public static void Main(string[] args)
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string vrmp = Environment.GetEnvironmentVariable("VRMP_ADDRESS");
        string replies = null;
        bool newPlayer = Environment.GetEnvironmentVariable("GAME_SERVER_NEW_PLAYER") == "1";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length)
            {
                port = args[++i];
            }
            else if (args[i] == "--vrmp" && i + 1 < args.Length)
            {
                vrmp = args[++i];
            }
            else if (args[i] == "--replies" && i + 1 < args.Length)
            {
                replies = args[++i];
            }
            else if (args[i] == "--new-player")
            {
                newPlayer = true;
            }
        }

        var server = new GameServerStandIn.GameServer(Environment.GetEnvironmentVariable("NP_CONSUMER_KEY"), Environment.GetEnvironmentVariable("NP_CONSUMER_SECRET"), replies);
        if (!string.IsNullOrEmpty(vrmp))
        {
            server.VrmpAddress = vrmp;
        }
        server.NewPlayer = newPlayer;
        server.Received = reqData => Console.WriteLine("GameServer: " + reqData.ToJsonString());
        int bound = server.Start(string.IsNullOrEmpty(port) ? 8080 : int.Parse(port));
        Console.WriteLine("Game API server stand-in on http://127.0.0.1:" + bound + "/ (NP_API_ROOT_URL)");

        var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
        stop.WaitOne();
        server.Stop();
    }
}
