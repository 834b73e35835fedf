/*
 * Gives an entity a spawn-delay-required component whose value is a float field from the
 * replication namespace.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ISpawnDelayRequiredEntity
{
    SpawnDelayRequiredComponent spawnDelayRequired { get; }
    bool hasSpawnDelayRequired { get; }

    void AddSpawnDelayRequired(FloatField newValue);
    void ReplaceSpawnDelayRequired(FloatField newValue);
    void RemoveSpawnDelayRequired();
}
