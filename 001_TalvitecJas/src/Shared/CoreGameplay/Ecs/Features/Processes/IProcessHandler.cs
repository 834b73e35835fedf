/*
 * Main process step that returns whether the process continues or terminates.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes {
    public interface IProcessHandler {
        ProcessState Handle(Contexts contexts, IEntity process, float deltaTime);
    }
}
