/*
 * Gives an entity a shots count component that holds an unsigned count.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

public interface IShotsCountEntity
{
    ShotsCountComponent shotsCount { get; }
    bool hasShotsCount { get; }

    void AddShotsCount(uint newValue);
    void ReplaceShotsCount(uint newValue);
    void RemoveShotsCount();
}
