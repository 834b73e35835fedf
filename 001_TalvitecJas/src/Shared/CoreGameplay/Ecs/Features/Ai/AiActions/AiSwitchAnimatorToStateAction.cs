/*
 * Behaviour tree action that sends an AnimatableObjectCommand RPC asking the agent's own animator
 * to switch to the state named animation. The command addresses the agent by entity id, not by
 * object name. The agent needs an animator state view controller, an animator state view and an
 * entity identity. If any of these is missing, an error is logged and the task fails without
 * scheduling anything.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiSwitchAnimatorToStateAction : AiEcsActionBase
  {
    [UsedImplicitly]
    public string animation;

    private int _animationHash;

    private static readonly ILog Log = LogManager.CreateLog(nameof(AiSwitchAnimatorToStateAction));

    protected override void OnInit()
    {
      base.OnInit();
      // Hashed once here rather than on every update, so changing animation after init has no
      // effect.
      _animationHash = Animator.StringToHash(animation);
    }

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      if (!entity.hasAnimatorStateViewController)
      {
        Log.Error($"Entity is missing {typeof(AnimatorStateViewControllerComponent)} component");
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
      }

      if (!entity.hasAnimatorStateView)
      {
        Log.Error($"Entity is missing {typeof(AnimatorStateViewComponent)} component");
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
      }

      if (!entity.hasEntityIdentity)
      {
        Log.Error($"Entity is missing {typeof(EntityIdentityComponent)} component");
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
      }

      var cmd = AnimatableObjectCommand.Get();
      cmd.ObjectId = Maybe<string>.None;
      cmd.EntityId = Maybe<uint>.Some(entity.entityIdentity.value.Value);
      cmd.State = _animationHash;

      Rpc.Rpc.ScheduleRpcCall(contexts, cmd);

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
