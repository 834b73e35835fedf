/// <summary>
/// Declares the ActivateByAbility members: a getter, a has check, and add, replace and remove
/// methods taking an ability slot number, an AbilityId and a character BlueprintId.
/// </summary>
public interface IActivateByAbilityEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent activateByAbility { get; }
    bool hasActivateByAbility { get; }

    void AddActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId);
    void ReplaceActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId);
    void RemoveActivateByAbility();
}
