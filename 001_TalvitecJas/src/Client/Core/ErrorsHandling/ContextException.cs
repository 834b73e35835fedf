/*
 * Abstract exception that attaches a context value of type T to a message built by the
 * FormatException base. Overloads taking values run the message through string.Format; the others
 * keep it unchanged. A call with no extra values resolves to a non-formatting overload, so its
 * braces stay as written.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling
{
    public abstract class ContextException<T> : FormatException
    {
        protected ContextException(T context, string message) : base(message)
        {
            Context = context;
        }

        protected ContextException(T context, string message, params object[] values) : base(message, values)
        {
            Context = context;
        }

        protected ContextException(T context, Exception innerException, string message) : base(innerException, message)
        {
            Context = context;
        }

        protected ContextException(T context, Exception innerException, string message, params object[] values) : base(innerException,
            message,
            values)
        {
            Context = context;
        }
        
        public T Context { get; }
    }
}
