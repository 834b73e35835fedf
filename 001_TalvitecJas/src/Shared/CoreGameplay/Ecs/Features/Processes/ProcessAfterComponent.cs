/*
 * Marks an entity as an after-phase process, with its label and handler.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    [Client, Server]
    public class ProcessAfterComponent : IComponent
    {
        public Symbol name;
        public IProcessAfterHandler handler;
    }
}
