/*
 * Immutable snapshot of an entity's health for HP bar widgets. BuildFromEntity gets total health
 * and max health from DamageAbsorberUtils and turns them into a fill fraction. It adds a second
 * fraction with damage still pending in client effect states subtracted, and copies regeneration
 * segment counts when the entity has them.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;

namespace Talvitec.Jas.Client.Features.Hud
{
  public struct HpBarUiData
  {
    private HpBarUiData(int hp, int maxHp, float progress, float deferredProgress,
      int totalSegments, int availableSegments)
    {
      Hp = hp;
      MaxHp = maxHp;
      Progress = progress;
      DeferredProgress = deferredProgress;
      TotalSegments = totalSegments;
      AvailableSegments = availableSegments;
    }

    public static HpBarUiData BuildFromEntity(Contexts contexts, ServerEntity entity)
    {
      DamageAbsorberUtils.GetTotalHealth(contexts.server, entity.entityIdentity.value, out var hp, out var maxHp);

      // A max health of zero yields 0, avoiding a division by zero.
      var progress = maxHp > 0 ? (float)hp / maxHp : 0;

      var deferredDamage = CalcDeferredDamage(contexts, entity);
      var deferredProgress = progress;
      if (deferredDamage > 0)
        deferredProgress = ((int)hp - deferredDamage) / (float)maxHp;

      // Both stay zero when the entity has no regeneration-segment component.
      var totalSegments = 0;
      var availableSegments = 0;
      if (entity.hasHealthRegenerationSegments)
      {
        var segments = entity.healthRegenerationSegments;
        totalSegments = segments.max.value;
        availableSegments = segments.current.value;
      }

      return new HpBarUiData((int)hp, (int)maxHp, progress, deferredProgress, totalSegments,
        availableSegments);
    }

    /// <summary>
    /// Sums damageAmount over every client effect-state entity indexed by this entity's identity.
    /// With none, the sum is 0.
    /// </summary>
    private static uint CalcDeferredDamage(Contexts contexts, ServerEntity entity)
    {
      uint deferredDamage = 0;
      foreach (var effect in
        contexts.client.GetEntitiesWithEffectState(entity.entityIdentity.value))
      {
        deferredDamage += effect.effectState.damageAmount;
      }

      return deferredDamage;
    }

    public int Hp { get; }

    public int MaxHp { get; }

    public float Progress { get; }

    public float DeferredProgress { get; }

    public int TotalSegments { get; }

    public int AvailableSegments { get; }
  }
}
