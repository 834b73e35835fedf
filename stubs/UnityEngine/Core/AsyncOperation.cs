// Stand-in for UnityEngine.AsyncOperation: an engine operation (scene or asset load) that completes later; a coroutine
// yielding it resumes once isDone. Whoever runs the operation calls Complete.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        internal void Complete()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
            var handlers = m_Completed;
            m_Completed = null;
            handlers?.Invoke(this);
        }
    }
}
