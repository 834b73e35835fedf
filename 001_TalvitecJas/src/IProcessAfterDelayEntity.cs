/// <summary>
/// Entity access to the delay after a process, held as one float named in seconds.
/// </summary>
public interface IProcessAfterDelayEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent processAfterDelay { get; }
    bool hasProcessAfterDelay { get; }

    void AddProcessAfterDelay(float newSeconds);
    void ReplaceProcessAfterDelay(float newSeconds);
    void RemoveProcessAfterDelay();
}
