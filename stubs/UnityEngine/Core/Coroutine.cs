// Stand-in for UnityEngine.Coroutine: a running coroutine, a stack of nested IEnumerators that the frame loop steps;
// another coroutine may yield it to wait for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Waiting;
        internal float m_ResumeTime;
        internal int m_LastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) => ReferenceEquals(m_Routine, routine);
    }
}
