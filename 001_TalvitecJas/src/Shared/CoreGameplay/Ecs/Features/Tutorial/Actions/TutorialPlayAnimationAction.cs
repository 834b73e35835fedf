/*
 * Behavior tree task that starts a legacy Animation when it begins. It then succeeds at once, or
 * keeps running until the animation stops playing, depending on the wait flag.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialPlayAnimationAction : TutorialEcsActionBase
    {
        [SerializeField] 
        private bool _waitAnimationEnd = true;
        [SerializeField] 
        private UnityEngine.Animation _animation;
        
        public override void OnStart()
        {
            base.OnStart();
            _animation.Play();
        }
        
        public override TaskStatus OnUpdate()
        {
            if (_waitAnimationEnd == false)
            {
                return TaskStatus.Success;
            }

            // With waiting enabled, the task finishes on the first update after isPlaying turns
            // false.
            return _animation.isPlaying ? TaskStatus.Running : TaskStatus.Success;
        }
    }
}
