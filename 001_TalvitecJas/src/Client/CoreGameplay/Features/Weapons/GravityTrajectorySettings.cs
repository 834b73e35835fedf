/*
 * Inspector component exposing one gravity value to GravityTrajectoryFactory through an explicit
 * interface member.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class GravityTrajectorySettings : MonoBehaviour,
    Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.IGravityTrajectorySettings
  {
    float Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
      .IGravityTrajectorySettings.Gravity
      => gravity;

    public float gravity = 9.8f;
  }
}
