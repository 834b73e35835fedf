/// <summary>
/// Entity access to item spawner settings, five values in replication field wrappers: an asset name
/// string, uint hit points, a float life time, a bool for whether allies may attack it, and a float
/// spawn delay. Life time and spawn delay share the float wrapper type, so the compiler does not
/// catch them swapped. Add and Replace take them third and fifth.
/// </summary>
public interface IItemSpawnerEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent itemSpawner { get; }
    bool hasItemSpawner { get; }

    void AddItemSpawner(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay);
    void ReplaceItemSpawner(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay);
    void RemoveItemSpawner();
}
