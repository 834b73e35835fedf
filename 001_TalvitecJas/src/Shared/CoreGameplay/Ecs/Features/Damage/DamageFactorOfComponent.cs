/*
 * Server damage multiplier aimed at the entity in modEntityId, indexed so that all factors on one
 * target can be found.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Server]
    public class DamageFactorOfComponent : IComponent
    {
        [EntityIndex]
        public CcgEntityId modEntityId;

        public float value;
    }
}
