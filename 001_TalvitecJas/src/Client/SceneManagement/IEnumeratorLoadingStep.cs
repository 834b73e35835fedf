/*
 * Wraps a coroutine-style IEnumerator as a weighted loading step. Loading hands a wrapper
 * enumerator to the process aggregator and returns an operation right away. The wrapper marks that
 * operation successful once it is resumed after yielding the original enumerator.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class IEnumeratorLoadingStep : ILoadingStep
    {
        public float Weight { get; }
        
        private readonly IProcessAggregator _processAggregator;
        private readonly IEnumerator _enumerator;
        private readonly LoadingOperation _loadingOperation;

        public IEnumeratorLoadingStep(IProcessAggregator processAggregator, IEnumerator enumerator, float weight)
        {
            _processAggregator = processAggregator;
            _enumerator = enumerator;
            Weight = weight;
            // A single operation is created per step, and every call to Loading returns this same
            // instance.
            _loadingOperation = new LoadingOperation();
        }

        public ILoadingOperation Loading()
        {
            _processAggregator.RegisterIEnumerateProcessor(Wrapper(_enumerator));
            return _loadingOperation;
        }

        /// <summary>
        /// Completion depends on the aggregator resuming the wrapper after the yielded enumerator;
        /// if the wrapper is never resumed, the returned operation never reports success.
        /// </summary>
        private IEnumerator Wrapper(IEnumerator iEnumerator)
        {
            yield return iEnumerator;
            _loadingOperation.CompleteSuccess();
        }
    }
}
