/*
 * Named process step pairing a Symbol name with a before-handler. The handler field is tagged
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
    public class ProcessBeforeComponent
    {
        public Symbol Name;
        [CascadeDestroy]
        public IProcessBeforeHandler handler;
    }
}
