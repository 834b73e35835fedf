/*
 * Contract for a host of running processes: it gives a frame DeltaTime, wraps IEnumerator
 * coroutines as updatable processors and hands out Fsm instances, with UnInit for teardown.
 */
using Talvitec.Jas.Client.Core.CoroutineSystem;
using System.Collections;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.MiniFsm;

namespace Talvitec.Jas.Client.Core.Aggregators
{
    public interface IProcessAggregator
    {
        float DeltaTime { get; }
        ICoroutineProcessor RegisterIEnumerateProcessor(IEnumerator enumerator);
        /// <summary>
        /// The processor returned by RegisterIEnumerateProcessor is the handle to pass back here;
        /// the bool reports the result.
        /// </summary>
        bool UnregisterIEnumerateProcessor(ICoroutineProcessor processor);

        /// <summary>
        /// Метод вернет готовый стейтментный процессор
        /// </summary>
        Fsm GetFsm(IErrorHandler errorHandler = null);
        /// <summary>
        /// Counterpart of GetFsm, taking back an Fsm it handed out.
        /// </summary>
        void UnregisterFsm(Fsm fsm);
        void UnInit();
    }
}
