/*
 * Serializable trajectory choice. The selected field holds one of the key constants 0 to 4, and a
 * Choice attribute ties each key to its settings field, from direct to parabolic.
 */
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class ProjectileTrajectorySettingsContainer
  {
    public const int DirectKey = 0;
    public const int BallisticKey = 1;
    public const int GravityKey = 2;
    public const int DynamicHeightKey = 3;
    public const int ParabolicKey = 4;
    
    /// <summary>
    /// Defaults to 0, which is DirectKey.
    /// </summary>
    [SerializeField] public int selected;
    
    [SerializeField, Choice(DirectKey)] 
    public DirectTrajectorySettings direct;

    [SerializeField, Choice(BallisticKey)] 
    public BallisticTrajectorySettings ballistic;
    
    [SerializeField, Choice(GravityKey)] 
    public GravityTrajectorySettings gravity;
    
    [SerializeField, Choice(DynamicHeightKey)] 
    public DynamicHeightTrajectorySettings dynamicHeight;
    
    [SerializeField, Choice(ParabolicKey)]
    public ParabolicTrajectorySettings parabolic;
  }
}
