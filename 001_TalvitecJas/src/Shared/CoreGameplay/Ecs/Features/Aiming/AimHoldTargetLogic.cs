/*
 * Decides each frame whether a character keeps its current aim target and whether that target
 * counts as locked. HoldPlayerTarget drops the target when it is missing, cannot be found in the
 * client context, or has no aim-point provider. Otherwise it hands off to a manual-lock or
 * auto-lock path, chosen by the character's manual-lock flag. The timers, the last seen target and
 * the locked flag live in the instance and carry over between calls, because they are not keyed by
 * character. DropTarget resets all of it and clears both lock flags on the entity.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class AimHoldTargetLogic
    {
        /// <summary>
        /// Seconds of trigger-on-visible-target needed before an auto-lock; _deactivationTime is
        /// the grace budget a lock starts with and drains once aiming stops; the manual value is
        /// how long a manual lock tolerates an unseen target.
        /// </summary>
        private readonly float _activationTime;
        private readonly float _deactivationTime;
        private readonly float _manualLockDeactivationTime;

        /// <summary>
        /// Target seen on the previous auto-lock frame; a different id restarts activation from
        /// zero.
        /// </summary>
        private Maybe<CcgEntityId> _lastTarget;
        private float _timeOnTarget = 0f;
        private float _timeOnManualTargetLost = 0f;
        private bool _targetLocked = false;

        public AimHoldTargetLogic(float activationTime, float deactivationTime, float manualLockDeactivationTime)
        {
            _activationTime = activationTime;
            _deactivationTime = deactivationTime;
            _manualLockDeactivationTime = manualLockDeactivationTime;

            _lastTarget  = Maybe<CcgEntityId>.None;
        }

        /// <summary>
        /// True means the target is kept; false means either still activating, with no state
        /// dropped, or dropped outright.
        /// </summary>
        public bool HoldPlayerTarget(
            ClientEntity playerCharacter,
            ClientContext clientContext,
            IReadOnlyList<AimVisibleTarget> targetsVisibleByTeam,
            float timeDelta)
        {
            if (!playerCharacter.hasAimTarget)
                return DropTarget(playerCharacter);

            var currentTargetId = playerCharacter.aimTarget.id;
            var currentTarget = clientContext.GetEntityWithEntityIdentity(playerCharacter.aimTarget.id);
            if (currentTarget == null)
                return DropTarget(playerCharacter);

            if (!currentTarget.hasAimPointProvider)
                return DropTarget(playerCharacter);

            var keepTarget = playerCharacter.isManualTargetLock
                ? HandleManualLock(playerCharacter, targetsVisibleByTeam, timeDelta, currentTargetId)
                : HandleAutoLock(playerCharacter, targetsVisibleByTeam, timeDelta, currentTargetId)
                ;

            return keepTarget;
        }

        /// <summary>
        /// With activation 0.5 and dt 0.1, the first frame on a new target only records it and
        /// returns false. Later frames with the trigger held and the target visible add 0.1 each
        /// until the sum reaches 0.5, and then a line-of-sight check gates the lock. While locked
        /// and still firing at a visible target, the timer is refilled to the deactivation time
        /// every frame.
        /// </summary>
        private bool HandleAutoLock(ClientEntity playerCharacter, IReadOnlyList<AimVisibleTarget> targetsVisibleByTeam, float timeDelta, CcgEntityId currentTarget)
        {
            if (!_lastTarget.TryGet(out var lastTarget) || lastTarget != currentTarget)
            {
                _lastTarget = Maybe<CcgEntityId>.Some(currentTarget);
                _timeOnTarget = 0;
                _targetLocked = false;
                playerCharacter.isAimTargetLocked = false;
                return false;
            }

            var isTriggerPressed = playerCharacter.hasInput && playerCharacter.input.TriggerPressed;
            var targetVisible = IsTargetVisible(currentTarget, targetsVisibleByTeam);

            if (isTriggerPressed && targetVisible)
            {
                if (_targetLocked)
                {
                    _timeOnTarget = _deactivationTime;
                    return true;
                }

                _timeOnTarget += timeDelta;
                if (_timeOnTarget < _activationTime)
                    return false;

                if (!IsTargetOnLineOfSight(currentTarget, playerCharacter))
                    return false;

                LockTarget(playerCharacter);
                return true;
            }

            // When the trigger is released or the target is not visible, the timer drains. A lock
            // with deactivation 1.0 at dt 0.1 survives about ten frames. An unlocked target with
            // little or no accumulated time is dropped almost at once. Until the drop, true is
            // returned even without a lock.
            _timeOnTarget -= timeDelta;
            if (_timeOnTarget < 0 || _timeOnTarget.AlmostZero())
                return DropTarget(playerCharacter);

            return true;
        }

        /// <summary>
        /// Locks on entry and drops only once the target has been absent from the team-visible list
        /// for longer than the manual deactivation time; any visible frame resets that count.
        /// </summary>
        private bool HandleManualLock(
            ClientEntity playerCharacter,
            IReadOnlyList<AimVisibleTarget> targetsVisibleByTeam,
            float timeDelta,
            CcgEntityId currentTarget)
        {
            if (!_targetLocked)
            {
                LockTarget(playerCharacter);
            }

            if (!IsTargetVisible(currentTarget, targetsVisibleByTeam))
            {
                _timeOnManualTargetLost += timeDelta;
                if (_timeOnManualTargetLost > _manualLockDeactivationTime)
                {
                    return DropTarget(playerCharacter);
                }
            }
            else
            {
                _timeOnManualTargetLost = 0;
            }

            return true;
        }

        /// <summary>
        /// Uses the character's own visibility tracker, unlike IsTargetVisible, which scans the
        /// team list; a character without a tracker never has line of sight.
        /// </summary>
        private static bool IsTargetOnLineOfSight(CcgEntityId targetId, ClientEntity character)
        {
            if (!character.hasVisibilityTracker)
                return false;

            return character.visibilityTracker.IsVisible(targetId);
        }

        /// <summary>
        /// Linear scan by entity id; an empty list means not visible.
        /// </summary>
        private static bool IsTargetVisible(CcgEntityId targetId, IReadOnlyList<AimVisibleTarget> visibleTargetList)
        {
            for (int i = 0; i < visibleTargetList.Count; i++)
            {
                if (visibleTargetList[i].EntityId == targetId)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Starting the drain timer at the full deactivation time gives a fresh lock its whole
        /// grace period.
        /// </summary>
        private void LockTarget(ClientEntity playerCharacter)
        {
            _targetLocked = true;
            playerCharacter.isAimTargetLocked = true;
            _timeOnTarget = _deactivationTime;
            _timeOnManualTargetLost = 0f;
        }

        /// <summary>
        /// Public so callers can release the target outright. It returns false to match the
        /// not-kept result of HoldPlayerTarget, and with a null character it only resets internal
        /// state.
        /// </summary>
        public bool DropTarget(ClientEntity character)
        {
            _lastTarget = Maybe<CcgEntityId>.None;
            _timeOnTarget = 0;
            _timeOnManualTargetLost = 0;
            _targetLocked = false;

            if (character != null)
            {
                character.isAimTargetLocked = false;
                character.isManualTargetLock = false;
            }

            return false;
        }
    }
}
