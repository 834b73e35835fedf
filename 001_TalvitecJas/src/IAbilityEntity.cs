/// <summary>
/// Declares the ability component members an entity type implements: reading and testing the
/// AbilityComponent, and adding, replacing or removing it with an AbilityId and a character
/// BlueprintId.
/// </summary>
public interface IAbilityEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent ability { get; }
    bool hasAbility { get; }

    void AddAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId);
    void ReplaceAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId);
    void RemoveAbility();
}
