/// <summary>
/// Entity access to passive health regeneration settings: the tick time, the hit points per tick,
/// and the number of regeneration segments. The tick time is a float wrapper and the other two are
/// uint wrappers, so hit points per tick and segment count cannot be negative. Add and Replace take
/// the three in that order.
/// </summary>
public interface IHealthRegenerationPassiveAbilityEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent healthRegenerationPassiveAbility { get; }
    bool hasHealthRegenerationPassiveAbility { get; }

    void AddHealthRegenerationPassiveAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments);
    void ReplaceHealthRegenerationPassiveAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments);
    void RemoveHealthRegenerationPassiveAbility();
}
