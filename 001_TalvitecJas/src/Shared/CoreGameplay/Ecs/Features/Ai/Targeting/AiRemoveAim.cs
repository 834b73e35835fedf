/*
 * Clears the bot's current aim target through the weapon aim helper and always succeeds. The
 * point-aim tasks call the same helper before setting a new aim.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiRemoveAim : AiEcsActionBase
    {
        protected override TaskStatus OnEcsActionUpdate()
        {
            AimUtils.ClearAimTarget(entity, contexts.client);

            return TaskStatus.Success;
        }
    }
}
