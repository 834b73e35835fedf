/*
 * Spawn points split into restricted and unrestricted lists. Clear empties both, so the same
 * instance can be refilled.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  public class ProjectileSpawnPoints
  {
    public readonly List<ProjectileSpawnPoint> NotRestricted = new();
    public readonly List<ProjectileSpawnPoint> Restricted = new();

    public void Clear ()
    {
      NotRestricted.Clear();
      Restricted.Clear();
    }
  }
}
