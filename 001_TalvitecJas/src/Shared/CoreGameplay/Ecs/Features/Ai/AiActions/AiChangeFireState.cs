/*
 * Behavior-tree action that writes its configured fireState into the owning entity's fire input
 * through SetInputFire and then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    [UsedImplicitly]
    public class AiChangeFireState : AiEcsActionBase
    {
        [UsedImplicitly]
        public bool fireState;
        
        protected override TaskStatus OnEcsActionUpdate()
        {
            entity.SetInputFire(fireState);

            return TaskStatus.Success;
        }
    }
}
