// dotnet run --project example [-- --developer] : starts Cloud Knights and reads one command a line (see README).
using System;
using System.IO;
using System.Linq;

namespace CloudKnights.Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            string prefs = Environment.GetEnvironmentVariable("CLOUDKNIGHTS_PREFS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cloudknights-prefs");
            var game = new Game(Console.WriteLine, prefs, args.Contains("--developer"));
            game.PlayIntro();
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line.Trim());
                game.Run(line);
            }
        }
    }
}
