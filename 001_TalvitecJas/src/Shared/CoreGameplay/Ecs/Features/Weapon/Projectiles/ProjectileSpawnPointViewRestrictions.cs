/*
 * MonoBehaviour that limits spawning to targets within a horizontal and a vertical angle of its
 * Transform's forward axis.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  public class ProjectileSpawnPointViewRestrictions : MonoBehaviour, IProjectileSpawnPointRestrictions
  {
    public float horizontalAngle = 120f;
    public float verticalAngle = 120f;
    public Color gizmoColor = Color.red;

    /// <summary>
    /// Moves the target into local space and measures both angles from local forward in degrees;
    /// each must be strictly below its limit. Example: local (1, 0, 1) gives 45 and 0 and is
    /// allowed, while local (0, 0, -1) gives 180 and is rejected.
    /// </summary>
    public bool IsCanSpawnProjectileToPoint (Vector3 targetPoint)
    {
      var direction = transform.InverseTransformPoint(targetPoint);
      float horizontal = Mathf.Abs(Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg);
      float vertical = Mathf.Abs(Mathf.Atan2(direction.y, direction.z) * Mathf.Rad2Deg);

      return horizontal < horizontalAngle && vertical < verticalAngle;
    }
  }
}
