/// <summary>
/// Declares members to read, test, add, replace and remove the ActivatedInThisFrame component,
/// which carries a single uint activation number.
/// </summary>
public interface IActivatedInThisFrameEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent activatedInThisFrame { get; }
    bool hasActivatedInThisFrame { get; }

    void AddActivatedInThisFrame(uint newActivationNumber);
    void ReplaceActivatedInThisFrame(uint newActivationNumber);
    void RemoveActivatedInThisFrame();
}
