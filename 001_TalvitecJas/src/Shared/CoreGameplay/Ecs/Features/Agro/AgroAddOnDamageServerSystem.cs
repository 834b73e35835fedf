/*
 * Turns damage events into agro on the server. For each DamageDoneEvent it finds the victim's
 * server entity and follows the damage source up its parent chain to a root entity. It then adds
 * agro for that root when both entities have positions and the root is within the victim's
 * agroDistance. Victims without an agro description or position are skipped, and so are roots
 * without a position. All agro added in one Execute call gets the same timestamp from the time
 * service.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroAddOnDamageServerSystem : IExecuteSystem
  {
    private readonly IGroup<EventsEntity> _damageEvents;
    private readonly Contexts _contexts;
    private readonly ITimeService _timeService;

    public AgroAddOnDamageServerSystem(Contexts contexts, ITimeService timeService)
    {
      _contexts = contexts;
      _timeService = timeService;
      _damageEvents = contexts.events.GetGroup(EventsMatcher.DamageDoneEvent);
    }

    public void Execute()
    {
      var time = _timeService.TimeSinceStart;

      foreach (var damageEvent in _damageEvents)
      {
        var damageEventComponent = damageEvent.damageDoneEvent;
        var entityIdentity = damageEventComponent.victimId;
        var serverEntity = _contexts.server.GetEntityWithEntityIdentity(entityIdentity);

        if (serverEntity == null)
        {
          continue;
        }

        if (!serverEntity.hasAgroDescription || !serverEntity.hasPosition)
        {
          continue;
        }

        var rootEntityId = GetRootEntityId(damageEventComponent.sourceId);
        var attackerEntity = _contexts.server.GetEntityWithEntityIdentity(rootEntityId);

        // This also drops a root id that has no server entity, because GetRootEntityId returns
        // such an id unchanged.
        if (attackerEntity is not {hasPosition: true})
        {
          continue;
        }

        var description = serverEntity.agroDescription;
        var position = serverEntity.position.value;
        var attackerPosition = attackerEntity.position.value;
        // Squared distances avoid a square root. With agroDistance 100 the threshold is 10000, so
        // an attacker 120 units away (14400) is skipped.
        var distanceSqr = (attackerPosition - position).sqrMagnitude;
        var triggerDistanceSqr = description.agroDistance.value * description.agroDistance.value;

        if (distanceSqr > triggerDistanceSqr)
        {
          continue;
        }

        // The amount is truncated toward zero, so 7.9 damage is passed on as 7.
        AgroUtils.AddAgro(
          serverEntity,
          _contexts,
          rootEntityId,
          (int) damageEventComponent.damageAmount,
          time
        );
      }
    }

    /// <summary>
    /// Follows parent links until it reaches an entity with no parent, or an id with no server
    /// entity, and returns that id. For A whose parent is B, where B has no parent, the result is
    /// B. The links must not form a cycle, because the recursion has no depth limit.
    /// </summary>
    private CcgEntityId GetRootEntityId(CcgEntityId entityId)
    {
      var entity = _contexts.server.GetEntityWithEntityIdentity(entityId);

      if (entity == null)
      {
        return entityId;
      }

      if (!entity.hasParent)
      {
        return entityId;
      }

      return GetRootEntityId(entity.parent.Value);
    }
  }
}
