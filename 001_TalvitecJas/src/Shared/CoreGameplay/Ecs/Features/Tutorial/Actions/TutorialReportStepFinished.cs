/*
 * Behavior tree task that sends one tutorial_core analytics event carrying the configured step id
 * each time it runs, succeeding on its first update.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public class TutorialReportStepFinished : TutorialEcsActionBase
    {
        public string stepId;

        public override TaskStatus OnUpdate()
        {
            contexts.serviceLocator.analyticsClient.analyticsClient.CreateEvent("tutorial_core")
                .Set("step", stepId)
                .Complete();
            return TaskStatus.Success;
        }
    }
}
