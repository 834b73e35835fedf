/*
 * Gives an entity a spawn point component that holds an unsigned value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;

public interface ISpawnPointEntity
{
    SpawnPointComponent spawnPoint { get; }
    bool hasSpawnPoint { get; }

    void AddSpawnPoint(uint newValue);
    void ReplaceSpawnPoint(uint newValue);
    void RemoveSpawnPoint();
}
