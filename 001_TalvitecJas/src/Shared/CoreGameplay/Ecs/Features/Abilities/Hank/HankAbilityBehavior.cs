/*
 * Client-side behaviour of the Hank ability, used through one shared instance. Embedding registers
 * a preparing move behaviour on the character. Using the ability first checks that the server
 * still has the character alive. It then blocks the character's movement input, switches its move
 * kind to HankPrepare and starts a preparing countdown of stopTime on the ability, which
 * HankPreparingMoveBehaviour runs down.
 */
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public sealed class HankAbilityBehavior : IAbilityBehaviour, IAbilityUseOnClientCallback {
		static readonly ILog Log = LogManager.CreateLog<HankAbilityBehavior>();
		public static readonly HankAbilityBehavior Instance = new HankAbilityBehavior();
		
		HankAbilityBehavior() {}

		/// <summary>
		/// Usable only while grounded and not already preparing. A character with no move behaviour
		/// at all counts as free to use it.
		/// </summary>
		public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability) {
			if (!character.hasGrounded)
				return false;
			if (!character.hasPhysicsMoveBehaviour)
				return true;
			var moveBehaviour = character.physicsMoveBehaviour;
			return moveBehaviour.behaviourKind != PhysicsMoveBehaviourKind.HankPrepare;
		}
		
		public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability) {
			if (!ability.hasHankAbility) {
				// Falls back to the server copy when the client ability has not yet received its
				// Hank data from the init systems.
				var serverAbility = contexts.server.GetEntityWithEntityIdentity(ability.entityIdentity.value);
				serverAbility.hankAbility.CopyTo(ability);
			}

			// Registers the behaviour that the HankPrepare kind, set in SetPreparingState, refers
			// to.
			character.DefinePhysicsBehaviour(PhysicsMoveBehaviourKind.HankPrepare, new HankPreparingMoveBehaviour(ability));
		}

		public Maybe<System.Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability) {
			return Maybe<System.Type>.None;
		}
		
		public void Use(Contexts contexts, ClientEntity character, ClientEntity ability) {
			var serverCharacter = contexts.server.GetEntityWithEntityIdentity(character.entityIdentity.value); 
			// A missing or dead server character cancels activation with a warning and leaves the
			// client state untouched.
			if (serverCharacter == null || serverCharacter.hasDead) {
				Log.Warn("Hank ability activation on dead character");
				return;
			}
			SetPreparingState(character, ability);
		}

		static void SetPreparingState(ClientEntity character, ClientEntity ability) {
			// Input is blocked before the move kind changes. HankPreparingMoveBehaviour lifts the
			// block when the countdown ends.
			BlockInput(character, ability);
			var hankComponent = ability.hankAbility;
			character.ReplacePhysicsMoveBehaviour(PhysicsMoveBehaviourKind.HankPrepare);
			// The countdown starts at stopTime; for example, a stopTime of 3 lasts until the
			// subtracted deltaTime totals 3.
			ability.ReplaceHankPreparingState(hankComponent.stopTime.value);
		}

		static void BlockInput(ClientEntity character, ClientEntity ability) {
			// The move kind is read only for the debug message.
			var moveKind = character.hasPhysicsMoveBehaviour ? character.physicsMoveBehaviour.behaviourKind : PhysicsMoveBehaviourKind.Unknown;
			// Skips a second block so repeated use does not add the component twice.
			if (ability.hasBlockMovementInputOf) {
				Log.Debug($"Hank ability already blocks character move input (" +
				          $"character_move_behaviour={moveKind}");
				return;
			}
			ability.AddBlockMovementInputOf(character.entityIdentity.value);
		}
	}
}
