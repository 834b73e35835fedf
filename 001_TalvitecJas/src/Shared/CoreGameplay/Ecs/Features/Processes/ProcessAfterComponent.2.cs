/*
 * Named process step pairing a Symbol name with an after-handler. The handler field is tagged
 * CascadeDestroy, and the component is replicated in the Public set.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(Name), nameof(handler))]
    [Replicate("Public")]
    public class ProcessAfterComponent
    {
        public Symbol Name;
        [CascadeDestroy]
        public IProcessAfterHandler handler;
    }
}
