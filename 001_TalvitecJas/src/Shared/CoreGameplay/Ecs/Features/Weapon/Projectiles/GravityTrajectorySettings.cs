/*
 * Serializable gravity trajectory setting that exposes a single gravity value, default 9.8,
 * through IGravityTrajectorySettings.
 */
using System;
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class GravityTrajectorySettings : IGravityTrajectorySettings
  {
    [SerializeField] public float gravity = 9.8f;
    
    float IGravityTrajectorySettings.Gravity => gravity;
  }
}
