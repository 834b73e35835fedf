/*
 * Builds ProcessAggregator instances that share one error handler and coroutine manager, while
 * each instance keeps its own processor and Fsm lists.
 */
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ErrorsHandling;

namespace Talvitec.Jas.Client.Core.Aggregators
{
    public class ProcessAggregatorsFactory : IProcessAggregatorsFactory
    {
        private readonly ICoroutineManager _coroutineManager;
        private readonly IErrorHandler _errorHandler;

        public ProcessAggregatorsFactory(IErrorHandler errorHandler, ICoroutineManager coroutineManager)
        {
            _errorHandler = errorHandler;
            _coroutineManager = coroutineManager;
        }

        public IProcessAggregator Create()
        {
            return new ProcessAggregator(_errorHandler, _coroutineManager);
        }
    }
}
