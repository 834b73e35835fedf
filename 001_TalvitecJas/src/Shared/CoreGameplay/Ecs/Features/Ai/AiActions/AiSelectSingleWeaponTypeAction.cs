/*
 * Behaviour tree action that leaves one weapon type enabled. Each child weapon of the agent whose
 * id differs from weaponId is flagged disabled, and matching weapons are re-enabled.
 */
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiSelectSingleWeaponTypeAction : AiEcsActionBase
  {
    [UsedImplicitly] public string weaponId;

    private BlueprintId _metaWeaponId;
    /// <summary>
    /// Parsed from weaponId on first use and cached, so later edits to weaponId are not picked up.
    /// </summary>
    private BlueprintId MetaWeaponId => _metaWeaponId ?? (_metaWeaponId = BlueprintId.ValueOf(weaponId));

    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    {
      foreach (var childEntity in contexts.client.GetEntitiesWithParent(entity.entityIdentity.value))
      {
        if (!childEntity.hasWeapon)
        {
          continue;
        }

        childEntity.isDisabledWeapon = childEntity.weapon.id != MetaWeaponId;
      }

      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
