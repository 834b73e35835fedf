/*
 * Decides whether a heading difference counts as reverse movement; entities without
 * ReverseMovement never reverse.
 */
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public static class ReverseMovementComponentHelper
  {
    public static bool IsReverse(this ClientEntity entity, float currentAngle, float targetAngle)
    {
      if (!entity.hasReverseMovement)
      {
        return false;
      }

      float deltaAngle = MathExt.ClampAngle180(currentAngle - targetAngle);
      // Example: bodyReverseAngle 30 makes a difference of 150° or more count as reverse.
      return Mathf.Abs(deltaAngle) >= 180 - entity.reverseMovement.bodyReverseAngle;
    }
  }
}
