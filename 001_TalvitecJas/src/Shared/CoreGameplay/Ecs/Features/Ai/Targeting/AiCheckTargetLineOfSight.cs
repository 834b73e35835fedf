/*
 * Condition that succeeds when the shared target is alive and the bot can see it. Alive means the
 * target has a server entity without the Dead component and a client entity with a view. The sight
 * test goes to AiCheckLineOfSightUtils with the bot's sight transform, the configured field of
 * view and the view distance.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiCheckTargetLineOfSight : AiEcsActionBase
    {
        public SharedTarget inTarget;
        public Fov fov = new(50f, 79.32f);
        public SharedFloat viewDistance = 10000f;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var targetId = inTarget.Value;

            // The alive check runs first, so the sight test only runs on targets that exist on
            // both sides and have a client view.
            if (!IsTargetAlive(contexts, targetId))
            {
                return TaskStatus.Failure;
            }

            if (!CheckVisibility(targetId))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        private bool CheckVisibility(CcgEntityId aimTargetId)
        {
            // The bot entity needs a sight component here, because its transform is passed to the
            // visibility check.
            var sightTransform = entity.sight.transform;
            var viewDistance = this.viewDistance.Value;

            return AiCheckLineOfSightUtils.CheckVisibility(
                contexts,
                entity,
                sightTransform,
                aimTargetId,
                viewDistance,
                fov,
                out var visibilityPivot);
        }

        private static bool IsTargetAlive(Contexts contexts, CcgEntityId entityId)
        {
            var entityOnServer = contexts.server.GetEntityWithEntityIdentity(entityId);
            if (entityOnServer is null || entityOnServer.hasDead)
            {
                return false;
            }

            var entityOnClient = contexts.client.GetEntityWithEntityIdentity(entityId);
            if (entityOnClient is null || !entityOnClient.hasView)
            {
                return false;
            }

            return true;
        }
    }
}
