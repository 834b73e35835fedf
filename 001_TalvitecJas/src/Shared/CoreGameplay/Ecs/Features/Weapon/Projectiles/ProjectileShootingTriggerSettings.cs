using System;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  /// <summary>
  /// choice.AlwaysKey
  ///   on select trigger - always call shoot action
  /// choice.OnDestroyKey
  ///   on select trigger - every destroy projectile try shooting
  /// choice.HaveTargetKey
  ///   on select trigger - projectile will shoot, when the target is shown
  /// choice.DelayKey
  ///   on select trigger - waiting <see cref="ProjectileShootingDelayTriggerSettings.delaySeconds"/>
  ///   then call nested trigger <see cref="ProjectileShootingDelayTriggerSettings.trigger"/>
  /// </summary>
  [Serializable]
  public class ProjectileShootingTriggerSettings
  {
    /// <summary>
    /// These are ints stored in selected and switched on by the shooting system. Renumbering them
    /// changes which option existing assets pick.
    /// </summary>
    public const int AlwaysKey = 0;
    public const int OnDestroyKey = 1;
    public const int HaveTargetKey = 2;
    public const int DelayKey = 3;

    [SerializeField] public int selected;

    [SerializeField] [Choice( AlwaysKey )]
    public ProjectileShootingEmptyTriggerSettings always;

    [SerializeField] [Choice( OnDestroyKey )]
    public ProjectileShootingEmptyTriggerSettings onDestroy;

    [SerializeField] [Choice( HaveTargetKey )]
    public ProjectileShootingEmptyTriggerSettings haveTarget;

    [SerializeField] [Choice( DelayKey )] 
    public ProjectileShootingDelayTriggerSettings delay;
  }

  [Serializable]
  public class ProjectileShootingEmptyTriggerSettings
  {
  }

  [Serializable]
  public class ProjectileShootingDelayTriggerSettings
  {
    /// <summary>
    /// Compared against the parent projectile's lifeTime, not time since the trigger started.
    /// </summary>
    [SerializeField] public float delaySeconds;

    /// <summary>
    /// Evaluated only after the delay passes. It may itself be another Delay, which measures from
    /// the same start.
    /// </summary>
    [Header("Nested trigger settings")]
    [SerializeField, OneOf] 
    public ProjectileShootingTriggerSettings trigger;
  }
}
