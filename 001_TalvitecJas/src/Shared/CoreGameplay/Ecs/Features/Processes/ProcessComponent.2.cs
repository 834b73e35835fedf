/*
 * Named process step pairing a Symbol name with an IProcessHandler. The handler is tagged
 * CascadeDestroy, with Public replication.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(Name), nameof(handler))]
    [Replicate("Public")]
    public class ProcessComponent
    {
        public Symbol Name;
        [CascadeDestroy]
        public IProcessHandler handler;
    }
}
