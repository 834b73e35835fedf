/*
 * Gives an entity a spawned character component that records the character's entity id, with add,
 * replace and remove.
 */
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;

public interface ISpawnedCharacterEntity
{
    SpawnedCharacterComponent spawnedCharacter { get; }
    bool hasSpawnedCharacter { get; }

    void AddSpawnedCharacter(CcgEntityId newCharacterId);
    void ReplaceSpawnedCharacter(CcgEntityId newCharacterId);
    void RemoveSpawnedCharacter();
}
