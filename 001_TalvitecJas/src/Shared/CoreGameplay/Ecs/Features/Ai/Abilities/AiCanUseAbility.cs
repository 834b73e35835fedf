/*
 * Behaviour tree check that succeeds when the agent's ability is off cooldown. The first child
 * entity with an ability component is found once and its id is cached. Later updates reuse that id
 * to look up the server entity and test its cooldown.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Abilities
{
  [TaskCategory("JAS/Abilities")]
  public class AiCanUseAbility : AiEcsActionBase
  {
    private CcgEntityId _abilityId;

    protected override TaskStatus OnEcsActionUpdate()
    {
      if (!InitAbility())
      {
        return TaskStatus.Failure;
      }

      var serverEntity = contexts.server.GetEntityWithEntityIdentity(_abilityId);

      return Cooldown.HasCooldown(serverEntity) ? TaskStatus.Failure : TaskStatus.Success;
    }

    private bool InitAbility()
    {
      if (_abilityId != null)
      {
        return true;
      }

      // If no child has an ability yet, nothing is cached and the next update searches again.
      foreach (var childEntity in contexts.client.GetEntitiesWithParent(entity.entityIdentity.value))
      {
        if (!childEntity.hasAbility)
        {
          continue;
        }

        _abilityId = childEntity.entityIdentity.value;

        return true;
      }

      return false;
    }
  }
}
