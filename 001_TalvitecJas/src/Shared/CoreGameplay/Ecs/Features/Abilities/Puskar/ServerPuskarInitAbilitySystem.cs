/*
 * Ability init for Puskar. The predicate selects blueprints carrying a Puskar ability, and each
 * matching ability entity receives a copy of that configuration. It also gets the activation
 * restriction, cooldown and replication setup it needs on the server.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class ServerPuskarInitAbilitySystem : InitCharacterAbilityBase
    {
        public ServerPuskarInitAbilitySystem(Contexts contexts, JasGameConfig gameConfig,
            IEntityIdentityFactory idFactory)
            : base(contexts, gameConfig, idFactory, a => a.hasPuskarAbility)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character,
            ServerEntity puskarAbilityEntity, ClientEntity blueprint)
        {
            var component = blueprint.puskarAbility;
            component.CopyTo(puskarAbilityEntity);
            // One shared restriction instance serves every Puskar ability.
            puskarAbilityEntity.AddActivationRestriction(PuskarServerActivationRestriction.Instance);
            // The cooldown is manual, with its length taken from the blueprint's Puskar cooldown
            // value.
            puskarAbilityEntity.isManualCooldown = true;
            puskarAbilityEntity.AddCooldownDescription(new SimpleCooldownDescription(component.cooldown.value));
            puskarAbilityEntity.AddReplication<PuskarAbilityComponent>();
        }
    }
}
