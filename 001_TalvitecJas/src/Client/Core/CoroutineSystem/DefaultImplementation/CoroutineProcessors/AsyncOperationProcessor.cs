/*
 * Adapts a Unity AsyncOperation to ICoroutineProcessor by checking isDone whenever IsCompleted is
 * read. Update and Stop do nothing, because Unity drives the operation itself.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineProcessors
{
    public class AsyncOperationProcessor : ICoroutineProcessor
    {
        private readonly AsyncOperation _asyncOperation;
        private bool _isComplete;

        public event Action<ICoroutineProcessor> OnComplete;

        public AsyncOperationProcessor(AsyncOperation asyncOperation)
        {
            _asyncOperation = asyncOperation;
            _isComplete = _asyncOperation.isDone;

            if (_isComplete)
                OnComplete?.Invoke(this);
        }

        public bool IsCompleted
        {
            get
            {
                // OnComplete fires only on the read that first sees isDone become true; later
                // reads just return the cached flag.
                if (_isComplete != _asyncOperation.isDone)
                {
                    _isComplete = _asyncOperation.isDone;

                    if (_isComplete)
                        OnComplete?.Invoke(this);
                }

                return _isComplete;
            }
        }

        public void Update() { }

        public void Stop() { }
    }
}
