/*
 * Behavior tree condition that succeeds only when the shared target is set and AiCompanion.IsAlive
 * reports it alive.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Talvitec.Jas.Client.AI
{
  [TaskCategory("JAS")]
  public class CheckAlive : Conditional
  {
    public SharedTransform target;

    public override TaskStatus OnUpdate()
    {
      // An unassigned target fails before liveness is ever asked.
      if (this.target.Value == null)
        return TaskStatus.Failure;
      return !AiCompanion.IsAlive(this.target.Value) ? TaskStatus.Failure : TaskStatus.Success;
    }
  }
}
