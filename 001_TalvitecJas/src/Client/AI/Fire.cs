/*
 * Behavior tree action that sets the agent's fire trigger on or off by rewriting the trigger flag
 * in its entity's input component. Turning fire on first replaces the aim target and point with
 * the shared target. It prefers the visibility tracker's resolved pivot when the target is
 * visible. Otherwise it falls back to the target's first aim point or its transform position. All
 * of this happens once in OnStart, and OnUpdate only reports status.
 */
using Talvitec.Jas.Shared.CoreGameplay;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;
using AimUtils = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.AimUtils;

namespace Talvitec.Jas.Client.AI
{
  [TaskCategory("JAS")]
  [TaskDescription("Set fire state ON|OFF")]
  public class Fire : Action
  {
    public SharedTransform target;
    public bool fireState;
    private IViewController _viewController;

    public override void OnStart()
    {
      // Nothing is done when no target is assigned or no IViewController is found in the parents;
      // the controller is looked up on the first start and reused afterwards.
      if (this == null || this.gameObject == null || this.target == null || this.target.Value == null || this._viewController == null && (this._viewController = this.gameObject.GetComponentInParent<IViewController>()) == null)
        return;
      if (this.fireState)
        this.ResolveAimPoint();
      this.Shoot(this.fireState);
    }

    public override TaskStatus OnUpdate()
    {
      // Turning fire off always succeeds; turning it on succeeds while a target is still assigned.
      if (!this.fireState)
        return TaskStatus.Success;
      return !(this.target.Value == null) ? TaskStatus.Success : TaskStatus.Failure;
    }

    private void Shoot(bool value)
    {
      if (!this._viewController.IsActive)
        return;
      // Nothing is written when the trigger already holds the requested value, so the input is
      // replaced only on a change.
      if (this._viewController.Entity.hasInput && this._viewController.Entity.input.TriggerPressed == value)
        return;
      if (this._viewController.Entity.hasInput)
      {
        InputComponent input = this._viewController.Entity.input;
        Vector2 moveDirection = input.MoveDirection;
        Vector2 viewDirection = input.ViewDirection;
        bool reloadPressed = input.ReloadPressed;
        bool ability1Pressed = input.Ability1Pressed;
        bool lockModePressed = input.SwitchTargetLockModePressed;
        bool nextTargetPressed = input.NextTargetPressed;
        bool previousTargetPressed = input.PreviousTargetPressed;
        this._viewController.Entity.ReplaceInput(moveDirection, viewDirection, value, reloadPressed, lockModePressed, nextTargetPressed, previousTargetPressed, ability1Pressed, false);
      }
      else
        this._viewController.Entity.ReplaceInput(Vector2.zero, Vector2.zero, value, false, false, false, false, false, false);
    }

    private void ResolveAimPoint()
    {
      IViewController targetViewController = this.target.Value.GetComponentInParent<IViewController>();
      if (targetViewController == null)
        return;
      ClientEntity targetEntity = targetViewController.Entity;
      CcgEntityId ccgEntityId = targetEntity.entityIdentity.value;
      ClientEntity clientEntity = this._viewController.Entity;
      // Any previous aim target is cleared before the new one is set.
      AimUtils.ClearAimTargetAndPoint(clientEntity, this._viewController.Contexts.client);
      if (clientEntity.hasVisibilityTracker && clientEntity.visibilityTracker.IsVisible(ccgEntityId))
      {
        ResoledVisibilityPivot visibilityPivot = clientEntity.visibilityTracker.ResolveMinVisibilityPointFor(ccgEntityId);
        AimUtils.SetAimTargetAndPoint(clientEntity, this._viewController.Contexts.client, ccgEntityId, visibilityPivot.Index, visibilityPivot.Pivot.pivot.position, AimZoneKind.Predictive);
      }
      else
      {
        // When the target is not visible, index 0 is used with its first aim point, or with the
        // target transform's position if that aim point is null.
        Transform aimPoint = targetEntity.aimPointProvider.provider.GetAimPoint(0);
        AimUtils.SetAimTargetAndPoint(clientEntity, this._viewController.Contexts.client, ccgEntityId, 0, aimPoint != null ? aimPoint.position : this.target.Value.position, AimZoneKind.Predictive);
      }
    }
  }
}
