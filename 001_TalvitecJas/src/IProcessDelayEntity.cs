/// <summary>
/// Entity access to a process delay, a single float given in seconds by its parameter name.
/// </summary>
public interface IProcessDelayEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent processDelay { get; }
    bool hasProcessDelay { get; }

    void AddProcessDelay(float newSeconds);
    void ReplaceProcessDelay(float newSeconds);
    void RemoveProcessDelay();
}
