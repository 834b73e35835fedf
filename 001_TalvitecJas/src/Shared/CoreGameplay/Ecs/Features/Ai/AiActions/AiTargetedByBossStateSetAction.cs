/*
 * Behaviour tree action that copies isActive into the agent's isBossTargetingEnabled flag and
 * always succeeds.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiTargetedByBossStateSetAction : AiEcsActionBase
  {
    [UsedImplicitly]
    public bool isActive;

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      entity.isBossTargetingEnabled = isActive;

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
