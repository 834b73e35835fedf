/*
 * Behavior-tree condition that succeeds while the AI can see its target, plus a static helper that
 * does the check. The helper needs the target to be visible to the source's visibility tracker,
 * present in the client context, within viewDistance, and inside a field of view measured in the
 * sight transform's local space. The condition keeps succeeding for keepVisibilityTime after the
 * last positive check, as long as the target is still alive on the server.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions {

    [UsedImplicitly]
    public class AiCheckLineOfSight : AiConditionBase
    {
        [UsedImplicitly]
        public Fov fov = new(50, 79.32f);
        
        [UsedImplicitly]
        public SharedUInt targetId;

        [UsedImplicitly]
        public SharedFloat viewDistance;
        
        [UsedImplicitly]
        public float keepVisibilityTime;
        
        /// <summary>
        /// Set to keepVisibilityTime on each successful check and counted down only on failed ones.
        /// </summary>
        private float _lastTrueVisibilityTimeout;

        public override TaskStatus OnUpdate()
        {
            if (!contexts.client.hasLocalPlayer)
            {
                return TaskStatus.Failure;
            }

            var aimTargetId = CcgEntityId.ValueOf(targetId.Value);

            if (CheckVisibility(aimTargetId)) {
                _lastTrueVisibilityTimeout = keepVisibilityTime;
                return TaskStatus.Success;
            }
            
            // Grace period: e.g. keepVisibilityTime 2 and a 0.5 s frame leave 1.5 s after the
            // first miss, so the condition still succeeds.
            _lastTrueVisibilityTimeout -= UnityEngine.Time.deltaTime;
            if (_lastTrueVisibilityTimeout > 0f)
            {
                if (IsTargetAlive(contexts, aimTargetId))
                {
                    return TaskStatus.Success;
                }
                // A dead or missing target ends the grace period at once, so the following misses
                // fail straight away.
                _lastTrueVisibilityTimeout = 0;
                return TaskStatus.Failure;
            }
            
            return TaskStatus.Failure;
        }

        private bool CheckVisibility(CcgEntityId aimTargetId)
        {
            return AiCheckLineOfSightUtils.CheckVisibility(contexts, entity, entity.tower.transform, aimTargetId, viewDistance.Value, fov, out _);
        }

        private static bool IsTargetAlive(Contexts contexts, CcgEntityId entityId)
        {
            var serverEntity = contexts.server.GetEntityWithEntityIdentity(entityId);
            if (serverEntity == null)
            {
                return false;
            }
            
            return !serverEntity.hasDead;
        }
    }

    public static class AiCheckLineOfSightUtils
    {
        public static bool CheckVisibility(Contexts contexts, ClientEntity source, Transform sightTransform, CcgEntityId aimTargetId, float viewDistance, Fov fov, out ResoledVisibilityPivot visibilityPivot) {
            visibilityPivot = default;
            
            var sourceVisibilityTracker = source.visibilityTracker;
            if (!sourceVisibilityTracker.IsVisible(aimTargetId)) {
                return false;
            }
            
            var aimTarget = contexts.client.GetEntityWithEntityIdentity(aimTargetId);
            if (aimTarget == null) {
                return false;
            }
            
            var direction = aimTarget.position.value - source.position.value;
            // In local space z is the forward axis, so the angles below are measured from where
            // the sight transform faces.
            direction = sightTransform.InverseTransformDirection(direction);

            // Squared lengths avoid a square root; e.g. viewDistance 10 rejects any squared
            // distance over 100.
            if (direction.sqrMagnitude > viewDistance * viewDistance)
            {
                return false;
            }
            
            // Example: local direction (1, 0, 1) gives 0 degrees vertical and 45 horizontal,
            // inside when both fov limits are at least that. A target behind (negative z) yields
            // angles past 90, so it fails unless a limit exceeds that.
            var angleVertical = Mathf.Atan2(direction.y, direction.z) * Mathf.Rad2Deg;
            var angleHorizontal = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            var isInside = Mathf.Abs(angleVertical) <= fov.vertical && Mathf.Abs(angleHorizontal) <= fov.horizontal;
            
            if (!isInside) {
                return false;
            }

            visibilityPivot = sourceVisibilityTracker.ResolveMaxVisibilityPointFor(aimTargetId);
            
            return true;
        }
    }
}
