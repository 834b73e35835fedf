// Stand-in for Entitas.EntitasException: the error Entitas throws on a misuse, with a hint for the fix.
using System;

namespace Entitas
{
    public class EntitasException : Exception
    {
        public EntitasException(string message, string hint)
            : base(hint != null ? message + "\n" + hint : message)
        {
        }
    }
}
