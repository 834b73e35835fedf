/// <summary>
/// Entity access to a process after step: a Symbol name and an IProcessAfterHandler. The two are
/// set together, so the name and handler stay paired.
/// </summary>
public interface IProcessAfterEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent processAfter { get; }
    bool hasProcessAfter { get; }

    void AddProcessAfter(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessAfterHandler newHandler);
    void ReplaceProcessAfter(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessAfterHandler newHandler);
    void RemoveProcessAfter();
}
