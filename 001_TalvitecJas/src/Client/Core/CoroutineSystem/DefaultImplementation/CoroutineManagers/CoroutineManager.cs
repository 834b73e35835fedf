using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineProcessors;
using Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions;
using Talvitec.Jas.Shared.Interfaces;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers
{
    /// <summary>
    /// Steps every running coroutine once per tick of TimeProvider, in start order. A coroutine
    /// started during a tick is first stepped on the next one. Finished and stopped coroutines
    /// are dropped after the tick.
    /// </summary>
    public class CoroutineManager : ICoroutineManager
    {
        private readonly List<EnumeratorCoroutineProcessor> _processors = new List<EnumeratorCoroutineProcessor>();
        private readonly List<EnumeratorCoroutineProcessor> _tickProcessors = new List<EnumeratorCoroutineProcessor>();
        private ITimeProvider _timeProvider;

        /// <summary>
        /// Setting another provider moves the ticking to it.
        /// </summary>
        public ITimeProvider TimeProvider
        {
            get => _timeProvider;
            set
            {
                _timeProvider?.UnSubscribe(Tick);
                _timeProvider = value;
                _timeProvider?.Subscribe(Tick);
            }
        }

        public ICoroutineProcessor StartCoroutine(IEnumerator enumerator, Action<object, Exception> exceptionHandler = null)
        {
            if (enumerator == null)
            {
                throw new ArgumentNullException(nameof(enumerator));
            }

            foreach (var running in _processors)
            {
                if (running.Enumerator == enumerator && !running.IsFinished)
                {
                    throw new DuplicateEnumeratorException(enumerator);
                }
            }

            var processor = new EnumeratorCoroutineProcessor(enumerator, () => _timeProvider, exceptionHandler);
            _processors.Add(processor);
            processor.Start();
            return processor;
        }

        private void Tick(float deltaTime)
        {
            _tickProcessors.AddRange(_processors);
            foreach (var processor in _tickProcessors)
            {
                if (!processor.IsFinished)
                {
                    processor.Update();
                }
            }

            _tickProcessors.Clear();
            _processors.RemoveAll(processor => processor.IsFinished);
        }
    }
}
