/*
 * Gives an entity transport mode ability settings: a duration, a damage reduction and a radius,
 * each a float field from the replication namespace.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ITransportModeAbilityEntity
{
    TransportModeAbilityComponent transportModeAbility { get; }
    bool hasTransportModeAbility { get; }

    void AddTransportModeAbility(FloatField newDuration, FloatField newDamageReduction, FloatField newRadius);
    void ReplaceTransportModeAbility(FloatField newDuration, FloatField newDamageReduction, FloatField newRadius);
    void RemoveTransportModeAbility();
}
