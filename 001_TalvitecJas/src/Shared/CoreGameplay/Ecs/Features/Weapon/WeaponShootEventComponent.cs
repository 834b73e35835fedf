/*
 * Self-targeted event component with yaw and pitch aim, shot direction, barrel position and an
 * int-array bone path to the barrel.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
  [Event(EventTarget.Self)]
  public sealed class WeaponShootEventComponent : IComponent
  {
    public float YawAim;
    public float PitchAim;

    public Vector3 ShootDirection;

    public Vector3 BarrelPosition;

    public int[] BarrelBonePath;
  }
}
