/*
 * Runs one scene from the command line. With exactly two arguments it starts a ScenePlayer on the
 * scene and the config file's trimmed text; otherwise it prints the usage and returns 2.
 */
using System;
using System.IO;

namespace Example
{
    /// <summary>`dotnet run --project example -- SCENE CONFIG.json`, then one action a line on stdin.</summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- SCENE CONFIG.json");
                return 2;
            }
            var player = ScenePlayer.Start(args[0], File.ReadAllText(args[1]).Trim());
            string line;
            // Quit is checked before each read, so a scene that quits during Start reads no input.
            // Blank lines and # lines are skipped, and the rest are passed on trimmed.
            while (!player.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                player.Do(line.Trim());
            }
            return 0;
        }
    }
}
