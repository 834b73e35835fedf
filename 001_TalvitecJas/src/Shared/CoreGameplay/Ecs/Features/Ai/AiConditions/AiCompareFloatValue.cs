/*
 * Behavior-tree task that compares two shared floats and succeeds when the chosen relation holds.
 * Eq uses FloatUtils.AlmostEqual with epsilon, while Gt and Lt are strict comparisons. As an
 * AiEcsActionBase it fails whenever no local player exists.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions
{
    [TaskCategory("JAS/Compare")]
    public class AiCompareFloatValue : AiEcsActionBase
    {
        public SharedFloat a;
        public SharedFloat b;
        public CompareKind kind;

        public float epsilon = 0.01f;

        protected override TaskStatus OnEcsActionUpdate()
        {
            switch (kind)
            {
                case CompareKind.Eq:
                    return StatusOf(FloatUtils.AlmostEqual(a.Value, b.Value, epsilon));
                case CompareKind.Gt:
                    // Strict, so equal values fail both Gt and Lt.
                    return StatusOf(a.Value > b.Value);
                case CompareKind.Lt:
                    return StatusOf(a.Value < b.Value);
                default:
                    // Thrown for an enum value outside the three cases.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static TaskStatus StatusOf(bool value)
        {
            if (!value)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
        
        public enum CompareKind
        {
            Eq,
            Gt,
            Lt,
        }
    }
}
