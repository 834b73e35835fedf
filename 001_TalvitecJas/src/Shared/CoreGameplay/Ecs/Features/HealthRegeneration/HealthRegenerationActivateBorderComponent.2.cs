/*
 * Cached component holding one unsigned border value, replicated in Init. Unlike most replicated
 * components here, it has no Constructor attribute.
 */
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Component(Cache = true)]
    [Replicate("Init")]
    public class HealthRegenerationActivateBorderComponent
    {
        public uint Value;
    }
}
