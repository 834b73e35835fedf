/*
 * Serializable dynamic-height trajectory configuration, grouped into randomization, climb, fly and
 * descent sections for the inspector. Trajectory code reads it only through
 * IDynamicHeightTrajectorySettings, whose explicit members return the fields unchanged, including
 * the two AnimationCurve references. No field has a default, so any number that is not serialized
 * is zero and any curve that is not serialized is null.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class DynamicHeightTrajectorySettings : IDynamicHeightTrajectorySettings
  {
    [Header("Randomization")]
    public float distanceDeviation;
    
    [Header("Climb")]
    public float climbTime;
    public float climbHeight;
    public AnimationCurve climbHeightScale;

    [Header("Fly")]
    public float flyMinimalTime;
    public float flyMaximumDistance;

    [Header("Descent")]
    public float descentDistanceTrigger;
    public AnimationCurve descentHeightScale;

    float IDynamicHeightTrajectorySettings.DistanceDeviation => distanceDeviation;
    float IDynamicHeightTrajectorySettings.ClimbTime => climbTime;
    float IDynamicHeightTrajectorySettings.ClimbHeight => climbHeight;
    AnimationCurve IDynamicHeightTrajectorySettings.ClimbHeightScale => climbHeightScale;
    float IDynamicHeightTrajectorySettings.FlyMinimalTime => flyMinimalTime;
    float IDynamicHeightTrajectorySettings.FlyMaximumDistance => flyMaximumDistance;
    float IDynamicHeightTrajectorySettings.DescentDistanceTrigger => descentDistanceTrigger;
    AnimationCurve IDynamicHeightTrajectorySettings.DescentHeightScale => descentHeightScale;
  }
}
