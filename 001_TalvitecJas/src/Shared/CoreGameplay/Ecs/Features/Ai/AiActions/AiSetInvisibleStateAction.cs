/*
 * Behaviour tree action that sets the agent's isInvisible flag locally. It also schedules a
 * SetInvisibleCommand RPC carrying the agent's raw entity id and the same flag, then succeeds.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiSetInvisibleStateAction : AiEcsActionBase
  {
    [UsedImplicitly]
    public bool isInvisible;

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      entity.isInvisible = isInvisible;

      var cmd = SetInvisibleCommand.Get();
      cmd.EntityId = entity.entityIdentity.value.Value;
      cmd.IsInvisible = isInvisible;

      Rpc.Rpc.ScheduleRpcCall(contexts, cmd);

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
