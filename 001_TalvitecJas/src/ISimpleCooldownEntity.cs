/*
 * Gives an entity a simple cooldown component that tracks a current time and a full time as
 * floats.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;

public interface ISimpleCooldownEntity
{
    SimpleCooldownComponent simpleCooldown { get; }
    bool hasSimpleCooldown { get; }

    void AddSimpleCooldown(float newCurrentTime, float newFullTime);
    void ReplaceSimpleCooldown(float newCurrentTime, float newFullTime);
    void RemoveSimpleCooldown();
}
