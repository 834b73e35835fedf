using System;
using System.Collections;
using Talvitec.Jas.Shared.Interfaces;

namespace Talvitec.Jas.Client.Core.CoroutineSystem
{
    /// <summary>
    /// Runs coroutines on the ticks of its time provider. A coroutine runs to its first yield
    /// inside StartCoroutine. Its exceptions go to the handler, with the coroutine's enumerator.
    /// </summary>
    public interface ICoroutineManager
    {
        ITimeProvider TimeProvider { get; }

        ICoroutineProcessor StartCoroutine(IEnumerator enumerator, Action<object, Exception> exceptionHandler = null);
    }
}
