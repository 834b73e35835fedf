/*
 * Behavior tree condition that succeeds while the target is within seekRadius of this agent in 3D.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Talvitec.Jas.Client.AI
{
  [TaskCategory("JAS")]
  public class WithinRange : Conditional
  {
    public SharedTransform target;
    public SharedFloat seekRadius;
    private float _sqrSeekRadius;

    /// <summary>
    /// Caching the squared radius per start avoids a square root each tick: radius 10 gives 100, so
    /// a target 8 away (64) succeeds.
    /// </summary>
    public override void OnStart() => this._sqrSeekRadius = this.seekRadius.Value * this.seekRadius.Value;

    public override TaskStatus OnUpdate()
    {
      if (this.target.Value == null)
        return TaskStatus.Failure;
      return (this.transform.position - this.target.Value.position).sqrMagnitude <= this._sqrSeekRadius ? TaskStatus.Success : TaskStatus.Failure;
    }
  }
}
