/*
 * Behaviour tree check that succeeds when any configured name matches an ability id on a child
 * entity of the agent. The result of the first update is cached in _isAbilityFound, and every
 * later update returns it without looking at the entities again.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Abilities
{
  [TaskCategory("JAS/Abilities")]
  public class AiCheckAbilityName : AiEcsActionBase
  {
    public string[] abilities;

    private Maybe<bool> _isAbilityFound;

    protected override TaskStatus OnEcsActionUpdate()
    {
      if (_isAbilityFound.TryGet(out var isAbilityFound))
      {
        return isAbilityFound ? TaskStatus.Success : TaskStatus.Failure;
      }

      var siblings = contexts.client.GetEntitiesWithParent(entity.entityIdentity.value);

      // Case is ignored, so "Dash" in abilities matches a child ability id "dash". Duplicate ids
      // collapse into one entry.
      var abilitiesSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (var sibling in siblings)
      {
        if (!sibling.hasAbility)
        {
          continue;
        }

        abilitiesSet.Add(sibling.ability.abilityId.Value);
      }

      foreach (var ability in abilities)
      {
        if (abilitiesSet.Contains(ability))
        {
          _isAbilityFound = Maybe.Some(true);

          return TaskStatus.Success;
        }
      }

      _isAbilityFound = Maybe.Some(false);

      return TaskStatus.Failure;
    }
  }
}
