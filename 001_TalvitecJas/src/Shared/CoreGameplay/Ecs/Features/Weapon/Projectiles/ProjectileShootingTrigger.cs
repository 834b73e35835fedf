/*
 * Serializable inspector configuration for one projectile-shooting setup. The trigger, aim mode
 * and shooting limit are each single choices marked OneOf, and shootingSettings describes the shot
 * itself.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Settings;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class ProjectileShootingTrigger
  {
    [Header("Trigger settings")] 
    [SerializeField, OneOf] 
    public ProjectileShootingTriggerSettings trigger;

    [Header("Aim settings")] 
    [SerializeField, OneOf] 
    public ProjectileAimSettings aim;

    [Header("Shooting settings")] 
    [SerializeField] 
    public ShootingSettingsDescription shootingSettings;

    [Header("Shooting limits")] 
    [SerializeField, OneOf] 
    public ProjectileShootingLimitSettings shootingLimit;
  }
}
