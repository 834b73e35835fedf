/*
 * Server component whose key sits under a primary entity index, so
 * GetEntityWithUniqueSourceDotEffect finds at most one entity per key.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect
{
    [Server]
    public class UniqueSourceDotEffectComponent : IComponent
    {
        [PrimaryEntityIndex]
        public UniqueSourceDotEffectKey key;
    }
}
