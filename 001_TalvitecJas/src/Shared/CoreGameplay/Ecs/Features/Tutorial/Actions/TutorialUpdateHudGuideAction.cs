/*
 * Behavior tree task that, on start, shows or hides the guide for one HUD element through the HUD
 * elements controller, depending on isActive, and then succeeds on its first update.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.UI;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialUpdateHudGuideAction : TutorialEcsActionBase
    {
        [SerializeField] 
        private HudElement element;
        [SerializeField]
        private bool isActive;
        
        public override void OnStart()
        {
            base.OnStart();
            
            var controller = contexts.serviceLocator.hudElementsController.controller;
            
            if (isActive)
            {
                controller.ShowGuide(element);
            }
            else
            {
                controller.HideGuide(element);
            }
        }

        /// <summary>
        /// Nothing is waited on here; the guide change was already requested in OnStart.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
