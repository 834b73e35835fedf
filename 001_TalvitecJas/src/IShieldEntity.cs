/*
 * Gives an entity a shield component holding a speed factor, with a presence check and add,
 * replace and remove.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface IShieldEntity
{
    ShieldComponent shield { get; }
    bool hasShield { get; }

    void AddShield(FloatField newSpeedFactor);
    void ReplaceShield(FloatField newSpeedFactor);
    void RemoveShield();
}
