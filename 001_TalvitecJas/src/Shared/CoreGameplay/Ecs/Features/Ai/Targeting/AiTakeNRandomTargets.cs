/*
 * Fills outTargets with count randomly chosen targets, drawn from the entries that have a target
 * id. Targets are drawn without repetition until all have been used, then the pool refills. This
 * lets count exceed the number of targets.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiTakeNRandomTargets : AiEcsActionBase
    {
        [UsedImplicitly] public int count;
        [UsedImplicitly] public SharedListOfTargets inTargets;
        [UsedImplicitly] public SharedListOfTargets outTargets;

        protected override TaskStatus OnEcsActionUpdate()
        {
            if (inTargets.Value.count == 0)
            {
                return TaskStatus.Failure;
            }

            // An input in which no entry has a target id fails in the same way as an empty one.
            var nonNullTargets = GetNonNullTargets();
            if (nonNullTargets.Count == 0)
            {
                return TaskStatus.Failure;
            }

            TakeNRandom(nonNullTargets);
            return TaskStatus.Success;
        }

        private List<AiTarget> GetNonNullTargets()
        {
            var nonNullTargets = new List<AiTarget>(inTargets.Value.count);
            for (var i = 0; i < inTargets.Value.count; i++)
            {
                var target = inTargets.Value.Get(i);
                if (target.targetId != null)
                {
                    nonNullTargets.Add(target);
                }
            }

            return nonNullTargets;
        }

        private void TakeNRandom(List<AiTarget> nonNullTargets)
        {
            // Drawing works on a copy, so nonNullTargets stays complete as the refill source.
            var targets = new List<AiTarget>(nonNullTargets);

            if (outTargets.Value is null)
            {
                outTargets.Value = new(count);
            }
            else
            {
                outTargets.Value.Clear();
            }

            var random = new Random();
            // Example: targets A, B, C and count 5 give A, B, C in shuffled order, then two
            // different targets from the refilled pool. A count of 0 yields an empty list and
            // still succeeds.
            for (var i = 0; i < count; i++)
            {
                if (targets.Count == 0)
                {
                    targets.AddRange(nonNullTargets);
                }
                
                var randomIndex = random.Next(targets.Count);
                outTargets.Value.AddEntry(targets[randomIndex]);
                targets.RemoveAt(randomIndex);
            }
        }
    }
}
