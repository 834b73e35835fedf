/*
 * Holds per-particle-system settings read by the effect controller; Unity's Reset fills the system
 * reference from the same GameObject.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles
{
    [RequireComponent(typeof(ParticleSystem))]
    public sealed class ParticleEffectSystem : MonoBehaviour
    {
        public ParticleSystem system;
        public bool shouldControlPosition;
        public int particlesForSpawn = 1;
        public float destroyDelay;

        private void Reset()
        {
            system = gameObject.GetComponent<ParticleSystem>();
        }
    }
}
