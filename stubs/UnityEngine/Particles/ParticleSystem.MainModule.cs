// Stand-in for UnityEngine.ParticleSystem.MainModule: the system's main settings; writes go through to the system.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        /// <summary>
        /// Unity's MainModule has many more settings, such as startDelay, gravityModifier,
        /// simulationSpace and playOnAwake. This stub keeps only those below.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }

            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }

            public int maxParticles { get => m_System.m_MaxParticles; set => m_System.m_MaxParticles = value; }

            public MinMaxCurve startLifetime { get => m_System.m_StartLifetime; set => m_System.m_StartLifetime = value; }

            public MinMaxCurve startSpeed { get => m_System.m_StartSpeed; set => m_System.m_StartSpeed = value; }

            public MinMaxCurve startSize { get => m_System.m_StartSize; set => m_System.m_StartSize = value; }

            public MinMaxCurve startSizeX { get => m_System.m_StartSizeX; set => m_System.m_StartSizeX = value; }

            public MinMaxCurve startSizeY { get => m_System.m_StartSizeY; set => m_System.m_StartSizeY = value; }

            public MinMaxCurve startSizeZ { get => m_System.m_StartSizeZ; set => m_System.m_StartSizeZ = value; }

            public bool startRotation3D { get => m_System.m_StartRotation3D; set => m_System.m_StartRotation3D = value; }

            public MinMaxGradient startColor { get => m_System.m_StartColor; set => m_System.m_StartColor = value; }
        }
    }
}
