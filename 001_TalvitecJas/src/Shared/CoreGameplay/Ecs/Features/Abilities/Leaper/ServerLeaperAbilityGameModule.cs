/*
 * Registers the leaper ability's server setup. Init adds ServerLeaperInitAbilitySystem to the init
 * part of the server pipeline, passing along the contexts, game config and identity factory.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public static class ServerLeaperAbilityGameModule
    {
        public static void Init(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerLeaperInitAbilitySystem(contexts, gameConfig, idFactory));
        }
    }
}
