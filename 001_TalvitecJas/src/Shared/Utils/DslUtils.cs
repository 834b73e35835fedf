/*
 * Runs an action the given number of times; zero or a negative count doesn't run it.
 */
using System;

namespace Talvitec.Jas.Shared.Utils
{
    public static class DslUtils
    {
        public static void Times(this int times, Action action)
        {
            for (var i = 0; i < times; ++i) {
                action();
            }
        }
    }
}
