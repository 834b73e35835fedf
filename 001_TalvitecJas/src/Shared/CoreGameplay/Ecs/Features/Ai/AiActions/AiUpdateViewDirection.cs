/*
 * Behaviour tree action that turns the agent toward the entity whose id is held in the shared
 * targetId variable. It sets both the AI look target and the aim target to that entity's first aim
 * point, or to its position when it has no aim point provider. A missing target still yields
 * Success and leaves the previous look and aim untouched.
 */
using BehaviorDesigner.Runtime;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiUpdateViewDirection : AiEcsActionBase
  {
    [UsedImplicitly]
    public SharedUInt targetId;

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      var targetEntityId = CcgEntityId.ValueOf(targetId.Value);
      var targetEntity = contexts.client.GetEntityWithEntityIdentity(targetEntityId);

      if (targetEntity == null)
      {
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
      }

      // HACK: Temporary solution: instead of providing arbitrary transform references via ai shared variables
      // just use enemy positions as ai look at targets
      var targetPosition = targetEntity.hasAimPointProvider
        ? targetEntity.aimPointProvider.provider.GetAimPoint(0).position
        : targetEntity.position.value;

      entity.ReplaceAiLookTarget(targetPosition);
      Weapon.AimUtils.SetAimTargetAndPoint(entity, contexts.client, targetEntity.entityIdentity.value, 0, targetPosition,
        AimZoneKind.Predictive);

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
