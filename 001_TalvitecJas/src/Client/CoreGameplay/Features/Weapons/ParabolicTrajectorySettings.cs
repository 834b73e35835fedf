/*
 * Inspector component giving ParabolicTrajectoryFactory its distance range, distance spread and
 * peak-height range through explicit interface members.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class ParabolicTrajectorySettings : MonoBehaviour,
    Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IParabolicTrajectorySettings
  {
    /// <summary>
    /// The factory divides by maxDistance minus minDistance, so the two must differ.
    /// </summary>
    [Header("Distance")]
    public float minDistance;
    public float maxDistance;
    public float distanceDeviation;

    /// <summary>
    /// Peak heights above the higher end point: minHeight applies at maxDistance and maxHeight at
    /// minDistance.
    /// </summary>
    [Header("Peak")]
    public float minHeight;
    public float maxHeight;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IParabolicTrajectorySettings.MinDistance
      => minDistance;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IParabolicTrajectorySettings.MaxDistance
      => maxDistance;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IParabolicTrajectorySettings.DistanceDeviation
      => distanceDeviation;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IParabolicTrajectorySettings.MinHeight
      => minHeight;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IParabolicTrajectorySettings.MaxHeight
      => maxHeight;
  }
}
