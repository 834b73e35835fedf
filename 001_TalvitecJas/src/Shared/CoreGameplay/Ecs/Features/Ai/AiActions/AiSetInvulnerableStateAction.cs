/*
 * Behaviour tree action that schedules a SetInvulnerableCommand RPC with the agent's raw entity id
 * and the isInvulnerable flag. It sets no flag on the entity itself and always succeeds.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiSetInvulnerableStateAction : AiEcsActionBase
  {
    [UsedImplicitly]
    public bool isInvulnerable;

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      var cmd = SetInvulnerableCommand.Get();
      cmd.EntityId = entity.entityIdentity.value.Value;
      cmd.IsInvulnerable = isInvulnerable;

      Rpc.Rpc.ScheduleRpcCall(contexts, cmd);

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
