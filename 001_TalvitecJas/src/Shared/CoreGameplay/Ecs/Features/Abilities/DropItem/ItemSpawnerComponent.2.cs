/*
 * Cached, publicly replicated component with five wrapped fields: an asset name, hit points, a
 * lifetime, an ally-attack flag and a spawn delay. The Constructor attribute lists them in
 * declaration order.
 */
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
    /// <summary>
    /// The names are passed through nameof, so renaming a field keeps this list in step at compile
    /// time.
    /// </summary>
    [Component(Cache = true)]
    [Constructor(
        nameof(AssetName),
        nameof(HitPoints),
        nameof(LifeTime),
        nameof(CanBeAttackedByAlly),
        nameof(SpawnDelay)
    )]
    [Replicate("Public")]
    public class ItemSpawnerComponent
    {
        public StringField AssetName;
        public UintField HitPoints;
        public FloatField LifeTime;
        public BoolField CanBeAttackedByAlly;
        public FloatField SpawnDelay;
    }
}
