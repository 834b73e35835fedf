/*
 * Picks one entry of the target list uniformly at random and writes its id to outTarget. An empty
 * list fails. The Random instance lives as long as the task instead of being recreated each tick.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiTakeRandomTarget : AiEcsActionBase
    {
        private readonly Random _random = new();

        public SharedListOfTargets inTargets;
        public SharedTarget outTarget;

        protected override TaskStatus OnEcsActionUpdate()
        {
            if (inTargets.Value.count == 0)
            {
                return TaskStatus.Failure;
            }

            var index = _random.Next(inTargets.Value.count);
            outTarget.Value = inTargets.Value.entries[index].targetId;

            return TaskStatus.Success;
        }
    }
}
