/// <summary>
/// Entity access to the activation request history, which stores only the last request number as a
/// uint passed to Add and Replace.
/// </summary>
public interface IActivationRequestsHistoryEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent activationRequestsHistory { get; }
    bool hasActivationRequestsHistory { get; }

    void AddActivationRequestsHistory(uint newLastRequestNumber);
    void ReplaceActivationRequestsHistory(uint newLastRequestNumber);
    void RemoveActivationRequestsHistory();
}
