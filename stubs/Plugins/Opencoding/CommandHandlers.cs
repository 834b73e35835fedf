// Stand-in for Opencoding.CommandHandlerSystem.CommandHandlers: the developer console's command registry.
// A typed line is split into a command name and arguments, which are converted to the handler's
// parameter types before the handler runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Opencoding.CommandHandlerSystem
{
    public static class CommandHandlers
    {
        private static readonly Dictionary<string, Delegate> Handlers =
            new(StringComparer.OrdinalIgnoreCase);

        public static void RegisterCommandHandler(Delegate handler, string commandName, string description)
        {
            Handlers[commandName] = handler;
        }

        public static void UnregisterCommandHandler(string commandName)
        {
            Handlers.Remove(commandName);
        }

        /// <summary>
        /// Runs one typed line such as <c>Game.TimeScale 0.5</c>. Arguments are separated by
        /// spaces; double quotes keep spaces inside one argument. Throws for an unknown command or
        /// a wrong number of arguments; arguments left out take their parameters' default values.
        /// </summary>
        public static void RunCommand(string line)
        {
            var tokens = Tokenize(line);
            if (tokens.Count == 0)
                throw new ArgumentException("Empty command line", nameof(line));

            if (!Handlers.TryGetValue(tokens[0], out var handler))
                throw new KeyNotFoundException($"Unknown command '{tokens[0]}'");

            var parameters = handler.Method.GetParameters();
            var args = tokens.Skip(1).ToArray();
            // A parameter with a default value may be left out, with those after it.
            var required = parameters.Count(p => !p.HasDefaultValue);
            if (args.Length < required || args.Length > parameters.Length)
                throw new ArgumentException(
                    $"Command '{tokens[0]}' takes {parameters.Length} argument(s), {args.Length} given");

            var values = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
            }

            handler.DynamicInvoke(values);
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            var hasToken = false;
            foreach (var c in line ?? string.Empty)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    hasToken = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (hasToken)
                        tokens.Add(current.ToString());
                    current.Clear();
                    hasToken = false;
                }
                else
                {
                    current.Append(c);
                    hasToken = true;
                }
            }

            if (hasToken)
                tokens.Add(current.ToString());
            return tokens;
        }
    }
}
