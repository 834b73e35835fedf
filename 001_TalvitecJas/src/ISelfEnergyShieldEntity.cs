/*
 * Attaches a self energy shield component to an entity. It holds hit points, a cooldown for
 * disabling on damage, a regeneration tick time and hit points restored per tick.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ISelfEnergyShieldEntity
{
    SelfEnergyShieldComponent selfEnergyShield { get; }
    bool hasSelfEnergyShield { get; }

    void AddSelfEnergyShield(UintField newHitPoints, FloatField newDisableOnDamageCooldown, FloatField newRegenerateTickTime, UintField newRegenerateHitPointsPerTick);
    void ReplaceSelfEnergyShield(UintField newHitPoints, FloatField newDisableOnDamageCooldown, FloatField newRegenerateTickTime, UintField newRegenerateHitPointsPerTick);
    void RemoveSelfEnergyShield();
}
