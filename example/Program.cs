// Runs the game: `dotnet run --project example -- [--save DIR] [SCRIPT]`; commands come from SCRIPT or standard input.
using System;
using System.IO;

namespace Game
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string save = "save", script = null;
            for (int i = 0; i < args.Length; i++)
            {
                // A --save with nothing after it is taken as the script path, and each plain
                // argument replaces the one before it.
                if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
                else script = args[i];
            }
            var host = new Host(save);
            var input = script != null ? new StreamReader(script) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                try
                {
                    var output = host.Do(line);
                    if (output.Length > 0) Console.WriteLine(output);
                    // Do has already run Quit for a quit line, so the loop ends here; at end of
                    // input Quit runs below instead.
                    if (line.Trim() == "quit") return 0;
                }
                catch (ArgumentException e)
                {
                    // A bad line prints its message and reading goes on.
                    Console.WriteLine(e.Message);
                }
            }
            host.Quit();
            return 0;
        }
    }
}
