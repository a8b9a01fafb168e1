// The start: builds the scene, loads it as the engine does and runs the commands read from the
// script files given, else from standard input.
//   dotnet run --project host [-- --prefs FILE --seed N] [SCRIPT...]
using System;
using System.Collections.Generic;
using System.IO;

namespace DeepJump.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "PlayerPrefs.txt";
            int? seed = null;
            var scripts = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else scripts.Add(args[i]);
            }

            var session = new Session(Console.Out);
            session.Start(prefs, seed);
            if (scripts.Count == 0)
            {
                RunLines(session, Console.In);
            }
            else
            {
                foreach (string script in scripts)
                {
                    using (var reader = new StreamReader(script))
                        if (!RunLines(session, reader)) break;
                }
            }
            session.Quit();
            return 0;
        }

        static bool RunLines(Session session, TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
                if (!session.Execute(line)) return false;
            return true;
        }
    }
}
