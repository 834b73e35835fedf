/*
 * Behavior tree task that, on start, shows one HUD element, optionally animated, or hides it
 * through the HUD elements controller, and then succeeds on its first update.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.UI;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialUpdateHudViewAction : TutorialEcsActionBase
    {
        [SerializeField] 
        private HudElement element;
        [SerializeField]
        private bool isActive;
        /// <summary>
        /// Used only when showing, because Hide takes no animation flag.
        /// </summary>
        [SerializeField]
        private bool withAnimation;
        
        public override void OnStart()
        {
            base.OnStart();
            
            var controller = contexts.serviceLocator.hudElementsController.controller;
            
            if (isActive)
            {
                controller.Show(element, withAnimation);
            }
            else
            {
                controller.Hide(element);
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
