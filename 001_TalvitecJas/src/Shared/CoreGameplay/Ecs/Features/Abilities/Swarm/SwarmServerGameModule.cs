/*
 * Wires the server swarm feature into the game pipeline: creation at init, handlers for activation
 * and damage events, and a per-update ability system. The activation and update systems share the
 * same time service.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public static class SwarmServerGameModule
    {
        public static void Init(
            Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory, ITimeService timeService, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new SwarmServerCreateSystem(contexts, gameConfig, idFactory));
            pipeline.AddEventsHandler(new SwarmServerActivateAbilitySystem(contexts, timeService));
            pipeline.AddEventsHandler(new SwarmServerHealOnHitSystem(contexts));
            pipeline.AddServiceAbilitySystem(new SwarmServerUpdateAbilitySystem(contexts, timeService));
        }
    }
}
