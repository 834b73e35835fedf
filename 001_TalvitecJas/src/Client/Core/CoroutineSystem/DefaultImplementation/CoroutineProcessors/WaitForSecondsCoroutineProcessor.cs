/*
 * Counts a duration down by subtracting the time provider's DeltaTime on each Update, and reports
 * completion once the remaining time reaches zero or less.
 */
using System;
using Talvitec.Jas.Shared.Interfaces;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineProcessors
{
    internal class WaitForSecondsCoroutineProcessor : ICoroutineProcessor
    {
        private double _currentTimer;
        private bool _completeRaised;
        private readonly ITimeProvider _timeProvider;

        public event Action<ICoroutineProcessor> OnComplete;

        public WaitForSecondsCoroutineProcessor(ITimeProvider timeProvider, double timer)
        {
            _timeProvider = timeProvider;
            // A duration of zero or less already counts as complete on the first read, before any
            // Update.
            _currentTimer = timer;
        }

        public bool IsCompleted
        {
            get
            {
                // _completeRaised makes OnComplete fire once, on the first read after time runs
                // out; e.g. 1.0 s with 0.4 s steps finishes after the third Update, at -0.2.
                if (_currentTimer <= 0 && !_completeRaised)
                {
                    _completeRaised = true;
                    OnComplete?.Invoke(this);
                }

                return _currentTimer <= 0;
            }
        }

        public void Update()
        {
            _currentTimer -= _timeProvider.DeltaTime;
        }

        public void Stop() { }
    }
}
