/// <summary>
/// Entity access to the health regeneration activate border, a single uint value. The start border
/// interface has the same shape.
/// </summary>
public interface IHealthRegenerationActivateBorderEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent healthRegenerationActivateBorder { get; }
    bool hasHealthRegenerationActivateBorder { get; }

    void AddHealthRegenerationActivateBorder(uint newValue);
    void ReplaceHealthRegenerationActivateBorder(uint newValue);
    void RemoveHealthRegenerationActivateBorder();
}
