// Stands in for the game server: starts GameServer.Server on 127.0.0.1 and runs until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// Argument: the port (default 8080).
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Server server = new Server();
            server.Start(port);
            Console.WriteLine("GameServer listening on " + server.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
