// Stand-in for UnityEngine.CustomYieldInstruction: a wait that holds the coroutine as long as keepWaiting is true
// (checked once a frame, as a nested IEnumerator).
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }
}
