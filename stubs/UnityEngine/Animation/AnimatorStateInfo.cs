// Stand-in for UnityEngine.AnimatorStateInfo: the state an Animator layer is in and how far through it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_Time;
        internal float m_Length;
        internal float m_Speed;

        public int shortNameHash => m_Name;

        public float normalizedTime => m_Length > 0f ? m_Time / m_Length : m_Time;

        public float length => m_Length;

        public float speed => m_Speed;

        public bool loop => false;
    }
}
