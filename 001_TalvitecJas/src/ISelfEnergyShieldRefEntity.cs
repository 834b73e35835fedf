/*
 * Gives an entity a reference component whose id points to a self energy shield, with a presence
 * check and add, replace and remove.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ISelfEnergyShieldRefEntity
{
    SelfEnergyShieldRefComponent selfEnergyShieldRef { get; }
    bool hasSelfEnergyShieldRef { get; }

    void AddSelfEnergyShieldRef(UintField newId);
    void ReplaceSelfEnergyShieldRef(UintField newId);
    void RemoveSelfEnergyShieldRef();
}
