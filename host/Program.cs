// The start: plays Unity's part for the game's scripts. It boots the first scene, steps frames, builds each
// scene the code loads (host/scenes/<name>.json) and obeys the player's input, one command a line on standard input.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "save", server = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") data = args[i + 1];
                if (args[i] == "--server") server = Path.GetFullPath(args[i + 1]);
            }
            GameHost.Boot(Path.GetFullPath(data), server);
            Console.WriteLine(GameHost.Status());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                if (!GameHost.Run(line)) break;
                Console.WriteLine(GameHost.Status());
            }
            GameHost.Quit();
            return 0;
        }
    }
}
