/*
 * Aims the bot at an entity target held in a shared variable. GetTarget checks that the bot and
 * the target exist in both the client and server contexts and that the target is not dead.
 * GetVisibilityPivot then picks the pivot to aim at. The bot's aim target, pivot index and pivot
 * position are set with predictive aiming. The boss turret task also calls both static helpers for
 * each weapon.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiAimToTarget : AiEcsActionBase
    {
        public SharedTarget inTarget;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var targetId = inTarget.Value;
            // If any entity is missing or the target is dead, the task returns Failure and leaves
            // the current aim untouched.
            if (!GetTarget(contexts, entity, targetId, out var botOnClient, out var targetOnClient))
            {
                return TaskStatus.Failure;
            }

            var visibilityPivot = GetVisibilityPivot(entity, targetId, targetOnClient);

            botOnClient.SetAimTargetAndPoint(
                contexts.client,
                targetId,
                visibilityPivot.Index,
                visibilityPivot.Pivot.pivot.position,
                AimZoneKind.Predictive);

            return TaskStatus.Success;
        }

        /// <summary>
        /// Looks up the server entities for the bot and the target by entity identity, and the
        /// client entity for the target. botOnClient is always the passed entity. targetOnClient
        /// stays null if the bot check fails.
        /// </summary>
        public static bool GetTarget(
            Contexts contexts,
            ClientEntity clientEntity,
            CcgEntityId targetId,
            out ClientEntity botOnClient,
            out ClientEntity targetOnClient)
        {
            targetOnClient = null;
            botOnClient = clientEntity;

            var botOnServer = contexts.server.GetEntityWithEntityIdentity(clientEntity.entityIdentity.value);
            if (botOnClient is null || botOnServer is null)
            {
                return false;
            }

            targetOnClient = contexts.client.GetEntityWithEntityIdentity(targetId);
            var targetOnServer = contexts.server.GetEntityWithEntityIdentity(targetId);

            if (targetOnClient is null || targetOnServer is null || targetOnServer.hasDead)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the pivots the bot's visibility tracker currently sees on this target. If the bot
        /// has no tracker, or the tracker does not see the target, it falls back to every pivot on
        /// the target's view.
        /// </summary>
        public static ResoledVisibilityPivot GetVisibilityPivot(
            ClientEntity clientEntity,
            CcgEntityId targetId,
            ClientEntity target)
        {
            if (!clientEntity.hasVisibilityTracker)
            {
                return GetFallbackVisibilityPivot(target);
            }

            var tracker = clientEntity.visibilityTracker;
            if (!tracker.IsVisible(targetId))
            {
                return GetFallbackVisibilityPivot(target);
            }

            return GetPriorityVisibilityPivot(tracker.visibleEntities[targetId].Values);
        }

        private static ResoledVisibilityPivot GetFallbackVisibilityPivot(ClientEntity target)
        {
            return GetPriorityVisibilityPivot(target.visibilityMember.view.Pivots);
        }

        /// <summary>
        /// Returns the first pivot with the highest priority, together with its position in
        /// enumeration order. For example, priorities 2, 5, 5 give index 1. An empty collection
        /// yields index 0 and a null pivot.
        /// </summary>
        private static ResoledVisibilityPivot GetPriorityVisibilityPivot(
            System.Collections.Generic.IReadOnlyCollection<VisibilityPivot> pivots)
        {
            VisibilityPivot result = null;
            byte resultIndex = 0;
            var max = int.MinValue;
            byte index = 0;

            foreach (var visibilityPivot in pivots)
            {
                if (visibilityPivot.priority > max)
                {
                    result = visibilityPivot;
                    resultIndex = index;
                    max = visibilityPivot.priority;
                }

                index += 1;
            }

            return new ResoledVisibilityPivot(resultIndex, result);
        }
    }
}
