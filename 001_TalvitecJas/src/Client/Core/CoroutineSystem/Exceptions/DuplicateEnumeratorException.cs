/*
 * Exception raised when one enumerator is added twice. It carries that enumerator in Enumerator so
 * a catcher can identify it, with an optional inner exception.
 */
using System;
using System.Collections;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions
{
    public class DuplicateEnumeratorException : Exception
    {
        public IEnumerator Enumerator { get; }

        public DuplicateEnumeratorException(IEnumerator enumerator) : base("Can't add same enumerator twice")
        {
            Enumerator = enumerator;
        }

        public DuplicateEnumeratorException(IEnumerator enumerator, Exception innerException) : base("Can't add same enumerator twice", innerException)
        {
            Enumerator = enumerator;
        }
    }
}
