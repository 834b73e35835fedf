/*
 * Exposes inspector-edited ballistic values to BallisticTrajectoryFactory through explicit
 * interface members, so the interface names are reachable only through the interface.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class BallisticTrajectorySettings
    : MonoBehaviour,
      Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
        .IBallisticTrajectorySettings
  {
    /// <summary>
    /// Elevation bounds in degrees: solutions outside them are clamped, and upAngle is also used
    /// when the target is out of reach.
    /// </summary>
    [Header("Angles")]
    public float upAngle = 60f;
    public float downAngle = -60f;
    /// <summary>
    /// Half-widths in degrees of the random spread added to the elevation and turned around the up
    /// axis.
    /// </summary>
    public float verticalAngleDeviation = 2f;
    public float horizontalAngleDeviation = 2f;

    /// <summary>
    /// Used both to solve the launch angle and as the projectile's gravity.
    /// </summary>
    [Header("Gravitation")]
    public float gravitation = 9.8f;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IBallisticTrajectorySettings.
      UpAngle
      => upAngle;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IBallisticTrajectorySettings.
      DownAngle
      => downAngle;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IBallisticTrajectorySettings.
      VerticalAngleDeviation
      => verticalAngleDeviation;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IBallisticTrajectorySettings.
      HorizontalAngleDeviation
      => horizontalAngleDeviation;

    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IBallisticTrajectorySettings.Gravitation
      => gravitation;
  }
}
