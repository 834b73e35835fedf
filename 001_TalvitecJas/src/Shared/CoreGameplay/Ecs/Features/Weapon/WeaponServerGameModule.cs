/*
 * Registers server-side weapon creation by adding a ServerWeaponCreatePipelineSystem, built from
 * the contexts, identity factory and game config, to the pipeline's spawn systems.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class WeaponServerGameModule
    {
        public static void Init(Contexts contexts,
            JasGameConfig gameConfig,
            IEntityIdentityFactory identityFactory,
            ServerGamePipeline pipeline)
        {
            pipeline.AddSpawnSystem(new ServerWeaponCreatePipelineSystem(contexts, identityFactory, gameConfig));
        }
    }
}
