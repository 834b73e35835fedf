/*
 * Serializable ballistic trajectory configuration. Its public fields are edited in the Unity
 * inspector, and trajectory code reads them only through the explicit IBallisticTrajectorySettings
 * members. Defaults give a 60 to -60 angle window, a deviation of 2 on each axis and a gravitation
 * of 9.8.
 */
using System;
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class BallisticTrajectorySettings : IBallisticTrajectorySettings
  {
    [Header("Angles")]
    public float upAngle = 60f;
    public float downAngle = -60f;
    public float verticalAngleDeviation = 2f;
    public float horizontalAngleDeviation = 2f;
    
    [Header("Gravitation")]
    public float gravitation = 9.8f;
    float IBallisticTrajectorySettings.UpAngle => upAngle;
    float IBallisticTrajectorySettings.DownAngle => downAngle;
    float IBallisticTrajectorySettings.VerticalAngleDeviation => verticalAngleDeviation;
    float IBallisticTrajectorySettings.HorizontalAngleDeviation => horizontalAngleDeviation;
    float IBallisticTrajectorySettings.Gravitation => gravitation;
  }
}
