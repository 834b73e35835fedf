/*
 * Behavior-tree action that drops the AI's current target: it zeroes the shared targetId, removes
 * any look target and clears aim target and point, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    [UsedImplicitly]
    public class AiRemoveTargetAction : AiEcsActionBase
    {
        [UsedImplicitly]
        public SharedUInt targetId;

        protected override TaskStatus OnEcsActionUpdate()
        {
            targetId.Value = 0;
            // Guarded because removing an absent component in Entitas throws.
            if (entity.hasAiLookTarget)
            {
                entity.RemoveAiLookTarget();
            }
            AimUtils.ClearAimTargetAndPoint(entity, contexts.client);
            
            return TaskStatus.Success;
        }
    }
}
