/// <summary>
/// Entity access to an activation request, holding a request number and an activation parameters
/// value, both plain uint.
/// </summary>
public interface IActivationRequestEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent activationRequest { get; }
    bool hasActivationRequest { get; }

    void AddActivationRequest(uint newRequestNumber, uint newActivationParameters);
    void ReplaceActivationRequest(uint newRequestNumber, uint newActivationParameters);
    void RemoveActivationRequest();
}
