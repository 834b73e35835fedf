/*
 * Gives an entity ultra shield ability settings, a duration and a cooldown, each a float field
 * from the replication namespace.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface IUltraShieldAbilityEntity
{
    UltraShieldAbilityComponent ultraShieldAbility { get; }
    bool hasUltraShieldAbility { get; }

    void AddUltraShieldAbility(FloatField newDuration, FloatField newCooldown);
    void ReplaceUltraShieldAbility(FloatField newDuration, FloatField newCooldown);
    void RemoveUltraShieldAbility();
}
