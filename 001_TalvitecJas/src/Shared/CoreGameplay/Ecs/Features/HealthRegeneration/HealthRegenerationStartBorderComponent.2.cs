/*
 * Cached, Init-replicated component holding one unsigned start border value, with the same shape
 * as the activate border component.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Replicate("Init")]
    public class HealthRegenerationStartBorderComponent
    {
        public uint Value;
    }
}
