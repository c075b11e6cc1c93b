// Start of the LanveFen leaderboard server stand-in (LeaderboardServer.cs) for Basketball.
using System;
using System.Threading;

namespace LeaderboardService
{
    /// <summary>
    /// dotnet run --project stubs/LeaderboardService -- PORT
    /// Serves on http://127.0.0.1:PORT/ until the process is ended (Ctrl+C).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: LeaderboardService PORT");
                return 2;
            }
            LeaderboardServer server = new LeaderboardServer(port);
            server.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
