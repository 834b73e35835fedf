/*
 * Before-step process hook that returns whether the process continues or terminates.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes {
    public interface IProcessBeforeHandler {
        ProcessState BeforeHandle(Contexts contexts, IEntity process, float deltaTime);
    }
}
