/*
 * Event data carrying the exception that ErrorHandler reports when processing starts and when it
 * finishes.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }
        
        public Exception Exception { get; }
    }
}
