/*
 * Marks the bot's input as AI-driven, then sets its fire input from a shared bool, and always
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiFire : AiEcsActionBase
    {
        public SharedBool fire;

        protected override TaskStatus OnEcsActionUpdate()
        {
            entity.SetInputAi();
            entity.SetInputFire(fire.Value);

            return TaskStatus.Success;
        }
    }
}
