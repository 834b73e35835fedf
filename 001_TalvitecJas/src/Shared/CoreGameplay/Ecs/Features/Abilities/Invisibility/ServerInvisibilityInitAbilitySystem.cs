/*
 * Server init step for invisibility: the base class handles abilities whose blueprint has
 * InvisibilityAbility. InitAbility then copies that component from the client-side blueprint onto
 * the new server ability and marks it for public replication.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    [UsedImplicitly]
    public class ServerInvisibilityInitAbilitySystem : InitCharacterAbilityBase
    {
        public ServerInvisibilityInitAbilitySystem(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory) 
            : base(contexts, gameConfig, idFactory, a => a.hasInvisibilityAbility)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint)
        {
            // These copied durations are the ones activation later sums to size the
            // auto-deactivation timer.
            blueprint.invisibilityAbility.CopyTo(ability);
            ability.AddReplication<InvisibilityAbilityComponent>(ReplicationKind.Public);
            // The cooldown copied from the blueprint goes to the clients too, which take it over their own.
            ability.AddReplication<CooldownDescriptionComponent>(ReplicationKind.Public);
        }
    }
}
