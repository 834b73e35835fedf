/*
 * Random gate where chance is the percent chance to fail. A roll in [0, 100] at or below chance
 * fails, so 30 fails about 30% of the time and 100 always fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using UnityEngine;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Randomization
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Randomization")]
    public class AiCheckFailChance : AiEcsActionBase
    {
        public SharedFloat chance;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var random = Random.Range(0f, 100f);
            var success = random <= chance.Value;
            return success ? TaskStatus.Failure : TaskStatus.Success;
        }
    }
}
