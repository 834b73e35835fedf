/*
 * Holds a float delay in seconds for the after step, replicated in Public and Interpolation like
 * the other process delay components.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(Seconds))]
    [Replicate("Public", "Interpolation")]
    public class ProcessAfterDelayComponent
    {
        public float Seconds;
    }
}
