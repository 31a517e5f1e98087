// The start: dotnet run --project example -- MODE LEVEL
// Sets the menu's choice, builds the level scene, then reads one command a line and prints the
// state after each.
using System;

static class Program
{
    static void Main(string[] args)
    {
        int mode = 0, level = 1;
        if (args.Length > 0 && !int.TryParse(args[0], out mode) || args.Length > 1 && !int.TryParse(args[1], out level))
        {
            Console.WriteLine("usage: dotnet run --project example -- MODE LEVEL (mode 0 survival, 1 adventure, 2 duel)");
            return;
        }

        Level lv = Level.Load(mode, level);
        Console.WriteLine(lv.Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(lv.Run(line));
        }
    }
}
