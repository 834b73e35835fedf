/*
 * Single-method sink that receives an Exception through Process.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling
{
    public interface IErrorHandler
    {
        void Process(Exception exception);
    }
}
