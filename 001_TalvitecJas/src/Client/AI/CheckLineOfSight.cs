/*
 * Behavior tree condition that succeeds when this agent's visibility tracker currently sees the
 * target. Agent and target are each mapped to an entity through the nearest IViewController up
 * their hierarchies, and the target is queried by its entity identity.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Talvitec.Jas.Client.AI
{
  [TaskCategory("JAS")]
  public class CheckLineOfSight : Conditional
  {
    public SharedTransform target;
    public SharedTransform tower;
    private IViewController _viewController;

    public override void OnStart()
    {
      // The agent's view controller is looked up only when a target is already assigned, and is
      // then kept across later starts.
      if (this == null || this.gameObject == null || this.target == null || this.target.Value == null || this._viewController != null)
        return;
      this._viewController = this.gameObject.GetComponentInParent<IViewController>();
    }

    public override TaskStatus OnUpdate()
    {
      if (this.target.Value == null)
        return TaskStatus.Failure;
      IViewController targetViewController = this.target.Value.GetComponentInParent<IViewController>();
      if (targetViewController == null)
        return TaskStatus.Failure;
      ClientEntity entity = this._viewController.Entity;
      // With no visibility tracker on the agent's entity there is nothing to query, so the check
      // fails.
      if (!entity.hasVisibilityTracker)
        return TaskStatus.Failure;
      CcgEntityId ccgEntityId = targetViewController.Entity.entityIdentity.value;
      return !entity.visibilityTracker.IsVisible(ccgEntityId) ? TaskStatus.Failure : TaskStatus.Success;
    }
  }
}
