/*
 * Its presence marks regeneration as running. The value field holds the timer passed into
 * TimeUtils.CalcTicks, which is rewritten every frame and seeded with the tick period on start.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network;
using Newtonsoft.Json;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Server]
    public class HealthRegenerationActiveComponent : IComponent
    {
        public float value;
    }
}
