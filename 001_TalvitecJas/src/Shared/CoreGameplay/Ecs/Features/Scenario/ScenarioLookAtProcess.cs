/*
 * Turns a scenario character's sight toward a target and reports when it faces that target. Each
 * Execute picks a look-at point from one of three sources: this process's own transform, the
 * character of the target's Scenario, or the target's position. It rotates from the current sight
 * rotation by at most turnSpeed degrees per second and writes an aim point viewDistance ahead
 * along the new direction. For a non-main-player scenario looking at an enemy character, it aims
 * at the enemy directly when a line-of-sight check passes. Infinity keeps running; Stop finishes
 * once the remaining turn is within stopKindTolerance.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioLookAtProcess : ScenarioProcess, ISightScenario
    {
        public Transform target;
        public float turnSpeed = 180F;
        public float stopKindTolerance = 0.1f;
        public float viewDistance = 1000f;
        public Fov fov = new Fov(50f, 79.32f);
        /// <summary>
        /// Infinity is 0, so a newly added component defaults to never finishing on its own.
        /// </summary>
        public ScenarioLookAtProcess.Kind kind;

        public override void Init(Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
        }

        public override ScenarioProcessResolution Execute(Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            var actor = contexts.server.GetEntityWithActor(actorId);
            // A missing spawned character or client entity ends this process at once, whereas the
            // fire process keeps waiting in the same case.
            if (!actor.hasSpawnedCharacter)
            {
                return ScenarioProcessResolution.Finished;
            }
            
            var character = contexts.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            if (character == null)
            {
                return ScenarioProcessResolution.Finished;
            }

            // The look-at point is unresolved only for a Scenario target whose character is
            // missing; in that case the process waits a frame.
            if (!GetLookAtPosition(contexts).TryGet(out var lookAtResolution))
            {
                return ScenarioProcessResolution.Continue;
            }

            var (lookAt, lookAtCharacter) = lookAtResolution;
            var characterTransform = character.sight.transform;
            var currentRotation = characterTransform.rotation;
            var position = characterTransform.position;
            var targetRotation = Quaternion.LookRotation((lookAt - position).normalized);
            // Example: with turnSpeed 180 and a 0.02 s frame, the direction moves at most 3.6
            // degrees toward the target.
            var rotToTarget = turnSpeed * deltaTime;
            var desiredRotation = Quaternion.RotateTowards(currentRotation, targetRotation, rotToTarget);
            var lookDir = desiredRotation * Vector3.forward;
            // Only an aim point is written here; the sight's rotation itself is not changed.
            SetAimPoint(scenario, contexts, lookAtCharacter, character, position + lookDir * viewDistance);
            if (kind == ScenarioLookAtProcess.Kind.Infinity)
            {
                return ScenarioProcessResolution.Continue;
            }
            
            // The error is the smaller of the remaining angle and this frame's step. Stop
            // therefore finishes once the sight is already within tolerance of the target.
            var rotError = Quaternion.Angle(currentRotation, desiredRotation);
            return rotError.AlmostZero(this.stopKindTolerance) ? ScenarioProcessResolution.Finished : ScenarioProcessResolution.Continue;
        }

        private void SetAimPoint(
            Scenario scenario,
            Contexts contexts,
            ClientEntity targetCharacter,
            ClientEntity character,
            Vector3 targetPosition)
        {
            // players scenario scriped aimong wh,ch we want to play theough AI
            if (targetCharacter != null && !scenario.mainPlayer)
            {
                var aimed = AimToEnemy(contexts, character, targetCharacter);
                if (aimed)
                {
                    return;
                }
            }

            // This line is reached for main players, for targets that are not characters, and when
            // enemy aiming fails. ScenarioExecuteSystem clears the flag at the start of each
            // frame, so it stays set only while this process keeps running.
            character.SetAimPoint(contexts.client, targetPosition);
            character.isSightAttachedToAimPoint = true;
        }

        private bool AimToEnemy(Contexts contexts, ClientEntity character, ClientEntity targetCharacter)
        {
            // Get real server entities to check teams
            var id = character.entityIdentity.value;
            // If either server entity is missing, or the target is not an enemy, this returns
            // false without touching the aim target. The caller then falls back to the free aim
            // point.
            var serverEntity = contexts.server.GetEntityWithEntityIdentity(id);
            var targetIdentity = targetCharacter.entityIdentity.value;
            var targetServerEntity = contexts.server.GetEntityWithEntityIdentity(targetIdentity);
            
            if (serverEntity == null || targetServerEntity == null || !targetServerEntity.IsEnemy(serverEntity))
            {
                // well that's not an enemy it must be friend or something from the same team
                // no need to aim
                return false;
            }

            // "real" lineOfSight check
            var visible = AiCheckLineOfSightUtils.CheckVisibility(
                contexts,
                character,
                character.sight.transform,
                targetIdentity,
                viewDistance,
                fov,
                out var resolved);
            
            // if we want to the target let's aim for it
            if (visible)
            {
                // Aims at the pivot of the visible target, passing along the index that the
                // visibility check resolved.
                var tp = resolved.Pivot.pivot.position;
                character.SetAimTargetAndPoint(
                    contexts.client,
                    targetIdentity,
                    resolved.Index,
                    tp,
                    Aiming.AimZoneKind.Predictive);
                return true;
            }

            // we don't want to aim to anything no target no aim point
            character.ClearAimTarget(contexts.client);
            return false;
        }

        private Maybe<(Vector3 lookAt, ClientEntity character)> GetLookAtPosition(Contexts contexts)
        {
            // if we want to look at no target -- look at current process transform
            if (target == null)
            {
                // With no target the process looks at its own position. No character is returned,
                // so enemy aiming is skipped.
                return Maybe.Some((transform.position, (ClientEntity) null));
            }

            // if it's scenario script we want to look at its position
            var scenario = target.GetComponent<Scenario>();
            if (scenario != null)
            {
                return GetLookAtPosition(contexts, scenario);
            }

            // otherwise we're looking at some transform -- just return its position
            return Maybe.Some((target.position, (ClientEntity) null));
        }

        private static Maybe<(Vector3 lookAt, ClientEntity character)> GetLookAtPosition(Contexts contexts, Scenario scenario)
        {
            if (!scenario.spawnedCharacterId.TryGet(out var characterId))
            {
                return Maybe<(Vector3 lookAt, ClientEntity character)>.None;
            }
            
            var character = contexts.client.GetEntityWithEntityIdentity(characterId);
            if (character == null)
            {
                return Maybe<(Vector3 lookAt, ClientEntity character )>.None;
            }

            // A character with an aim-point provider is looked at through its first aim point;
            // otherwise its entity position is used.
            return character.hasAimPointProvider 
                ? Maybe.Some((character.aimPointProvider.provider.GetAimPoint(0).position, character)) 
                : Maybe.Some((character.position.value, character));
        }

        public enum Kind
        {
            Infinity = 0,
            Stop = 1,
        }
    }
}
