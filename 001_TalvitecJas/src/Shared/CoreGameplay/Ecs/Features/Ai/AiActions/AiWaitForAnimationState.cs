/*
 * Behaviour tree action that stays Running until the agent's animator state view reports the state
 * named animation, then succeeds. The name is hashed once in OnInit. The entity must have an
 * animator state view component.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiWaitForAnimationState : AiEcsActionBase
  {
    public string animation;

    private int _animationHash;

    protected override void OnInit()
    {
      base.OnInit();
      _animationHash = Animator.StringToHash(animation);
    }

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      if (entity.animatorStateView.view.IsInState(_animationHash))
      {
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
      }

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
    }
  }
}
