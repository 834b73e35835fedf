/*
 * Settings for an ability that drops an item: asset name, lifetime, forward, minimum forward and
 * down distances, maximum height, hit points, whether allies can attack it, and spawn delay.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
    public interface IDropItemAbilitySettings : IAbilitySettings
    {
        string AssetName { get; }
        float LifeTime { get; }
        float ForwardDist { get; }
        float MinForwardDist { get; }
        float MaxHeight { get; }
        float DownDist { get; }
        /// <summary>
        /// Unsigned, so hit points can never be negative.
        /// </summary>
        uint HitPoints { get; }
        bool CanBeAttackedByAlly { get; }
        float SpawnDelay { get; }
    }
}
