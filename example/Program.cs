// The start: does the engine's part for a player at a console. It loads the title (level 0), then
// reads commands, one a line, and prints the log's new lines as they come.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Two arguments set the width and height; any other count keeps the current size.
        if (args.Length == 2)
        {
            Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
        }
        Engine.LoadLevel(0);
        // One frame runs before the first prompt, so the log lines that the title's first frame
        // adds print at once.
        Engine.Wait(1);
        int shown = 0;
        while (true)
        {
            // shown counts the lines already printed, so each pass prints only what the last
            // command added.
            for (; shown < Engine.log.Count; shown++)
            {
                Console.WriteLine(Engine.log[shown]);
            }
            string line = Console.ReadLine();
            // End of input gives null and ends the program.
            if (line == null)
            {
                return;
            }
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // A blank line picks the empty case, which falls to default and prints the usage.
                switch (words.Length == 0 ? "" : words[0])
                {
                    case "tap": Engine.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
                    case "hold": Engine.Hold(float.Parse(words[1]), float.Parse(words[2]), int.Parse(words[3])); break;
                    case "back": Engine.Back(); break;
                    case "wait": Engine.Wait(int.Parse(words[1])); break;
                    case "screen":
                        Engine.drawn.ForEach(d => Console.WriteLine(d));
                        Engine.Playing().ForEach(Console.WriteLine);
                        break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // Missing or unparsable arguments and unknown commands land here; other exceptions
                // from the engine still escape.
                Console.WriteLine("commands: tap X Y | hold X Y N | back | wait N | screen");
            }
        }
    }
}
