// Stand-in for UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<TObject>: a typed handle to an
// Addressables operation; it converts to the untyped handle.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        private readonly AsyncOperationHandle m_Handle;

        internal AsyncOperationHandle(AddressablesOperation operation)
        {
            m_Handle = new AsyncOperationHandle(operation);
        }

        public bool IsDone => m_Handle.IsDone;

        public float PercentComplete => m_Handle.PercentComplete;

        public AsyncOperationStatus Status => m_Handle.Status;

        public TObject Result => (TObject)m_Handle.Result;

        /// <summary>
        /// Returns Result at once without waiting, unlike Addressables, which blocks until the
        /// operation finishes.
        /// </summary>
        public TObject WaitForCompletion() => Result;

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => handle.m_Handle;
    }
}
