// Stand-in for Opencoding.Console.DebugConsole: the console window; lines typed into it run through the
// command registry, and each line with its outcome is kept in the log.
using System;
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;

namespace Opencoding.Console
{
    public static class DebugConsole
    {
        private static readonly List<string> Lines = new();

        public static IReadOnlyList<string> Log => Lines;

        /// <summary>
        /// Returns false, and logs the error, when the line cannot run.
        /// </summary>
        public static bool TypeLine(string line)
        {
            Lines.Add("> " + line);
            try
            {
                CommandHandlers.RunCommand(line);
                return true;
            }
            catch (Exception e)
            {
                Lines.Add((e.InnerException ?? e).Message);
                return false;
            }
        }
    }
}
