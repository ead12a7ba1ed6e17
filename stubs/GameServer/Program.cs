// Part of the game-server stand-in: the console entry point (optional first argument: the seed path).
using System;

namespace GameServer
{
    public static class Program
    {
        static void Main(string[] args)
        {
            string seed = args.Length > 0 ? args[0] : null;
            Server server = Server.Start(seed);
            Console.WriteLine("game server on 127.0.0.1:" + server.GamePort + ", chat on " + server.ChatPort);
            // Runs until "quit" is typed; with no input (started in the background) it runs on.
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            if (line == null)
            {
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            server.Stop();
        }
    }
}
