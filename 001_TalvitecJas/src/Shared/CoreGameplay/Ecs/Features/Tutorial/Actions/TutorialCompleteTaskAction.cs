/*
 * Behavior tree action that marks the serialized task localization key as complete on the current
 * tutorial tasks controller and then succeeds on its first update.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialCompleteTaskAction : TutorialEcsActionBase
    {
        [SerializeField]
        private string taskLocalizationKey;
        public override TaskStatus OnUpdate()
        {
            // This reads whichever controller TutorialTasksSystem installed most recently, because
            // that system replaces the controller each time it creates the tasks screen.
            var controller = contexts.serviceLocator.tutorialTasksController.controller;
            controller.CompleteTask(taskLocalizationKey);
            return TaskStatus.Success;
        }
    }
}
