/// <summary>
/// Entity access to the delay before a process, one float whose parameter name gives it in seconds.
/// </summary>
public interface IProcessBeforeDelayEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent processBeforeDelay { get; }
    bool hasProcessBeforeDelay { get; }

    void AddProcessBeforeDelay(float newSeconds);
    void ReplaceProcessBeforeDelay(float newSeconds);
    void RemoveProcessBeforeDelay();
}
