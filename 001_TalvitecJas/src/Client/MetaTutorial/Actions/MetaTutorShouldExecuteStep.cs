/*
 * Tutorial condition that lets a branch go on only while the named step is not completed. It
 * returns Success for a step that is not completed and Failure for one that is, so tree logic can
 * skip steps that are already done.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ShouldExecuteStep")]
    public sealed class MetaTutorShouldExecuteStep : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString stepName;

        public override TaskStatus OnUpdate()
        {
            if (!controller.IsStepCompleted(stepName.Value))
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
