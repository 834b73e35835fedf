/*
 * Registers the server-side Puskar systems in their pipeline stages: ability initialisation,
 * activation with self damage, zone radius growth, damage to enemies, the movement debuff and
 * cleanup when the parent dies.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public static class ServerPuskarAbilityGameModule
    {
        public static void Init(Contexts contexts, JasGameConfig gameConfig, 
            IEntityIdentityFactory idFactory, ITimeService timeService, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerPuskarInitAbilitySystem(contexts, gameConfig, idFactory));
            // The activation system and the radius system share the service-ability stage.
            pipeline.AddServiceAbilitySystem(new ServerPuskarAbilitySystem(contexts));
            
            pipeline.AddServiceAbilitySystem(new ServerPuskarAbilityRadiusSystem(contexts, timeService));
            pipeline.AddDealDamageSystem(new ServerPuskarDamageEnemySystem(contexts, timeService, idFactory));
            pipeline.AddServiceZoneSystem(new ServerPuskarApplyMoveDebuffSystem(contexts));

            pipeline.AddCleanupOnDeadSystem(new ServerPuskarRemoveAbilityOnParentDeathSystem(contexts));
        }
    }
}
