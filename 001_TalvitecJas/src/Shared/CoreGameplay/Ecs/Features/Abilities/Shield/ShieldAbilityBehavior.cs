/*
 * Stateless shield behaviour shared through a single instance. A shield can be used only when its
 * server entity exists and its activation border flag is off, and it adds nothing to the character
 * or to the activation parameters.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public sealed class ShieldAbilityBehavior : IAbilityBehaviour
	{
		public static readonly ShieldAbilityBehavior Instance = new ShieldAbilityBehavior();
		
		private ShieldAbilityBehavior()
		{
		}
		
		public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
		{
			// The client ability's identity is looked up on the server context, so an ability with
			// no server entity is reported as unusable.
			var serverAbilityEntity = contexts.server.GetEntityWithEntityIdentity(ability.entityIdentity.value);
			
			return serverAbilityEntity != null && !serverAbilityEntity.isUseHealthRegenerationActivateBorder;
		}

		public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability)
		{
		}

		public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
		{
			return Maybe<Type>.None;
		}
	}
}
