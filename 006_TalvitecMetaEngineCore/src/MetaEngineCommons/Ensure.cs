using System;

namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// Guard helpers of the meta engine. They return the checked value, so they can be used inline
    /// in assignments.
    /// </summary>
    public static class Ensure
    {
        public static T NotNull<T>(T reference, string arg)
        {
            if (reference == null)
            {
                throw new ArgumentNullException(arg, $"{arg} can't be null.");
            }

            return reference;
        }

        public static string NotBlank(string str, string arg)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                throw new ArgumentException($"{arg} can't be null or empty string.", arg);
            }

            return str;
        }

        public static void That(bool condition, string message)
        {
            if (!condition)
            {
                throw new ArgumentException(message);
            }
        }
    }
}
