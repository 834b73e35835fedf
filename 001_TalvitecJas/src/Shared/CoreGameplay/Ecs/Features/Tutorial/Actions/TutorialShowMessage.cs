/*
 * Behavior tree task that, on start, creates an event entity carrying a tutorial message
 * localization key, then succeeds immediately without waiting for the message to be shown or
 * closed.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialShowMessage : TutorialEcsActionBase
    {
        [SerializeField] 
        private string messageLocalizationKey; 
        
        public override void OnStart()
        {
            base.OnStart();
            contexts.events.CreateEntity().AddTutorialMessage(messageLocalizationKey);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
