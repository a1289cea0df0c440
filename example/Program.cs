// The program's start: `dotnet run --project example -- http://127.0.0.1:5080/ [data folder]`, with
// the game server stand-in listening there (`dotnet run --project stubs/GameServer -- 5080`). It
// starts the entry scene, runs frames until the flow waits for the player, and prints the log.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: Example http://127.0.0.1:PORT/ [data folder]");
                return 2;
            }
            string data = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "GameExample");
            EntryScene scene = EntryScene.Start(args[0], data);
            string waitsFor = scene.RunUntilPlayer();
            if (waitsFor == null)
            {
                Console.WriteLine("The start did not reach the player; the flow is in " + scene.State + ".");
                return 1;
            }
            Console.WriteLine("The game waits for the player: " + waitsFor + ".");
            return 0;
        }
    }
}
