// Stand-in for UnityEngine.ParticleSystem.SubEmittersModule: the systems this one triggers.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct SubEmittersModule
        {
            private readonly ParticleSystem m_System;

            internal SubEmittersModule(ParticleSystem system)
            {
                m_System = system;
            }

            /// <summary>
            /// Kept only in this struct copy; Unity's enabled writes through to the system.
            /// </summary>
            public bool enabled { get; set; }

            public int subEmittersCount => m_System.m_SubEmitters.Count;

            public ParticleSystem GetSubEmitterSystem(int index) => m_System.m_SubEmitters[index];
        }
    }
}
