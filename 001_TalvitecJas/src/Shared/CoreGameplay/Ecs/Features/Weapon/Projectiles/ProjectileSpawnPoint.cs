/*
 * Immutable pairing of a spawn Transform with optional restrictions. Position and Direction read
 * the transform's current world position and forward vector on every access.
 */
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  public readonly struct ProjectileSpawnPoint
  {
    public readonly Transform Transform;
    public readonly Maybe<IProjectileSpawnPointRestrictions> Restrictions;

    public ProjectileSpawnPoint (Transform transform, Maybe<IProjectileSpawnPointRestrictions> restrictions)
    {
      Transform = transform;
      Restrictions = restrictions;
    }

    public Vector3 Position => Transform.position;
    public Vector3 Direction => Transform.forward;
  }
}
