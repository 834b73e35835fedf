/// <summary>
/// Entity access to live cooldown state: a List of float times to expire and a plain float delay,
/// passed together to Add and Replace.
/// </summary>
public interface IMultipleCooldownEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent multipleCooldown { get; }
    bool hasMultipleCooldown { get; }

    void AddMultipleCooldown(System.Collections.Generic.List<float> newTimeToExpire, float newDelay);
    void ReplaceMultipleCooldown(System.Collections.Generic.List<float> newTimeToExpire, float newDelay);
    void RemoveMultipleCooldown();
}
