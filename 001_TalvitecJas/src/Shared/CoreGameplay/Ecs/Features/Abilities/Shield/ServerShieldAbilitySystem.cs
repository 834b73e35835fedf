/*
 * Each frame, switches off every active shield whose health is zero or below, marks it as
 * deactivated in this frame and starts its cooldown. It then strips the regeneration-active marker
 * from every shield that is still active.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public class ServerShieldAbilitySystem : IExecuteSystem
	{		
		private readonly IGroup<ServerEntity> _activeShields;
		private readonly IGroup<ServerEntity> _activeRegenerationShields;

		private readonly List<ServerEntity> _iterator = new List<ServerEntity>();

		public ServerShieldAbilitySystem(Contexts contexts)
		{
			_activeShields = contexts.server.GetGroup(
				ServerMatcher.AllOf(
					ServerMatcher.Shield,
					ServerMatcher.Active,
					ServerMatcher.Health));
			
			_activeRegenerationShields = contexts.server.GetGroup(
				ServerMatcher.AllOf(
					ServerMatcher.Shield,
					ServerMatcher.Active,
					ServerMatcher.HealthRegenerationActive));
		}
		
		public void Execute()
		{
			// Order matters: shields switched off in DisableShields leave the active group, so
			// they keep their regeneration marker in the next step.
			DisableShields();
			DisableRegenerations();
		}

		private void DisableShields()
		{
			if (_activeShields.count == 0)
			{
				return;
			}

			// The loop body clears isActive, which removes the entity from the group. That is why
			// iteration goes through IterateOver with the shared _iterator list instead of over
			// the live group.
			foreach (var shield in _activeShields.IterateOver(_iterator))
			{
				if (shield.health.value <= 0)
				{
					shield.isActive = false;
					shield.GetOrAdd<DeactivatedInThisFrameComponent>();
					Cooldown.PutOnCooldown(shield);
				}
			}
		}

		private void DisableRegenerations()
		{
			if (_activeRegenerationShields.count == 0)
			{
				return;
			}

			foreach (var shield in _activeRegenerationShields.IterateOver(_iterator))
			{
				shield.RemoveHealthRegenerationActive();
			}
		}
	}
}
