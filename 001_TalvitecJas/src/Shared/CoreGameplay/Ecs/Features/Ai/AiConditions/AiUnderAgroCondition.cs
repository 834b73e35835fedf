/*
 * Behavior-tree condition that succeeds when the AI's server entity exists, has an AgroSelf
 * component and its agro amount is not zero; every other case fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions
{
    public class AiUnderAgroCondition : AiConditionBase
    {
        public override TaskStatus OnUpdate()
        {
            var serverEntity = contexts.server.GetEntityWithEntityIdentity(entityId);
            if (serverEntity == null)
            {
                return TaskStatus.Failure;
            }

            if (!serverEntity.hasAgroSelf)
            {
                return TaskStatus.Failure;
            }

            // Any non-zero amount counts, negative values included.
            if (serverEntity.agroSelf.amount.value != 0)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
