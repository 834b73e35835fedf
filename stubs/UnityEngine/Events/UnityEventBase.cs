// Stand-in for UnityEngine.Events.UnityEventBase: the listener list a UnityEvent calls in order; a listener's exception is
// logged and the others still run. Listeners added in code are not serialized, so an Instantiate copy starts without them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> m_Listeners = new List<Delegate>();

        private List<Delegate> Listeners => m_Listeners ??= new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null) Listeners.Add(call);
        }

        internal void Remove(Delegate call)
        {
            var index = Listeners.LastIndexOf(call);
            if (index >= 0) Listeners.RemoveAt(index);
        }

        public void RemoveAllListeners() => Listeners.Clear();

        internal void InvokeAll(Action<Delegate> call)
        {
            foreach (var listener in Listeners.ToArray())
            {
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
