/*
 * Stateless invisibility behaviour shared through a single instance: it allows use in every case,
 * embeds nothing and adds no activation parameters. When used on the client, it looks up the
 * matching server entity. If that entity's firstDuration is positive, it creates a temporary
 * client entity that blocks the character's weapon and ability input until activationDelay plus
 * firstDuration has passed.
 */
using System;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility 
{
    public class InvisibilityAbilityBehaviour : IAbilityBehaviour, IAbilityUseOnClientCallback
    {
        public static readonly InvisibilityAbilityBehaviour Instance = new InvisibilityAbilityBehaviour();

        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return true;
        }

        public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // do nothing
        }

        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }

        public void Use(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            BlockPlayerWeaponInput(contexts, character, ability);
        }

        private static void BlockPlayerWeaponInput(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            var abilityEntityId = ability.entityIdentity.value;
            // The durations come from the server-context entity with the ability's identity;
            // without it, or without its invisibility component, nothing is blocked.
            var blueprint = contexts.server.GetEntityWithEntityIdentity(abilityEntityId);
            if (blueprint == null || !blueprint.hasInvisibilityAbility)
            {
                return;
            }
           
            var invisibilityAbility = blueprint.invisibilityAbility;
            // A firstDuration of zero or below means no input block.
            if (invisibilityAbility.firstDuration.value <= 0)
            {
                return;
            }
            // Both blocks live on this one entity, so its destruction ends them together.
            var abilityBehaviour = contexts.client.CreateEntity();
            abilityBehaviour.AddBlockWeaponInputOf(character.entityIdentity.value);
            abilityBehaviour.AddBlockAbilityInputOf(character.entityIdentity.value);

            // With activationDelay 0.5 and firstDuration 2, the blocking entity is destroyed after
            // 2.5.
            var duration = invisibilityAbility.activationDelay.value + invisibilityAbility.firstDuration.value;
            abilityBehaviour.DestroyAfter(duration);
        }
    }
}
