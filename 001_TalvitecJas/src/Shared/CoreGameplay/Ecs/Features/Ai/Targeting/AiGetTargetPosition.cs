/*
 * Copies the target's client position into a shared Vector3. It fails, leaving outPosition
 * unchanged, when the target is not on the client or has no position.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiGetTargetPosition : AiEcsActionBase
    {
        public SharedTarget inTarget;
        public SharedVector3 outPosition;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var targetId = inTarget.Value;
            var targetEntity = contexts.client.GetEntityWithEntityIdentity(targetId);
            if (targetEntity is null)
            {
                return TaskStatus.Failure;
            }

            if (!targetEntity.hasPosition)
            {
                return TaskStatus.Failure;
            }
            // Vector3 is a value type, so later moves of the target show up only when the task
            // runs again.
            outPosition.Value = targetEntity.position.value;

            return TaskStatus.Success;
        }
    }
}
