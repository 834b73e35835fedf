/*
 * Cached component tagging an entity with an ability id and a character blueprint id. It is
 * replicated in Public and Interpolation.
 */
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Component(Cache = true)]
    [Constructor(nameof(AbilityId), nameof(CharacterId))]
    [Replicate("Public", "Interpolation")]
    public class RelatedToAbilityComponent
    {
        public AbilityId AbilityId;
        public BlueprintId CharacterId;
    }
}
