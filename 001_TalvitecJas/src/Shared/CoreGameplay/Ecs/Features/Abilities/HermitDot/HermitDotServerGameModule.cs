/*
 * Registers hermit damage on the server: a spawn system that copies hermit settings onto spawned
 * entities, and an events handler that turns damage events into queued stacks.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [UsedImplicitly]
    public static class HermitDotServerGameModule
    {
        public static void Init(Contexts contexts, JasGameConfig gameConfig, ServerGamePipeline pipeline)
        {
            pipeline.AddSpawnSystem(new HermitDotServerMetaEnrichWithDotEffectSystem(gameConfig));
            pipeline.AddEventsHandler(new HermitDotServerDamageHandler(contexts));
        }
    }
}
