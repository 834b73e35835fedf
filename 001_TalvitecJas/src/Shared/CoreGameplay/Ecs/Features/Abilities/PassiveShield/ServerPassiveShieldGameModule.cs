/*
 * Wires the passive shield feature into the server pipeline. Shield entities are created during
 * character initialization, and the activation system runs among the service ability systems.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    public static class ServerPassiveShieldGameModule
    {
        public static void Init(Contexts contexts, JasGameConfig gameConfig, 
            IEntityIdentityFactory idFactory, ITimeService timeService, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerCreatePassiveShieldsSystem(contexts, gameConfig, idFactory));
            pipeline.AddServiceAbilitySystem(new ServerPassiveShieldActivationSystem(contexts, timeService));
        }
    }
}
