/*
 * ProcessException takes an exception and an EventHandler callback, named to be raised once
 * processing has finished.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling.Interfaces
{
    /// <summary>
    /// Обработчик исключений
    /// </summary>
    public interface IExceptionProcessor
    {
        void ProcessException(Exception exception, EventHandler onProcessingFinished);
    }
}
