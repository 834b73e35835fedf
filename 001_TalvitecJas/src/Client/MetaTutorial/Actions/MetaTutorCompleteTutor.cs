/*
 * Action that finishes the whole meta tutorial through the controller on its first update and
 * returns Success. Repeated runs do nothing, because the controller checks IsCompleted first.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("CompleteTutor")]
    public sealed class MetaTutorCompleteTutor : BaseMetaTutorialAction
    {
        public override TaskStatus OnUpdate()
        {
            controller.CompleteTutorial();
            return TaskStatus.Success;
        }
    }
}
