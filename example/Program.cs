// The start: builds the Title and Main scenes, runs the frames and takes typed touches from
// standard input (see README.md). Options: --lang JP|EN, --screen WxH, --debug, --data DIR.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Saves go under .escape-game in the user's home folder unless --data names another
        // folder.
        string lang = null, data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".escape-game");
        int width = 640, height = 1136;
        bool debug = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // Each option that takes a value reads the next argument; the language is
                // upper-cased, so jp works too.
                case "--lang": lang = args[++i].ToUpperInvariant(); break;
                case "--debug": debug = true; break;
                case "--data": data = args[++i]; break;
                case "--screen":
                    // "750x1334" gives width 750 and height 1334.
                    var wh = args[++i].Split('x');
                    width = int.Parse(wh[0]);
                    height = int.Parse(wh[1]);
                    break;
                // Any other argument prints the usage and exits with code 2.
                default:
                    Console.Error.WriteLine("usage: dotnet run --project example -- [--lang JP|EN] [--screen WxH] [--debug] [--data DIR]");
                    return 2;
            }
        }
        Scenes.Setup(data, lang, width, height, debug);
        Stage.Start("Title");
        // 1.5 seconds of frames run before the first dump of the title screen.
        Stage.Run(1.5f);
        Console.Write(Play.Shown());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Bad object names print their message; other exceptions are logged, and the loop
                // reads on until end of input, which returns 0.
                if (!Play.Run(line)) break;
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        return 0;
    }
}
