/// <summary>
/// Entity access to a process before step: a Symbol name paired with an IProcessBeforeHandler. It
/// has the same shape as the after interface but its own handler type.
/// </summary>
public interface IProcessBeforeEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent processBefore { get; }
    bool hasProcessBefore { get; }

    void AddProcessBefore(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessBeforeHandler newHandler);
    void ReplaceProcessBefore(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessBeforeHandler newHandler);
    void RemoveProcessBefore();
}
