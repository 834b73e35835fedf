/*
 * Detects server abilities that went from active to inactive and raises the client deactivated
 * flag on the matching client entity. Nothing happens until server state has been received. Each
 * server ability keeps its previous active value in LastActiveState, which is compared and
 * overwritten on every pass.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using Entitas;
    using UnityEngine;

    public sealed class ClientDeactivateViaStateSwitchSystem : IExecuteSystem
	{
		private readonly Contexts      _contexts;
		private readonly IGroup<ServerEntity> _serverAbilities;

        public ClientDeactivateViaStateSwitchSystem(Contexts contexts)
		{
			_contexts                             = contexts;
			_serverAbilities = contexts.server.GetGroup(ServerMatcher.Ability);
		}

		public void Execute()
		{
			var clientContext = _contexts.client;
			if (!clientContext.isServerStateReceived)
			{
				return;
			}
			
			foreach(var ability in _serverAbilities)
			{
				if (!ability.hasLastActiveState)
				{
					// On first sight this only seeds the previous value, so an ability that is
					// already inactive raises no flag.
					ability.AddLastActiveState(ability.isActive);
					continue;
				}
				
				var isActive = ability.isActive;
				var wasActive = ability.lastActiveState.value;
				ability.lastActiveState.value = isActive;

				if (wasActive != isActive && !isActive)
				{
					var localEntity = clientContext.GetEntityWithEntityIdentity(ability.entityIdentity.value);
					// Skipped when the confirmation system already raised the flag this frame.
					// Without a replicated reason, Auto is used.
					if (!localEntity.hasDeactivatedInThisFrame)
					{
						if (ability.hasLastDeactivationReason)
						{
							localEntity.AddDeactivatedInThisFrame(ability.lastDeactivationReason.value);
						}
						else
						{
							localEntity.AddDeactivatedInThisFrame(DeactivationReason.Auto);
						}
					}
				}
			}
		}
	}
}
