/*
 * Behaviour tree check that succeeds when any child entity of the agent has a weapon whose id
 * contains "ability_". The first result is cached in _isWeaponFound, so later updates return it
 * without scanning again.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Abilities
{
  [TaskCategory("JAS/Abilities")]
  public class AiCheckWeaponName : AiEcsActionBase
  {
    private Maybe<bool> _isWeaponFound;

    protected override TaskStatus OnEcsActionUpdate()
    {
      if (_isWeaponFound.TryGet(out var isWeaponFound))
      {
        return isWeaponFound ? TaskStatus.Success : TaskStatus.Failure;
      }

      var siblings = contexts.client.GetEntitiesWithParent(entity.entityIdentity.value);

      foreach (var sibling in siblings)
      {
        if (!sibling.hasWeapon)
        {
          continue;
        }

        // Lowercasing first means "Ability_Fire" matches as well.
        if (!sibling.weapon.id.Value.ToLower().Contains("ability_"))
        {
          continue;
        }

        _isWeaponFound = Maybe.Some(true);

        return TaskStatus.Success;
      }

      _isWeaponFound = Maybe.Some(false);

      return TaskStatus.Failure;
    }
  }
}
