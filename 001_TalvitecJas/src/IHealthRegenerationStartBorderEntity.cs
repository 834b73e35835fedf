/// <summary>
/// Entity access to the health regeneration start border, one uint value, with the same shape as
/// the activate border interface.
/// </summary>
public interface IHealthRegenerationStartBorderEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent healthRegenerationStartBorder { get; }
    bool hasHealthRegenerationStartBorder { get; }

    void AddHealthRegenerationStartBorder(uint newValue);
    void ReplaceHealthRegenerationStartBorder(uint newValue);
    void RemoveHealthRegenerationStartBorder();
}
