/*
 * Client-side leaper behaviour, shared through one instance. IsAbilityCanBeUsed allows use only
 * while grounded and outside the LeaperAim and LeaperJump move behaviours. EmbedToCharacter makes
 * sure the client ability carries the LeaperAbility settings and registers both leaper move
 * behaviours on the character. Use then fills a missing aim point, checks the character, and
 * switches it into LeaperAim with blocked input and an aiming state started from delayBeforeJump.
 * ClientLeaperSeekTargetsSystem later ends the leap and removes those blocks for the local player.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public sealed class LeaperAbilityBehavior : IAbilityBehaviour, IAbilityUseOnClientCallback
    {
        private static readonly ILog Log = LogManager.CreateLog<LeaperAbilityBehavior>();
        /// <summary>
        /// The private constructor leaves this field as the only instance.
        /// </summary>
        public static readonly LeaperAbilityBehavior Instance = new LeaperAbilityBehavior();

        private LeaperAbilityBehavior()
        {
        }

        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            if (!character.hasGrounded)
            {
                return false;
            }

            // A character with no move behaviour set may use the ability.
            if (!character.hasPhysicsMoveBehaviour)
            {
                return true;
            }

            var moveMode = character.physicsMoveBehaviour;
            return moveMode.behaviourKind != PhysicsMoveBehaviourKind.LeaperAim
                && moveMode.behaviourKind != PhysicsMoveBehaviourKind.LeaperJump;
        }

        public void EmbedToCharacter(
            JasGameConfig gameConfig,
            Contexts contexts,
            ClientEntity character,
            ClientEntity ability)
        {
            // When the client ability lacks the replicated component, it is copied from the server
            // entity with the same identity, which must exist at this point.
            if (!ability.hasLeaperAbility)
            {
                var serverAbility = contexts.server.GetEntityWithEntityIdentity(ability.entityIdentity.value);
                serverAbility.leaperAbility.CopyTo(ability);
            }

            // Both leaper kinds are registered on the character, each built with this ability
            // entity.
            PhysicsMoveBehaviourCollectionComponentCompanion.DefinePhysicsBehaviour(
                character,
                PhysicsMoveBehaviourKind.LeaperAim,
                new LeaperAimingMoveBehaviour(ability));
            PhysicsMoveBehaviourCollectionComponentCompanion.DefinePhysicsBehaviour(
                character,
                PhysicsMoveBehaviourKind.LeaperJump,
                new LeaperJumpMoveBehaviour(ability));
        }

        /// <summary>
        /// The leaper adds no activation parameters.
        /// </summary>
        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }

        public void Use(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // A missing client aim point is taken from the server actor when that actor has one.
            if (!character.hasAimPoint)
            {
                var serverActor = contexts.server.GetEntityWithEntityIdentity(character.entityIdentity.value);
                if (serverActor != null && serverActor.hasAimPoint)
                {
                    character.ReplaceAimPoint(serverActor.aimPoint.value);
                }
            }

            // Without aim point, position or body rotation the ability does not start, and an
            // error is logged with a dump of the entity.
            if (!character.hasAimPoint || !character.hasPosition || !character.hasBodyRotation)
            {
                Log.Error("Leaper character does not have aim point, position or body rotation information: "
                    + LogUtils.DumpSignificantEntity(contexts.client, character));
                return;
            }

            var serverCharacter = contexts.server.GetEntityWithEntityIdentity(character.entityIdentity.value);
            // Activation is ignored when the server actor is missing or dead.
            if (serverCharacter == null || serverCharacter.hasDead)
            {
                Log.Warn("Leaper ability activation on dead character");
                return;
            }

            SetLeaperAimingState(character, ability);
        }

        /// <summary>
        /// Input is blocked before switching to LeaperAim, and the aiming state starts from
        /// delayBeforeJump.
        /// </summary>
        private static void SetLeaperAimingState(ClientEntity character, ClientEntity ability)
        {
            BlockLeaperInput(character, ability);

            var leaperAbility = ability.leaperAbility;
            character.ReplacePhysicsMoveBehaviour(PhysicsMoveBehaviourKind.LeaperAim);
            ability.ReplaceLeaperAimingState(leaperAbility.delayBeforeJump.value);
        }

        /// <summary>
        /// Puts the movement and look blocks on the ability entity itself, naming the character. A
        /// block already present is kept and only logged, since Entitas does not allow adding the
        /// same component twice.
        /// </summary>
        private static void BlockLeaperInput(ClientEntity character, ClientEntity ability)
        {
            var characterMoveBehaviour = character.hasPhysicsMoveBehaviour
                ? character.physicsMoveBehaviour.behaviourKind : PhysicsMoveBehaviourKind.Unknown;

            if (ability.hasBlockMovementInputOf)
            {
                Log.Debug("Leaper ability already blocks character move input ("
                    + $"character_move_behaviour={characterMoveBehaviour},"
                    + $"is_leaper_aim={ability.hasLeaperAimingState},"
                    + $"is_leaper_jump={ability.hasLeaperJumpState})");
            }
            else
            {
                var actorId = character.entityIdentity.value;
                ability.AddBlockMovementInputOf(actorId);
            }

            if (ability.hasBlockLookInputOf)
            {
                Log.Debug("Leaper ability already blocks character look input ("
                    + $"character_move_behaviour={characterMoveBehaviour},"
                    + $"is_leaper_aim={ability.hasLeaperAimingState},"
                    + $"is_leaper_jump={ability.hasLeaperJumpState})");
            }
            else
            {
                var actorId = character.entityIdentity.value;
                ability.AddBlockLookInputOf(actorId);
            }
        }
    }
}
