/*
 * Action that marks stepName completed through the tutorial controller on its first update and
 * returns Success. The controller skips steps it already knows are done, so running it again
 * records and reports nothing twice.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("CompleteStep")]
    public sealed class MetaTutorCompleteStep : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString stepName;
        
        public override TaskStatus OnUpdate()
        {
            controller.MarkStepCompleted(stepName.Value);
            return TaskStatus.Success;
        }
    }
}
