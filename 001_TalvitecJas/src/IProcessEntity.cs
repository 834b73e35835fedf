/// <summary>
/// Entity access to a process: a Symbol name and an IProcessHandler, passed together to Add and
/// Replace and cleared together by Remove.
/// </summary>
public interface IProcessEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent process { get; }
    bool hasProcess { get; }

    void AddProcess(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessHandler newHandler);
    void ReplaceProcess(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessHandler newHandler);
    void RemoveProcess();
}
