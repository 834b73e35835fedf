/// <summary>
/// Entity access to the AI brain component, whose single value is the owner's CcgActorId.
/// </summary>
public interface IAiBrainEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent aiBrain { get; }
    bool hasAiBrain { get; }

    void AddAiBrain(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId);
    void ReplaceAiBrain(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId);
    void RemoveAiBrain();
}
