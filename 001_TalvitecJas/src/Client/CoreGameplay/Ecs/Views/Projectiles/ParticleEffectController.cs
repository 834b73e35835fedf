/*
 * Exposes limits gathered from the particle effect systems found under this object, plus the
 * custom-data stream and vector channel chosen in the inspector.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles
{
    public sealed class ParticleEffectController : MonoBehaviour
    {
        [field: SerializeField] public bool DrawPositionsForDebug { get; private set; }

        public int MaxParticles { get; private set; }
        public float MaxParticleHoldTime { get; private set; }
        public ParticleEffectSystem[] ChildSystems { get; private set; }

        private void Awake()
        {
            ChildSystems = GetComponentsInChildren<ParticleEffectSystem>();

            // Both limits start at zero and take the maximum across children; children allowing 50
            // and 200 particles with delays 0.3 and 1 s yield 200 and 1.
            foreach (var system in ChildSystems)
            {
                MaxParticles = Mathf.Max(MaxParticles, system.system.main.maxParticles);

                MaxParticleHoldTime = Mathf.Max(MaxParticleHoldTime, system.destroyDelay);
            }
        }

        [field: SerializeField] public ParticleSystemCustomData StreamIndex { get; private set; } = ParticleSystemCustomData.Custom2;
        [field: SerializeField] public VectorChannel Channel { get; private set; } = VectorChannel.W;
    }
}
