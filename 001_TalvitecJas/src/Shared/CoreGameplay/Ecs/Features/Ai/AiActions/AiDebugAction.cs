/*
 * Behavior-tree action whose update returns Success straight away whenever the base class lets it
 * run.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    [UsedImplicitly]
    public class AiDebugAction : AiEcsActionBase
    {
        [UsedImplicitly]
        public string message;
        
        protected override TaskStatus OnEcsActionUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
