/*
 * Behavior tree action that picks an attack target. It gathers visible entities within seekRadius
 * and takes the first one that is an enemy of the agent's owner. It then aims at that entity's
 * first aim point and stores its transform in the shared target. It fails when nothing is visible
 * or no enemy is found.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Talvitec.Jas.Client.AI
{
  [TaskCategory("JAS")]
  public class EnemySeek : Action
  {
    public SharedFloat seekRadius;
    public SharedTransform target;
    public SharedTransform tower;
    private readonly List<ClientEntity> _targets = new List<ClientEntity>();
    private Transform _transform;

    public override void OnStart()
    {
      // The target is cleared on every start, so a failed seek leaves it null instead of stale.
      this._transform = this.transform;
      this.target.Value = null;
    }

    public override TaskStatus OnUpdate()
    {
      IViewController viewController = this._transform.GetComponentInParent<IViewController>();
      Contexts contexts = viewController.Contexts;
      ClientEntity entity = viewController.Entity;
      // Teams are judged on server entities: the owner is fetched by actor id and each candidate
      // by its entity identity.
      ServerEntity ownerServerEntity = contexts.server.GetEntityWithActor(entity.ownerId.Value);
      // The list is reused across ticks and must be emptied before the resolver fills it.
      this._targets.Clear();
      AiVisibleTargetsResolver.Instance.ResolveTargets(contexts, entity, this.seekRadius.Value, this._targets);
      if (this._targets.Count == 0)
        return TaskStatus.Failure;
      foreach (ClientEntity target in this._targets)
      {
        if (TeamUtils.IsEnemy(contexts.server.GetEntityWithEntityIdentity(target.entityIdentity.value), ownerServerEntity))
        {
          Transform targetTransform = ((MonoBehaviour) target.view.Controller).transform;
          AimUtils.SetAimPoint(entity, contexts.client, target.aimPointProvider.provider.GetAimPoint(0).position);
          this.target.Value = targetTransform;
          return TaskStatus.Success;
        }
      }
      return TaskStatus.Failure;
    }
  }
}
