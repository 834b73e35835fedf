/*
 * Applies a shield's speed factor to the character that owns it and withdraws it again. The factor
 * is keyed by the shield's own identity, so each shield's factor can be removed on its own.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public class ServerShieldAbilitySpeedChangeSystem : IExecuteSystem
	{
		private readonly Contexts _contexts;
		private readonly IGroup<ServerEntity> _abilities;
		
		public ServerShieldAbilitySpeedChangeSystem(Contexts contexts)
		{
			_contexts = contexts;
			_abilities = contexts.server.GetGroup(
				ServerMatcher.AllOf(ServerMatcher.Shield));
		}

		public void Execute()
		{
			if (_abilities.count == 0)
			{
				return;
			}

			foreach (var shieldAbility in _abilities)
			{
				// An activation marker wins over the removal checks below, because those sit in
				// the else branch.
				if (shieldAbility.hasActivatedInThisFrame)
				{
					_contexts.server.AddSpeedFactor(shieldAbility.parent.Value, shieldAbility.entityIdentity.value,
						shieldAbility.shield.speedFactor.value);
				}
				else if (shieldAbility.hasDeactivatedInThisFrame || shieldAbility.hasHealth && shieldAbility.health.value == 0)
				{
					// Removal runs on a deactivation frame or on any frame where the shield has
					// health of zero, so it can repeat for as long as health stays zero.
					_contexts.server.RemoveSpeedFactor(shieldAbility.parent.Value, shieldAbility.entityIdentity.value);
				}
			}
		}
	}
}
