// Stand-in for UnityEngine.ParticleSystem.ColorOverLifetimeModule: particle colour by age; writes go through to the system.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled { get => m_System.m_ColorOverLifetimeEnabled; set => m_System.m_ColorOverLifetimeEnabled = value; }

            public MinMaxGradient color { get => m_System.m_ColorOverLifetime; set => m_System.m_ColorOverLifetime = value; }
        }
    }
}
