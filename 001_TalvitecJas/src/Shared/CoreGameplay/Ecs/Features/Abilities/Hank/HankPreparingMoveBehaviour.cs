/*
 * Move behaviour used while the Hank ability prepares. It holds the character still with speed
 * immunity and counts down the ability's preparing delay each step. When the delay runs out, it
 * removes the preparing state, lifts the input block and removes the character's move behaviour.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public class HankPreparingMoveBehaviour : IPhysicsMoveBehaviour, IMetaDataSlave {
		readonly ClientEntity _ability;
		public PhysicsImmunityKind Immunity => PhysicsImmunityKind.Speed;

		public HankPreparingMoveBehaviour(ClientEntity ability) {
			_ability = Ensure.NotNull(ability, nameof(ability));
		}
		
		public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity) {}

		public void Execute(Contexts contexts, ClientEntity entity, Ecs.Components.InputComponent input, float deltaTime) {
			// Reads the delay without a check, so the preparing state set by Use must exist. For
			// example, a delay of 3 with deltaTime 0.5 holds the character for five steps and ends
			// on the sixth, when the delay reaches 0.
			var newDelay = _ability.hankPreparingState.delay - deltaTime;
			if (newDelay > 0) {
				_ability.hankPreparingState.delay = newDelay;
				entity.ReplaceVelocity(Vector3.zero);
				return;
			}
			if (_ability.hasHankPreparingState) {
				_ability.RemoveHankPreparingState();
			}
			_ability.RemoveBlockMovementInputOf();
			entity.RemovePhysicsMoveBehaviour();
		}
	}
}
