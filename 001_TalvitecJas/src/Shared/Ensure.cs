/*
 * Argument guards that throw the matching ArgumentException type when a check fails and otherwise
 * return the checked value, so a call can wrap an assignment in one expression.
 */
using System;

namespace Talvitec.Jas.Shared
{
    public static class Ensure
    {
        public static T NotNull<T>(T reference, string arg, string message) where T : class
        {
            if (reference == null) {
                throw new ArgumentNullException(arg, message);
            }

            return reference;
        }

        public static T NotNull<T>(T reference, string arg) where T : class
        {
            if (reference == null) {
                throw new ArgumentNullException(arg, $"{arg} can't be null.");
            }

            return reference;
        }

        /// <summary>
        /// Rejects null, empty and whitespace-only strings alike.
        /// </summary>
        public static string NotBlank(string str, string arg)
        {
            if (string.IsNullOrWhiteSpace(str)) {
                throw new ArgumentException($"{arg} can't be null or empty string.", arg);
            }

            return str;
        }

        /// <summary>
        /// Zero passes here, while Positive below rejects it.
        /// </summary>
        public static int NonNegative(int value, string arg)
        {
            if (value < 0) {
                throw new ArgumentOutOfRangeException(arg, $"{arg} should be eq or greater then zero but {value} was found.");
            }

            return value;
        }

        public static int Positive(int value, string arg)
        {
            if (value <= 0) {
                throw new ArgumentOutOfRangeException(arg, $"{arg} should be greater then zero but {value} was found.");
            }

            return value;
        }

        /// <summary>
        /// Unlike the other guards it returns nothing and throws a plain ArgumentException when
        /// condition is false.
        /// </summary>
        public static void That(bool condition, string arg, string message)
        {
            if (!condition) {
                throw new ArgumentException(arg, message);
            }
        }
    }
}
