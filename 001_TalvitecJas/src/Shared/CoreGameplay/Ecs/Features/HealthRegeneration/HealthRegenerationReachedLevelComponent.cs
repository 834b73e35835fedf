/*
 * Server-side record of the highest health regeneration has produced.
 * ServerHealthRegenerationSystem raises it through Math.Max and never lowers it.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Server]
    public class HealthRegenerationReachedLevelComponent : IComponent
    {
        public int value;
    }
}
