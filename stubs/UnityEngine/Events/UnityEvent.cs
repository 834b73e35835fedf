// Stand-in for UnityEngine.Events.UnityEvent: an event without arguments (a button's onClick).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke() => InvokeAll(d => ((UnityAction)d)());
    }
}
