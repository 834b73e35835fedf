/*
 * Registers the server self energy shield systems in the pipeline: creation runs as part of init,
 * the regeneration enabler as a service ability system, and the disabler as a handler of damage
 * events. Together they build the shield, restart its regeneration once no cooldown remains, and
 * stop it when its owner is damaged.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
    public static class ServerSelfEnergyShieldGameModule
    {
        public static void Init(
            JasGameConfig gameConfig,
            Contexts contexts,
            IEntityIdentityFactory idFactory,
            ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerCreateSelfEnergyShieldSystem(gameConfig, contexts, idFactory));
            
            pipeline.AddServiceAbilitySystem(new ServerSelfEnergyShieldEnableRegenerationSystem(contexts));
            
            pipeline.AddEventsHandler(new ServerSelfEnergyShieldDisableRegenerationSystem(contexts));
        }
    }
}
