/// <summary>
/// Entity access to the last spawned character: its CcgEntityId and its BlueprintId from the meta
/// engine model. Add and Replace set both ids at once, so the pair stays consistent.
/// </summary>
public interface ILastSpawnedCharacterEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LastSpawnedCharacterComponent lastSpawnedCharacter { get; }
    bool hasLastSpawnedCharacter { get; }

    void AddLastSpawnedCharacter(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterEntityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterMetaId);
    void ReplaceLastSpawnedCharacter(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterEntityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterMetaId);
    void RemoveLastSpawnedCharacter();
}
