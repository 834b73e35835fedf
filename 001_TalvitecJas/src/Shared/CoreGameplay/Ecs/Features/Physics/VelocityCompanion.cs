/*
 * Writes velocity so that a zero vector removes the component instead of storing it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public static class VelocityCompanion
  {
    public static void SetVelocity(this ClientEntity entity, Vector3 newValue)
    {
      // Unity compares Vector3 values approximately, so near-zero vectors also remove it.
      if (newValue == Vector3.zero)
      {
        if (entity.hasVelocity)
        {
          entity.RemoveVelocity();
        }

        return;
      }
      
      entity.ReplaceVelocity(newValue);
    }
  }
}
