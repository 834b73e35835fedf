/*
 * Marks an entity as a main process, holding the name used for profiling and its handler.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    public class ProcessComponentBase : IComponent
    {
        public Symbol name;
        public IProcessHandler handler;
    }

    [Client, Server]
    public class ProcessComponent : ProcessComponentBase
    {
    }
}
