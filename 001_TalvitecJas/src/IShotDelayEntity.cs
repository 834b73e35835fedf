/*
 * Gives an entity a shot delay component that stores a float value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

public interface IShotDelayEntity
{
    ShotDelayComponent shotDelay { get; }
    bool hasShotDelay { get; }

    void AddShotDelay(float newValue);
    void ReplaceShotDelay(float newValue);
    void RemoveShotDelay();
}
