/*
 * Runs one coroutine as a stack of enumerators. The root sits at the bottom, a yielded nested
 * enumerator is pushed and advanced in the same step, and one that ends is popped so its parent
 * resumes at once. Start must be called first and runs the first step before it returns. Each
 * later Update either drives a pending wait processor or, with none pending, takes the next step.
 * The state moves from NotStarted to InProgress, back and forth between InProgress and Paused, and
 * ends at Completed or Stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineProcessors
{
    /// <summary>
    /// One coroutine of the coroutine manager. A yielded IEnumerator runs nested, in the same step,
    /// and its parent goes on in the step it ends. null waits one tick;
    /// CoroutineSystemWaitForSeconds, AsyncOperation and CustomYieldInstruction wait through their
    /// processors. Unity's own yield instructions and processors cannot be yielded. An exception
    /// ends the coroutine and goes to the handler, or to the log without one.
    /// </summary>
    internal class EnumeratorCoroutineProcessor : ICoroutineProcessorPausable
    {
        /// <summary>
        /// The top is the enumerator being advanced. Wait refuses to push one already on the stack,
        /// so no enumerator appears twice.
        /// </summary>
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        /// <summary>
        /// Called only when a CoroutineSystemWaitForSeconds is yielded, so the provider is fetched
        /// at that moment.
        /// </summary>
        private readonly Func<ITimeProvider> _timeProvider;
        private readonly Action<object, Exception> _exceptionHandler;
        /// <summary>
        /// Holds at most one pending wait. While it is set, Update drives it instead of stepping.
        /// </summary>
        private ICoroutineProcessor _wait;
        private CoroutineState _state = CoroutineState.NotStarted;

        /// <summary>
        /// Raised by Complete, both on a normal end and after an exception. Stop never raises it.
        /// </summary>
        public event Action<ICoroutineProcessor> OnComplete;

        public EnumeratorCoroutineProcessor(IEnumerator enumerator, Func<ITimeProvider> timeProvider,
            Action<object, Exception> exceptionHandler)
        {
            Enumerator = enumerator;
            _timeProvider = timeProvider;
            _exceptionHandler = exceptionHandler;
            _stack.Push(enumerator);
        }

        public IEnumerator Enumerator { get; }

        public bool IsCompleted => _state == CoroutineState.Completed;

        public bool IsFinished => _state == CoroutineState.Completed || _state == CoroutineState.Stopped;

        public void Start()
        {
            // A second Start throws CoroutineWrongStateException, because the state is no longer
            // NotStarted.
            ChangeState(CoroutineState.NotStarted, CoroutineState.InProgress);
            Step();
        }

        public void Update()
        {
            if (_state != CoroutineState.InProgress)
            {
                return;
            }

            if (_wait != null)
            {
                // When the wait finishes during this call, the code after the yield runs in the
                // same Update.
                _wait.Update();
                if (!_wait.IsCompleted)
                {
                    return;
                }

                _wait = null;
            }

            Step();
        }

        public void Stop()
        {
            if (IsFinished)
            {
                return;
            }

            // Works from Paused too and raises no OnComplete, so afterwards IsCompleted stays
            // false while IsFinished becomes true.
            _wait?.Stop();
            _wait = null;
            _stack.Clear();
            _state = CoroutineState.Stopped;
        }

        public void Pause()
        {
            ChangeState(CoroutineState.InProgress, CoroutineState.Paused);
        }

        public void Resume()
        {
            ChangeState(CoroutineState.Paused, CoroutineState.InProgress);
        }

        private void ChangeState(CoroutineState from, CoroutineState to)
        {
            if (_state != from)
            {
                throw new CoroutineWrongStateException(_state, to);
            }

            _state = to;
        }

        private void Step()
        {
            try
            {
                // The loop ends when a yield waits, when the stack empties, or when the state
                // changes during MoveNext. Example: root yields nested A, so A is pushed and
                // advanced at once; A yields null and the step returns. The next step finds A
                // done, pops it and advances root within that same step.
                while (_state == CoroutineState.InProgress && _stack.Count > 0)
                {
                    var current = _stack.Peek();
                    var moved = current.MoveNext();
                    // The step may stop its own coroutine (a state that exits stops its processes).
                    if (IsFinished)
                    {
                        return;
                    }

                    if (!moved)
                    {
                        _stack.Pop();
                        continue;
                    }

                    if (Wait(current.Current))
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // The state becomes Completed before the handler runs, so a failed coroutine reads
                // as completed. The handler receives the root enumerator, not the nested one that
                // threw.
                _stack.Clear();
                _wait = null;
                Complete();
                if (_exceptionHandler != null)
                {
                    _exceptionHandler(Enumerator, e);
                }
                else
                {
                    Debug.LogError(e);
                }

                return;
            }

            // A Pause during the last MoveNext leaves an empty stack in Paused. After Resume, the
            // next Update finds nothing to run and completes here.
            if (_state == CoroutineState.InProgress)
            {
                Complete();
            }
        }

        /// <summary>
        /// Returns false when the yielded value is a nested coroutine that runs at once.
        /// </summary>
        private bool Wait(object yielded)
        {
            // Case order matters. In Unity, CustomYieldInstruction is also an IEnumerator, and
            // WaitForSeconds and AsyncOperation derive from YieldInstruction, so each must be
            // matched before the broader case.
            switch (yielded)
            {
                case null:
                    return true;
                case CustomYieldInstruction customYieldInstruction:
                    _wait = new UnityCustomYieldCoroutineProcessor(customYieldInstruction);
                    return true;
                case IEnumerator nested:
                    if (_stack.Contains(nested))
                    {
                        throw new DuplicateEnumeratorException(nested);
                    }

                    _stack.Push(nested);
                    return false;
                case CoroutineSystemWaitForSeconds waitForSeconds:
                    _wait = new WaitForSecondsCoroutineProcessor(_timeProvider(), waitForSeconds.Seconds);
                    return true;
                case AsyncOperation asyncOperation:
                    _wait = new AsyncOperationProcessor(asyncOperation);
                    return true;
                case WaitForSeconds unityWaitForSeconds:
                    throw new UnityYieldInstructionNotSupportedException(unityWaitForSeconds,
                        typeof(CoroutineSystemWaitForSeconds));
                case YieldInstruction instruction:
                    throw new UnityYieldInstructionNotSupportedException(instruction);
                case ICoroutineProcessor _:
                    throw new UsingCoroutineProcessorInYieldingException();
                default:
                    // Any other value waits one tick, like null.
                    return true;
            }
        }

        private void Complete()
        {
            _state = CoroutineState.Completed;
            OnComplete?.Invoke(this);
        }
    }
}
