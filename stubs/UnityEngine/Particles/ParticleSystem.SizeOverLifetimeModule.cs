// Stand-in for UnityEngine.ParticleSystem.SizeOverLifetimeModule: particle size by age; writes go through to the system.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct SizeOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal SizeOverLifetimeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled { get => m_System.m_SizeOverLifetimeEnabled; set => m_System.m_SizeOverLifetimeEnabled = value; }

            public MinMaxCurve size { get => m_System.m_SizeOverLifetime; set => m_System.m_SizeOverLifetime = value; }
        }
    }
}
