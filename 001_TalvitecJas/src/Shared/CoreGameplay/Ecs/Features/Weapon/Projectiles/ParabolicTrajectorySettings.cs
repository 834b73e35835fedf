/*
 * Serializable parabolic trajectory configuration with a distance range plus a deviation, and a
 * peak-height range. It is read only through IParabolicTrajectorySettings, and every field
 * defaults to zero.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class ParabolicTrajectorySettings : IParabolicTrajectorySettings
  {
    [Header("Distance")]
    public float minDistance;
    public float maxDistance;
    public float distanceDeviation;
    
    [Header("Peak")]
    public float minHeight;
    public float maxHeight;

    float IParabolicTrajectorySettings.MinDistance => minDistance;
    float IParabolicTrajectorySettings.MaxDistance => maxDistance;
    float IParabolicTrajectorySettings.DistanceDeviation => distanceDeviation;
    float IParabolicTrajectorySettings.MinHeight => minHeight;
    float IParabolicTrajectorySettings.MaxHeight => maxHeight;
  }
}
