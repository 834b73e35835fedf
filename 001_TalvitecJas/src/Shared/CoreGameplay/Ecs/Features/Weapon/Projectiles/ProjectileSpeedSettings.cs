using System;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  /// <summary>
  /// choice.ConstantSpeedKey
  ///   projectile will have constant speed <see cref="ConstantSpeedSettings.speed"/>
  /// choice.DynamicSpeedKey
  ///   projectile will have speed equals to <see cref="DynamicSpeedSettings.startSpeed"/>
  ///   for <see cref="DynamicSpeedSettings.speedChangeTime"/> seconds
  ///   then change to <see cref="DynamicSpeedSettings.endSpeed"/>
  /// </summary>
  [Serializable]
  public class ProjectileSpeedSettings
  {
    /// <summary>
    /// Only the option whose key equals selected applies. The keys are serialized ints, so
    /// renumbering them changes existing assets.
    /// </summary>
    public const int ConstantSpeedKey = 0;
    public const int DynamicSpeedKey = 1;

    [SerializeField] public int selected;

    [SerializeField] [Choice( ConstantSpeedKey )]
    public ConstantSpeedSettings constant;

    [SerializeField] [Choice( DynamicSpeedKey )]
    public DynamicSpeedSettings dynamic;

    [Serializable]
    public class ConstantSpeedSettings
    {
      [SerializeField] public float speed = 100f;
    }

    [Serializable]
    public class DynamicSpeedSettings
    {
      /// <summary>
      /// Defaults run from 10 to 200. Constant speed defaults to 100.
      /// </summary>
      [SerializeField] public AnimationCurve speedCurve;
      [SerializeField] public float speedChangeTime;
      [SerializeField] public float startSpeed = 10f;
      [SerializeField] public float endSpeed = 200f;
    }
  }
}
