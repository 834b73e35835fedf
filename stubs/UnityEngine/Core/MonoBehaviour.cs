// Stand-in for UnityEngine.MonoBehaviour: a script component. The frame loop (LowLevel.EngineLoop) sends it Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable and OnDestroy, and steps its coroutines.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableSent;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var result = Messages.Invoke(this, methodName, value, true, out var found);
            return found && result is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) EngineLoop.StopCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in m_Coroutines.ToArray())
                if (co.Runs(routine)) EngineLoop.StopCoroutine(co);
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy) return;
            EngineLoop.StartCoroutine(this, InvokeRoutine(methodName, time, repeatRate));
        }

        private IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
        {
            if (time > 0f) yield return new WaitForSeconds(time);
            else yield return null;
            while (true)
            {
                // Calls are skipped while the script is disabled, but the timer keeps running; in
                // Unity a disabled script still receives its Invoke calls.
                if (enabled) Messages.Invoke(this, methodName, null, false, out _);
                if (repeatRate < 0f) break;
                if (repeatRate > 0f) yield return new WaitForSeconds(repeatRate);
                else yield return null;
            }
        }

        public static void print(object message) => Debug.Log(message);
    }
}
