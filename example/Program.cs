// The host's part: stands in for the Unity player: starts a scene and reads typed commands (see README).
using System;
using System.Globalization;

public static class Program
{
    public static int Main(string[] args)
    {
        // Without arguments the host opens MainMenu on a 1536x2048 screen in a non-release build;
        // each later flag or scene name overrides one of these defaults.
        var width = 1536;
        var height = 2048;
        var release = false;
        var scene = "MainMenu";

        for (var i = 0; i < args.Length; i++)
        {
            // The flag takes the next argument as its value. When "--screen" is the last argument,
            // this test fails and the flag falls through to the usage error below.
            if (args[i] == "--screen" && i + 1 < args.Length)
            {
                // The value is lower-cased before splitting, so "1536X2048" and "1536x2048" both
                // give the two parts "1536" and "2048".
                var parts = args[++i].ToLowerInvariant().Split('x');
                if (parts.Length != 2
                    || int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out width) == false
                    || int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out height) == false)
                {
                    Console.Error.WriteLine("--screen wants WxH, e.g. 1536x2048");
                    return 2;
                }
            }
            else if (args[i] == "--release")
            {
                release = true;
            }
            else if (args[i].StartsWith("--", StringComparison.Ordinal))
            {
                Console.Error.WriteLine("usage: Example [--screen WxH] [--release] [Scene]");
                return 2;
            }
            else
            {
                // Any argument without a leading "--" is taken as the scene name, so when several
                // are given the last one wins.
                scene = args[i];
            }
        }

        Host.Init(width, height, release);
        Print(Host.Start(scene));

        string line;
        // Quitting is checked before reading, so no further input line is consumed once a command
        // has made the host quit. End of input also ends the loop.
        while (Host.Quitting == false && (line = Console.ReadLine()) != null)
        {
            Print(Host.Run(line));
        }

        return 0;
    }

    private static void Print(string text)
    {
        // Text that is null or empty prints nothing. Trailing newlines are trimmed because
        // WriteLine adds its own.
        if (string.IsNullOrEmpty(text) == false)
        {
            Console.WriteLine(text.TrimEnd('\n'));
        }
    }
}
