/*
 * Behavior tree task that adds a task, named by its localization key, to the tutorial tasks
 * controller and succeeds. The add happens in OnUpdate, once per run.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialShowTaskAction : TutorialEcsActionBase
    {
        [SerializeField] 
        private string taskLocalizationKey;
        
        public override TaskStatus OnUpdate()
        {
            contexts.serviceLocator.tutorialTasksController.controller.AddTask(taskLocalizationKey);
            return TaskStatus.Success;
        }
    }
}
