/*
 * Wires passive health regeneration into the server by handing a
 * ServerCreateHealthRegenerationPassiveAbilitySystem to the pipeline's init part. The system is
 * built from the game config, contexts and identity factory. Init itself creates no entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive
{
    [UsedImplicitly]
    public static class ServerCreateHealthRegenerationPassiveAbilityModule
    {
        public static void Init(JasGameConfig gameConfig, Contexts contexts, IEntityIdentityFactory idFactory, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerCreateHealthRegenerationPassiveAbilitySystem(gameConfig, contexts, idFactory));
        }
    }
}
