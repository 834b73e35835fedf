/*
 * Client component whose effect id is a primary entity index, so each id maps to one entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    [Client]
    public sealed class EffectIdComponent : IComponent
    {
        [PrimaryEntityIndex]
        public uint id;
    }
}
