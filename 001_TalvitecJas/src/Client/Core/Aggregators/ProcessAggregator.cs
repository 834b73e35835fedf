/*
 * Tracks the coroutines it starts through the shared coroutine manager and the Fsm instances it
 * creates, so that UnInit can stop and forget everything still running. A started processor
 * removes itself from the list when its OnComplete fires, through HandleCompleteCoroutineProcessor
 * and UnregisterIEnumerateProcessor. Fsms stay tracked until UnregisterFsm or UnInit stops them.
 * DeltaTime is read straight from the coroutine manager's time provider.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.MiniFsm;

namespace Talvitec.Jas.Client.Core.Aggregators
{
    public class ProcessAggregator : IProcessAggregator
    {
        private readonly List<ICoroutineProcessor> _processors = new List<ICoroutineProcessor>();
        private readonly List<Fsm> _fsmList = new List<Fsm>();
        private readonly ICoroutineManager _coroutineManager;

        public ProcessAggregator(IErrorHandler errorHandler, ICoroutineManager coroutineManager)
        {
            _coroutineManager = coroutineManager;
            ErrorHandler = errorHandler;
        }

        protected IErrorHandler ErrorHandler { get; }

        private void HandleCompleteCoroutineProcessor(ICoroutineProcessor processor)
        {
            UnregisterIEnumerateProcessor(processor);
        }

        public void UnInit()
        {
            foreach (var processor in _processors)
            {
                // The completion handler is detached before Stop so a completion raised while
                // stopping cannot call UnregisterIEnumerateProcessor and remove from _processors
                // during this foreach.
                processor.OnComplete -= HandleCompleteCoroutineProcessor;

                if (!processor.IsCompleted)
                {
                    processor.Stop();
                }
            }

            _processors.Clear();

            foreach (var fsm in _fsmList)
            {
                fsm.Stop();
            }

            _fsmList.Clear();
        }

        public ICoroutineProcessor RegisterIEnumerateProcessor(IEnumerator enumerator)
        {
            var processor = _coroutineManager.StartCoroutine(enumerator);
            // The subscription lets a finished coroutine drop out of _processors on its own.
            processor.OnComplete += HandleCompleteCoroutineProcessor;
            _processors.Add(processor);
            return processor;
        }

        public bool UnregisterIEnumerateProcessor(ICoroutineProcessor processor)
        {
            // Returns false for a processor not tracked here, but it is still stopped below if
            // unfinished.
            var result =_processors.Remove(processor);

            if (!processor.IsCompleted)
            {
                processor.Stop();
            }

            return result;
        }

        public float DeltaTime => _coroutineManager.TimeProvider.DeltaTime;

        public Fsm GetFsm(IErrorHandler errorHandler = null)
        {
            // A null errorHandler falls back to the handler given to the constructor.
            var fsm = new Fsm(_coroutineManager, errorHandler ?? ErrorHandler);
            _fsmList.Add(fsm);
            return fsm;
        }

        public void UnregisterFsm(Fsm fsm)
        {
            _fsmList.Remove(fsm);
            // Stop runs even when fsm was not in the list.
            fsm.Stop();
        }
    }
}
