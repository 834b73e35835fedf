/*
 * Behavior tree condition that keeps running until the horizontal angle between the tower's
 * forward and the direction from this agent to the target is within maxAngle.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Talvitec.Jas.Client.AI
{
  [TaskCategory("JAS")]
  public class CheckTowerRotation : Conditional
  {
    public SharedTransform target;
    public SharedTransform tower;
    public SharedFloat maxAngle;

    public override TaskStatus OnUpdate()
    {
      if (this.target.Value == null)
        return TaskStatus.Failure;
      Vector3 toMyTarget = this.target.Value.position - transform.position;
      // Height is dropped so only yaw counts; a target 90 degrees off with maxAngle 10 stays
      // Running.
      toMyTarget.y = 0.0f;
      toMyTarget.Normalize();
      Vector3 forward = this.tower.Value.forward;
      forward.y = 0.0f;
      forward.Normalize();
      return !(Vector3.Angle(toMyTarget, forward) <= this.maxAngle.Value) ? TaskStatus.Running : TaskStatus.Success;
    }
  }
}
