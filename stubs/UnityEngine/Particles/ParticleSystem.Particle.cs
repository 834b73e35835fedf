// Stand-in for UnityEngine.ParticleSystem.Particle: one live particle.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct Particle
        {
            public Vector3 position { get; set; }

            public Vector3 velocity { get; set; }

            public Vector3 rotation3D { get; set; }

            public float rotation { get; set; }

            public float startLifetime { get; set; }

            public float remainingLifetime { get; set; }

            public float startSize { get; set; }

            public Color32 startColor { get; set; }

            public float GetCurrentSize(ParticleSystem system)
            {
                if (!system.m_SizeOverLifetimeEnabled || startLifetime <= 0f) return startSize;
                var age = 1f - remainingLifetime / startLifetime;
                // Random-range sizes always give their maximum here. Unity uses a per-particle
                // random value.
                return startSize * system.m_SizeOverLifetime.Evaluate(age);
            }
        }
    }
}
