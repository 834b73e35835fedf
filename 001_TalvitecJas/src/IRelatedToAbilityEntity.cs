/// <summary>
/// Entity access to the ability an entity relates to: an AbilityId and the character's BlueprintId.
/// The two are set together, so the ability and character ids stay matched.
/// </summary>
public interface IRelatedToAbilityEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent relatedToAbility { get; }
    bool hasRelatedToAbility { get; }

    void AddRelatedToAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId);
    void ReplaceRelatedToAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId);
    void RemoveRelatedToAbility();
}
