/*
 * Inspector component giving DynamicHeightTrajectoryFactory its distance spread and its climb, fly
 * and descent shaping through explicit interface members. Every float is zero until set.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class DynamicHeightTrajectorySettings : MonoBehaviour,
    Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings
  {
    [Header("Randomization")]
    public float distanceDeviation;

    [Header("Climb")]
    public float climbTime;
    public float climbHeight;
    /// <summary>
    /// The factory passes this curve's Evaluate method as a delegate into the trajectory settings.
    /// </summary>
    public AnimationCurve climbHeightScale;

    [Header("Fly")]
    public float flyMinimalTime;
    /// <summary>
    /// Upper bound on flight distance, applied before the target-based cap.
    /// </summary>
    public float flyMaximumDistance;

    [Header("Descent")]
    public float descentDistanceTrigger;
    public AnimationCurve descentHeightScale;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.DistanceDeviation => distanceDeviation;
    
    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.ClimbTime => climbTime;
    
    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.ClimbHeight => climbHeight;
    
    AnimationCurve Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.ClimbHeightScale => climbHeightScale;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.FlyMinimalTime => flyMinimalTime;
    
    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.FlyMaximumDistance => flyMaximumDistance;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.DescentDistanceTrigger => descentDistanceTrigger;
    
    AnimationCurve Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IDynamicHeightTrajectorySettings.DescentHeightScale => descentHeightScale;
  }
}
