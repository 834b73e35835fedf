/*
 * Abstract base exception whose params overloads build the message with string.Format, so literal
 * braces there must be doubled. It derives from System.Exception, so catching
 * System.FormatException does not catch it.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling
{
    public abstract class FormatException : Exception
    {
        protected FormatException(string message) : base(message)
        {
        }

        protected FormatException(string message, params object[] values) : base(string.Format(message, values))
        {
        }
        
        protected FormatException(Exception innerException, string message) : base(message, innerException)
        {
        }

        protected FormatException(Exception innerException, string message, params object[] values) :
            base(string.Format(message, values),
                innerException)
        {
        }
    }
}
