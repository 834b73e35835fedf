/*
 * Client component requesting an effect spawn, with an untyped asset reference and a flag for
 * rotating the system.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    [Client]
    public sealed class EffectAsParticleSpawnRequestComponent : IComponent
    {
        public object systemAssetReference;
        public bool rotateSystem;
    }
}
