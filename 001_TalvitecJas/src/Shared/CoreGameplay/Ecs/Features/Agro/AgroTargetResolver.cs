/*
 * Picks AI targets from agro. It takes the agro entities whose owner is the seeker and keeps each
 * source that exists in the client context with a position, lies within seekRadius, and is visible
 * when the seeker has a visibility tracker. The kept sources are appended to outTargetsList,
 * highest agro first. One shared instance is exposed.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroTargetResolver : IAiTargetResolver
  {
    public static readonly AgroTargetResolver Instance = new AgroTargetResolver();

    /// <summary>
    /// Each thread gets its own candidate list, so calls on different threads never share it. Calls
    /// on the same thread reuse it, so the resolver must not be re-entered on one thread.
    /// </summary>
    [ThreadStatic]
    private static List<AttackerHolder> _reusableAttackers;

    private AgroTargetResolver()
    {
    }

    public void ResolveTargets(Contexts contexts, ClientEntity seeker, float seekRadius,
      List<ClientEntity> outTargetsList)
    {
      var seekerPosition = seeker.position.value;
      // Compared with squared distance: a radius of 10 gives 100, so a source 12 units away (144)
      // is dropped.
      var seekRadiusSqr = seekRadius * seekRadius;

      var entityIdentity = seeker.entityIdentity.value;
      var agroEntities = contexts.server.GetEntitiesWithAgroOwnerId(entityIdentity);

      if (agroEntities.Count == 0)
      {
        return;
      }

      var attackerHolders = GetListForAgroResults();

      foreach (var agroEntity in agroEntities)
      {
        var sourceId = agroEntity.agro.id.sourceId;
        var sourceEntity = contexts.client.GetEntityWithEntityIdentity(sourceId);

        if (sourceEntity is not {hasPosition: true})
        {
          continue;
        }

        if (seeker.hasVisibilityTracker && !seeker.visibilityTracker.IsVisible(sourceEntity.entityIdentity.value))
        {
          continue;
        }

        var sourcePosition = sourceEntity.position.value;
        var distanceSqr = (seekerPosition - sourcePosition).sqrMagnitude;

        if (distanceSqr > seekRadiusSqr)
        {
          continue;
        }

        attackerHolders.Add(new AttackerHolder(sourceEntity, agroEntity.agro.amount));
      }

      // CompareTo negates the comparison, so amounts 5, 20 and 12 come out as 20, 12, 5. List.Sort
      // is not stable, so ties have no fixed order.
      attackerHolders.Sort();

      foreach (var attackerHolder in attackerHolders)
      {
        outTargetsList.Add(attackerHolder.Attacker);
      }
    }

    private static List<AttackerHolder> GetListForAgroResults()
    {
      _reusableAttackers ??= new List<AttackerHolder>();
      _reusableAttackers.Clear();

      return _reusableAttackers;
    }

    private readonly struct AttackerHolder : IComparable<AttackerHolder>
    {
      public readonly ClientEntity Attacker;
      public readonly int Agro;

      public AttackerHolder(ClientEntity attacker, int agro)
      {
        Attacker = attacker;
        Agro = agro;
      }

      public int CompareTo(AttackerHolder other)
      {
        return -Agro.CompareTo(other.Agro);
      }
    }
  }
}
