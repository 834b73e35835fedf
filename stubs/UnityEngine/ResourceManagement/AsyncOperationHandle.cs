// Stand-in for UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle: an untyped handle to an
// Addressables operation. A released handle throws on use.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle
    {
        internal readonly AddressablesOperation m_Operation;

        internal AsyncOperationHandle(AddressablesOperation operation)
        {
            m_Operation = operation;
        }

        public bool IsDone => Operation.Status != AsyncOperationStatus.None;

        public float PercentComplete => IsDone ? 1f : 0f;

        public AsyncOperationStatus Status => Operation.Status;

        public object Result => Operation.Result;

        /// <summary>
        /// Returns Result at once without waiting, unlike Addressables, which blocks until the
        /// operation finishes.
        /// </summary>
        public object WaitForCompletion() => Result;

        private AddressablesOperation Operation =>
            m_Operation ?? throw new InvalidOperationException("Attempting to use an invalid operation handle");
    }
}
