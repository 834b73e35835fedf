/*
 * Behaviour tree action that schedules an AnimatableObjectCommand RPC. The command addresses a
 * scene object by its lowercased name, not by entity id, and gives the state as the Animator hash
 * of animationState. The action succeeds right after scheduling.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiSetAnimatableObjectStateAction : AiEcsActionBase
  {
    public string objectName;

    public string animationState;

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      var cmd = AnimatableObjectCommand.Get();
      cmd.ObjectId = Maybe<string>.Some(objectName.ToLower());
      cmd.EntityId = Maybe<uint>.None;
      cmd.State = Animator.StringToHash(animationState);

      Rpc.Rpc.ScheduleRpcCall(contexts, cmd);

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
