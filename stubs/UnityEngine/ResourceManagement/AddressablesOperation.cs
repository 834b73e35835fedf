// Part of the Addressables stand-in: the state behind an AsyncOperationHandle (result, status, release). Assets load
// at once, so an operation is done when it is made, except initialization, which ends on the next frame.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal sealed class AddressablesOperation
    {
        private object m_Result;
        private AsyncOperationStatus m_Status;
        private bool m_Released;

        internal AddressablesOperation(object result, AsyncOperationStatus status)
        {
            m_Result = result;
            m_Status = status;
        }

        internal object Result => Valid().m_Result;

        internal AsyncOperationStatus Status => Valid().m_Status;

        internal void Finish(object result, AsyncOperationStatus status)
        {
            m_Result = result;
            m_Status = status;
        }

        internal void Release()
        {
            Valid().m_Released = true;
        }

        private AddressablesOperation Valid()
        {
            if (m_Released) throw new InvalidOperationException("Attempting to use an invalid operation handle");
            return this;
        }
    }
}
