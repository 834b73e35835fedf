/*
 * Marks an entity as a before-phase process, with its label and handler.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    [Client, Server]
    public class ProcessBeforeComponent : IComponent
    {
        public Symbol name;
        public IProcessBeforeHandler handler;
    }
}
