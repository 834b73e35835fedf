/*
 * Behavior-tree action that copies the source shared int into the destination shared int and
 * succeeds, with no ECS setup needed.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiUtils
{
    [UsedImplicitly]
    [TaskCategory("JAS")]
    public class SetIntValueAction: Action
    {
        [UsedImplicitly]
        public SharedInt destination;
        
        [UsedImplicitly]
        public SharedInt source;


        public override TaskStatus OnUpdate()
        {
            destination.Value = source.Value;
            return TaskStatus.Success;
        }
    }
}
