/*
 * Behavior tree task that waits until the local player has given look or move input above a
 * threshold and a minimum time has passed since the task started. The threshold depends on whether
 * PC controls are active. Input is remembered once seen, so the two conditions can be met at
 * different times.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Client;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialWaitForInputAction : TutorialEcsActionBase
    {
        private enum InputType
        {
            Look,
            Move
        }

        [SerializeField] 
        private InputType inputType;
        [SerializeField] 
        private float mobileThreshold = 0.1f;
        [SerializeField]
        private float pcThreshold = 0.1f;
        [SerializeField]
        private float minWaitTime;

        private float _startTime;
        private bool _wasInput;

        private float Threshold => GameRoomInfo.PcControls ? pcThreshold : mobileThreshold;
        
        /// <summary>
        /// Example: with minWaitTime 2 and a start at 10 s, input at 10.5 s gives success on the
        /// first update after 12 s. Because the comparison is strict, even a zero wait needs the
        /// frame time to advance.
        /// </summary>
        private bool IsCompleted => _wasInput && UnityEngine.Time.time - _startTime > minWaitTime;

        public override void OnStart()
        {
            base.OnStart();

            _startTime = UnityEngine.Time.time;
            _wasInput = false;
        }

        public override TaskStatus OnUpdate()
        {
            // Assumes the local player's actor entity exists and has an input component.
            var input = contexts.client.GetEntityWithActor(contexts.client.localPlayer.Id).input;
            var movementVector = inputType switch
            {
                InputType.Look => input.ViewDirection,
                InputType.Move => input.MoveDirection,
                _ => throw new ArgumentOutOfRangeException()
            };

            // The magnitude of the chosen direction vector is compared against the platform's
            // threshold.
            if (Mathf.Abs(movementVector.magnitude) > Threshold)
            {
                _wasInput = true;
            }

            return IsCompleted ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}
