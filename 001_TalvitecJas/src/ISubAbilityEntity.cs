/*
 * Gives an entity a sub-ability component that holds a slot number as an unsigned replication
 * field.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ISubAbilityEntity
{
    SubAbilityComponent subAbility { get; }
    bool hasSubAbility { get; }

    void AddSubAbility(UintField newSlotNumber);
    void ReplaceSubAbility(UintField newSlotNumber);
    void RemoveSubAbility();
}
