/*
 * Wraps a Unity CustomYieldInstruction as ICoroutineProcessor, treating it as complete once
 * keepWaiting is false. The check runs each time IsCompleted is read.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineProcessors
{
    public class UnityCustomYieldCoroutineProcessor : ICoroutineProcessor
    {
        private readonly CustomYieldInstruction _customInstruction;
        private bool _isComplete;

        public event Action<ICoroutineProcessor> OnComplete;

        public UnityCustomYieldCoroutineProcessor(CustomYieldInstruction customInstruction)
        {
            _customInstruction = customInstruction;
            _isComplete = !_customInstruction.keepWaiting;

            if (_isComplete)
                OnComplete?.Invoke(this);
        }

        public bool IsCompleted
        {
            get
            {
                // _isComplete equal to keepWaiting means the cached flag is out of date; e.g.
                // cached false while keepWaiting has turned false refreshes it and fires
                // OnComplete once.
                if (_isComplete == _customInstruction.keepWaiting)
                {
                    _isComplete = !_customInstruction.keepWaiting;

                    if (_isComplete)
                        OnComplete?.Invoke(this);
                }

                // The result reads keepWaiting again rather than returning the cached flag.
                return !_customInstruction.keepWaiting;
            }
        }

        public void Update() { }

        public void Stop() { }
    }
}
