/*
 * Registers the server side of invisibility with one shared Contexts: the per-character init
 * system in the pipeline's init part, and the activation, deactivation and shoot-interrupt systems
 * as service ability systems in that order. The hit-interrupt system goes among the on-damage
 * systems.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    public static class ServerInvisibilityAbilityGameModule
    {
        public static void Init(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerInvisibilityInitAbilitySystem(contexts, gameConfig, idFactory));
            pipeline.AddServiceAbilitySystem(new ServerInvisibilityAbilityOnActivateSystem(contexts));
            pipeline.AddServiceAbilitySystem(new ServerInvisibilityAbilityOnDeactivateSystem(contexts));
            pipeline.AddServiceAbilitySystem(new ServerInvisibilityAbilityDeactivateOnShootSystem(contexts));
            pipeline.AddOnDamageSystem(new ServerInvisibilityAbilityDeactivateOnHitSystem(contexts));
        }
    }
}
