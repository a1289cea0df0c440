// The game server stand-in's console entry: `GameServer [port]` listens on 127.0.0.1 until stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            using (var server = new StandInServer(port))
            {
                server.Start();
                Console.WriteLine("Game server stand-in on " + server.Address);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
