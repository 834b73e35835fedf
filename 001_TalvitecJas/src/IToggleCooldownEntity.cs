/*
 * Gives an entity a toggle cooldown component with separate expiry times for enabling and for
 * disabling, held as floats.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;

public interface IToggleCooldownEntity
{
    ToggleCooldownComponent toggleCooldown { get; }
    bool hasToggleCooldown { get; }

    void AddToggleCooldown(float newTimeToExpireOnEnable, float newTimeToExpireOnDisable);
    void ReplaceToggleCooldown(float newTimeToExpireOnEnable, float newTimeToExpireOnDisable);
    void RemoveToggleCooldown();
}
