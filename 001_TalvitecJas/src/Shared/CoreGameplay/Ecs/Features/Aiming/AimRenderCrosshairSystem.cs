/*
 * Drives the crosshair UI for the local player's character every frame from data prepared
 * elsewhere in the aiming feature. The UI is hidden when the player has no spawned character, or
 * when the character has no crosshair component yet. Otherwise the UI is positioned, marked active
 * or inactive, and shown. It is also told to react to a hit when any current Hit entity lands on
 * an enemy of the character. If the player entity itself is missing, Execute returns and leaves
 * the UI as it was.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class AimRenderCrosshairSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ICrosshairUI _crosshair;

        private readonly IGroup<ClientEntity> _hitEvents;

        public AimRenderCrosshairSystem(Contexts contexts, ICrosshairUI crosshair)
        {
            _contexts = contexts;
            _crosshair = crosshair;
            _hitEvents = _contexts.client.GetGroup(ClientMatcher.Hit);
            // Init runs once here, before any Show, Hide or SetPosition call from Execute.
            _crosshair.Init();
        }

        public void Execute()
        {
            var playerActorId = _contexts.client.localPlayer.Id;

            var playerEntry = _contexts.server.GetEntityWithActor(playerActorId);
            if (playerEntry == null)
                return;

            if (!playerEntry.hasSpawnedCharacter)
            {
                _crosshair.Hide();
                return;
            }

            var characterId = playerEntry.spawnedCharacter.CharacterId;
            var character = _contexts.client.GetEntityWithEntityIdentity(characterId);
            if (character == null || !character.hasAimCrosshair)
            {
                _crosshair.Hide();
                return;
            }

            // The second argument is true whenever the target is not locked.
            _crosshair.SetPosition(character.aimCrosshair.position, !character.isAimTargetLocked);
            _crosshair.SetActiveAim(IsAimActive(character));
            _crosshair.Show();

            if (IsAnyEnemyHit(playerActorId, characterId))
            {
                _crosshair.Hit();
            }
        }

        /// <summary>
        /// Counts only hits whose source is a client entity owned by the local player and whose
        /// target exists in the server context. The relation is taken from the character's server
        /// entity to that target, and the first Enemy result ends the scan.
        /// </summary>
        private bool IsAnyEnemyHit(CcgActorId playerActorId, CcgEntityId characterId)
        {
            foreach (var eventEntry in _hitEvents)
            {
                var evComponent = eventEntry.hit;

                if (!evComponent.targetId.HasValue)
                    continue;

                var sourceEntry = _contexts.client.GetEntityWithEntityIdentity(evComponent.sourceId);

                if (sourceEntry == null || sourceEntry.ownerId.Value != playerActorId)
                    continue;

                if (!evComponent.targetId.TryGet(out var targetId))
                    continue;

                var targetEntry = _contexts.server.GetEntityWithEntityIdentity(targetId);

                if (targetEntry == null)
                    continue;

                var union = _contexts.server
                    .GetEntityWithEntityIdentity(characterId)
                    .GetUnion(targetEntry, _contexts.server);

                if (union == Union.Enemy)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Active aim needs a target seen by the character's own tracker, a focused aim point, and
        /// a target within the range from GetMaxWeaponRange. Comparing squares avoids a square
        /// root: with range 30 the limit is 900, so a target 25 away (625) qualifies and one 31
        /// away (961) does not.
        /// </summary>
        private bool IsAimActive(ClientEntity character)
        {
            if (!IsTargetVisible(character))
                return false;
            if (!character.isAimPointFocused)
                return false;

            var maxWeaponRange = _contexts.client.GetMaxWeaponRange(character.entityIdentity.value);
            return GetSqrDistanceToTarget(character) <= maxWeaponRange * maxWeaponRange;
        }

        private static bool IsTargetVisible(ClientEntity character)
        {
            return character.hasAimTarget
                   && character.hasVisibilityTracker
                   && character.visibilityTracker.IsVisible(character.aimTarget.id);
        }

        /// <summary>
        /// float.MaxValue stands for an unknown distance, so the range check in IsAimActive fails.
        /// </summary>
        private float GetSqrDistanceToTarget(ClientEntity character)
        {
            if (!character.hasAimTarget)
                return float.MaxValue;

            var targetId = character.aimTarget.id;
            var targetCharacter = _contexts.client.GetEntityWithEntityIdentity(targetId);
            if (targetCharacter == null || !targetCharacter.hasPosition)
                return float.MaxValue;

            var casterPosition = character.position;

            return (targetCharacter.position.value - casterPosition.value).sqrMagnitude;
        }
    }
}
